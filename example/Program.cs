/*
 * Reads one command per line and runs it on the scene from Lobby.Build. After each command that
 * succeeds, it prints every avatar's owner, ownership, position, headings, alpha and speaking
 * flag, then the seat positions and the scene name. A command that throws prints the error and the
 * usage instead, and the loop reads on; end of input ends the program.
 */
using System;
using System.Linq;
using Photon.Pun;
using Photon.Voice.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

// The host: plays the Lobby scene at 0.1 s a frame with the commands read from standard input.
Lobby.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        // Parses word i; a missing word or a non-number throws and is caught below.
        Func<int, float> n = i => float.Parse(w[i]);
        switch (w[0])
        {
            case "frames":
                // n(1) is compared as a float, so "frames 2.5" runs three frames.
                for (int i = 0; i < n(1); i++)
                {
                    EngineHost.Frame(0.1f);
                }
                break;
            // Any other axis name falls through to default and prints the usage.
            case "axis" when w[1] is "Horizontal" or "Vertical":
                EngineHost.Axes[w[1]] = n(2);
                break;
            case "drag":
                IntPlayerController own = EngineHost.All<PhotonView>().First(v => v.IsMine).GetComponent<IntPlayerController>();
                PointerEventData to = new() { position = new(n(3), n(4), 0) };
                // Begin, drag and end come at once with the same end point, so a drag is a single
                // step from (X1,Y1) to (X2,Y2).
                own.OnBeginDrag(new() { position = new(n(1), n(2), 0) });
                own.OnDrag(to);
                own.OnEndDrag(to);
                break;
            case "mic":
                Recorder.PlayWav(w[1]);
                break;
            case "join":
                PhotonNetwork.JoinOther("IntPlayer");
                break;
            case "speak" when w[2] is "on" or "off":
                EngineHost.All<PhotonView>().First(v => v.Owner.ActorNumber == n(1)).RPC("UpdateSpeakingStatus", RpcTarget.All, (int)n(1), w[2] == "on");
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
        // GetBaseException unwraps the TargetInvocationException that reflection calls such as RPC
        // throw, so the inner message is shown.
        Console.WriteLine(e.GetBaseException().Message + "\nusage: frames N | axis Horizontal|Vertical V | drag X1 Y1 X2 Y2 | mic FILE | join | speak ACTOR on|off | load");
        continue;
    }
    foreach (PhotonView v in EngineHost.All<PhotonView>())
    {
        Console.WriteLine($"avatar {v.Owner.ActorNumber} mine {v.IsMine} at {v.transform.position} heading {Heading(v.transform):F0} head {Heading(v.transform.GetChild(0)):F0} alpha {v.GetComponent<Renderer>().material.color.a} speaking {Parameter.isSpeaking[v.Owner.ActorNumber]}");
    }
    Console.WriteLine($"seats {string.Join(" ", EngineHost.Objects.Where(o => o.name.StartsWith("Seat")).Select(o => o.transform.position))}");
    Console.WriteLine("scene " + EngineHost.SceneName);
}

// Yaw of the forward vector in degrees, measured from +z towards +x: (1,0,0) gives 90 and (0,0,-1)
// gives 180.
static float Heading(Transform t) => Mathf.Atan2(t.forward.x, t.forward.z) * Mathf.Rad2Deg;
