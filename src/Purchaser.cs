using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Persistent purchase controller: asks the store for the product at an index and grants what was bought.
/// Index 0 is no ads and 2 all characters; Purchasers names the others.
/// </summary>
public class Purchaser : MonoBehaviour {
	public static Purchaser Instance;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void BuyProductID(int index)
	{
		Store.Purchase("product" + index, paid => {
			if (paid) Grant(index);
			else AdsManager.Instance.ShowToast("Purchase failed");
		});
	}

	// All vehicles has no key in these scenes to set.
	void Grant(int index)
	{
		if (index == 2 || index == Purchasers.unlockAllNormalMode) {
			for (int i = 1; i <= 8; i++) PlayerPrefs.SetInt("CharUnlocked" + i, 1);
		}
		if (index == Purchasers.unlockAllRampsNormalMode || index == Purchasers.unlockAllNormalMode) {
			PlayerPrefs.SetInt("TotalRampsUnlocked", 18);
		}
		if (index == 0 || index == Purchasers.unlockAllNormalMode) {
			PlayerPrefs.SetInt("NoAds", 1);
		}
	}
}
