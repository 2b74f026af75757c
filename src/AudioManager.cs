/*
 * Static helpers that create a new GameObject with an AudioSource, set it to fully 3D sound, start
 * the clip and return the source. The one-shot helpers place the sound at a world position or
 * under a parent transform, so it follows that transform. They schedule destruction after the
 * clip's length. The looping helper schedules none, so its object remains until it or its parent
 * is destroyed.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	//在指定位置播放单一的声音，播放后会被摧毁
	public static AudioSource PlayAudioClip_OneShot(AudioClip clip, Vector3 position, float minDistance = 1, float maxDistance = 500, float volume = 1, float pitch = 1) {
		GameObject go = new GameObject("One shot audio");
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.minDistance = minDistance;
		source.maxDistance = maxDistance;
		source.volume = volume;
		source.pitch = pitch;
		source.spatialBlend = 1;//播放3D音频
		source.Play();
		// The delay is the clip length at normal speed. With pitch above 1 the object outlives the
		// sound, and below 1 the sound is cut off early.
		Destroy(go, clip.length);
		return source;
	}

	//作为子物体播放声音  播放后会被摧毁
	public static AudioSource PlayAudioClip_OneShotAsChild(AudioClip clip, Transform father, float minDistance, float maxDistance, float volume, float pitch = 1) {
		GameObject go = new GameObject("One shot audio");
		// Position is set before parenting, so the object sits at the parent's origin.
		go.transform.position = father.position;
		go.transform.parent = father;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.minDistance = minDistance;
		source.maxDistance = maxDistance;
		source.volume = volume;
		source.pitch = pitch;
		source.spatialBlend = 1;//播放3D音频
		source.Play();
		Destroy(go, clip.length);
		return source;
	}

	//作为子物体无限循环播放，不会自动销毁
	public static AudioSource PlayAudioClip_LoopAsChild(AudioClip clip, Transform father, float minDistance, float maxDistance, float volume, float pitch = 1) {
		GameObject go = new GameObject("One shot audio");
		go.transform.position = father.position;
		go.transform.parent = father;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.minDistance = minDistance;
		source.maxDistance = maxDistance;
		source.volume = volume;
		source.pitch = pitch;
		// Looping with no scheduled Destroy, unlike the one-shot helpers.
		source.loop = true;
		source.spatialBlend = 1;//播放3D音频
		source.Play();


		return source;
	}



}
