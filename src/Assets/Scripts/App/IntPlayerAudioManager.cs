/*
 * The owner's copy turns its microphone level into a speaking flag each frame and sends changes by
 * RPC. Every copy stores the flag in the shared Parameter.isSpeaking table by actor number. Awake
 * splits the roles: the owner only records and transmits, and remote copies only play the voice in
 * 3D.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Voice.Unity;

public class IntPlayerAudioManager : MonoBehaviourPun
{
    public Speaker speaker;
    public Recorder recorder;
    public AudioSource audioSource;
    private int localPlayerID;
    private bool prevIsSpeaking = false;

    void Awake()
    {
        // Read in Awake, so this is the local client's actor number. Only the owner sends it, and
        // the RPC handler rejects it unless it matches the view owner.
        localPlayerID = PhotonNetwork.LocalPlayer.ActorNumber;
        InitAudioComponents();
    }

    void Update()
    {
        if (!photonView.IsMine) return;

        float currentAmplitude = recorder.LevelMeter.CurrentAvgAmp;
        Debug.Log($"[AudioDebug] amplitude: {currentAmplitude}");
        bool isSpeaking = (currentAmplitude > Parameter.speakingThreshold);

        // Sends only on transitions, so a steady state costs no network traffic.
        if (isSpeaking != prevIsSpeaking)
        {
            // RpcTarget.All includes the sender, so the owner's own table is updated as well.
            photonView.RPC("UpdateSpeakingStatus", RpcTarget.All, localPlayerID, isSpeaking);
            prevIsSpeaking = isSpeaking;
        }
    }

    [PunRPC]
    private void UpdateSpeakingStatus(int playerID, bool isSpeaking)
    {
        if (photonView.Owner == null || playerID != photonView.Owner.ActorNumber)
        {
            Debug.LogWarning($"[IntPlayerAudioManager] Player {playerID} does not own this view");
            return;
        }
        // Keeps the index inside the 21-slot table, 0 to 20.
        if (playerID < 0 || playerID >= Parameter.isSpeaking.Length)
        {
            Debug.LogWarning($"[IntPlayerAudioManager] Player {playerID} is out of range");
            return;
        }

        // ここで配列を更新
        Parameter.isSpeaking[playerID] = isSpeaking;
        Debug.Log($"[IntPlayerAudioManager] Player {playerID} isSpeaking: {isSpeaking}");
    }

    void InitAudioComponents()
    {
        if (photonView.IsMine)
        {
            recorder.enabled = true;
            recorder.TransmitEnabled = true;
            Debug.Log("[AudioInit] Recorder enabled: " + recorder.enabled);
            Debug.Log("[AudioInit] Recorder isRecording: " + recorder.IsCurrentlyTransmitting);
            Debug.Log("[AudioInit] Microphone device: " + recorder.MicrophoneDevice);
            speaker.enabled = false;
            audioSource.enabled = false;
        }
        else
        {
            recorder.enabled = false;
            speaker.enabled = true;
            audioSource.enabled = true;
            Setup3DAudio(audioSource);
        }
    }

    /// <summary>
    /// Full 3D sound with logarithmic falloff between Parameter.minVolumeDistance and
    /// maxVolumeDistance (0.5 and 2.0 by default), and no Doppler shift.
    /// </summary>
    void Setup3DAudio(AudioSource source)
    {
        source.spatialBlend = 1.0f;
        source.rolloffMode = AudioRolloffMode.Logarithmic;
        source.minDistance = Parameter.minVolumeDistance;
        source.maxDistance = Parameter.maxVolumeDistance;
        source.dopplerLevel = 0f;
        source.spread = 0f;
        source.reverbZoneMix = 1.0f;
    }
}
