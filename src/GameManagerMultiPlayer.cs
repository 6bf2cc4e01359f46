/*
 * Runs a two-player Photon race session. On scene start it network-spawns the locally chosen
 * vehicle at a spawn point picked by the current room size, and the master client shows a waiting
 * panel. When the room holds two players it is closed and hidden. A level load with both present
 * sends StartCountDown to all clients, which swaps the waiting panel for a short start banner,
 * enables the driving canvas and points the camera at the local car. ShowLC and ShowLF end the
 * session by showing a result panel, leaving the room and scheduling an ad.
 */
using UnityEngine;
using System.Collections;
using GameAnalyticsSDK;

public class GameManagerMultiPlayer : Photon.PunBehaviour {

	public GameObject[] defaultPlayerPrefab;
	public GameObject[] spawnpoints;
	public GameObject playObjRef;
	public GameObject rcc_Canvas;
	/// <summary>
	/// Each client aims this camera at its own spawned car once the countdown ends.
	/// </summary>
	public RCC_Camera RCC_Camera;
	public GameObject waitingForAnotherPlayer;
	public GameObject startGameMultiplayer;
	public static GameManagerMultiPlayer inst;
	public GameObject lcobj,lfObj;

	void Start()
	{
		inst = this;
		// The driving canvas stays hidden until StartCountDown turns it on, so nobody can drive
		// during the wait.
		rcc_Canvas.gameObject.SetActive (false);
		Debug.Log(PlayerPrefs.GetInt ("multiPlayerSelectedVehicle"));
		// The saved vehicle choice is 1-based, so choice 3 maps to defaultPlayerPrefab[2]. The
		// spawn point comes from the room size at this moment: the first player in gets
		// spawnpoints[0] and the second gets spawnpoints[1].
		playObjRef = PhotonNetwork.Instantiate(defaultPlayerPrefab [PlayerPrefs.GetInt ("multiPlayerSelectedVehicle")-1].name, spawnpoints [PhotonNetwork.room.PlayerCount - 1].transform.position, spawnpoints [PhotonNetwork.room.PlayerCount - 1].transform.rotation, 0);
		if (!PhotonNetwork.isMasterClient)
			return;
		waitingForAnotherPlayer.gameObject.SetActive (true);
	}

	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		Debug.Log ("Other player arrived");
	}

	[PunRPC]
	IEnumerator StartCountDown()
	{
		Debug.Log ("StartGameMultiPlayer");
		yield return new WaitForSeconds (0.75f);
		waitingForAnotherPlayer.gameObject.SetActive (false);
		startGameMultiplayer.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		startGameMultiplayer.gameObject.SetActive (false);
		rcc_Canvas.gameObject.SetActive (true);
		if (playObjRef != null) {
			RCC_Camera.SetPlayerCar (playObjRef.gameObject);
		}
	}

	public override void OnJoinedRoom()
	{

		// Closing and hiding the room at two players keeps a third client from joining or finding
		// it.
		if (PhotonNetwork.room.PlayerCount == 2)
		{
			Debug.Log ("maxplayers");
			PhotonNetwork.room.visible = false;
			PhotonNetwork.room.open = false;
		}

	}

	void OnLevelWasLoaded(int level) {
		Debug.Log ("LevelWasLoaded");
		if (PhotonNetwork.room.PlayerCount == 2)
		{
			// PhotonTargets.All runs the countdown on every client, including the sender, so both
			// screens switch together.
			photonView.RPC("StartCountDown", PhotonTargets.All, null);
			GameAnalytics.NewDesignEvent("MULTIPLAYER:MultiplayerStarted");
		}
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer other)
	{

		Debug.Log("playerLeft");
		if (AdsManager.Instance) {

			AdsManager.Instance.ShowToast ("One of the player has left the game");

		}
	}
	public override void OnDisconnectedFromPhoton() {
		Debug.LogWarning("DemoAnimator/Launcher: OnDisconnectedFromPhoton() was called by PUN");

		if (AdsManager.Instance) {

			AdsManager.Instance.ShowToast ("One of the player has left the game");

		}
	}

	void Update()
	{
	}

	public void ShowLC()
	{
		lcobj.gameObject.SetActive (true);
		rcc_Canvas.gameObject.SetActive (false);
		// Both end screens leave the room and clear IsPlayingMultiPlayerMode the same way; only
		// the panel shown and the analytics event differ.
		PhotonNetwork.LeaveRoom (true);
		PlayerPrefs.SetInt ("IsPlayingMultiPlayerMode", 0);
		AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelComplete, AdsManager.Instance.levelCompleteAdDelay, 0);
		GameAnalytics.NewDesignEvent ("MULTIPLAYER:MultiplayerCompleted");
	}


	public void ShowLF()
	{


		lfObj.gameObject.SetActive (true);
		rcc_Canvas.gameObject.SetActive (false);
		PhotonNetwork.LeaveRoom (true);
		PlayerPrefs.SetInt ("IsPlayingMultiPlayerMode", 0);
		AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelComplete, AdsManager.Instance.levelCompleteAdDelay, 0);
		GameAnalytics.NewDesignEvent ("MULTIPLAYER:MultiplayerFailed");
	}


}
