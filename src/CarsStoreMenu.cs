/*
 * Runs the car store screen. LateUpdate watches the carousel's index and, when it changes,
 * refreshes the labels and shows either the buy or the choose button. Buying with Money checks and
 * deducts the price, records ownership and plays a sound and spin. Finished video rewards add
 * Money and animate the balance.
 */
using UnityEngine;

public class CarsStoreMenu : MonoBehaviour
{
    public void OpenMenu()
    {
        gameObject.SetActive(true);
        playerMoney_UILabel.text = PlayerInformation.Money.ToString();
        lDrag.SetNowIndex(PlayerInformation.usingCarIndex);
        // Cancelling first keeps reopening from stacking a second once-per-second CheckAD loop.
        CancelInvoke("CheckAD");
        InvokeRepeating("CheckAD",1,1);
    }
    public void CloseMenu()
    {
        CancelInvoke("CheckAD");
        gameObject.SetActive(false);
    }
    [SerializeField]
    private LDrag lDrag;
    [SerializeField]
    private UILabel carName_UILabel;
    [SerializeField]
    private UILabel hp_UILabel;
    [SerializeField]
    private UILabel carHitRate_UILabel;
    [SerializeField]
    private UILabel carStunt_UILabel;
    [SerializeField]
    private UILabel carNeedMoney_Money_UILabel;
    [SerializeField]
    private UILabel carNeedMoney_Cash_UILabel;
    [SerializeField]
    private UILabel playerMoney_UILabel;
    [SerializeField]
    public CarInfo[] carInfos;
    [SerializeField]
    private GameObject buyCarButton;
    [SerializeField]
    private GameObject chooseCarButton;
    [SerializeField]
    private GameObject[] hps;
    [SerializeField]
    private AudioClip gotNewCarSound;
    [SerializeField]
    private AudioClip notEnoughMoneySound;
    private int oldHpIndex;
    [SerializeField]
    private GameObject waterVideo;
    [SerializeField]
    private UILabel watchVideoMoney_UILabel;
    [SerializeField]
    private UIButtonEffect watchVideo_UIButtonEffect;
    [SerializeField]
    private GameManager gameManager;
    /// <summary>
    /// Starting at -1 makes the first frame with a valid carousel index trigger a refresh.
    /// </summary>
    [SerializeField]
    private int oldCarIndex=-1;
    void UpdateCarUIsInfo()
    {
        // Switching the label off and on makes its UILocalize apply the new key on enable; the
        // stunt label below uses the same step.
        carName_UILabel.GetComponent<UILocalize>().key=carInfos[oldCarIndex].carName;
        carName_UILabel.gameObject.SetActive(false);
        carName_UILabel.gameObject.SetActive(true);
        SetHp();
        carHitRate_UILabel.text=carInfos[oldCarIndex].hitRate.ToString()+"%";
        carStunt_UILabel.GetComponent<UILocalize>().key=carInfos[oldCarIndex].stunt;
        carStunt_UILabel.gameObject.SetActive(false);
        carStunt_UILabel.gameObject.SetActive(true);
        // A car with a Money price shows it and moves the cash price to x = 130; otherwise the
        // Money group is hidden and the cash price is centred.
        if(carInfos[oldCarIndex].money>0)
        {
            carNeedMoney_Money_UILabel.transform.parent.gameObject.SetActive(true);
            carNeedMoney_Money_UILabel.text=carInfos[oldCarIndex].money.ToString();
            carNeedMoney_Cash_UILabel.transform.parent.transform.localPosition=new Vector3(130,0,0);
        }
        else
        {
            carNeedMoney_Money_UILabel.transform.parent.gameObject.SetActive(false);
            carNeedMoney_Cash_UILabel.transform.parent.transform.localPosition=new Vector3(0,0,0);
        }
        carNeedMoney_Cash_UILabel.text=carInfos[oldCarIndex].cash.ToString()+" $";
    }
    /// <summary>
    /// hp 1 to 5 shows icon group hps[hp − 1]; any other value shows hps[5] with a count label, so
    /// hp 7 reads "x 7". oldHpIndex, starting at 0, says which group to hide first.
    /// </summary>
    void SetHp()
    {
        switch(carInfos[oldCarIndex].hp)
        {
            case 1:
                hps[oldHpIndex].SetActive(false);
                hps[0].SetActive(true);
                oldHpIndex=0;
            break;
            case 2:
                hps[oldHpIndex].SetActive(false);
                hps[1].SetActive(true);
                oldHpIndex=1;
            break;
            case 3:
                hps[oldHpIndex].SetActive(false);
                hps[2].SetActive(true);
                oldHpIndex=2;
            break;
            case 4:
                hps[oldHpIndex].SetActive(false);
                hps[3].SetActive(true);
                oldHpIndex=3;
            break;
            case 5:
                hps[oldHpIndex].SetActive(false);
                hps[4].SetActive(true);
                oldHpIndex=4;
            break;
            default:
                hp_UILabel.text="x "+carInfos[oldCarIndex].hp.ToString();
                hps[oldHpIndex].SetActive(false);
                hps[5].SetActive(true);
                oldHpIndex=5;
            break;
        }
    }
    void IsOwn()
    {
        // The entry for this car, turned to text and parsed, is 1 when the car is owned.
        if(int.Parse(PlayerInformation.OwnCars[oldCarIndex].ToString())==1)
        {
            buyCarButton.SetActive(false);
            chooseCarButton.SetActive(true);
        }
        else
        {
            buyCarButton.SetActive(true);
            chooseCarButton.SetActive(false);
        }
    }
    public void BuyCarByMoney()
    {
        // Example: with 500 Money and a price of 300, the purchase succeeds and leaves 200.
        if(IsEnoughMoney(carInfos[oldCarIndex].money))
        {
            BuyCarSucceedByMoney();
        }
        else
        {
            AudioSource.PlayClipAtPoint(notEnoughMoneySound,Vector3.zero);
            BuyCarFailure();
        }
    }
    public void BuyCarByDollar()
    {
        Debug.Log(oldCarIndex);
    }
    private bool IsEnoughMoney(int needMoney)
    {
        if(PlayerInformation.Money>=needMoney)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    private void BuyCarFailure()
    {

    }
    private void BuyCarSucceedByMoney()
    {
        PlayerInformation.Money-=carInfos[oldCarIndex].money;
        PlayerInformation.BuyCar(oldCarIndex);
        playerMoney_UILabel.text=PlayerInformation.Money.ToString();
        IsOwn();
        // The spin tween sits on the car's CarInfo object and is rewound so it plays from the
        // start on each purchase.
        BuyCarAnimation();
    }
    private void BuyCarAnimation()
    {
        AudioSource.PlayClipAtPoint(gotNewCarSound,Vector3.zero);
        TweenRotation tweenRotation=carInfos[oldCarIndex].GetComponent<TweenRotation>();
        tweenRotation.ResetToBeginning();
        tweenRotation.Play();
    }
    /// <summary>
    /// Records ownership without deducting Money.
    /// </summary>
    private void BuyCarSucceedByDollar()
    {
        PlayerInformation.BuyCar(oldCarIndex);
        IsOwn();
    }
    public void ChooseCar()
    {
        // Saves the carousel index with the car's current colour, and separately its carNum, which
        // CarsManager uses to find the prefab.
        PlayerInformation.ChooseCar(oldCarIndex,carInfos[oldCarIndex].GetComponent<CarChangeColor>().usingColor);
        PlayerInformation.UsingCarNum = carInfos[oldCarIndex].carNum;
    }
    void LateUpdate()
    {
        // Polling in LateUpdate picks up index changes made by dragging during the frame.
        if(lDrag.nowIndex!=oldCarIndex)
        {
            oldCarIndex=lDrag.nowIndex;
            UpdateCarUIsInfo();
            IsOwn();
        }
    }

    public void CheckAD()
    {
    }
    int adIndex=0;
    public void WatchVideo()
    {
    }
    public void WatchVideoFinished()
    {
        // The full video pays 100 and the shorter one below pays 20; the balance label updates
        // half a second later in ShowPlayerMoney, with a sound and a scale tween.
        PlayerInformation.Money+=100;
        waterVideo.SetActive(false);
        Invoke("ShowPlayerMoney",0.5f);
        adIndex=-1;

    }
    public void WatchVideoFinished_30()
    {
        PlayerInformation.Money+=20;
        waterVideo.SetActive(false);
        Invoke("ShowPlayerMoney",0.5f);
        adIndex=-1;

    }
    private void ShowPlayerMoney()
    {
        gameManager.PlayGetMoneySound();
        playerMoney_UILabel.gameObject.SetActive(true);
        TweenScale tweenScale=playerMoney_UILabel.GetComponent<TweenScale>();
        tweenScale.ResetToBeginning();
        tweenScale.Play();
        playerMoney_UILabel.text=PlayerInformation.Money.ToString();
    }
}
