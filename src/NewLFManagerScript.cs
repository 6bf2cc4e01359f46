/*
 * Runs the level-fail screen. Awake counts fails in PlayerPrefs, and ShowLF pays a fixed 500 cash,
 * swaps the controls and music for the fail panel and end camera, schedules an ad and reports the
 * failed ramp. ButtonActions handles the panel's buttons. The fail counter links the two: each
 * wake adds one, and once two fails have built up, Play resets the counter and shows the
 * unlock-all-ramps offer instead of retrying.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GameAnalyticsSDK;
public class NewLFManagerScript : MonoBehaviour {
	public GameObject lfObj;
	public GameObject lfBg;
	public GameObject doubleCash;
	public GameObject freeCash;
	public GameObject storeBtn;
	public GameObject backBtn;
	public GameObject newVehiclesBtn;
	public GameObject unlockAllBtn;
	public GameObject PlayBtn;
	public GameObject shareBtn;
		/// <summary>
		/// Static handle to the instance that woke last.
		/// </summary>
		public static NewLFManagerScript inst;
		public Text totalCash;
		public GameObject storeObj;
		public GameObject UnlockAllrampsObj;
		public Text skillText;
		public Text damageText;
		public Text totalText;
		public GameObject[] allBgSounds;
		public GameObject completeSound;

	public GameObject controlsCanvas;
	public GameObject characterControls;
	public GameObject lastCamera;
		

		void Awake()
		{
				inst = this;

			if(PlayerPrefs.HasKey("FailCount")==false)
				{
			
				PlayerPrefs.SetInt("FailCount",0);
				}
				// Counts a fail each time this component wakes, that is once per load of its
				// scene, not when ShowLF runs; the first run leaves it at 1.
				PlayerPrefs.SetInt("FailCount",PlayerPrefs.GetInt("FailCount")+1);

			}
		// Use this for initialization
		void Start () {
			
		
		}
	
		// Update is called once per frame
		void Update () {
				totalCash.text=PlayerPrefs.GetInt("UltraRampAvailCash").ToString();
			}
			
			
		
			public void ShowLF(){
				// Every fail still pays 500 cash, added before the panel appears so the Update
				// label picks it up.
				PlayerPrefs.SetInt("UltraRampAvailCash",PlayerPrefs.GetInt("UltraRampAvailCash")+500);
				for(int i=0;i<allBgSounds.Length;i++){
					allBgSounds[i].gameObject.SetActive(false);
				}
				completeSound.gameObject.SetActive(true);
				controlsCanvas.gameObject.SetActive(false);
				characterControls.gameObject.SetActive(false);
				// Switches to the end camera while the character controls are turned off.
				lastCamera.gameObject.SetActive(true);
				lfObj.gameObject.SetActive(true);
				LfAnims();

				
				// The fail ad is scheduled only once more than one ramp is unlocked.
				if(PlayerPrefs.GetInt("TotalRampsUnlocked")>1){
				AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelFail,AdsManager.Instance.levelFailAdDelay,0);
				}
				GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Ramp"+PlayerPrefs.GetInt("SelectedRamp"));
				// Sets standard downward gravity before leaving play, whatever value was set
				// before.
				Physics.gravity = new Vector3(0f,-9.81f,0f);
			}
		/// <summary>
		/// Uses the same staggered entrance as the level-complete screen, but without the
		/// doubleCash element.
		/// </summary>
		void LfAnims(){
		iTween.ScaleFrom(lfBg, iTween.Hash("x", 0, "y", 0,"time",0.5f,"easeType",iTween.EaseType.easeInOutBounce,"delay",0.3f));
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
		
		/// <summary>
		/// Button names are matched exactly by independent ifs. ChangeVehicle reloads GamePlay and
		/// logs under LF:ChangeRamp.
		/// </summary>
		public void ButtonActions(string clickedButton){
				if(clickedButton=="Back"){
				Application.LoadLevel("CharSelection");
				GameAnalytics.NewDesignEvent("LF:Back");
				}
				
				if(clickedButton=="ChangeVehicle"){
				Application.LoadLevel("GamePlay");
				GameAnalytics.NewDesignEvent("LF:ChangeRamp");
				}
				
				if(clickedButton=="Store"){
				storeObj.gameObject.SetActive(true);
				GameAnalytics.NewDesignEvent("LF:Store");
				}
				
				if(clickedButton=="FreeCash"){
				AdsManager.Instance.ShowRewardedVideo(RewardType.Coins);
				GameAnalytics.NewDesignEvent("LF:FreeCash");
				}
				
				if(clickedButton=="DoubleCash"){
				AdsManager.Instance.ShowRewardedVideo(RewardType.DoubleReward);
				GameAnalytics.NewDesignEvent("LF:DoubleCash");
				}
				if(clickedButton=="Unlock"){
				Purchaser.Instance.BuyProductID(Purchasers.unlockAllVehiclesNormalMode); //purchase
				GameAnalytics.NewDesignEvent("LF:Unlock");
				}
				if(clickedButton=="UnlockEverything"){
				Purchaser.Instance.BuyProductID(Purchasers.unlockAllNormalMode); //purchase
				GameAnalytics.NewDesignEvent("LF:UnlockEverything");
				}
				if(clickedButton=="Play"){
					
					// From the second counted fail on, the counter resets and the unlock-all-ramps
					// offer replaces the retry.
					if((PlayerPrefs.GetInt("FailCount")>=2)){
						PlayerPrefs.SetInt("FailCount",0);
					
						UnlockAllrampsObj.gameObject.SetActive(true);
					}
					else{
				Application.LoadLevel("GamePlay");
				GameAnalytics.NewDesignEvent("LF:Play");	
				}
				}
				
				if(clickedButton=="ChangeRamp"){
				Application.LoadLevel("SelectRamp");
				GameAnalytics.NewDesignEvent("LF:ChangeRamp");
				
				}
				if(clickedButton=="unlockallramps"){
					// Buys all ramps from the offer that Play opened; the offer panel is not
					// closed here.
					Purchaser.Instance.BuyProductID(Purchasers.unlockAllRampsNormalMode); //purchase
				}
				if(clickedButton=="unlockallrampsnothanks"){
					
					// Declining retries directly. FailCount was already reset when the offer
					// opened, so the offer needs two more counted fails to appear again.
					UnlockAllrampsObj.gameObject.SetActive(false);
					Application.LoadLevel("GamePlay");
					GameAnalytics.NewDesignEvent("LF:Play");
					}
					
					
				
				
				}
				void OnTriggerEnter(Collider other) {
				
			}
				
		}
