using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's spawnable vehicles with their camera and mobile controls. vehvalues maps each prefab's name to
/// its index in vehicleprefabs.
/// </summary>
public class RVehicleStarter : MonoBehaviour {
	public static RVehicleStarter obj;
	public GameObject carcamera;
	public GameObject mobilecontrols;
	public GameObject[] vehicleprefabs;
	public Dictionary<string, int> vehvalues = new Dictionary<string, int>();

	void Awake()
	{
		obj = this;
		for (int i = 0; i < vehicleprefabs.Length; i++) {
			vehvalues[vehicleprefabs[i].name] = i;
		}
	}
}
