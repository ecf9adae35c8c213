using System.Linq;
using System.Reflection;
using Photon.Pun;
using Photon.Voice.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

// Builds the Lobby scene and the IntPlayer prefab in code, as their files in the Unity project hold them,
// and gives the pointer and the other players' clients to the host.
public static class Lobby
{
    public static void Build()
    {
        SceneManager.LoadScene("Lobby");
        EngineHost.Axes.Clear();
        PhotonNetwork.Reset();

        GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.position = new Vector3(0, 10, 0);
        mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);

        GameObject background = new GameObject("Background") { tag = "Background" };
        background.AddComponent<Collider>().bounds = new Bounds(Vector3.zero, new Vector3(10, 0, 10));

        new GameObject("IntPlayerGenerator").AddComponent<IntPlayerGenerator>();

        RemotePlayerPlacer placer = new GameObject("RemotePlayerPlacer").AddComponent<RemotePlayerPlacer>();
        placer.centerPoint = new GameObject("CenterPoint").transform;
        placer.edgePoint = new GameObject("EdgePoint").transform;
        placer.edgePoint.position = new Vector3(3, 0, 0);
        for (int i = 1; i <= 3; i++)
        {
            new GameObject("Seat" + i).transform.parent = placer.transform;
        }
        placer.transform.GetChild(2).gameObject.SetActive(false);

        SceneLoader loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        typeof(SceneLoader).GetField("sceneName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(loader, "App");

        PhotonNetwork.Prefabs["IntPlayer"] = () =>
        {
            GameObject player = new GameObject("IntPlayer");
            player.SetActive(false);
            player.AddComponent<PhotonView>();
            player.AddComponent<Renderer>();
            player.AddComponent<IntPlayerColorManager>();
            IntPlayerAudioManager audio = player.AddComponent<IntPlayerAudioManager>();
            audio.recorder = player.AddComponent<Recorder>();
            audio.speaker = player.AddComponent<Speaker>();
            audio.audioSource = player.AddComponent<AudioSource>();
            player.AddComponent<IntPlayerController>();
            GameObject head = new GameObject("Head");
            head.transform.parent = player.transform;
            head.transform.localPosition = new Vector3(0, 1.5f, 0);
            head.AddComponent<PlayerHeadFaceOrigin>();
            return player;
        };
    }

    // The pointer begins a drag at one pixel on one's own avatar, drags it to another and ends there.
    public static void Drag(Vector2 from, Vector2 to)
    {
        IntPlayerController own = EngineHost.All<IntPlayerController>().First(c => c.GetComponent<PhotonView>().IsMine);
        own.OnBeginDrag(new PointerEventData { position = from });
        own.OnDrag(new PointerEventData { position = to });
        own.OnEndDrag(new PointerEventData { position = to });
    }

    // That player's client tells everyone whether they speak.
    public static void Speak(int actorNumber, bool speaking) =>
        EngineHost.All<PhotonView>().First(v => v.Owner.ActorNumber == actorNumber).RPC("UpdateSpeakingStatus", RpcTarget.All, actorNumber, speaking);
}
