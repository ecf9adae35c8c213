using System;
using Photon.Pun;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's Lobby scene from the start; the engine, the server and Parameter are static.
public class JobTests
{
    public JobTests()
    {
        Lobby.Build();
        Array.Clear(Parameter.isSpeaking);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame(0.1f);
        }
    }

    [Fact]
    public void JoiningCreatesARoomAndOnesOwnAvatar()
    {
        Frames(1);
        PhotonView own = Assert.Single(EngineHost.All<PhotonView>());
        Assert.Equal(1, own.Owner.ActorNumber);
        Assert.True(own.IsMine);
    }
}
