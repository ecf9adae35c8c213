/*
 * xUnit tests that run the Lobby scene in 0.1 s frames and check moving, dragging, seating,
 * speaking and scene loading against the app's components. The constructor rebuilds the scene and
 * clears Parameter.isSpeaking because both are static and would otherwise carry over between
 * tests. Helpers find an avatar by its owner's actor number and compare values with a 0.01
 * tolerance.
 */
using System;
using System.IO;
using System.Linq;
using Photon.Pun;
using Photon.Voice.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Each test plays the Lobby scene from the start, one at a time (all in one class).
public class JobTests
{
    public JobTests()
    {
        Lobby.Build();
        Array.Clear(Parameter.isSpeaking);
    }

    static void Frames(int count, string axis = "Vertical", float value = 0f)
    {
        // The axis keeps its value afterwards, so in the keys test Vertical stays at 1 while the
        // Horizontal frames run.
        EngineHost.Axes[axis] = value;
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame(0.1f);
        }
    }

    static Transform Avatar(int actorNumber) => EngineHost.All<PhotonView>().Single(v => v.Owner.ActorNumber == actorNumber).transform;

    static T Get<T>(int actorNumber) => Avatar(actorNumber).GetComponent<T>();

    static Color Colour(int actorNumber) => Get<Renderer>(actorNumber).material.color;

    static void Near(float expected, float actual) => Assert.Equal(expected, actual, 0.01f);

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).sqrMagnitude < 1e-4f, actual.ToString());

    [Fact]
    public void JoiningCreatesARoomAndOnesOwnAvatar()
    {
        Frames(1);
        Assert.True(Assert.Single(EngineHost.All<PhotonView>()).IsMine);
        Avatar(1);
    }

    [Fact]
    public void KeysMoveAndTurnOnlyOnesOwnAvatarInsideTheBounds()
    {
        Frames(2);
        PhotonNetwork.JoinOther("IntPlayer");
        Frames(10, "Vertical", 1f);
        // Ten frames of 0.1 s move the avatar 1 unit; sixty more stop it at the background's edge,
        // z = 5.
        Near(1f, Avatar(1).position.z);
        Frames(60, "Vertical", 1f);
        Near(5f, Avatar(1).position.z);
        Frames(10, "Horizontal", 1f);
        Near(1f, Avatar(1).forward.x);
        Near(Vector3.zero, Avatar(2).position);
    }

    [Fact]
    public void WithoutBackgroundOrEdgePointNothingMoves()
    {
        // Once removed from Objects, the background can no longer be found by its tag.
        EngineHost.Objects.RemoveAll(o => o.tag == "Background");
        EngineHost.All<RemotePlayerPlacer>()[0].edgePoint = null;
        Frames(5, "Vertical", 1f);
        Near(Vector3.zero, Avatar(1).position);
        Near(Vector3.zero, EngineHost.All<RemotePlayerPlacer>()[0].transform.GetChild(0).position);
    }

    [Fact]
    public void DragFollowsThePointerWithTheGrabOffsetInsideTheBoundsAndIgnoresKeys()
    {
        Frames(2);
        IntPlayerController own = Get<IntPlayerController>(1);
        own.OnBeginDrag(new() { position = new(430, 300, 0) });
        Frames(3, "Vertical", 1f);
        Near(Vector3.zero, Avatar(1).position);
        own.OnDrag(new() { position = new(482, 652, 0) });
        // With the camera 10 units up and a 60-degree field of view, one pixel spans 10·tan
        // 30°·2/600 = 5.7735/300 units on both axes. So 52 px right gives x ≈ 1.00, and 352 px up
        // would give z ≈ 6.77, held at the bound of 5. The facing still follows the unclamped 52
        // by 352 px motion.
        Near(new Vector3(52 * 5.7735f / 300, 0, 5), Avatar(1).position);
        Near(new Vector3(52, 0, 352).normalized, Avatar(1).forward);
    }

    [Fact]
    public void VoiceAndColourOfEachPlayerBrightWhileSpeaking()
    {
        string wav = Path.GetTempFileName();
        // The first 4000 samples alternate between +8000 and -8000, and the other 4000 are silent.
        byte[] samples = Enumerable.Range(0, 8000).SelectMany(i => BitConverter.GetBytes((short)(i < 4000 ? 8000 - i % 2 * 16000 : 0))).ToArray();
        File.WriteAllBytes(wav, [.. "RIFF\0\0\0\0WAVEfmt \x10\0\0\0\x01\0\x01\0\x40\x1f\0\0\0\0\0\0\x02\0\x10\0data\0\x3e\0\0"u8, .. samples]);
        Recorder.PlayWav(wav);
        PhotonNetwork.JoinOther("IntPlayer");
        Frames(5);
        // Actor 2 is the local client: JoinOther made the room and took actor 1 before the local
        // client joined it, and joining built actor 1's avatar as well.
        Assert.True(Parameter.isSpeaking[2] && Get<PhotonView>(2).IsMine && !Get<AudioSource>(2).enabled);
        Assert.Equal((Parameter.color[1].g / 255f, 0.5f, 1f), (Colour(1).g, Colour(1).a, Colour(2).a));
        Frames(10);
        Assert.False(Parameter.isSpeaking[2]);
        Near(0.5f, Colour(2).a);

        AudioSource other = Get<AudioSource>(1);
        Assert.True(other.enabled && Get<Speaker>(1).enabled && !Get<Recorder>(1).enabled);
        Assert.Equal((1f, 0.5f, 2f), (other.spatialBlend, other.minDistance, other.maxDistance));
        Get<PhotonView>(2).RPC("UpdateSpeakingStatus", RpcTarget.All, 1, true);
        Assert.False(Parameter.isSpeaking[1]);
    }

    [Fact]
    public void ActiveSeatsAreSpreadOnTheHalfCircleFacingTheCentre()
    {
        Frames(1);
        Transform placer = EngineHost.All<RemotePlayerPlacer>()[0].transform;
        // Seats sit 3 units from the centre, the distance of EdgePoint; the inactive Seat3 stays
        // at the origin.
        Near(new Vector3(-1.5f, 0, -2.598f), placer.GetChild(0).position);
        Near(new Vector3(-0.5f, 0, 0.866f), placer.GetChild(1).forward);
        Near(Vector3.zero, placer.GetChild(2).position);
    }

    [Fact]
    public void TheHeadFacesTheOriginAfterTheAvatarMoved()
    {
        Frames(12, "Vertical", 1f);
        Near(new Vector3(0, 0, -1), Avatar(1).GetChild(0).forward);
    }

    [Fact]
    public void TheButtonLoadsTheNamedScene()
    {
        // Its sceneName was never set, so loading leaves the scene as Lobby.
        SceneLoader unnamed = new GameObject("Unnamed").AddComponent<SceneLoader>();
        unnamed.LoadScene();
        Assert.Equal("Lobby", EngineHost.SceneName);
        EngineHost.All<SceneLoader>()[0].LoadScene();
        Assert.Equal("App", EngineHost.SceneName);
        Assert.Empty(EngineHost.Objects);
    }
}
