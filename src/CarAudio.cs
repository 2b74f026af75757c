/*
 * Plays the car's sound effects on this object, either through AudioManager or through an
 * AudioSource added here. Looping sounds (engine, brake, breathing) keep a reference to their
 * AudioSource so a later call can stop them. One-shot sounds are handed to AudioManager, which
 * gets either this transform or the car's current world position. The brake source lives on this
 * GameObject and is reused. The engine and breathing sources come back from AudioManager, and
 * stopping them destroys their GameObjects.
 */
using UnityEngine;

public class CarAudio : MonoBehaviour
{
	[SerializeField] private AudioClip carEngineStart;
	[SerializeField] private AudioClip carEngine;
	[SerializeField] private AudioClip carBrake;
	[SerializeField] private AudioClip carCrash;
	[SerializeField] private AudioClip carExplosion;
	[SerializeField] private AudioClip getItem;
	[SerializeField] private AudioClip getWeapon;
	[SerializeField] private AudioClip breathe;
	[SerializeField] private AudioClip beenPoison;
	[SerializeField] private AudioClip fellIntoWater;
	[SerializeField] private AudioClip bubbling;

	private AudioSource engine_AudioSource;
	private AudioSource brake_AudioSource;
	private AudioSource breathe_AudioSource;

	private void Start () 
	{
	}

	public void PlayBrake()
	{
		// The source is created on the first call, looping at low volume. Later calls only restart
		// it if it was stopped, so calling this every frame never stacks extra sources.
		if(brake_AudioSource == null)
		{
			brake_AudioSource = gameObject.AddComponent<AudioSource>();
			brake_AudioSource.clip = carBrake;
			brake_AudioSource.loop = true;
			brake_AudioSource.minDistance = 1;
			brake_AudioSource.volume = 0.2f;
			brake_AudioSource.Play();
		}
		else if (!brake_AudioSource.isPlaying)
		{
			brake_AudioSource.Play();
		}
	}

	public void PlayEngineSound()
	{
		// Each call replaces the stored reference, so StopEngineSound destroys only the most
		// recently returned source. Play must therefore come before stop.
		engine_AudioSource = AudioManager.PlayAudioClip_LoopAsChild(carEngine, transform, 1, 10, 0.5f, 1);
	}

	public void StopEngineSound()
	{
		Destroy(engine_AudioSource.gameObject);
	}

	public void PlayBrakeStop()
	{
		// This only stops playback; the source is kept, and PlayBrake plays it again.
		brake_AudioSource.Stop();
	}

	public void PlayEngineStart()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(carEngineStart, transform, 1f, 10, 0.2f, 1);
	}

	public void PlayCrash()
	{
		// Crash and explosion pass a world position instead of this transform, and they use much
		// larger numbers in the fourth argument (100 and 500) than the other sounds do.
		AudioManager.PlayAudioClip_OneShot(carCrash, transform.position, 1f, 100, 0.2f, 1);
	}

	public void PlayExplosion()
	{
		AudioManager.PlayAudioClip_OneShot(carExplosion, transform.position, 1f, 500, 1, 1);
	}

	public void PlayGetItem()
    {
		AudioManager.PlayAudioClip_OneShotAsChild(getItem, transform, 1f, 5, 0.5f, 1);
	}

	public void PlayGetWeapon()
    {
		AudioManager.PlayAudioClip_OneShotAsChild(getWeapon, transform, 1f, 5, 0.5f, 1);
	}

	public void PlayBreathe()
	{
		// While the reference is set, repeated calls do nothing. After StopBreathe destroys the
		// object, Unity's null check treats the destroyed source as null, so a later call creates
		// a fresh one.
		if(breathe_AudioSource == null)
			breathe_AudioSource = AudioManager.PlayAudioClip_LoopAsChild(breathe, transform, 1f, 5f, 1, 1);
	}

	public void StopBreathe()
	{
		if(breathe_AudioSource != null)
		{
			Destroy(breathe_AudioSource.gameObject);
		}
	}
	
	public void PlayBeenPoison()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(beenPoison, transform, 1f, 30, 0.5f, 1);
	}
	
	public void PlayFellIntoWater()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(fellIntoWater, transform, 1f, 30, 1, 1);
	}

	public void PlayBubbling()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(bubbling, transform, 1f, 5, 1, 1);
	}
}
