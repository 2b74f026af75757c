/*
 * Fades this object's AudioSource volume up or down with coroutines, changing it by one unit per
 * second of frame time. A request is ignored while a fade in the same direction runs. Starting a
 * fade stops a running fade in the other direction, so at most one fade is active. A downward fade
 * can destroy the object when it ends.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour {

	AudioSource myAudioSource;

	bool isVolumeUping;//音量上升中
	bool isVolumeDowning;//音量下降中
	Coroutine volumeUp, volumeDown;

	void Awake(){
		myAudioSource = GetComponent<AudioSource> ();//获取到音频播放器
	}


    public void VolumeUpToMax(float maxVolume) {
		if (!isVolumeUping) {
			volumeUp = StartCoroutine (VolumeUpToMax2 (maxVolume));
		}
	}

	public void VolumeDownToMin(float minVolume,bool finishedToDestroy){
		if (!isVolumeDowning) {
			volumeDown = StartCoroutine (VolumeDownToMin2 (minVolume, finishedToDestroy));
		}

	}
    IEnumerator VolumeUpToMax2(float maxVolume) {


        if (isVolumeDowning)
        {
            StopCoroutine(volumeDown);
            isVolumeDowning = false;
        }

        // Starts from the current volume, so an interrupted fade continues from where it stopped.
        float volume = myAudioSource.volume;

        isVolumeUping = true;
		while (volume < maxVolume) {
			// From 0 to 1 takes about one second; the clamp stops the last step from overshooting
			// maxVolume.
			volume += Time.deltaTime;
			volume = volume > maxVolume ? maxVolume : volume;
			myAudioSource.volume = volume;

			yield return null;
		}

        isVolumeUping = false;
	}

	IEnumerator VolumeDownToMin2(float minVolume,bool finishedToDestroy){

        if (isVolumeUping)
        {
            StopCoroutine(volumeUp);
            isVolumeUping = false;
        }
        float volume = myAudioSource.volume;

		isVolumeDowning = true;

		// The zero check also ends the loop when minVolume is negative.
		while (volume > 0f && volume > minVolume) {
			volume -= Time.deltaTime;
			volume = volume < minVolume ? minVolume : volume;
			myAudioSource.volume = volume;
			yield return null;
		}

		isVolumeDowning = false;

		// Reached only if the fade finished; a fade stopped by an upward fade never destroys the
		// object.
		if (finishedToDestroy) {
			Destroy (gameObject);
		
		}
	}
		

}
