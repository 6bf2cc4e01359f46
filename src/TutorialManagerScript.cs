using UnityEngine;

public class TutorialManagerScript : MonoBehaviour {
	public static TutorialManagerScript inst;
	public GameObject controls;

	void Awake()
	{
		inst = this;
	}

	/// <summary>Hides the tutorial's controls once the player starts driving.</summary>
	public void MakecontrolsFalse()
	{
		controls.SetActive(false);
	}
}
