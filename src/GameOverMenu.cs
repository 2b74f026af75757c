/*
 * Shows the end-of-match results. The caller first stores the counts with the Set methods and
 * NewScore. OpenMenu then starts three staggered coroutines that tick the survivor, kill and money
 * labels toward those values, with a click sound and a scale pulse on each change. Separately, a
 * check every second switches the free gift area between connecting, countdown and ready. Video
 * rewards add money and show the new total after a short delay.
 */
using UnityEngine;
using System.Collections;

public class GameOverMenu : MonoBehaviour {
    private int survivorCount;
    private int killCount;
    private int getMoneyCount;
    private bool isNewScore = false;

    [SerializeField]
    private UILabel survivor_UILabel;
    [SerializeField]
    private UILabel kill_UILabel;
    [SerializeField]
    private UILabel getMoney_UILabel;
    [SerializeField]
    private UILabel best_UILabel;
    [SerializeField]
    private UILabel time_UILabel;
    [SerializeField]
    private UILabel playerMoney_UILabel;
    [SerializeField]
    private GameObject waterVideo;
    [SerializeField]
    private UIButtonEffect watchVideo_UIButtonEffect;
    [SerializeField]
    private UILabel watchVideoMoney_UILabel;

    [SerializeField]
    private GameManager gameManager;

    [SerializeField]
    private GameObject gameName_cn;
    [SerializeField]
    private GameObject gameName_en;

    [SerializeField]
    private AudioClip di_AudioClip;

    [SerializeField]
    private AudioClip newBest_AudioClip;
    [SerializeField]
    private GameObject newScore;

    [SerializeField]
    private FreeGiftTimer freeGiftTimer;

    [SerializeField]
    private UILabel getNextFreeGiftLeftTime_UILabel;
    [SerializeField]
    private GameObject getNextFreeGiftLeftTime_WaitForTime;
    [SerializeField]
    private GameObject getNextFreeGiftLeftTime_GetGift;
    [SerializeField]
    private GameObject survivor;
    [SerializeField]
    private GameObject win;

    private int adIndex;
    /// <summary>
    /// Last applied gift display state: 0 waiting for network time, 1 counting down, 2 gift ready.
    /// 99 matches none of these, so the first check always sets the display.
    /// </summary>
    private int freeGiftState = 99;

    private void Start() {
        InvokeRepeating("CheckFreeGiftTime", 0f, 1f);
    }

    public void OpenMenu() {
        Reset();
        gameObject.SetActive(true);
        newScore.SetActive(false);
        // SetSurvivor, SetKill, SetGetMoney and NewScore should be called before this, since the
        // animations read those values.
        best_UILabel.text = PlayerInformation.theBestSurviveScore.ToString();
        PlayAnimation();
    }

    public void OpenMenu2() {
        // Opens without the count animations or the best score update, so the labels keep whatever
        // they last showed.
        Reset();
        gameObject.SetActive(true);
    }

    public void CloseMenu() {
        // Clearing the flag here means each match must call NewScore again for the new best badge
        // to appear.
        isNewScore = false;
        gameObject.SetActive(false);
    }

    private void Reset() {
        // The money total stays hidden until a video reward shows it through ShowPlayerMoney.
        playerMoney_UILabel.gameObject.SetActive(false);
    }

    private void PlayAnimation() {
        // The delays inside the three coroutines (0.25, 1.5 and 2.75 seconds), each followed by
        // roughly a one second count, make them play one after another.
        StartCoroutine("PlaySurvivorAnimation");
        StartCoroutine("PlayKillAnimation");
        StartCoroutine("PlayGetMoneyAnimation");
    }

    private IEnumerator PlaySurvivorAnimation() {
        survivor_UILabel.text = "100";
        yield return new WaitForSeconds(0.25f);
        float nowCount = 100;
        // Speed is set so the count covers its range in about one second. With 40 survivors it
        // drops 60 per second, from 100 to 40. A survivorCount of 100 or more skips the loop.
        float speed = (100 - survivorCount) / 1f;
        int oldNum = (int)nowCount;
        TweenScale ts = survivor_UILabel.GetComponent<TweenScale>();


        while (nowCount > survivorCount) {
            nowCount -= Time.deltaTime * speed;
            if (nowCount < survivorCount) {
                nowCount = survivorCount;
            }
            // Counting down, the ceiling keeps a number shown until the count has fully passed it.
            // For example, 99.4 still shows 100, so the final value appears only at the end.
            if (oldNum != Mathf.CeilToInt(nowCount)) {
                AudioSource.PlayClipAtPoint(di_AudioClip, Vector3.zero, 0.5f);
                oldNum = Mathf.CeilToInt(nowCount);
                survivor_UILabel.text = oldNum.ToString();
                ts.ResetToBeginning();
                ts.Play();
            }
            yield return null;
        }

        //New Best
        if (isNewScore) {
            newScore.SetActive(true);

            TweenScale ts_newScore = newScore.GetComponent<TweenScale>();
            TweenAlpha ta_newScore = newScore.GetComponent<TweenAlpha>();
            TweenRotation tr_newScore = newScore.GetComponent<TweenRotation>();
            ts_newScore.ResetToBeginning();
            ta_newScore.ResetToBeginning();
            tr_newScore.ResetToBeginning();
            ts_newScore.Play();
            ta_newScore.Play();
            tr_newScore.Play();

            AudioSource.PlayClipAtPoint(newBest_AudioClip, Vector3.zero);
        }
    }

