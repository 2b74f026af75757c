/*
 * Adds sprite and offset effects to an NGUI button. Press and Release, also reached through hover
 * and drag, move a child sprite to its original local position plus pressY or releaseY and swap
 * the main sprite. The Alternates effect flips between the normal and highlight sprites on a
 * repeating timer. SetButtonState_On and SetButtonState_Off give the button a fixed on or off look
 * by pointing all three sprite names and the UIButton sprites at one texture name. Setup lives in
 * Awake behind wasInitialize, so the state setters can run it first even before the object has
 * woken.
 */
using UnityEngine;


public class UIButtonEffect : MonoBehaviour
{
    enum ButtonEffect
    {
        None,
        Alternates
    }

    [SerializeField]
    private bool playAtStart = false;

    [SerializeField]
    private ButtonEffect buttonEffect;
    private UISprite uiSprite;
    private int index;
    
    public string spriteName_normal;
    public string spriteName_highlight;
    public string spriteName_press;
    public float duration;
    
    [SerializeField]
    private Transform uiSprite_OnTheButton;
    [SerializeField]
    private float pressY;
    [SerializeField]
    private float releaseY;

    [SerializeField]
    private string uiSprite_On_TextureName;
    [SerializeField]
    private string uiSprite_Off_TextureName;
    [SerializeField]
    private string uiSprite_OnTheButton_On_TextureName;
    [SerializeField]
    private string uiSprite_OnTheButton_Off_TextureName;
    private Vector3 uiSprite_OnTheButton_originLocalPosition;

    private bool wasInitialize;


    void Awake()
    {
        // The guard lets public methods call Awake before Unity does without running setup twice,
        // so the origin position is not recaptured after the child has moved.
        if (!wasInitialize)
        {
            wasInitialize = true;

            uiSprite = GetComponent<UISprite>();
            // Only Alternates starts anything; with None, nothing runs until Release calls
            // PlayEffect.
            if (playAtStart)
            {
                switch (buttonEffect)
                {
                    case ButtonEffect.Alternates:
                        StartAlternates();
                        break;
                }
            }
            else
            {
                //什么事情都不做
            }

            if (uiSprite_OnTheButton)
            {
                // Captured once, so every later position is origin plus pressY or releaseY, and
                // offsets never accumulate.
                uiSprite_OnTheButton_originLocalPosition = uiSprite_OnTheButton.localPosition;
            }
        }
    }


    public void SetButtonState_On()
    {
        // Runs setup first so uiSprite and the origin position exist even if this is called before
        // the object became active.
        Awake();
        // All three names get the same texture, so press and the Alternates timer cannot switch
        // the sprite away from the on look.
        spriteName_normal = uiSprite_On_TextureName;
        spriteName_highlight = uiSprite_On_TextureName;
        spriteName_press = uiSprite_On_TextureName;
        uiSprite.spriteName = spriteName_normal;

        // Needs a UIButton on the same object. Both the disabled and normal sprites are set so the
        // look holds in either state.
        gameObject.GetComponent<UIButton>().disabledSprite = spriteName_normal;
        gameObject.GetComponent<UIButton>().normalSprite = spriteName_normal;

        if (uiSprite_OnTheButton)
        {
            // On places the child at origin plus releaseY, matching a released button.
            uiSprite_OnTheButton.localPosition = new Vector3(
                uiSprite_OnTheButton_originLocalPosition.x,
                uiSprite_OnTheButton_originLocalPosition.y + releaseY,
                uiSprite_OnTheButton_originLocalPosition.z);

            uiSprite_OnTheButton.GetComponent<UISprite>().spriteName = uiSprite_OnTheButton_On_TextureName;
        }
    }


    public void SetButtonState_Off()
    {
        Awake();
        spriteName_normal = uiSprite_Off_TextureName;
        spriteName_highlight = uiSprite_Off_TextureName;
        spriteName_press = uiSprite_Off_TextureName;
        uiSprite.spriteName = spriteName_normal;

        gameObject.GetComponent<UIButton>().disabledSprite = spriteName_normal;
        gameObject.GetComponent<UIButton>().normalSprite = spriteName_normal;

        if (uiSprite_OnTheButton)
        {
            // Off restores the exact origin, unlike On and Release, which add releaseY.
            uiSprite_OnTheButton.localPosition = new Vector3(
                uiSprite_OnTheButton_originLocalPosition.x,
                uiSprite_OnTheButton_originLocalPosition.y,
                uiSprite_OnTheButton_originLocalPosition.z);

            uiSprite_OnTheButton.GetComponent<UISprite>().spriteName = uiSprite_OnTheButton_Off_TextureName;
        }
    }


    void PlayEffect()
    {
        switch (buttonEffect)
        {
            case ButtonEffect.Alternates:
                StartAlternates();
                break;
        }
    }


    void StopEffect()
    {
        switch (buttonEffect)
        {
            case ButtonEffect.Alternates:
                StopAlternates();
                break;
        }
    }


    void StartAlternates()
    {
        // Cancelling first keeps repeated Release calls from stacking timers, which would flip the
        // sprite more than once per period.
        CancelInvoke("Alternates");
        InvokeRepeating("Alternates", duration, duration);
    }


    void Alternates()
    {
        // index alternates 0, 1, 0, so starting from 0 the first tick shows the normal sprite and
        // the next shows the highlight.
        if (index == 0)
        {
            uiSprite.spriteName = spriteName_normal;
            index = 1;
        }
        else
        {
            uiSprite.spriteName = spriteName_highlight;
            index = 0;
        }
    }


    void StopAlternates()
    {
        CancelInvoke("Alternates");
    }


    public void Press()
    {
        // Stops the alternation first, so the timer cannot overwrite the pressed sprite on its
        // next tick.
        StopEffect();
        if (uiSprite_OnTheButton)
        {
            uiSprite_OnTheButton.localPosition = new Vector3(
                uiSprite_OnTheButton_originLocalPosition.x,
                uiSprite_OnTheButton_originLocalPosition.y + pressY,
                uiSprite_OnTheButton_originLocalPosition.z);
        }
        uiSprite.spriteName = spriteName_press;
    }


    public void Release()
    {
        // Release sets no sprite directly. With Alternates, the timer replaces the pressed sprite
        // after one duration; with None, the pressed sprite stays.
        PlayEffect();
        if (uiSprite_OnTheButton)
        {
            uiSprite_OnTheButton.localPosition = new Vector3(
                uiSprite_OnTheButton_originLocalPosition.x,
                uiSprite_OnTheButton_originLocalPosition.y + releaseY,
                uiSprite_OnTheButton_originLocalPosition.z);
        }
    }


    /// <summary>
    /// Hover and drag reuse the press and release paths, so hovering shows the pressed look and
    /// offset.
    /// </summary>
    public void HoverOver()
    {
        Press();
    }


    public void HoverOut()
    {
        Release();
    }


    public void DragOver()
    {
        Press();
    }


    public void DragOut()
    {
        Release();
    }
}
