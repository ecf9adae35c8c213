using System;
using System.Linq;
using Photon.Pun;
using Photon.Voice.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

// The host's part: plays the Lobby scene at 0.1 s a frame, fed with the commands read from standard input.
Lobby.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (w[0])
        {
            case "frames":
                for (int i = int.Parse(w[1]); i > 0; i--)
                {
                    EngineHost.Frame(0.1f);
                }
                break;
            case "axis" when w[1] is "Horizontal" or "Vertical":
                EngineHost.Axes[w[1]] = float.Parse(w[2]);
                break;
            case "drag":
                Lobby.Drag(new Vector2(float.Parse(w[1]), float.Parse(w[2])), new Vector2(float.Parse(w[3]), float.Parse(w[4])));
                break;
            case "mic":
                Recorder.PlayWav(w[1]);
                break;
            case "join":
                PhotonNetwork.JoinOther("IntPlayer");
                break;
            case "speak" when w[2] is "on" or "off":
                Lobby.Speak(int.Parse(w[1]), w[2] == "on");
                break;
            case "load":
                EngineHost.All<SceneLoader>()[0].LoadScene();
                break;
            default:
                throw new FormatException();
        }
    }
    catch (Exception e)
    {
        Console.WriteLine(e.GetBaseException().Message);
        Console.WriteLine("usage: frames N | axis Horizontal|Vertical V | drag X1 Y1 X2 Y2 | mic FILE | join | speak ACTOR on|off | load");
        continue;
    }
    foreach (PhotonView view in EngineHost.All<PhotonView>())
    {
        Transform t = view.transform;
        Console.WriteLine($"avatar {view.Owner.ActorNumber} mine {view.IsMine} at {t.position} heading {Heading(t):F0} head {Heading(t.GetChild(0)):F0} alpha {view.GetComponent<Renderer>().material.color.a} speaking {Parameter.isSpeaking[view.Owner.ActorNumber]}");
    }
    Console.WriteLine($"seats {string.Join(" ", EngineHost.Objects.Where(o => o.name.StartsWith("Seat")).Select(o => o.transform.position))}");
    Console.WriteLine("scene " + EngineHost.SceneName);
}

static float Heading(Transform t) => Mathf.Atan2(t.forward.x, t.forward.z) * Mathf.Rad2Deg;
