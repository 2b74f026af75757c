/*
 * Widget for one indicator. Initialize records the real flag type, sets the icon sprite and color,
 * tints the arrow by item or car group and sets the icon's local rotation. Flag then drives it
 * through Show, Hide, ShowEffect, ShowRealFlag, FixTextureAngle and Recycle, which returns the
 * object to GamePool.flagUIPool.
 */
using UnityEngine;

public class FlagUI : MonoBehaviour
{
    [SerializeField]
    private UISprite uiSprite;                      //UI貼圖
    [SerializeField]
    private UISprite arrow_uiSprite;                      //UI貼圖
    [SerializeField]
    private FlagType realFlagType;                  //真實Flag類型
    [SerializeField]
    TweenScale flagUI_TweenScale;                   //FlagUI  TweenScale
    [SerializeField]
    AudioClip showSound;                            //音效
    //==================

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Initialize(FlagType flagType, bool isHideRealFlag)
    {
        //Set real flag type
        this.realFlagType = flagType;
        isHideRealFlag = false;



        if (isHideRealFlag)
        {
            ShowUnknownFlag();
        }
        else
        {
            ShowRealFlag();
        }

        // The six listed types get the item arrow tint; every other FlagType, SafePoint included,
        // gets the car tint.
        switch (flagType)
        {
            case FlagType.Heart:
            case FlagType.Shotgun:
            case FlagType.MachineGun:
            case FlagType.RPG:
            case FlagType.Grenade:
            case FlagType.AK47:
                    SetItemColor();
                break;

            default:
                SetCarColor();
                break;
        }

        // The icon starts at a local 270 degrees; FixTextureAngle later replaces this with a world
        // rotation of zero while Flag shows it.
        uiSprite.transform.localEulerAngles = new Vector3(0, 0, 270);
    }

    public void ShowUnknownFlag()
    {
        uiSprite.spriteName = "Question_circle_blue";

        SetUnknownPointColor();
    }

    public void ShowRealFlag()
    {
        // The sprite name comes from the enum name through FlagTypeNameToUIName, e.g. Heart
        // becomes "Heart_UI".
        uiSprite.spriteName = FlagTypeNameToUIName(realFlagType.ToString());

        if (realFlagType == FlagType.SafePoint)
        {
            SetSafePointColor();
        }
        else
        {
            SetDefaultColor();
        }
    }

    //Show出來的效果
    public void ShowEffect()
    {
        //Reset value
        flagUI_TweenScale.ResetToBeginning();

        //Play
        flagUI_TweenScale.Play();

        //Sound
        AudioManager.PlayAudioClip_OneShot(showSound, Vector3.zero);
    }

    private void SetSafePointColor()
    {
        uiSprite.color = new Color(0, 1, 0);
    }

    private void SetUnknownPointColor()
    {
        uiSprite.color = new Color(1, 1, 1);
    }

    //Item貼圖色
    private void SetItemColor()
    {
        // Dividing by 255f scales byte-style channel values into Unity's 0 to 1 color range.
        arrow_uiSprite.color = new Color(114 / 255f, 1, 223 / 255f);
    }

    //Car貼圖色
    private void SetCarColor()
    {
        arrow_uiSprite.color = new Color(1,114/255f,112/255f);
    }


    //預設貼圖色
    private void SetDefaultColor()
    {
        uiSprite.color = new Color(1, 1, 1);
    }

    //固定貼圖的角度
    public void FixTextureAngle()
    {
        uiSprite.transform.eulerAngles = new Vector3(0, 0, 0);
    }

    public void Recycle()
    {
        // Returns this object to the shared pool; Flag calls this through RecycleFlagUI, which its
        // active flag limits to once.
        GamePool.flagUIPool.Recycle(gameObject);
    }


    /// <summary>
    /// Changes the flag type name to user interface name.
    /// </summary>
    /// <returns>UI name.</returns>
    /// <param name="name">Name.</param>
    public string FlagTypeNameToUIName(string name)
    {
        // SafePoint and UnknownPoint map to fixed sprite names, and any other name gets "_UI"
        // appended.
        switch (name)
        {
            case "SafePoint":
                return "Arrow";

            case "UnknownPoint":
                return "Question_circle_blue";
        }

        return name + "_UI";
    }
}
