using UnityEngine;

/// <summary>
/// The race car's script. CompleteTriggerCheckerMultiPlayer sends CheckForComnplete to the car's root view
/// when a car reaches the finish: this player's car wins, the other racer's car loses.
/// </summary>
public class PlayerCarMultiPlayer : Photon.PunBehaviour {

	[PunRPC]
	void CheckForComnplete()
	{
		if (photonView.isMine) {
			GameManagerMultiPlayer.inst.ShowLC();
		} else {
			GameManagerMultiPlayer.inst.ShowLF();
		}
	}
}
