/*
 * In-match HUD that shows short tips and the money counter by activating a tweened object,
 * rewinding its tween and playing it. The matching Hide methods only deactivate the object again.
 * Opening the menu also schedules when the game target object is visible.
 */
using UnityEngine;

public class GamePlayingMenu : MonoBehaviour {
    [SerializeField]
    private TweenAlpha tips_Reloading_TweenAlpha;

    [SerializeField]
    private TweenAlpha tips_GetItem_TweenAlpha;
    [SerializeField]
    private UILabel tips_GetItem_UILabel;

    [SerializeField]
    private TweenAlpha tips_BackpackWasFull_TweenAlpha;
    [SerializeField]
    private TweenAlpha tips_WeaponWasFull_TweenAlpha;

    [SerializeField]
    private TweenAlpha money_TweenAlpha;
    [SerializeField]
    private TweenScale money_TweenScale;
    [SerializeField]
    private UILabel money_UILabel;

    public ProgressBarUI healing_ProgressBarUI;

    [SerializeField]
    private TweenAlpha warning_LeaveThePoisonGas_TweenAlpha;
    [SerializeField]
    private UILabelOutLineColor warning_LeaveThePoisonGas_UILabelOutLineColor;
    [SerializeField]
    private GameObject gameTarget;

    public void OpenMenu() {
        // The target is hidden at once, shown after 1 second and hidden again at 6 seconds, so it
        // stays visible for about 5 seconds.
        HideGameTarget();
        gameObject.SetActive(true);
        Invoke("ShowGameTarget", 1f);
        Invoke("HideGameTarget", 6f);
    }

    public void CloseMenu() {
        gameObject.SetActive(false);
    }

    public void GetItem(GameItemName gameItemName) {
    }

    public void WeaponReloading() {
        tips_Reloading_TweenAlpha.gameObject.SetActive(true);
        // Rewinding before playing restarts the fade even while the tip is already showing, so
        // repeated calls each get the full animation.
        tips_Reloading_TweenAlpha.ResetToBeginning();
        tips_Reloading_TweenAlpha.Play();
    }

    public void GetMoney() {
        // Both money tweens restart together, and the label is refreshed from
        // PlayerInformation.Money, so the money should be updated before this call.
        money_TweenAlpha.gameObject.SetActive(true);
        money_TweenAlpha.ResetToBeginning();
        money_TweenAlpha.Play();

        money_TweenScale.gameObject.SetActive(true);
        money_TweenScale.ResetToBeginning();
        money_TweenScale.Play();

        money_UILabel.text = PlayerInformation.Money.ToString();
    }

    public void HideGetItemUI() {
        tips_GetItem_TweenAlpha.gameObject.SetActive(false);
    }

    public void HideWeaponReloadingUI() {
        tips_Reloading_TweenAlpha.gameObject.SetActive(false);
    }

    public void HideMoneyUI() {
        money_TweenAlpha.gameObject.SetActive(false);
    }

    public void ShowWarning_LeaveThePoisonGas() {
        // The warning stays up, with its outline color effect running, until
        // HideWarning_LeaveThePoisonGas stops both.
        warning_LeaveThePoisonGas_TweenAlpha.gameObject.SetActive(true);
        warning_LeaveThePoisonGas_UILabelOutLineColor.Play();
    }
    public void HideWarning_LeaveThePoisonGas() {
        warning_LeaveThePoisonGas_TweenAlpha.gameObject.SetActive(false);
        warning_LeaveThePoisonGas_UILabelOutLineColor.Stop();
    }

    private void ShowGameTarget() {
        gameTarget.SetActive(true);
    }
    private void HideGameTarget() {
        gameTarget.SetActive(false);
    }

    public void ShowTipsBackpackWasFull() {
        // These tips use PlayForward and, like the ones above, rewind first so each call restarts
        // the fade.
        tips_BackpackWasFull_TweenAlpha.gameObject.SetActive(true);
        tips_BackpackWasFull_TweenAlpha.ResetToBeginning();
        tips_BackpackWasFull_TweenAlpha.PlayForward();
    }

    public void ShowTipsWeaponWasFull() {
        tips_WeaponWasFull_TweenAlpha.gameObject.SetActive(true);
        tips_WeaponWasFull_TweenAlpha.ResetToBeginning();
        tips_WeaponWasFull_TweenAlpha.PlayForward();
    }

    public void HideShowTipsBackpackWasFull() {
        tips_BackpackWasFull_TweenAlpha.gameObject.SetActive(false);
    }

    public void HideShowTipsWeaponWasFull() {
        tips_WeaponWasFull_TweenAlpha.gameObject.SetActive(false);
    }
}
