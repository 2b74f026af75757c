// Stand-in for Photon Voice's PhotonVoiceRecorder (the library is not available here): only the
// members the game calls. There is no microphone; Transmit is a plain switch.
using UnityEngine;

public class PhotonVoiceRecorder : MonoBehaviour
{
	public bool Transmit { get; set; }
}