    private IEnumerator PlayKillAnimation() {
        kill_UILabel.text = "0";
        yield return new WaitForSeconds(1.5f);
        float nowCount = 0;
        // Same one second ramp, counting upward; a kill count of 0 skips the loop, and the label
        // stays 0.
        float speed = killCount / 1f;
        int oldNum = (int)nowCount;
        TweenScale ts = kill_UILabel.GetComponent<TweenScale>();

        while (nowCount < killCount) {
            nowCount += Time.deltaTime * speed;
            if (nowCount > killCount) {
                nowCount = killCount;
            }
            // Counting up, the floor shows a number only once it is fully reached; for example,
            // 2.7 shows 2.
            if (oldNum != Mathf.FloorToInt(nowCount)) {
                AudioSource.PlayClipAtPoint(di_AudioClip, Vector3.zero, 0.5f);
                oldNum = Mathf.FloorToInt(nowCount);
                kill_UILabel.text = oldNum.ToString();
                ts.ResetToBeginning();
                ts.Play();
            }
            yield return null;
        }
    }

    private IEnumerator PlayGetMoneyAnimation() {
        getMoney_UILabel.text = "0";
        yield return new WaitForSeconds(2.75f);
        float nowCount = 0;
        float speed = getMoneyCount / 1f;
        int oldNum = (int)nowCount;
        TweenScale ts = getMoney_UILabel.GetComponent<TweenScale>();
        // Same ramp as the kill count, starting last.
        while (nowCount < getMoneyCount) {
            nowCount += Time.deltaTime * speed;
            if (nowCount > getMoneyCount) {

                nowCount = getMoneyCount;
            }
            if (oldNum != Mathf.FloorToInt(nowCount)) {
                AudioSource.PlayClipAtPoint(di_AudioClip, Vector3.zero, 0.5f);
                oldNum = Mathf.FloorToInt(nowCount);
                getMoney_UILabel.text = oldNum.ToString();
                ts.ResetToBeginning();
                ts.Play();
            }
            yield return null;
        }
    }

    public void Win() {
        survivor.gameObject.SetActive(false);
        win.gameObject.SetActive(true);
    }

    public void SetSurvivor(int survivor) {
        survivorCount = survivor;
    }
    public void SetKill(int kill) {
        killCount = kill;
    }
    public void SetGetMoney(int money) {
        getMoneyCount = money;
    }
    public void SetTime(string str) {
        time_UILabel.text = str;
    }
    public void NewScore() {
        isNewScore = true;
    }

    private void CheckFreeGiftTime() {
        if (freeGiftTimer.getNetworkTimeCompleted) {
            if (freeGiftTimer.canGetGift) {
                // Each branch switches the two gift objects only when the state changes, but the
                // countdown text is still rewritten every second.
                if (freeGiftState != 2) {
                    freeGiftState = 2;
                    getNextFreeGiftLeftTime_WaitForTime.SetActive(false);
                    getNextFreeGiftLeftTime_GetGift.SetActive(true);
                }
            } else {
                if (freeGiftState != 1) {
                    freeGiftState = 1;
                    getNextFreeGiftLeftTime_WaitForTime.SetActive(true);
                    getNextFreeGiftLeftTime_GetGift.SetActive(false);
                }
                getNextFreeGiftLeftTime_UILabel.text = FormatConvetor.TimeFormatTo_hh_mm_ss(freeGiftTimer.leftSecond);
            }
        } else {
            if (freeGiftState != 0) {
                freeGiftState = 0;
                getNextFreeGiftLeftTime_WaitForTime.SetActive(true);
                getNextFreeGiftLeftTime_GetGift.SetActive(false);
                // After the localization key changes, the label is switched off and on so its
                // enable handling runs again with the new key.
                getNextFreeGiftLeftTime_UILabel.GetComponent<UILocalize>().key = "Connecting";
                getNextFreeGiftLeftTime_UILabel.gameObject.SetActive(false);
                getNextFreeGiftLeftTime_UILabel.gameObject.SetActive(true);
            }
        }
    }

    public void WatchVideoFinished() {
        // The two video rewards differ only in amount, 100 or 20. The new total appears half a
        // second later through ShowPlayerMoney.
        PlayerInformation.Money += 100;
        waterVideo.SetActive(false);
        Invoke("ShowPlayerMoney", 0.5f);
        adIndex = -1;
    }
    public void WatchVideoFinished_30() {
        PlayerInformation.Money += 20;
        waterVideo.SetActive(false);
        Invoke("ShowPlayerMoney", 0.5f);
        adIndex = -1;
    }

    public void GiveMeGrade() {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL("itms-apps://itunes.apple.com/app/id0000000000");
        } else {
            Application.OpenURL("market://details?id=com.example.carsbattle");
        }
    }

    public void GetFreeGift() {
        freeGiftTimer.CalculateTheLastGotFreeGiftDateTime();
    }

    private void ShowPlayerMoney() {
        gameManager.PlayGetMoneySound();
        playerMoney_UILabel.gameObject.SetActive(true);

        TweenScale ts_playerMoney = playerMoney_UILabel.GetComponent<TweenScale>();
        ts_playerMoney.ResetToBeginning();
        ts_playerMoney.Play();

        playerMoney_UILabel.text = PlayerInformation.Money.ToString();
    }
}
