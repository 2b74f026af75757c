/*
 * Plays the human's sound effects: three one-shot clips attached to the human, and a looping
 * footstep sound that is created once and then paused and resumed.
 */
using UnityEngine;

public class HumanAudio : MonoBehaviour {

	[SerializeField]
	AudioClip getItem;
	[SerializeField]
	AudioClip getWeapon;
	[SerializeField]
	AudioClip footsteps;
	[SerializeField]
	AudioClip fellIntoWater;

	AudioSource footsteps_AudioSource;
	bool isPlayingFootsteps = false;

	public void PlayGetItem() {
		AudioManager.PlayAudioClip_OneShotAsChild(getItem, transform, 1, 5, 0.5f, 1);
	}

	public void PlayGetWeapon() {
		AudioManager.PlayAudioClip_OneShotAsChild(getWeapon, transform, 1, 5, 0.5f, 1);
	}

	public void PlayFellIntoWater() {
		AudioManager.PlayAudioClip_OneShotAsChild(fellIntoWater, transform, 1, 10, 1, 1);
	}

	public void PlayFootsteps() {
		// The flag makes repeated calls harmless, so this can be called every frame while walking.
		if(!isPlayingFootsteps) {
			isPlayingFootsteps = true;
			// The loop source is made on first use and reused afterwards, and StopFootsteps only
			// pauses it.
			if(!footsteps_AudioSource) {
				footsteps_AudioSource = AudioManager.PlayAudioClip_LoopAsChild(footsteps, transform, 1, 10, 1, 1);
			}
			else {
				footsteps_AudioSource.Play();
			}
		}
	}

	public void StopFootsteps() {
		if(isPlayingFootsteps) {
			isPlayingFootsteps = false;
			if(footsteps_AudioSource) {
				footsteps_AudioSource.Pause();
			}
		}
	}
}
