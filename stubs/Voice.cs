// Stand-in for Photon Voice's Recorder and Speaker. The microphone is a device: a 16-bit PCM mono WAV file
// that the host names stands in for it. No voice is sent or played.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

namespace Photon.Voice.Unity;

public class LevelMeter
{
    public float CurrentAvgAmp { get; internal set; }
}

public class Recorder : MonoBehaviour
{
    static string device;
    static short[] samples = new short[0];
    static int sampleRate = 1, read;

    public bool TransmitEnabled { get; set; }
    public bool IsCurrentlyTransmitting => enabled && TransmitEnabled;
    public string MicrophoneDevice => device;
    public LevelMeter LevelMeter { get; } = new LevelMeter();

    // Host side: the WAV file the microphone plays from now on.
    public static void PlayWav(string path)
    {
        byte[] wav = File.ReadAllBytes(path);
        for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
        {
            string chunk = Encoding.ASCII.GetString(wav, i, 4);
            if (chunk == "fmt ")
            {
                sampleRate = BitConverter.ToInt32(wav, i + 12);
            }
            else if (chunk == "data")
            {
                int size = Math.Min(BitConverter.ToInt32(wav, i + 4), wav.Length - i - 8);
                samples = MemoryMarshal.Cast<byte, short>(wav.AsSpan(i + 8, size & ~1)).ToArray();
            }
        }
        device = path;
        read = 0;
    }

    // Each frame: Time.deltaTime's worth of samples, their mean absolute value from 0 to 1.
    void Update()
    {
        int count = Math.Min((int)MathF.Round(Time.deltaTime * sampleRate), samples.Length - read);
        float sum = 0f;
        for (int i = 0; i < count; i++)
        {
            sum += Math.Abs(samples[read + i] / 32768f);
        }
        read += count;
        LevelMeter.CurrentAvgAmp = count > 0 ? sum / count : 0f;
    }
}

public class Speaker : MonoBehaviour;
