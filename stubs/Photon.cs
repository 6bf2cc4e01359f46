// Stand-in for Photon PUN, with an in-process room server in place of Photon's cloud. The server answers on
// the next frame, as the network would; its callbacks go by name to every active script, as PUN sends them.
// The other racer is driven from the host: OpponentWaits, OpponentJoins and OpponentLeaves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
    }
}

public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient }

public class RoomOptions
{
    public byte MaxPlayers;
}

public class Room
{
    public byte MaxPlayers;
    public int PlayerCount;
    public bool visible = true, open = true;
}

public class PhotonPlayer
{
    readonly string nickName;
    int score;
    public PhotonPlayer(string nickName) => this.nickName = nickName;

    public void AddScore(int value)
    {
        score += value;
        Debug.Log("photon " + nickName + " score " + score);
    }
}

public class PhotonView : MonoBehaviour
{
    public bool isMine;

    /// <summary>Runs the [PunRPC] method of that name on this view's object (here, every target is this process).</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // The target is ignored: the method runs here on this object alone, where PUN sends the
        // call over the network to the players that the target names.
        foreach (var script in gameObject.GetComponents<MonoBehaviour>())
            if (script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.IsDefined(typeof(PunRPC), true) == true)
                Engine.Send(script, methodName, parameters ?? new object[0]);
    }
}

public static class PhotonNetwork
{
    /// <summary>Stands in for the Resources folder that PUN instantiates prefabs from, by name.</summary>
    public static readonly Dictionary<string, GameObject> Prefabs = new();
    public static bool connected;
    public static Room room;
    public static bool isMasterClient;
    public static PhotonPlayer player = new PhotonPlayer("player");
    static readonly PhotonPlayer opponent = new PhotonPlayer("opponent");
    static Room waiting;
    static string lastPrefab;
    static GameObject opponentCar;

    static void Callback(string name, params object[] args)
    {
        foreach (var script in Engine.Behaviours().ToList()) Engine.Send(script, name, args);
    }

    /// <summary>
    /// gameVersion is ignored, whereas PUN only puts clients of the same version together.
    /// </summary>
    public static void ConnectUsingSettings(string gameVersion) => Engine.Later(() =>
    {
        connected = true;
        Debug.Log("photon connected");
        Callback("OnConnectedToMaster");
    });

    /// <summary>
    /// Resets at once and sends no OnDisconnectedFromPhoton, which PUN calls after a disconnect.
    /// </summary>
    public static void Disconnect()
    {
        connected = false;
        room = waiting = null;
        isMasterClient = false;
        player = new PhotonPlayer("player");
    }

    public static void JoinRandomRoom() => Engine.Later(() =>
    {
        if (waiting != null && waiting.open && waiting.PlayerCount < waiting.MaxPlayers)
        {
            room = waiting;
            waiting = null;
            room.PlayerCount++;
            isMasterClient = false;
            Debug.Log("photon joined a room of " + room.PlayerCount);
            Callback("OnJoinedRoom");
        }
        else
        {
            Debug.Log("photon no room to join");
            Callback("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
        }
    });

    public static void CreateRoom(string roomName, RoomOptions roomOptions, object typedLobby) => Engine.Later(() =>
    {
        room = new Room { MaxPlayers = roomOptions.MaxPlayers, PlayerCount = 1 };
        isMasterClient = true;
        Debug.Log("photon opened a room of " + room.MaxPlayers);
        Callback("OnJoinedRoom");
    });

    /// <summary>
    /// Leaves at once with no OnLeftRoom callback, which PUN sends once the room is left.
    /// </summary>
    public static void LeaveRoom(bool becomeInactive = true)
    {
        room = null;
        isMasterClient = false;
        Debug.Log("photon left the room");
    }

    public static void LoadLevel(string levelName) => Application.LoadLevel(levelName);

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        lastPrefab = prefabName;
        var go = UnityEngine.Object.Instantiate(Prefabs[prefabName], position, rotation);
        go.GetComponent<PhotonView>().isMine = true;
        return go;
    }

    /// <summary>The other racer opens a room and waits in it.</summary>
    public static void OpponentWaits()
    {
        waiting = new Room { MaxPlayers = 2, PlayerCount = 1 };
        Debug.Log("photon the opponent waits in a room");
    }

    /// <summary>The other racer joins this player's room; its car appears, named Opponent.</summary>
    public static void OpponentJoins()
    {
        if (room == null || !room.open || room.PlayerCount >= room.MaxPlayers)
        {
            Debug.Log("photon the opponent finds no room");
            return;
        }
        room.PlayerCount++;
        Callback("OnPhotonPlayerConnected", opponent);
        if (lastPrefab == null) return;
        opponentCar = UnityEngine.Object.Instantiate(Prefabs[lastPrefab], Vector3.zero, Quaternion.identity);
        opponentCar.name = "Opponent";
        opponentCar.tag = "Player";
    }

    public static void OpponentLeaves()
    {
        if (room == null || room.PlayerCount < 2) return;
        room.PlayerCount--;
        if (opponentCar) UnityEngine.Object.Destroy(opponentCar);
        Callback("OnPhotonPlayerDisconnected", opponent);
    }
}
