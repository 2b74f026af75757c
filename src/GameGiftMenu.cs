/*
 * Runs a gift reward screen. GetGift hides the big coin, shows a random amount with a scale tween,
 * sends every small coin to a random point and adds the amount to PlayerInformation.Money at once.
 * The new balance appears with a sound after 0.5 s, and the back button appears after 1 s.
 * CloseMenu hides the panel and returns the coins, labels and button to their starting state for
 * the next opening.
 */
using UnityEngine;

public class GameGiftMenu : MonoBehaviour
{
    [SerializeField]
    private UILabel gameMoney_UILabel;
    [SerializeField]
    private GameObject bigMoney;
    [SerializeField]
    private UILabel getMoneyCount_UILabel;
    [SerializeField]
    private TweenScale getMoneyCount_TweenScale;

    [SerializeField]
    private TweenPosition[] smallMoney_TweenPositions;
    [SerializeField]
    private GameObject backButton;
    [SerializeField]
    private GameManager gameManager;
    private int getMoneyCount;
    public void OpenMenu()
    {
        gameObject.SetActive(true);
    }
    public void CloseMenu()
    {
        gameObject.SetActive(false);
        ResetSmallMoneys();
        bigMoney.SetActive(true);
        getMoneyCount_UILabel.gameObject.SetActive(false);
        backButton.SetActive(false);
        gameMoney_UILabel.gameObject.SetActive(false);
    }

    public void GetGift()
    {
        bigMoney.SetActive(false);
        getMoneyCount_UILabel.gameObject.SetActive(true);
        // Integer Random.Range excludes the upper bound, so the gift is 150 to 399.
        getMoneyCount = Random.Range(150, 400);
        getMoneyCount_UILabel.text = "+" + getMoneyCount;
        getMoneyCount_TweenScale.ResetToBeginning();
        getMoneyCount_TweenScale.Play();

        for (int i = 0; i < smallMoney_TweenPositions.Length; i++)
        {
            smallMoney_TweenPositions[i].gameObject.SetActive(true);
            // Targets lie within x -380 to 380 and y -270 to 270.
            smallMoney_TweenPositions[i].to = new Vector3(Random.Range(-380, 381), Random.Range(-270, 271), 0);
            smallMoney_TweenPositions[i].ResetToBeginning();
            smallMoney_TweenPositions[i].Play();
        }
        PlayerInformation.Money += getMoneyCount;
        // Both steps are invoked by name after a delay, which staggers the reveal.
        Invoke("ShowPlayerMoney", 0.5f);
        Invoke("OpenBackButton", 1f);
    }
    private void ResetSmallMoneys()
    {
        for (int i = 0; i < smallMoney_TweenPositions.Length; i++)
        {
            smallMoney_TweenPositions[i].transform.localPosition = Vector3.zero;
            smallMoney_TweenPositions[i].gameObject.SetActive(false);
        }
    }
    private void OpenBackButton()
    {
        backButton.SetActive(true);
    }
    private void ShowPlayerMoney()
    {
        gameManager.PlayGetMoneySound();
        gameMoney_UILabel.gameObject.SetActive(true);
        TweenScale _tweenScale = gameMoney_UILabel.GetComponent<TweenScale>();
        _tweenScale.ResetToBeginning();
        _tweenScale.Play();
        gameMoney_UILabel.text = PlayerInformation.Money.ToString();
    }
}
