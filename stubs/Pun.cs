// Stand-in for Photon PUN 2 and Photon's cloud: an in-process server of rooms and players, no network.
using System;
using System.Collections.Generic;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun;

public static class PhotonNetwork
{
    class Room
    {
        public int MaxPlayers, LastActorNumber;
        public readonly List<Func<GameObject>> Instantiated = new();
    }

    static readonly List<Room> rooms = new();
    static Room currentRoom;
    public static Player LocalPlayer { get; private set; }
    static Room OpenRoom => rooms.Find(r => r.LastActorNumber < r.MaxPlayers);

    // Host side: a function that builds each prefab inactive.
    public static readonly Dictionary<string, Func<GameObject>> Prefabs = new();

    public static void Reset()
    {
        rooms.Clear();
        currentRoom = null;
    }

    /// <summary>
    /// Calls OnConnectedToMaster at once and returns nothing, where PUN returns a bool and reports
    /// the connection later.
    /// </summary>
    public static void ConnectUsingSettings() => Callback(c => c.OnConnectedToMaster());

    public static void JoinRandomRoom()
    {
        Room room = OpenRoom;
        if (room == null)
        {
            Callback(c => c.OnJoinRandomFailed(32760, "No match found"));
        }
        else
        {
            Join(room);
        }
    }

    /// <summary>
    /// roomName is ignored and OnCreatedRoom is never called, unlike in PUN; the room is joined at
    /// once.
    /// </summary>
    public static void CreateRoom(string roomName, RoomOptions roomOptions)
    {
        rooms.Add(new Room { MaxPlayers = roomOptions.MaxPlayers });
        Join(rooms[^1]);
    }

    static void Join(Room room)
    {
        LocalPlayer = new Player { ActorNumber = ++room.LastActorNumber };
        currentRoom = room;
        room.Instantiated.ForEach(build => build());
        Callback(c => c.OnJoinedRoom());
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        Player owner = LocalPlayer;
        currentRoom.Instantiated.Add(() => Build(prefabName, position, rotation, owner));
        return currentRoom.Instantiated[^1]();
    }

    // Host side: another client joins and instantiates a prefab.
    public static void JoinOther(string prefabName)
    {
        Room room = OpenRoom;
        if (room == null)
        {
            rooms.Add(room = new Room { MaxPlayers = 20 });
        }
        Player other = new Player { ActorNumber = ++room.LastActorNumber };
        room.Instantiated.Add(() => Build(prefabName, Vector3.zero, Quaternion.identity, other));
        if (room == currentRoom)
        {
            room.Instantiated[^1]();
        }
    }

    static GameObject Build(string prefabName, Vector3 position, Quaternion rotation, Player owner)
    {
        GameObject built = Prefabs[prefabName]();
        built.GetComponent<PhotonView>().Owner = owner;
        built.transform.position = position;
        built.transform.rotation = rotation;
        built.SetActive(true);
        return built;
    }

    static void Callback(Action<MonoBehaviourPunCallbacks> call) => Array.ForEach(EngineHost.Behaviours<MonoBehaviourPunCallbacks>(), call);
}

public enum RpcTarget
{
    All
}

public class PunRPC : Attribute;

public class PhotonView : MonoBehaviour
{
    public Player Owner { get; internal set; }
    public bool IsMine => Owner == PhotonNetwork.LocalPlayer;

    /// <summary>
    /// target is ignored: matching PunRPC methods run at once on this object's components only,
    /// with nothing sent over a network.
    /// </summary>
    public void RPC(string methodName, RpcTarget target, params object[] parameters)
    {
        foreach (Component c in gameObject.components.ToArray())
        {
            if (c.Method(methodName) is { } method && method.IsDefined(typeof(PunRPC), false))
            {
                method.Invoke(c, parameters);
            }
        }
    }
}

public class MonoBehaviourPun : MonoBehaviour
{
    public PhotonView photonView => GetComponent<PhotonView>();
}

public class MonoBehaviourPunCallbacks : MonoBehaviourPun
{
    public virtual void OnConnectedToMaster() { }
    public virtual void OnJoinedLobby() { }
    public virtual void OnJoinRandomFailed(short returnCode, string message) { }
    public virtual void OnJoinedRoom() { }
}
