/*
 * Resets the engine and the in-process Photon server, then creates the Lobby objects in code and
 * registers a builder for the IntPlayer prefab in PhotonNetwork.Prefabs. Build must run before any
 * frame, and each call starts over with no objects, no axis values and no rooms.
 */
using System.Reflection;
using Photon.Pun;
using Photon.Voice.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

// Builds the Lobby scene and the IntPlayer prefab as their Unity files hold them.
public static class Lobby
{
    public static void Build()
    {
        // LoadScene clears EngineHost.Objects, so it must come before any object is created.
        SceneManager.LoadScene("Lobby");
        EngineHost.Axes.Clear();
        PhotonNetwork.Reset();

        Transform mainCamera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform;
        // Ten units above the origin and pitched 90 degrees, so the camera looks straight down the
        // -y axis.
        mainCamera.position = new Vector3(0, 10, 0);
        mainCamera.rotation = Quaternion.Euler(90, 0, 0);

        // A flat 10 by 10 box centred on the origin, spanning -5 to 5 on both x and z.
        new GameObject("Background") { tag = "Background" }.AddComponent<Collider>().bounds = new Bounds(Vector3.zero, new Vector3(10, 0, 10));

        new GameObject("IntPlayerGenerator").AddComponent<IntPlayerGenerator>();

        RemotePlayerPlacer placer = new GameObject("RemotePlayerPlacer").AddComponent<RemotePlayerPlacer>();
        placer.centerPoint = new GameObject("CenterPoint").transform;
        placer.edgePoint = new GameObject("EdgePoint").transform;
        placer.edgePoint.position = new Vector3(3, 0, 0);
        for (int i = 1; i <= 3; i++)
        {
            new GameObject("Seat" + i).transform.parent = placer.transform;
        }
        // Children are listed in creation order, so index 2 is Seat3, which is left inactive.
        placer.transform.GetChild(2).gameObject.SetActive(false);

        SceneLoader loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        typeof(SceneLoader).GetField("sceneName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(loader, "App");

        PhotonNetwork.Prefabs["IntPlayer"] = () =>
        {
            GameObject player = new GameObject("IntPlayer");
            // Created inactive so that Awake on its components waits until PhotonNetwork.Build has
            // set the owner and pose and then activates it.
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
}
