// Stand-in for Photon Voice's Recorder and Speaker, a WAV file for the microphone. No voice is sent.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Photon.Voice.Unity;

public class LevelMeter
{
    public float CurrentAvgAmp { get; internal set; }
}

public class Recorder : MonoBehaviour
{
    static short[] samples = [];
    static int sampleRate = 1, read;

    public bool TransmitEnabled { get; set; }
    public bool IsCurrentlyTransmitting => enabled && TransmitEnabled;
    public string MicrophoneDevice => "WAV file";
    public LevelMeter LevelMeter { get; } = new();

    // Host side: a 16-bit mono WAV file with a 44-byte header.
    public static void PlayWav(string path)
    {
        byte[] wav = File.ReadAllBytes(path);
        sampleRate = BitConverter.ToInt32(wav, 24);
        samples = MemoryMarshal.Cast<byte, short>(wav.AsSpan(44, wav.Length - 44 & ~1)).ToArray();
        read = 0;
    }

    void Update()
    {
        int count = Math.Min((int)MathF.Round(Time.deltaTime * sampleRate), samples.Length - read);
        LevelMeter.CurrentAvgAmp = samples.Skip(read).Take(count).Select(s => Math.Abs(s / 32768f)).DefaultIfEmpty().Average();
        read += count;
    }
}

public class Speaker : MonoBehaviour;
