/*
 * Drives a character-select carousel. Each frame it measures every button's horizontal distance to
 * the centre marker, takes the closest as the current slot and, unless the user is dragging, eases
 * the panel toward that slot. Unlock, selection and cash values live in PlayerPrefs; for each slot
 * it shows either a Buy or an Available button and, for the centred slot, the price. Paged
 * character sets are switched with the left and right buttons. The next scene is preloaded with
 * activation held back, so picking an unlocked character only has to release it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class HorizontalScrollSnap : MonoBehaviour
{

	public RectTransform panel;
	public Button[] bttn;
	public RectTransform centre;
	public float[] distance;


	private bool dragging = false;
	/// <summary>
	/// Pixel spacing between neighbouring buttons, taken from the first two and assumed equal for
	/// all.
	/// </summary>
	private int bttndistance;
	private int minbttnnumber;
	public int startbutton;

	public string CentreButton;

	public int[] charPrices;
	public Text charAvailText;
	public GameObject[] allBuyButtons;
	public GameObject[] allAvailButtons;

	public Text toalCash;

	public GameObject storeObj;
	public GameObject charactersObj;
	private AsyncOperation asyncLoad;
	public GameObject loading;

	public GameObject[] alCharactersImages;

	public GameObject[] CharSets;
	public GameObject LeftBtn, RightBtn;

	public GameObject[] GreenSelectedFrame;

	void Start()
	{
		if (!PlayerPrefs.HasKey ("SelectedChar")) {
			PlayerPrefs.SetInt ("SelectedChar", 1);
		}

		// First run only: character 1 starts unlocked and characters 2 to 8 start locked, so later
		// purchases are never reset.
		if (!PlayerPrefs.HasKey ("CharUnlocked1")) {
			for (int i = 2; i <= 8; i++) {
				PlayerPrefs.SetInt ("CharUnlocked" + i, 0);
			}
			PlayerPrefs.SetInt ("CharUnlocked1", 1);
		}


		distance = new float[bttn.Length];
		// Needs at least two buttons. With buttons at x 0 and 300 the spacing is 300.
		bttndistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);

		StartCoroutine (LoadYourAsyncScene ());

		minbttnnumber = 1;
		// This is a single partial step; Update keeps easing the panel toward the slot every frame
		// after this.
		Lerptobttn(minbttnnumber * -bttndistance);

		for (int i = 0; i < GreenSelectedFrame.Length; i++) {
			GreenSelectedFrame [i].SetActive (false);
		}

		GreenSelectedFrame [PlayerPrefs.GetInt ("SelectedChar") - 1].SetActive (true);
		
	}


	IEnumerator LoadYourAsyncScene()
	{
		if (PlayerPrefs.GetInt ("IsTutorialDone") == 1) {
			asyncLoad = SceneManager.LoadSceneAsync ("SelectRamp");
		}

		if (PlayerPrefs.GetInt ("IsTutorialDone") == 0) {
			asyncLoad = SceneManager.LoadSceneAsync ("TutorialScene");
		}
		// Holding activation keeps the loaded scene waiting, and isDone stays false until
		// ButtonActions allows activation, so this loop keeps yielding until then.
		asyncLoad.allowSceneActivation = false;
		// Wait until the asynchronous scene fully loads
		while (!asyncLoad.isDone)
		{
			yield return null;
		}
	}

	void Update()
	{
		for (int i = 0; i < bttn.Length; i++)
		{
			distance[i] = Mathf.Abs(centre.transform.position.x - bttn[i].transform.position.x);
		}
		float minDistance = Mathf.Min(distance);
		// The search starts at 1, so slot 0 is never chosen. On a tie, the later slot wins.
		for (int a = 1; a < bttn.Length; a++)
		{
			if (minDistance == distance[a])
			{
				minbttnnumber = a;
				CentreButton = bttn [minbttnnumber].name;

			}
		}
		
		if (!dragging)
		{
			// Slot 2 with spacing 300 targets x = -600.
			Lerptobttn(minbttnnumber * -bttndistance);
		}
		CheckLocks ();
		toalCash.text = PlayerPrefs.GetInt ("UltraRampAvailCash").ToString();
	}

	void Lerptobttn(int position)
	{
		// The blend factor is deltaTime × 10. At 0.02 s per frame that is 0.2, so each frame
		// covers a fifth of the remaining gap and the panel slows as it nears the target.
		float newX = Mathf.Lerp (panel.anchoredPosition.x, position, Time.deltaTime * 10f);
		panel.anchoredPosition = new Vector2 (newX, panel.anchoredPosition.y);
	}

	public void StartDrag()
	{
		dragging = true;
	}

	public void EndDrag()
	{
		dragging = false;
	}

	void CheckLocks()
	{

		// Slot i reads key CharUnlocked + i and uses array entries i-1, so slot 1 drives
		// allBuyButtons[0]. A stored value other than 0 or 1 leaves that slot's buttons unchanged.
		for (int i=1; i < bttn.Length; i++) {

			if (PlayerPrefs.GetInt ("CharUnlocked" + i) == 1) {
				// Only the centred slot writes the label: an empty label when the character is
				// owned, its price when it is not.
				if (i == minbttnnumber) charAvailText.text = string.Empty;
				allBuyButtons [i-1].gameObject.SetActive (false);
				allAvailButtons [i-1].gameObject.SetActive (false);
				allAvailButtons [i-1].gameObject.SetActive (true);
			
			} else if (PlayerPrefs.GetInt ("CharUnlocked" + i) == 0) {
				if (i == minbttnnumber) charAvailText.text = charPrices [i-1].ToString ();
				allBuyButtons[i-1].gameObject.SetActive(false);
				allAvailButtons [i-1].gameObject.SetActive (false);
				allBuyButtons [i-1].gameObject.SetActive (true);
			}
		}

	}

	public void OnRightBtnClicked()
	{
		CharSets [charSetIndex].SetActive (false);
		CharSets [charSetIndex + 1].SetActive (true);
		charSetIndex = charSetIndex + 1;

		// Reaching page 3 hides the right arrow; any other page shows both arrows.
		if (charSetIndex == 3) {
			LeftBtn.SetActive (true);
			RightBtn.SetActive (false);
		} else {
			LeftBtn.SetActive (true);
			RightBtn.SetActive (true);
		}


		CheckLocks ();
	}
	/// <summary>
	/// Index of the visible CharSets page, from 0 to 3.
	/// </summary>
	int charSetIndex;
	public void OnLeftBtnClicked()
	{
		CharSets [charSetIndex].SetActive (false);
		CharSets [charSetIndex - 1].SetActive (true);
		charSetIndex = charSetIndex - 1;

		// Returning to page 0 hides the left arrow.
		if (charSetIndex == 0) {
			LeftBtn.SetActive (false);
			RightBtn.SetActive (true);
		} else {
			LeftBtn.SetActive (true);
			RightBtn.SetActive (true);
		}


		CheckLocks ();
	}


	public void ButtonActions(string clickedButton)
	{
		// Button names BuyChar1 to BuyChar8 map to characters 1 to 8. Each one either buys a
		// locked character or selects an owned one.
		for (int i = 1; i <= 8; i++) {
			if (clickedButton == "BuyChar" + i) {
				if (PlayerPrefs.GetInt ("CharUnlocked" + i) == 0) {
					if (PlayerPrefs.GetInt ("UltraRampAvailCash") >= charPrices [i - 1]) {
						Debug.Log ("CharUnlocked");
						PlayerPrefs.SetInt ("CharUnlocked" + i, 1);
						// With 500 cash and a price of 300, the stored cash becomes 200.
						PlayerPrefs.SetInt ("UltraRampAvailCash", PlayerPrefs.GetInt ("UltraRampAvailCash") - charPrices [i - 1]);
						GameAnalytics.NewDesignEvent ("CharSel:UnlockedCharacter" + i);
					
					} else {
						// When cash is short, the store replaces the character panel instead.
						storeObj.gameObject.SetActive (true);
						charactersObj.gameObject.SetActive (false);
					}
				} else if (PlayerPrefs.GetInt ("CharUnlocked" + i) == 1) {
					loading.gameObject.SetActive (true);
					PlayerPrefs.SetInt ("SelectedChar", i);
					// Releasing activation lets the scene preloaded in Start open. The
					// SelectedChar value written just before is what that scene will read.
					asyncLoad.allowSceneActivation = true;
				}
			}
		}
		if (clickedButton == "Cash") {

			storeObj.gameObject.SetActive (true);
			GameAnalytics.NewDesignEvent ("CharSel:store");
		}
		if (clickedButton == "Back") {
			Application.LoadLevel ("Menu");
			GameAnalytics.NewDesignEvent ("CharSel:back");
		}

		if (clickedButton == "FreeCash") {
			AdsManager.Instance.ShowRewardedVideo(RewardType.Coins);
			GameAnalytics.NewDesignEvent ("CharSel:freecash");
		}


		if (clickedButton == "UnlockAllChars") {
			Purchaser.Instance.BuyProductID (2);
			GameAnalytics.NewDesignEvent ("CharSel:unlockallchars");
		}


		if (clickedButton == "UnlockEverything") {
			Purchaser.Instance.BuyProductID (Purchasers.unlockAllNormalMode);
			GameAnalytics.NewDesignEvent ("CharSel:UnlockEverything");
		}

	}
}
