using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Persistent ads controller: rewarded videos and what they grant, the interstitials of the level-complete
/// and level-fail pages, the phone's toast and the rate link.
/// </summary>
public class AdsManager : MonoBehaviour {
	public static AdsManager Instance;
	public float levelCompleteAdDelay;
	public float levelFailAdDelay;
	public int coinsReward;
	public string rateUrl;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowToast(string text)
	{
		Debug.Log("toast " + text);
	}

	public void ShowRewardedVideo(RewardType type)
	{
		Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = result => {
			if (result == ShowResult.Finished) GiveReward(type);
		} });
	}

	// The other reward types have no receiver in these scenes and grant nothing.
	void GiveReward(RewardType type)
	{
		if (type == RewardType.Coins) {
			PlayerPrefs.SetInt("UltraRampAvailCash", PlayerPrefs.GetInt("UltraRampAvailCash") + coinsReward);
			ShowToast(coinsReward + " Cash Added Successfully");
		}
		if (type == RewardType.DoubleReward) NewLCManagerScript.inst.DoubleReward();
		if (type == RewardType.levelClearDoubleCash) NewLCManagerScript.inst.LevelClearDoubleCash();
		if (type == RewardType.LuckyReward) NewLCManagerScript.inst.LuckyReward();
	}

	/// <summary>Shows the page's interstitial after the delay, unless no-ads was bought.</summary>
	public void SetStatusWithDelay(ReachedPage page, float delay, int index)
	{
		StartCoroutine(ShowInterstitial(page, delay));
	}

	IEnumerator ShowInterstitial(ReachedPage page, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (PlayerPrefs.GetInt("NoAds") == 0) Advertisement.Show(page.ToString());
	}

	public void RateGame()
	{
		Application.OpenURL(rateUrl);
		PlayerPrefs.SetInt("RateGiven", 1);
	}
}
