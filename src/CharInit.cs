/*
 * Sets up the driving scene from PlayerPrefs and starts online play. Start reads the saved
 * character, ramp, vehicle class and tutorial and temp-level flags, then switches on the matching
 * entries of the parallel object arrays. For a temp level on any ramp other than 2, it instead
 * spawns the C1 vehicle prefab and wires it into the camera, settings and level-complete audio.
 * StartDrivePress either starts the Photon connection or hands single play to the enter/exit
 * player. The Photon callbacks then chain connect, join or create a room, and load the multiplayer
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.Linq.Expressions;
public class CharInit : Photon.PunBehaviour {

	//***The Settings Instance***//
	private RCC_Settings RCCSettingsInstance;
	/// <summary>
	/// Fetches RCC_Settings.Instance on first access and reuses the cached reference after that.
	/// </summary>
	private RCC_Settings RCCSettings{
		get{
			if(RCCSettingsInstance == null)
				RCCSettingsInstance = RCC_Settings.Instance;

			return RCCSettingsInstance;
		}
	}
    public GameObject startButton;
    public GameObject characterControls;
    /// <summary>
    /// Assigned in Awake, so a later instance's Awake overwrites it.
    /// </summary>
    public static CharInit _inst;
    /// <summary>
    /// Indexed with the 1-based SelectedChar value minus one, and allPlayerControls uses the same
    /// index, so the two arrays must line up entry for entry.
    /// </summary>
    public GameObject[] AllChars;
    public GameObject[] AllVehiclesClasses;
    public GameObject[] Allramps;
    public GameObject[] allAudios;
    public GameObject[] allPlayerControls;
    public GameObject[] allRampControls;
    public GameObject car1;
    public GameObject controlsObj;
    public GameObject rootOfPlayer;
    public GameObject playercanvas;
    public GameObject[] challenges;
    /// <summary>
    /// Indexed by CharToInstPos minus one; Start sets that key to 1 when it is missing, which
    /// selects the first entry.
    /// </summary>
    public Vector3[] charPostoInst;
    public Transform CharPos;
    public GameObject challengeObjNew;
    public GameObject playerVehicle;
    
    /// <summary>
    /// Used as MaxPlayers when a room has to be created after a random join fails.
    /// </summary>
    public byte maxPlayersPerRoom;
    public string buildVersion;
    /// <summary>
    /// Set by connect, so OnConnectedToMaster joins a room only after a connect request.
    /// </summary>
    bool isConnecting;

    public GameObject loadingObj;
    void Awake()
    {
        _inst = this;
    }
    GameObject vh;
    /// <summary>
    /// Static, so the chosen prefab stays reachable after this instance is destroyed.
    /// </summary>
    public static GameObject originalgo;
    private static string _selectedname;
    // Use this for initialization
    void Start()
    {

        // Physics.gravity is global, so this undoes the stronger gravity that the complete trigger
        // sets.
        Physics.gravity = new Vector3(0, -9.81f, 0);
        if (!PlayerPrefs.HasKey("CharToInstPos"))
        {
            PlayerPrefs.SetInt("CharToInstPos", 1);
        }
        if (PlayerPrefs.GetInt("IsTutorialDone") == 1)
        {
            // Ramp 2 moves the character to CharPos's world position; other ramps use a stored
            // local offset, for example CharToInstPos 1 gives charPostoInst[0].
            if (PlayerPrefs.GetInt("SelectedRamp") == 2)
            {
                AllChars[PlayerPrefs.GetInt("SelectedChar") - 1].transform.position = CharPos.transform.position;
            }
            else
            {
                AllChars[PlayerPrefs.GetInt("SelectedChar") - 1].transform.localPosition = charPostoInst[PlayerPrefs.GetInt("CharToInstPos") - 1];
            }
            // Always class 1, so AllVehiclesClasses[0] is the entry enabled below.
            PlayerPrefs.SetInt("VehicleClassSelected", 1);
            if (PlayerPrefs.GetInt("isPlayingTempLevel") == 0)
            {
                AllChars[PlayerPrefs.GetInt("SelectedChar") - 1].gameObject.SetActive(true);

                allPlayerControls[PlayerPrefs.GetInt("SelectedChar") - 1].gameObject.SetActive(true);
                AllVehiclesClasses[PlayerPrefs.GetInt("VehicleClassSelected") - 1].gameObject.SetActive(true);
                Allramps[PlayerPrefs.GetInt("SelectedRamp") - 1].gameObject.SetActive(true);
                allRampControls[PlayerPrefs.GetInt("SelectedRamp") - 1].gameObject.SetActive(true);

            }

            if (PlayerPrefs.GetInt("isPlayingTempLevel") == 1) //for challenge modes/new level
            {
                // The audio index comes from TotalRampsUnlocked, not SelectedRamp: with 3 ramps
                // unlocked, allAudios[2] is enabled.
                allAudios[PlayerPrefs.GetInt("TotalRampsUnlocked") - 1].gameObject.SetActive(true);
                AllVehiclesClasses[PlayerPrefs.GetInt("VehicleClassSelected") - 1].gameObject.SetActive(true);
                allRampControls[PlayerPrefs.GetInt("SelectedRamp") - 1].gameObject.SetActive(true);
                Allramps[PlayerPrefs.GetInt("SelectedRamp") - 1].gameObject.SetActive(true);
                if (PlayerPrefs.GetInt("SelectedRamp") == 2)
                {
                    AllChars[PlayerPrefs.GetInt("SelectedChar") - 1].gameObject.SetActive(true);
                    allPlayerControls[PlayerPrefs.GetInt("SelectedChar") - 1].gameObject.SetActive(true);
                }
                else
                {
                    // Temp levels on other ramps skip the on-foot character and drive a spawned
                    // vehicle instead.
                    characterControls.gameObject.SetActive(false);
                    RVehicleStarter.obj.carcamera.SetActive(true);
                    // vehvalues maps the key C1 to an index into vehicleprefabs.
                    int veh = RVehicleStarter.obj.vehvalues["C1"];
                    _selectedname = "C1";
                    originalgo = RVehicleStarter.obj.vehicleprefabs[veh];
                    vh = Instantiate(originalgo, new Vector3(681, 2358.38f, 471.80f), originalgo.transform.rotation);
                    // Passes rootOfPlayer to any Act handler on the car; DontRequireReceiver
                    // avoids an error if none exists.
                    vh.transform.GetComponentInParent<RCC_CarControllerV3>().SendMessage("Act", rootOfPlayer, SendMessageOptions.DontRequireReceiver);
                    GameManager.SelectedVehicle = vh.transform.GetComponentInParent<RCC_CarControllerV3>().gameObject.name;
                    RVehicleStarter.obj.mobilecontrols.SetActive(true);
                    RCCSettings.autoReset = true;
                    LevelComplete.playercarsounds = vh.transform.Find("All Audio Sources").gameObject;
                    RCC_Camera.obj.playerCar = vh.transform;
                    // Shows the player canvas half a second later through MakePlayerCanvastrue.
                    Invoke("MakePlayerCanvastrue", 0.5f);

                }
           
            }
        }
      
    }
    void MakePlayerCanvastrue()
    {
        Debug.Log("MakePlayerCanvastrue");
        playercanvas.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartDrivePress()
    {
         // Any value other than 0 or 1 does nothing.
         if (PlayerPrefs.GetInt("IsPlayingMultiPlayerMode") == 1)
        {
            connect();
            loadingObj.gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("IsPlayingMultiPlayerMode") == 0)
        {

            // During the tutorial, car1 is hidden and the controls are shown before driving
            // starts.
            if (PlayerPrefs.GetInt("IsTutorialDone") == 0)
            {
                car1.gameObject.SetActive(false);
                controlsObj.gameObject.SetActive(true);
                if (TutorialManagerScript.inst)
                {
                    TutorialManagerScript.inst.MakecontrolsFalse();
                }
            }

            RCC_EnterExitPlayer.inst.StartDrivePress();

            if (PlayerPrefs.GetInt("IsTutorialDone") == 1)
            {
                allAudios[PlayerPrefs.GetInt("TotalRampsUnlocked") - 1].gameObject.SetActive(true);
            }
        }
       
     

    }


    /////////////////////////Multiplayer////////////////////////

    public void connect()
    {
        isConnecting = true;

        // If already connected, this goes straight to matchmaking; otherwise OnConnectedToMaster
        // does it once the connection is up.
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else

        {
            PhotonNetwork.ConnectUsingSettings(buildVersion);
        }
    }

    //Callbacks

    public override void OnConnectedToMaster()
    {
        if (isConnecting)
        {
            PhotonNetwork.JoinRandomRoom();
            
        }
    }

    public override void OnDisconnectedFromPhoton()
    {
        Debug.LogWarning("DemoAnimator/Launcher: OnDisconnectedFromPhoton() was called by PUN");
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        // No open room was found, so this creates an unnamed room capped at maxPlayersPerRoom; the
        // creator then arrives in OnJoinedRoom.
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = maxPlayersPerRoom;
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }

    public override void OnJoinedRoom()
    {
        if (PhotonNetwork.room.PlayerCount == 2)
        {
            Debug.Log("maxplayers");
        }

        // Every player who joins, creator or not, loads the multiplayer scene; the player count
        // check only logs.
        PhotonNetwork.LoadLevel("GameManagerMultiPlayer");
    }
    void OnPhotonPlayerConnected(PhotonPlayer other)
    {
    }
    void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        Debug.Log("playerLeft");
    }
}
