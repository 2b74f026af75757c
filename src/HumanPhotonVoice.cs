/*
 * Holds a character's voice recorder, speaker and audio source, registers with the scene's
 * PhotonVoiceManager, and toggles playback and transmission.
 */
using UnityEngine;

public class HumanPhotonVoice : MonoBehaviour {

    [SerializeField]
    PhotonVoiceRecorder photonVoiceRecorder;
    [SerializeField]
    PhotonVoiceSpeaker photonVoiceSpeaker;
    [SerializeField]
    AudioSource audioSource;

    public void Initialized(bool isMine)
    {
        // Needs an object tagged PhotonVoiceManager in the scene; otherwise FindWithTag returns
        // null and this line throws.
        GameObject.FindWithTag("PhotonVoiceManager").GetComponent<PhotonVoiceManager>().Login(this, isMine);
    }

    public void Mute(bool isMute)
    {
        photonVoiceSpeaker.enabled = isMute;
        audioSource.enabled = isMute;
    }

    public void Transmit(bool isTransmit)
    {
        photonVoiceRecorder.Transmit = isTransmit;
    }
}
