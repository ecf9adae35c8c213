/*
 * Static settings shared across the player scripts: speaking flags and colors indexed by actor
 * number, the speaking amplitude threshold, and the 3D voice falloff distances.
 */
using UnityEngine;

public class Parameter : MonoBehaviour
{
    /// <summary>
    /// Indices 0 to 20; written by the audio manager's RPC and read by the color manager.
    /// </summary>
    public static bool[] isSpeaking = new bool[21];
    public static float speakingThreshold = 0.03f; // 発話判定の閾値
    public static float maxVolumeDistance = 2.0f;
    public static float minVolumeDistance = 0.5f;

    /// <summary>
    /// 20 entries, so actor numbers 0 to 19 get a color.
    /// </summary>
    public static Color32[] color = new Color32[]
    {
        new Color32(74, 102, 220, 255),
        new Color32(66, 111, 213, 255),
        new Color32(255, 99, 71, 255),
        new Color32(163, 60, 206, 255),
        new Color32(125, 236, 48, 255),
        new Color32(54, 147, 187, 255),
        new Color32(255, 210, 0, 255),
        new Color32(181, 251, 42, 255),
        new Color32(8, 243, 137, 255),
        new Color32(226, 21, 140, 255),
        new Color32(115, 82, 205, 255),
        new Color32(0, 236, 172, 255),
        new Color32(195, 90, 210, 255),
        new Color32(32, 221, 87, 255),
        new Color32(240, 128, 232, 255),
        new Color32(138, 63, 204, 255),
        new Color32(230, 123, 229, 255),
        new Color32(94, 94, 211, 255),
        new Color32(255, 58, 162, 255),
        new Color32(248, 115, 204, 255)
    };
}
