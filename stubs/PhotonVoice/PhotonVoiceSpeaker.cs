// Stand-in for Photon Voice's PhotonVoiceSpeaker (the library is not available here): the game only
// switches it on and off through Behaviour.enabled. There is no audio output.
using UnityEngine;

public class PhotonVoiceSpeaker : MonoBehaviour
{
}
