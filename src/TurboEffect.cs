/*
 * Layers the visuals and sounds of a car's turbo. Play fires a burst particle and plays a one-shot
 * start sound. It starts the main particle and the looping sound only if they are not already
 * running, then calls PlayKill on the PersonSpeak found by tag in Awake. Stop ends the main
 * particle and fades the loop out. The isPlaying flag and the cached AudioController keep repeated
 * Play calls from stacking the main particle or the loop.
 */
using UnityEngine;

public class TurboEffect : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem mainTurboParticle;
    [SerializeField]
    private ParticleSystem[] turboParticles;
    [SerializeField]
    private AudioClip[] turboSounds;
    [SerializeField]
    private AudioClip turboStartSound;
    [SerializeField]
    private AudioClip turboSound;
    [SerializeField]
    private AudioClip turboStopSound;
    private AudioController turboAudioController;
    private int level;
    private bool isPlaying;
    private PersonSpeak personSpeak;


    void Awake()
    {
        // An object tagged PersonSpeak, carrying that component, must exist when this wakes, or
        // this lookup throws.
        personSpeak = GameObject.FindWithTag("PersonSpeak").GetComponent<PersonSpeak>();
    }


    public void Play()
    {
        PlayTurboParticle();
        PlayMainTurboParticle();
        PlayStartTurboSound();
        PlayTurboSound();
        personSpeak.PlayKill();
    }


    public void Stop()
    {
        StopMainTurboParticle();
        StopTurboSound();
    }


    private void PlayMainTurboParticle()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            mainTurboParticle.Play();
        }
    }


    private void StopMainTurboParticle()
    {
        if (isPlaying)
        {
            isPlaying = false;
            mainTurboParticle.Stop();
        }
    }


    private void PlayTurboParticle()
    {
        // Only the first particle system in the array is played, and it plays on every Play call,
        // even while turbo is already on.
        turboParticles[0].Play();
    }


    private void PlayStartTurboSound()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(turboStartSound, this.transform, 1, 100, 0.5f, 1);
    }


    private void PlayTurboSound()
    {
        if (!turboAudioController)
        {
            // The looping clip is spawned as a child and given an AudioController for fades. The
            // cached reference is what prevents a second loop from starting.
            turboAudioController = AudioManager.PlayAudioClip_LoopAsChild(turboSound, this.transform, 1, 100, 0.5f, 1).gameObject.AddComponent<AudioController>();
            turboAudioController.VolumeUpToMax(0.5f);
        }
    }


    private void StopTurboSound()
    {
        if (turboAudioController)
        {
            // Only fades the loop. PlayTurboSound creates a new loop only once this reference
            // reads as null, which Unity reports for a destroyed object.
            turboAudioController.VolumeDownToMin(0, true);
        }
    }


    private void PlayStopTurboSound()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(turboStopSound, this.transform, 1, 100, 0.25f, 1);
    }


    private void ResetLevel()
    {
        level = 0;
    }
}
