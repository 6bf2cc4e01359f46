/*
 * Finish trigger for online races. The first Player-tagged collider to enter scores a point for
 * the client that owns it. RPCs then tell every client to run CheckForComnplete on that player's
 * object and to deactivate this trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq.Expressions;

public class CompleteTriggerCheckerMultiPlayer : Photon.PunBehaviour {
    
    /// <summary>
    /// Blocks repeat entries on this client until the disable RPC arrives.
    /// </summary>
    private bool Reached;
    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !Reached)
        {

            Reached = true;
            if (other.gameObject.transform.root.gameObject.GetComponent<PhotonView>().isMine)
                PhotonNetwork.player.AddScore(1);
            other.gameObject.transform.root.gameObject.GetComponent<PhotonView>().RPC("CheckForComnplete",PhotonTargets.All, null);
            photonView.RPC("DisableCollider",PhotonTargets.All, null);
        }
    }

    [PunRPC]
    void DisableCollider()
    {
        gameObject.SetActive(false);
    }

}
