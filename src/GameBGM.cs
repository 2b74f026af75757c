/*
 * Plays looping menu or game music through one AudioSource with volume fades. When something is
 * already playing, PlayMenuBGM and PlayGameBGM go through SwitchBGM, which fades down, stops the
 * source and calls the same method again. On that second call nothing is playing, so the new clip
 * starts and fades up to its own ceiling. The two fade coroutines share the volume field and the
 * isVolumeUping and isVolumeDowning flags, and each cancels or yields to the other. Nothing plays
 * unless GameOptions.BGM is 1.
 */
using System.Collections;
using UnityEngine;

public class GameBGM : MonoBehaviour
{
    [SerializeField]
    private AudioClip menuBGM;
    [SerializeField]
    private AudioClip gameBGM;

    [SerializeField]
    private AudioSource myAudioSource;

    /// <summary>
    /// Current fade level. Both coroutines read and write it and copy it onto the source each
    /// frame.
    /// </summary>
    private float volume;

    [SerializeField]
    private bool isVolumeUping;
    [SerializeField]
    private bool isVolumeDowning;

    [SerializeField, Range(0f, 1f)]
    private float maxVolume = 1f;

    public void Play()
    {
        if (GameOptions.BGM == 1)
        {
            if (myAudioSource.volume == 0f)
            {

            }
            else
            {
                // Takes the source's current volume so a later fade starts from that level.
                volume = myAudioSource.volume;
            }
            myAudioSource.loop = true;
            myAudioSource.Play();
        }
    }
    private void Pause()
    {
        myAudioSource.Pause();
    }
    public void Stop()
    {
        myAudioSource.Stop();
    }
    public void SwitchBGM(DelegatePlay delegatePlay)
    {
        // Started by name so that StopCoroutine("VolumeDown") in VolumeUp can cancel it.
        StartCoroutine("VolumeDown", delegatePlay);
    }
    public delegate void DelegatePlay();
    public void PlayMenuBGM()
    {
        if (GameOptions.BGM == 1)
        {
            if (myAudioSource.isPlaying)
            {
                SwitchBGM(PlayMenuBGM);
            }
            else
            {
                // Menu music fades up to 0.5; starting from 0 at about one unit per second, this
                // takes roughly half a second.
                maxVolume = 0.5f;
                StartCoroutine("VolumeUp", maxVolume);
                myAudioSource.clip = menuBGM;
                myAudioSource.loop = true;
                myAudioSource.Play();
            }
        }
    }
    
    public void PlayGameBGM()
    {
        if(GameOptions.BGM == 1)
        {
            if (myAudioSource.isPlaying)
            {
                SwitchBGM(PlayGameBGM);
            }
            else
            {
                // Game music fades up only to 0.25.
                maxVolume = 0.25f;
                StartCoroutine("VolumeUp", maxVolume);
                myAudioSource.clip = gameBGM;
                myAudioSource.loop = true;
                myAudioSource.Play();
            }
        }        
    }
    /// <summary>
    /// Raises the volume by Time.deltaTime per frame, about one unit per second, clamped to the
    /// ceiling. A running fade-down is cancelled first, and the loop ends early if a fade-down
    /// starts.
    /// </summary>
    private IEnumerator VolumeUp(float _maxVolume)
    {
        if (isVolumeDowning)
        {
            isVolumeDowning = false;
            StopCoroutine("VolumeDown");
        }
        isVolumeUping = true;
        while(volume < _maxVolume)
        {
            volume += Time.deltaTime;
            volume = (volume > _maxVolume ? _maxVolume : volume);
            myAudioSource.volume = volume;
            yield return null;
            if (isVolumeDowning)
            {
                break;
            }
        }
        isVolumeUping = false;
    }
    /// <summary>
    /// Lowers the volume by Time.deltaTime per frame down to 0, cancelling a running fade-up first
    /// and ending early if a fade-up starts.
    /// </summary>
    private IEnumerator VolumeDown(DelegatePlay delegatePlay)
    {
        if(isVolumeUping)
        {
            isVolumeUping = false;
            StopCoroutine("VolumeUp");
        }
        isVolumeDowning = true;
        while (volume > 0f)
        {
            volume -= Time.deltaTime;
            volume = (volume < 0f ? 0f : volume);
            myAudioSource.volume = volume;
            yield return null;
            if (isVolumeUping)
            {
                break;
            }
        }
        isVolumeDowning = false;
        // The delegate runs only when the fade-down ended on its own. If a fade-up took over, the
        // source keeps playing and the switch is dropped.
        if (!isVolumeUping)
        {
            Stop();
            delegatePlay();
        }
    }
}
