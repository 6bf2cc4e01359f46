/*
 * Runs the level-complete flow, with all progress and cash kept in PlayerPrefs. ShowLC moves the
 * saved unlock counter forward and swaps the gameplay controls and music for the clear screen.
 * ShowFinalLc then pays the ramp reward, fills the stat labels, animates the final panel and
 * reports score, progression and achievements. ShowFinalLc is reached from the no-thanks button or
 * from LevelClearDoubleCash. It indexes completeCash with the counter as ShowLC left it, so ShowLC
 * must run first. ButtonActions maps UI button names to ads, purchases, popups and scene loads,
 * and the reward callbacks pay from the same completeCash table.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
public class NewLCManagerScript : MonoBehaviour {
	public GameObject lcObj;
	public GameObject lcBg;
	public GameObject doubleCash;
	public GameObject freeCash;
	public GameObject storeBtn;
	public GameObject backBtn;
	public GameObject newVehiclesBtn;
	public GameObject unlockAllBtn;
	public GameObject PlayBtn;
	public GameObject shareBtn;
		/// <summary>
		/// Set in Awake to the instance that woke last, giving other scripts a static handle to
		/// this screen; with two instances in a scene the later one wins.
		/// </summary>
		public static NewLCManagerScript inst;
		public Text totalCash;
		public GameObject storeObj;
		public Text skillText;
		public Text damageText;
		public Text totalText;
		public GameObject[] allBgSounds;
		public GameObject completeSound;
		public GameObject controlsCanvas;
		/// <summary>
		/// Reward per ramp, indexed by TotalRampsUnlocked minus one, so a counter of n needs at
		/// least n entries. The counter is clamped to 18 only after ShowFinalLc has paid, so a
		/// counter of 19 at payout would need 19 entries.
		/// </summary>
		public int[] completeCash;
		public GameObject levelClearObj;
		public GameObject finalLcObj;
		public GameObject effetcsObj;
		public Text levelClearCashText;
		public GameObject rateUsObj;
		public GameObject doubleRewardObj;	
		public GameObject unlockAllVehiclesObj;
		public bool tempForPopuPs;
		public GameObject SharePopUp;
		public GameObject UnlockCharPopUp;
		void Awake()
		{
				inst = this;
			}
		// Use this for initialization
		void Start () {
			 	tempForPopuPs =true;
		}
	
		// Update is called once per frame
		void Update () {
				// Re-reads the saved balance every frame, so the label follows any script that
				// writes this key without a separate refresh call.
				totalCash.text=PlayerPrefs.GetInt("UltraRampAvailCash").ToString();
			}
			  /// <summary>
			  /// Subject and text attached to both share intents, the Share button and FShare.
			  /// </summary>
			  private static string subject = "Mega Ramp Car Driving Stunts";
			  private static string body = "https://play.google.com/store/apps/details?id=com.ralvitro.megaramp.cardrivingstunts";
			/// <summary>
			/// Each element starts from zero scale, or from an offset y position, and eases back to
			/// its scene layout. The rising delays, from 0.3 s to 1.7 s, stagger the buttons in
			/// order. The paired ScaleFrom calls have no delay, so they start at once.
			/// </summary>
			void LcAnims(){
		iTween.ScaleFrom(lcBg, iTween.Hash("x", 0, "y", 0,"time",0.5f,"easeType",iTween.EaseType.easeInOutBounce,"delay",0.3f));
		iTween.ScaleFrom(doubleCash, iTween.Hash("x", 0, "y", 0,"time",0.5f,"easeType",iTween.EaseType.easeInOutBounce,"delay",0.5f));
		iTween.ScaleFrom(freeCash, iTween.Hash("x", 0, "y", 0,"time",0.5f,"easeType",iTween.EaseType.easeInOutBounce,"delay",0.7f));
		iTween.MoveFrom(newVehiclesBtn, iTween.Hash("y", -100,"time",0.5f,"easeType",iTween.EaseType.easeOutBack,"delay",0.9f));
		iTween.ScaleFrom(newVehiclesBtn, iTween.Hash("x", 0, "y", 0,"time",0.2f,"easeType",iTween.EaseType.easeOutBounce));
		
		
		iTween.MoveFrom(unlockAllBtn, iTween.Hash("y", -100,"time",0.5f,"easeType",iTween.EaseType.easeOutBack,"delay",1.1f));
		iTween.ScaleFrom(unlockAllBtn, iTween.Hash("x", 0, "y", 0,"time",0.2f,"easeType",iTween.EaseType.easeOutBounce));

		iTween.MoveFrom(shareBtn, iTween.Hash("y", -100,"time",0.5f,"easeType",iTween.EaseType.easeOutBack,"delay",1.3f));
		iTween.ScaleFrom(shareBtn, iTween.Hash("x", 0, "y", 0,"time",0.2f,"easeType",iTween.EaseType.easeOutBounce));
	
		iTween.MoveFrom(PlayBtn, iTween.Hash("y", -100,"time",0.5f,"easeType",iTween.EaseType.easeOutBack,"delay",1.3f));
		iTween.ScaleFrom(PlayBtn, iTween.Hash("x", 0, "y", 0,"time",0.2f,"easeType",iTween.EaseType.easeOutBounce));
	
		iTween.MoveFrom(storeBtn, iTween.Hash("y", 1000,"time",0.5f,"easeType",iTween.EaseType.easeOutBack,"delay",1.5f));
		iTween.ScaleFrom(storeBtn, iTween.Hash("x", 0, "y", 0,"time",0.2f,"easeType",iTween.EaseType.easeOutBounce));
	
	
		iTween.MoveFrom(backBtn, iTween.Hash("y", 1000,"time",0.5f,"easeType",iTween.EaseType.easeOutBack,"delay",1.7f));
		iTween.ScaleFrom(backBtn, iTween.Hash("x", 0, "y", 0,"time",0.2f,"easeType",iTween.EaseType.easeOutBounce));
		}
		
		public void ShowLC(){
			// Only clearing the newest unlocked ramp advances progress. For example, SelectedRamp
			// 3 with a counter of 3 gives 4, while replaying ramp 1 leaves the counter at 3.
			if(PlayerPrefs.GetInt("SelectedRamp")==PlayerPrefs.GetInt("TotalRampsUnlocked")){
				PlayerPrefs.SetInt("TotalRampsUnlocked",PlayerPrefs.GetInt("TotalRampsUnlocked")+1);
				}
				completeSound.gameObject.SetActive(true);
				controlsCanvas.gameObject.SetActive(false);
				levelClearObj.gameObject.SetActive(true);
				effetcsObj.gameObject.SetActive(true);
				PlayerPrefs.SetInt("isPlayingTempLevel",0);
				
				// Silences every background track so that only the completion sound plays.
				for(int i=0;i<allBgSounds.Length;i++){
					allBgSounds[i].gameObject.SetActive(false);
				}
			}
			public void CheckPopUps()
		{
		}
		public void ShowFinalLc(){
			levelClearObj.gameObject.SetActive(false);
			effetcsObj.gameObject.SetActive(false);
			controlsCanvas.gameObject.SetActive(false);
			// Pays the entry for the counter as ShowLC left it; after clearing ramp 3 as the
			// newest, the counter is 4 and completeCash[3] is added.
			PlayerPrefs.SetInt("UltraRampAvailCash",PlayerPrefs.GetInt("UltraRampAvailCash")+completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-1]);
			
			// The int overload of Random.Range excludes its maximum, so random is 2, 3 or 4. It
			// only picks which fixed skill/damage pair is displayed and does not change the
			// payout.
			int random = Random.Range(2,5);
			int percentage = Mathf.RoundToInt(completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-1]/random);
			// With a counter of 1 the labels are fixed; above 1 they follow random.
			if(PlayerPrefs.GetInt("TotalRampsUnlocked")==1)
			{
			skillText.text = "200";
			damageText.text = "300";
			}
			if(PlayerPrefs.GetInt("TotalRampsUnlocked")>1)
			{
				if(random==3)
			{
				skillText.text = "600";
			    damageText.text = "400";

			}
			if(random==4)
			{
				skillText.text = "400";
			    damageText.text = "600";
			}
			if(random==5)
			{
			    skillText.text = "300";
			    damageText.text = "700";
			}
			if(random==2)
			{
			skillText.text = "300";
			damageText.text = "700";
			}
			}
			// Shows the same completeCash entry that was just added to the balance.
			totalText.text=completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-1].ToString();

			
				
				if(PlayerPrefs.GetInt("TotalRampsUnlocked")>1){
				// Schedules the level-complete ad with the manager's configured delay. It is
				// skipped while the counter is 1 or less, when no AdsManager instance exists, or
				// when SelectedRamp is 2.
				if(AdsManager.Instance && PlayerPrefs.GetInt("SelectedRamp")!=2){
				AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelComplete,AdsManager.Instance.levelCompleteAdDelay,0);}
				}
				
				// Caps progress at 18 after the payout, so the counter saved for later sessions
				// never stays above 18.
				if(PlayerPrefs.GetInt("TotalRampsUnlocked")>=18)
				{
				PlayerPrefs.SetInt("TotalRampsUnlocked",18);
				
				}
				lcObj.gameObject.SetActive(true);
				LcAnims();
				// Submits the whole cash balance to the leaderboard, not a per-level score.
				PlayGameServicesHandler.Instance.PushScoreToLeaderBoard(PlayerPrefs.GetInt("UltraRampAvailCash"), null);
				// The progression name is built from the selected ramp, for example Ramp5.
				GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Ramp"+PlayerPrefs.GetInt("SelectedRamp"));
				CheckAch();
				// Sets standard downward gravity, so whatever value was in place before does not
				// carry over.
				Physics.gravity = new Vector3(0f,-9.81f,0f);
			}
			/// <summary>
			/// Unlocks achievements 0 to 4 at counters above 2, 4, 6, 8 and 10. Every threshold
			/// already met is sent again on each completion; for example, a counter of 7 sends 0, 1
			/// and 2.
			/// </summary>
			void CheckAch(){
		if(PlayerPrefs.GetInt("TotalRampsUnlocked")>2){
		
		PlayGameServicesHandler.Instance.UnlockAchievement(0);
		}
		
		if(PlayerPrefs.GetInt("TotalRampsUnlocked")>4){
		
		PlayGameServicesHandler.Instance.UnlockAchievement(1);
		
		}
		
		if(PlayerPrefs.GetInt("TotalRampsUnlocked")>6){
		PlayGameServicesHandler.Instance.UnlockAchievement(2);
		
		}
		
		if(PlayerPrefs.GetInt("TotalRampsUnlocked")>8){
	
		PlayGameServicesHandler.Instance.UnlockAchievement(3);
		}
		
		if(PlayerPrefs.GetInt("TotalRampsUnlocked")>10){
		
		PlayGameServicesHandler.Instance.UnlockAchievement(4);
		}
				
			}
		void OnTriggerEnter(Collider other) {
				
			}
		
		/// <summary>
		/// Dispatches on the string set on each UI button through independent ifs, so a name must
		/// match exactly, including its spelling, and an unknown name does nothing.
		/// </summary>
		public void ButtonActions(string clickedButton){
			if(clickedButton=="levelClearDoubleCash"){
				AdsManager.Instance.ShowRewardedVideo (RewardType.levelClearDoubleCash);
				GameAnalytics.NewDesignEvent("LC:LevelClearTripleCash");
				}
				
			if(clickedButton=="levelClearNoThanks"){
				
				// No-thanks path: a counter of 2 opens the share popup, and a counter of 3 opens
				// the character popup unless CharUnlocked2 is already 1.
				if(PlayerPrefs.GetInt("TotalRampsUnlocked")==2){
				SharePopUp.SetActive(true);
				}
				if(PlayerPrefs.GetInt("TotalRampsUnlocked")==3&&PlayerPrefs.GetInt("CharUnlocked2") != 1 ){
				UnlockCharPopUp.SetActive(true);
				}
				
				if((PlayerPrefs.GetInt("TotalRampsUnlocked")!=2)||(PlayerPrefs.GetInt("TotalRampsUnlocked")!=3)){
				
				ShowFinalLc();
				}
				GameAnalytics.NewDesignEvent("LC:LevelClearNoThanks");
				}
				
				if(clickedButton=="Back"){
				Application.LoadLevel("CharSelection");
				GameAnalytics.NewDesignEvent("LC:Back");
				}
				
				if(clickedButton=="Store"){
				storeObj.gameObject.SetActive(true);
				GameAnalytics.NewDesignEvent("LC:Store");
				
				}
				
				if(clickedButton=="FreeCash"){
				AdsManager.Instance.ShowRewardedVideo(RewardType.Coins);
				GameAnalytics.NewDesignEvent("LC:FreeCash");
				}
				if(clickedButton=="DoubleCash"){
				AdsManager.Instance.ShowRewardedVideo(RewardType.DoubleReward);
				GameAnalytics.NewDesignEvent("LC:DoubleCash");
				}
				if(clickedButton=="Unlock"){
				Purchaser.Instance.BuyProductID(Purchasers.unlockAllVehiclesNormalMode); //purchase
				GameAnalytics.NewDesignEvent("LC:Unlock");
				}
				if(clickedButton=="UnlockEverything"){
					Purchaser.Instance.BuyProductID(Purchasers.unlockAllNormalMode); //purchase
				GameAnalytics.NewDesignEvent("LC:UnlockEverything");
				}
				if(clickedButton=="Share"){
					// Builds an Android ACTION_SEND plain-text intent through the JNI bridge and
					// starts it from Unity's current activity, letting the system resolve the
					// receiving app. These calls need an Android player.
					AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
					AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
					intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
					intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
					intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subject);
					intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), body);

					AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
					currentActivity.Call ("startActivity", intentObject);
					GameAnalytics.NewDesignEvent( "LC:ShareLC");

					}
				if(clickedButton=="Play"){
					print(PlayerPrefs.GetInt("TotalRampsUnlocked"));
				print(PlayerPrefs.GetInt("SelectedRamp"));
				// The counter decides what happens before the next ramp. A counter of 3 or 6 shows
				// the rate popup unless RateGiven is set, and 4 or 7 shows the unlock-all-vehicles
				// offer. Any other value selects the newest ramp and loads SelectRamp, and the
				// popups' own buttons finish the move.
				if((PlayerPrefs.GetInt("TotalRampsUnlocked")==3||PlayerPrefs.GetInt("TotalRampsUnlocked")==6)&&PlayerPrefs.GetInt("RateGiven")==0){
				rateUsObj.gameObject.SetActive(true);
				}
				else if(PlayerPrefs.GetInt("TotalRampsUnlocked")==4){
					unlockAllVehiclesObj.gameObject.SetActive(true);
				}
				else if(PlayerPrefs.GetInt("TotalRampsUnlocked")==7){
				unlockAllVehiclesObj.gameObject.SetActive(true);
				}
				else{
				PlayerPrefs.SetInt("SelectedRamp",PlayerPrefs.GetInt("TotalRampsUnlocked"));
				Application.LoadLevel("SelectRamp");
				}
				GameAnalytics.NewDesignEvent("LC:Play");
				}
				
				if(clickedButton=="ChangeRamp"){
				Application.LoadLevel("SelectRamp");
				GameAnalytics.NewDesignEvent("LC:ChangeRamp");
				
				}
				
				if(clickedButton=="RateGame"){
					rateUsObj.gameObject.SetActive(false);
					AdsManager.Instance.RateGame();
					GameAnalytics.NewDesignEvent("LC:RateGame");
					// Rating and declining both continue like Play's default branch, selecting the
					// newest ramp before loading SelectRamp.
					PlayerPrefs.SetInt("SelectedRamp",PlayerPrefs.GetInt("TotalRampsUnlocked"));
					Application.LoadLevel("SelectRamp");
				}
				if(clickedButton=="RateNoThanks"){
					rateUsObj.gameObject.SetActive(false);
					GameAnalytics.NewDesignEvent("LC:RateNoThanks");
					PlayerPrefs.SetInt("SelectedRamp",PlayerPrefs.GetInt("TotalRampsUnlocked"));
					Application.LoadLevel("SelectRamp");
				}
					if(clickedButton=="LuckyDoubleRewaed"){
						
						AdsManager.Instance.ShowRewardedVideo (RewardType.LuckyReward);
					
				}
				if(clickedButton=="Rate"){
					
					AdsManager.Instance.RateGame();
						
					
				
				}
				
				if(clickedButton=="LuckyDoubleRewaedClose"){
					doubleRewardObj.gameObject.SetActive(false);
					GameAnalytics.NewDesignEvent("LC:LuckyDoubleRewaedClose");
					PlayerPrefs.SetInt("SelectedRamp",PlayerPrefs.GetInt("TotalRampsUnlocked"));
				Application.LoadLevel("SelectRamp");
				}
				if(clickedButton=="UnlockAlVehicles"){
					GameAnalytics.NewDesignEvent("LC:UnlockAlVehiclesSpecial");
					Purchaser.Instance.BuyProductID(Purchasers.unlockAllVehiclesNormalMode); //purchase
				}
				// Closing the vehicle offer goes straight to GamePlay rather than SelectRamp, with
				// the newest ramp already selected.
				if(clickedButton=="CloseUnlockAlVehicles"){
					GameAnalytics.NewDesignEvent("LC:CloseUnlockAlVehiclesSpecial");
					unlockAllVehiclesObj.gameObject.SetActive(false);
					PlayerPrefs.SetInt("SelectedRamp",PlayerPrefs.GetInt("TotalRampsUnlocked"));
				Application.LoadLevel("GamePlay");
				}
				// Handled the same way as CloseUnlockAlVehicles, including the same analytics
				// event name.
				if(clickedButton=="unlockallrampsnothanks"){
					GameAnalytics.NewDesignEvent("LC:CloseUnlockAlVehiclesSpecial");
					unlockAllVehiclesObj.gameObject.SetActive(false);
					PlayerPrefs.SetInt("SelectedRamp",PlayerPrefs.GetInt("TotalRampsUnlocked"));
					Application.LoadLevel("GamePlay");
					}
				
				}
				
				/// <summary>
				/// Rewarded-ad payout that adds completeCash at counter minus two, one entry below
				/// the one ShowFinalLc paid; for example, a counter of 4 pays completeCash[2]. It
				/// then selects the newest ramp and loads SelectRamp. A counter below 2 makes the
				/// index negative.
				/// </summary>
				public void LuckyReward()
				{
					doubleRewardObj.gameObject.SetActive(false);
					GameAnalytics.NewDesignEvent("LC:LuckyDoubleRewaed");
					PlayerPrefs.SetInt("UltraRampAvailCash",PlayerPrefs.GetInt("UltraRampAvailCash")+completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-2]);
					AdsManager.Instance.ShowToast(completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-2] + " Cash Added Successfully");
				PlayerPrefs.SetInt("SelectedRamp",PlayerPrefs.GetInt("TotalRampsUnlocked"));
					Application.LoadLevel("SelectRamp");
				}
		/// <summary>
		/// Adds the amount and announces it in a toast; for example, a counter of 5 adds
		/// completeCash[3].
		/// </summary>
		public void DoubleReward()
				{
					
					// Pays the same minus-two entry as LuckyReward and does not change scenes.
					PlayerPrefs.SetInt("UltraRampAvailCash",PlayerPrefs.GetInt("UltraRampAvailCash")+completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-2]);
					AdsManager.Instance.ShowToast(completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-2] + " Cash Added Successfully");
					
					
				}
				
				/// <summary>
				/// Edits completeCash in memory before ShowFinalLc reads it, so the boost reaches
				/// both the payout and the total label. On the newest ramp the entry triples, so
				/// 1000 becomes 3000; on a replay it becomes 500. The edit is not saved and lasts
				/// only while this component exists.
				/// </summary>
				public void LevelClearDoubleCash()
				{
					
					if(PlayerPrefs.GetInt("SelectedRamp")==PlayerPrefs.GetInt("TotalRampsUnlocked")){
					completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-1] *= 3;
					}
					else {
					completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-1] =500;
					}
					
					AdsManager.Instance.ShowToast(completeCash[PlayerPrefs.GetInt("TotalRampsUnlocked")-1] + " Cash Added Successfully");
					
					ShowFinalLc();
					
					
					
					
				}
				/// <summary>
				/// Sends the same text intent as the Share button, but setPackage limits delivery
				/// to one named app package. It then hides the share popup that the no-thanks path
				/// opened.
				/// </summary>
				public void FShare()
		{  
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
					AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
					intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
					intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
					intentObject.Call<AndroidJavaObject> ("setPackage", "com.facebook.katana");
					intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subject);
					intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), body);

					AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
					currentActivity.Call ("startActivity", intentObject);
					SharePopUp.SetActive(false);
			}
		public void CloseSharePopUp()
		{
			SharePopUp.SetActive(false);
			GameAnalytics.NewDesignEvent("LC:CloseSharePopUp");
		}
		/// <summary>
		/// Closing this popup grants the character. CharUnlocked2 becomes 1, which stops the
		/// no-thanks path from showing the popup again, and character 2 becomes the selection.
		/// </summary>
		public void UnlockCharPopUpClose()
		{
			UnlockCharPopUp.SetActive(false);
			PlayerPrefs.SetInt("CharUnlocked2",1);
			PlayerPrefs.SetInt("SelectedChar",2);
		}
				
		}
