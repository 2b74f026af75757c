/*
 * Controls an on-screen turbo button for whichever object is tagged Player. Two 0.1-second polls
 * started in Awake track the player's car and its speed. Above 58 the button hides and turbo
 * stops; below 40 with no turbo running, it reappears. Pressing the button, or Q while it shows,
 * calls StartTurbo, which forwards to SimpleCarController and hides the button until speed drops
 * again.
 */
using UnityEngine;

public class TurboButton : MonoBehaviour
{
    private SimpleCarController mySimpleCarController;
    bool isTurboing;
    bool isShow = true;


    void Awake()
    {
        InvokeRepeating("FindPlayer", 0, 0.1f);
        InvokeRepeating("CheckCurrentSpeed", 0, 0.1f);
    }


    void FindPlayer()
    {
        GameObject player = GameObject.FindWithTag("Player");
        // Unity's implicit bool on GameObject covers a missing player; no player or no controller
        // yields null.
        SimpleCarController playerCar = player ? player.GetComponent<SimpleCarController>() : null;
        // On any change of car, including losing it, turbo is stopped on the old car before the
        // reference is replaced, so the old car does not keep boosting.
        if (playerCar != mySimpleCarController)
        {
            StopTurbo();
            mySimpleCarController = playerCar;
        }
    }


    /// <summary>
    /// Between 40 and 58 nothing changes, so the button keeps its last state. This gap keeps it
    /// from flickering around a single threshold.
    /// </summary>
    void CheckCurrentSpeed()
    {
        if (mySimpleCarController)
        {
            //如果速度快了
            if (mySimpleCarController.CurrentSpeed > 58)
            {
                HideButton();
                StopTurbo();
            }
            //速度慢了
            else if (mySimpleCarController.CurrentSpeed < 40 && !isTurboing)
            {
                ShowButton();
            }
        }
    }


    void ShowButton()
    {
        // isShow mirrors the active state, so SetActive is only called on a real change.
        if (!isShow)
        {
            isShow = true;
            this.gameObject.SetActive(true);
        }
    }


    void HideButton()
    {
        if (isShow)
        {
            isShow = false;
            this.gameObject.SetActive(false);
        }
    }


    public void StartTurbo()
    {
        // Does nothing with no car or while already boosting, so repeated presses do not restart
        // the car's turbo.
        if (mySimpleCarController && !isTurboing)
        {
            isTurboing = true;
            mySimpleCarController.StartTurbo();
            HideButton();
        }
    }


    public void StopTurbo()
    {
        if (mySimpleCarController && isTurboing)
        {
            isTurboing = false;
            mySimpleCarController.StopTurbo();
        }
    }


    void Update()
    {
        //电脑按键控制
        if (isShow)
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                StartTurbo();
            }
            else if (Input.GetKeyUp(KeyCode.Q))
            {
            }
        }
    }


    /// <summary>
    /// Forces the button visible and clears the local turbo flag without telling the car.
    /// </summary>
    public void Active()
    {
        ShowButton();
        isTurboing = false;
    }
}
