/*
 * Shows a water spray effect and looping sound while this trigger overlaps anything. A counter
 * tracks how many overlaps are open. The effect and sound are created only on the first entry and
 * removed only when the last overlap ends.
 */
using UnityEngine;

public class CarSprayOfWaterTrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject sprayOfWater_Prefab;
    private int enterCount=0;
    private Transform sprayOfWater;
    private Transform myTransform;
    private bool isPlaying;
    [SerializeField]
    private AudioClip audioClip2;
    private AudioController audioController;
    void Awake()
    {
        myTransform=transform;
    }
    /// <summary>
    /// Play runs before the increment, so it sees 0 only on the first overlap; entering A then B
    /// spawns one spray.
    /// </summary>
    private void OnTriggerEnter()
    {
        Play();
        enterCount++;
    }
    /// <summary>
    /// Stop runs after the decrement, so it sees 0 only when the last overlap leaves; exiting A
    /// with B still inside keeps the spray.
    /// </summary>
    private void OnTriggerExit()
    {
        enterCount--;
        Stop();
    }
    private void Play()
    {
        if(enterCount==0)
        {
            GameObject sprayOfWaterObj=Instantiate(sprayOfWater_Prefab,myTransform.position,myTransform.rotation);
            sprayOfWater=sprayOfWaterObj.transform;
            sprayOfWater.parent=myTransform;

            audioController=AudioManager.PlayAudioClip_LoopAsChild(audioClip2,transform,1,100,0.5f,1).gameObject.AddComponent<AudioController>();
        }
    }
    private void Stop()
    {
        if(enterCount==0)
        {
            // The spray is detached so it stays put during the one-second delay before it is
            // destroyed, while the sound is removed at once.
            sprayOfWater.parent=null;
            Destroy(sprayOfWater.gameObject,1);
            Destroy(audioController.gameObject);
        }
    }
}
