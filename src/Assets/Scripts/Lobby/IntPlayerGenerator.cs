/*
 * Connects with the project's Photon settings and joins any open room, or creates one for up to 20
 * players. It then spawns a networked IntPlayer prefab at the origin.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class IntPlayerGenerator : MonoBehaviourPunCallbacks
{
    void Start()
    {
        PhotonNetwork.ConnectUsingSettings();
    }

    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    public override void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        // ルームが無い場合は新規作成
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = 20; 
        // A null name lets the server assign one.
        PhotonNetwork.CreateRoom(null, roomOptions);
    }

    public override void OnJoinedRoom()
    {
        PhotonNetwork.Instantiate("IntPlayer", Vector3.zero, Quaternion.identity);
    }
}
