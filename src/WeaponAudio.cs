/*
 * Plays weapon sounds through AudioManager as one-shot clips attached to the weapon's transform.
 * Fire and grenade throw sound at once; each reload kind schedules a fixed sequence of clip
 * callbacks with Invoke by method name, and its Stop method cancels them. The volume given to a
 * reload call goes into a shared field that each scheduled clip reads when it plays, so a later
 * reload call changes the volume of clips still pending.
 */
using UnityEngine;

public class WeaponAudio : MonoBehaviour
{
    [SerializeField]
    private AudioClip fire;
    [SerializeField]
    private AudioClip dryFire;
    [SerializeField]
    private AudioClip clipOut;
    [SerializeField]
    private AudioClip clipIn;
    [SerializeField]
    private AudioClip slidePull;
    [SerializeField]
    private AudioClip slideRelease;
    [SerializeField]
    private AudioClip chain;

    private Transform myTransform;
    /// <summary>
    /// Volume of the latest reload request, read by every scheduled reload clip.
    /// </summary>
    private float volume;

    /// <summary>
    /// myTransform is set here, so sounds requested before Start get an unassigned transform.
    /// </summary>
    private void Start()
    {
        myTransform = transform;
    }

    public void PlayFire()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(fire, myTransform, 2, 500, 0.8f, 1f);
    }

    public void PlayThrowGrenade()
    {
        // Reuses the fire clip, with different AudioManager arguments than PlayFire.
        AudioManager.PlayAudioClip_OneShotAsChild(fire, myTransform, 1, 100, 0.8f, 1f);
    }

    public void PlayPistolReload(float volume)
    {
        this.volume = volume;
        // A volume of 0 schedules nothing, so that reload stays silent.
        if (volume != 0)
        {
            Invoke("PlayDryFire", 0.5f);
            // Pistol steps sound 1 s apart, from 0.5 s to 4.5 s.
            Invoke("PlayClipOut", 1.5f);
            Invoke("PlayClipIn", 2.5f);
            Invoke("PlaySlidePull", 3.5f);
            Invoke("PlaySlideRelease", 4.5f);
        }
    }

    public void StopPistolReload()
    {
        // CancelInvoke by name also cancels clips of the same name scheduled by another reload
        // kind, since all kinds share these methods.
        CancelInvoke("PlayDryFire");
        CancelInvoke("PlayClipOut");
        CancelInvoke("PlayClipIn");
        CancelInvoke("PlaySlidePull");
        CancelInvoke("PlaySlideRelease");
    }

    public void PlayMachineGunReload(float volume)
    {
        this.volume = volume;
        if (volume != 0)
        {
            Invoke("PlayDryFire", 0.5f);
            // Machine gun steps are 2 s apart after the first, adding a chain sound and ending at
            // 9.5 s.
            Invoke("PlayClipOut", 1.5f);
            Invoke("PlayClipIn", 3.5f);
            Invoke("PlayChain", 5.5f);
            Invoke("PlaySlidePull", 7.5f);
            Invoke("PlaySlideRelease", 9.5f);
        }
    }

    public void StopMachineGunReload()
    {
        CancelInvoke("PlayDryFire");
        CancelInvoke("PlayClipOut");
        CancelInvoke("PlayClipIn");
        CancelInvoke("PlayChain");
        CancelInvoke("PlaySlidePull");
        CancelInvoke("PlaySlideRelease");
    }

    public void PlayShotgunReload(float volume)
    {
        this.volume = volume;
        if (volume != 0)
        {
            // Shotgun skips the slide pull and finishes at 3 s.
            Invoke("PlayDryFire", 0.5f);
            Invoke("PlayClipOut", 1f);
            Invoke("PlayClipIn", 2f);
            Invoke("PlaySlideRelease", 3f);
        }
    }

    public void StopShotgunReload()
    {
        CancelInvoke("PlayDryFire");
        CancelInvoke("PlayClipOut");
        CancelInvoke("PlayClipIn");
        CancelInvoke("PlaySlideRelease");
    }

    public void PlayRPGReload(float volume)
    {
        this.volume = volume;
        if (volume != 0)
        {
            // RPG reload is a single slide-release sound.
            Invoke("PlaySlideRelease", 0.5f);
        }
    }

    public void StopRPGReload()
    {
        CancelInvoke("PlaySlideRelease");
    }

    private void PlayDryFire()
    {
        // Uses the volume stored by the latest reload call, not the one current when this call was
        // scheduled.
        AudioManager.PlayAudioClip_OneShotAsChild(dryFire, myTransform, 1, 50, volume, 1);
    }

    private void PlayClipOut()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(clipOut, myTransform, 1, 50, volume, 1);
    }

    private void PlayClipIn()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(clipIn, myTransform, 1, 50, volume, 1);
    }

    private void PlaySlidePull()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(slidePull, myTransform, 1, 50, volume, 1);
    }

    private void PlaySlideRelease()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(slideRelease, myTransform, 1, 50, volume, 1);
    }

    private void PlayChain()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(chain, myTransform, 1, 50, volume, 1);
    }

}
