/*
 * Pulses a UILabel's outline colour between two colours while playing, starting automatically in
 * Awake. Each frame the colour eases toward the current target with Color.Lerp, and every duration
 * seconds the target swaps.
 */
using UnityEngine;

public class UILabelOutLineColor : MonoBehaviour
{
    [SerializeField]
    private UILabel uiLabel;
    [SerializeField]
    private Color from;
    [SerializeField]
    private Color to;
    [SerializeField]
    private float duration;

    private float speed;
    private bool from2To;
    private float time;
    private bool isPlaying;


    void Awake()
    {
        Play();
    }


    public void Play()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            ResetToBeginning();
        }
    }


    /// <summary>
    /// Stop leaves the colour where it is; the next Play restarts from the from colour.
    /// </summary>
    public void Stop()
    {
        if (isPlaying)
        {
            isPlaying = false;
        }
    }


    void ResetToBeginning()
    {
        // The Lerp speed is 4 / duration. With duration 2 the speed is 2, so each 60 fps frame
        // closes about 3% of the remaining gap, easing toward the target rather than reaching it.
        // A duration of 0 makes the speed infinite, which Lerp clamps to an instant jump.
        speed = 1f / duration * 4f;
        time = Time.time;
        from2To = true;

        uiLabel.effectColor = from;
    }


    public void SetOutLineColor()
    {
        if (from2To)
        {
            uiLabel.effectColor = Color.Lerp(uiLabel.effectColor, to, Time.deltaTime * speed);
        }
        else
        {
            uiLabel.effectColor = Color.Lerp(uiLabel.effectColor, from, Time.deltaTime * speed);
        }

        // Time.time is scaled game time, so the swap interval stretches with Time.timeScale and
        // freezes when it is 0.
        if (Time.time - time > duration)
        {
            from2To = from2To ? false : true;
            time = Time.time;
        }
    }


    void Update()
    {
        if (isPlaying)
        {
            SetOutLineColor();
        }
    }
}
