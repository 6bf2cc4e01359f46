/*
 * When a Player-tagged collider enters this trigger, the player's vehicle is parented to
 * objToAnim, its rigidbody is fully frozen, the controls are hidden and the camera's third-person
 * height and distance are set. After 1.1 seconds, objToAnim's Animator is enabled so the animation
 * carries the car along.
 */
using UnityEngine;

public class MakeAnimTrueScript : MonoBehaviour {
	public GameObject objToAnim,playerCar,controlsObj;
	public float dist,height;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			playerCar = CharInit._inst.playerVehicle;
			Invoke ("MakeAnimTrue",1.1f);
			// Turning off the trigger collider stops any later entry from firing this sequence
			// again.
			gameObject.GetComponent<BoxCollider> ().enabled = false;
			playerCar.gameObject.transform.parent = objToAnim.transform;
			playerCar.gameObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			controlsObj.gameObject.SetActive (false);
			RCC_Camera.obj.TPSHeight = height;
			RCC_Camera.obj.TPSDistance = dist;
		}
	}


	void MakeAnimTrue()
	{
	objToAnim.gameObject.GetComponent<Animator> ().enabled = true;
	}
}
