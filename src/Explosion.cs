/*
 * When a Player-tagged collider enters, this turns on the explosion object, detaches it from this
 * object's hierarchy and deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Explosion : MonoBehaviour {

    public float Delaytime;
    public GameObject ExplosionOBj;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {


            Debug.Log("CallLevelComplete");
            ExplosionOBj.gameObject.SetActive(true);
            // Unparenting first keeps the explosion active when this object is disabled.
            ExplosionOBj.transform.parent = null;
                gameObject.SetActive(false);
        }
    }

    void callcomplete()
    {
        RCC_EnterExitCar.obj.Complete();
    }

}
