using UnityEngine;
using GameAnalyticsSDK;

public class NewButtonActionsScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ButtonActions(string clickedbutton)
	{
		if (clickedbutton == "NoAds") {
			// Product index 0 is the no-ads purchase requested from Purchaser.
			Purchaser.Instance.BuyProductID (0);
			GameAnalytics.NewDesignEvent ("MENU:NoAds");
		}
		if (clickedbutton == "Unlock6Vehicles") {
			
		}
	}
}
