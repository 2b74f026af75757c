/*
 * Plays a random voice clip from one of four groups at the object's position, half a second after
 * it is asked for, and ignores further requests until that clip has finished. Each Play method
 * sets the shared isSpeaking flag. DelayPlay then schedules SpeakEnd to clear it, and StopSpeak
 * clears it at once and cancels both pending invokes.
 */
using UnityEngine;
using System;

public class PersonSpeak : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] voice_EatSomething;
    [SerializeField]
    private AudioClip[] voice_Hurt;
    [SerializeField]
    private AudioClip[] voice_Kill;
    [SerializeField]
    private AudioClip[] voice_Normal;
    private AudioClip nowAudioClip;

    private bool isSpeaking;

    private void SpeakEnd()
    {
        isSpeaking = false;
    }

    public void StopSpeak()
    {
        isSpeaking = false;
        CancelInvoke("DelayPlay");
        CancelInvoke("SpeakEnd");
    }

    public void PlayEatSomething()
    {
        if (!isSpeaking)
        {
            isSpeaking = true;
            // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
            // An empty array makes this index out of range.
            nowAudioClip = voice_EatSomething[UnityEngine.Random.Range(0, voice_EatSomething.Length)];
            Invoke("DelayPlay", .5f);
        }
    }

    public void PlayHurt()
    {
        if (!isSpeaking)
        {
            isSpeaking = true;
            nowAudioClip = voice_Hurt[UnityEngine.Random.Range(0, voice_Hurt.Length)];
            Invoke("DelayPlay", .5f);
        }
    }

    public void PlayKill()
    {
        if (!isSpeaking)
        {
            isSpeaking = true;
            nowAudioClip = voice_Kill[UnityEngine.Random.Range(0, voice_Kill.Length)];
            Invoke("DelayPlay", .5f);
        }
    }

    public void PlayNormal()
    {
        if (!isSpeaking)
        {
            isSpeaking = true;
            nowAudioClip = voice_Normal[UnityEngine.Random.Range(0, voice_Normal.Length)];
            Invoke("DelayPlay", .5f);
        }
    }

    private void DelayPlay()
    {
        AudioSource.PlayClipAtPoint(nowAudioClip, transform.position);
        // The speaker stays busy for the 0.5 s delay plus the clip length, so a 2 s clip blocks
        // new lines for 2.5 s after the request.
        Invoke("SpeakEnd", nowAudioClip.length);
    }

}
