// Stand-in for Photon PUN 2 and Photon's cloud: an in-process server holding rooms and players, no network.
using System;
using System.Collections.Generic;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun;

public static class PhotonNetwork
{
    record Made(string PrefabName, Vector3 Position, Quaternion Rotation, Player Owner);

    class Room
    {
        public int MaxPlayers, LastActorNumber;
        public readonly List<Made> Instantiated = new();
    }

    static readonly List<Room> rooms = new();
    static Room currentRoom;
    public static Player LocalPlayer { get; private set; }

    // Prefabs are engine assets: the host registers a function that builds each one inactive.
    public static readonly Dictionary<string, Func<GameObject>> Prefabs = new();

    public static void Reset()
    {
        rooms.Clear();
        currentRoom = null;
        LocalPlayer = new Player();
    }

    public static void ConnectUsingSettings() => Callback(c => c.OnConnectedToMaster());

    public static void JoinRandomRoom()
    {
        Room room = rooms.Find(r => r.LastActorNumber < r.MaxPlayers);
        if (room == null)
        {
            Callback(c => c.OnJoinRandomFailed(32760, "No match found"));
        }
        else
        {
            Join(room);
        }
    }

    public static void CreateRoom(string roomName, RoomOptions roomOptions)
    {
        rooms.Add(new Room { MaxPlayers = roomOptions.MaxPlayers });
        Join(rooms[^1]);
    }

    static void Join(Room room)
    {
        LocalPlayer = new Player { ActorNumber = ++room.LastActorNumber };
        currentRoom = room;
        room.Instantiated.ForEach(made => Build(made));
        Callback(c => c.OnJoinedRoom());
    }

    // Kept in the room for later joiners.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation) => Build(Keep(currentRoom, new Made(prefabName, position, rotation, LocalPlayer)));

    // Host side: another client joins the room with space (or creates one) and instantiates a prefab there.
    public static void JoinOther(string prefabName)
    {
        Room room = rooms.Find(r => r.LastActorNumber < r.MaxPlayers);
        if (room == null)
        {
            rooms.Add(room = new Room { MaxPlayers = 20 });
        }
        Made made = Keep(room, new Made(prefabName, Vector3.zero, Quaternion.identity, new Player { ActorNumber = ++room.LastActorNumber }));
        if (room == currentRoom)
        {
            Build(made);
        }
    }

    static Made Keep(Room room, Made made)
    {
        room.Instantiated.Add(made);
        return made;
    }

    static GameObject Build(Made made)
    {
        GameObject built = Prefabs[made.PrefabName]();
        built.GetComponent<PhotonView>().Owner = made.Owner;
        built.transform.position = made.Position;
        built.transform.rotation = made.Rotation;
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

    // Runs the [PunRPC] method of that name on this object's components, on this client.
    public void RPC(string methodName, RpcTarget target, params object[] parameters)
    {
        foreach (Component c in gameObject.components.ToArray())
        {
            if (c.Method(methodName)?.IsDefined(typeof(PunRPC), false) == true)
            {
                c.Method(methodName).Invoke(c, parameters);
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
