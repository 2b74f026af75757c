/*
 * Counts down to the next free gift using network time. A background thread fetches the time and
 * computes the seconds left, then Update ticks leftSecond down once per real second and sets
 * canGetGift when it reaches zero. A 60 second Invoke aborts the fetch thread and retries if no
 * time arrived, and resuming from pause triggers a fresh fetch through Update.
 */
using UnityEngine;
using System.Threading;
using System;

public class FreeGiftTimer : MonoBehaviour
{
    Thread getNetworkTimeThread;            //取得實際時間的檢查Thread
    bool needGetNewTime;                    //取得新時間

    public DateTime lastGotDateTime;       //最後一次取得的TimeDate
    public bool getNetworkTimeCompleted;   //是否完成取得時間

    bool startTimeBackwards;                 //是否開始倒數時間
    public bool canGetGift;                         //可否領取禮物
    public int leftSecond;                          //領取禮物剩餘秒數
    int passedSecond;                               //取得網路時間後經過的秒數
    float time;                                     //Timer計時器

    //=====================
    void Start()
    {
        GetNetworkTime();
    }

    void GetNetworkTime()
    {
        //銷毀取得時間的Thread
        CancelInvoke("DestroyTimeThread");

        //Reset value
        getNetworkTimeCompleted = false;
        startTimeBackwards = false;
        canGetGift = false;


        //如果有原本的取得時間Thread則強制中斷
        if (getNetworkTimeThread != null)
        {
            getNetworkTimeThread.Abort();
            getNetworkTimeThread = null;
        }

        //重新建立取得時間Thread
        getNetworkTimeThread = new Thread(WaittingForNetworkTimeGetBack);
        // WaittingForNetworkTimeGetBack runs on this thread, so lastGotDateTime,
        // getNetworkTimeCompleted and leftSecond are written off the main thread.
        getNetworkTimeThread.Start();

        //六十秒後破壞取得時間Thread
        Invoke("DestroyTimeThread", 60f);
    }

    void WaittingForNetworkTimeGetBack()
    {
        //取得網路時間
        lastGotDateTime = TimeTools.GetNistTime();

        //網路時間取得完成
        getNetworkTimeCompleted = true;

        //開始倒數
        CalculateLeftSecond();
    }

    void DestroyTimeThread()
    {
        if (getNetworkTimeThread != null)
        {
            getNetworkTimeThread.Abort();
            getNetworkTimeThread = null;
        }

        //如果時間獲得失敗則重新執行取得時間
        if (!getNetworkTimeCompleted)
        {
            // The retry restarts the whole cycle, including a new 60 second timeout.
            GetNetworkTime();
        }
    }

    void CalculateLeftSecond()
    {
        //轉換成時間差
        int timePassed = TimeTools.GetTheLastDateTimeToTargetDateTimePassedSecond(lastGotDateTime, TimeTools.StringToDateTime(PlayerInformation.theLastGotFreeGiftDateTime));

        //上次領取與目前的時間差 
        leftSecond = PlayerInformation.nextFreeGiftNeedSecond - timePassed;
        // The clamp makes an overdue gift start at zero; e.g. with 3600 seconds needed and 4000
        // passed, leftSecond is 0 rather than -400.
        leftSecond = leftSecond < 0 ? 0 : leftSecond;

        //開始倒數
        passedSecond = 0;
        startTimeBackwards = true;
    }

    void TimeBackwards()
    {
        if (startTimeBackwards)
        {
            // time starts at 0, so the first tick normally fires at once. After that there is one
            // step per second of real time, unaffected by Time.timeScale.
            if (Time.realtimeSinceStartup - time >= 1f)
            {
                //重置 Timer
                time = Time.realtimeSinceStartup;

                //左時間減一
                leftSecond--;
                passedSecond++;


                //剩餘時間 <  0 可領取禮物
                if (leftSecond > 0)
                {
                    canGetGift = false;
                }
                else
                {
                    canGetGift = true;
                }
            }
        }
    }

    void Update()
    {
        //取得是否為暫停
        if (needGetNewTime)
        {
            needGetNewTime = false;

            GetNetworkTime();
        }

        TimeBackwards();
    }

    void OnApplicationPause()
    {
        // Only a flag is set here, and the refetch itself runs from Update.
        needGetNewTime = true;
    }


    /// <summary>
    /// 轉換成可領取Gift的Time
    /// </summary>
    public void CalculateTheLastGotFreeGiftDateTime()
    {
        //修改成現在的玩家領取時間
        PlayerInformation.SetFreeGiftTime(lastGotDateTime.AddSeconds(passedSecond).ToString());

        //重置倒數時間
        leftSecond = PlayerInformation.nextFreeGiftNeedSecond;
    }
}
