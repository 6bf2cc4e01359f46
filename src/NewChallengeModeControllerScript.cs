/*
 * Offers a challenge when the player drives into this trigger: it shows the challenge canvas and
 * hides the car controls until a choice is made. PlayChallenge swaps the current ramp and its
 * controllers for the challenge ramp. CloseChallenge only dismisses the offer. Both choices
 * restore the car controls and set isnewchallengeshown to 1.
 */
using UnityEngine;

public class NewChallengeModeControllerScript : MonoBehaviour {
	public GameObject challengeObj,challengeCanvas,currentRamp,challengeModeRamp,currentRampControllers,carControllers;

	// Use this for initialization
	void Start () {
		// The flag is seeded with 0 only when missing, so a stored 1 is never reset.
		if (!PlayerPrefs.HasKey ("isnewchallengeshown")) {
			PlayerPrefs.SetInt ("isnewchallengeshown", 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			challengeCanvas.gameObject.SetActive (true);
			carControllers.gameObject.SetActive (false);
		}
	}
	public void ButtonActions(string clickedButton)
	{
		if (clickedButton == "PlayChallenge") {

			challengeObj.gameObject.SetActive (false);
			currentRamp.gameObject.SetActive (false);
			currentRampControllers.gameObject.SetActive (false);
			challengeModeRamp.gameObject.SetActive (true);
			PlayerPrefs.SetInt ("isnewchallengeshown", 1);
			challengeCanvas.gameObject.SetActive (false);
			carControllers.gameObject.SetActive (true);


		}
		if (clickedButton == "CloseChallenge") {
			challengeObj.gameObject.SetActive (false);
			carControllers.gameObject.SetActive (true);
			challengeCanvas.gameObject.SetActive (false);
			PlayerPrefs.SetInt ("isnewchallengeshown", 1);
		}
	}
}
