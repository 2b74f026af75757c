/*
 * Drives one item button in the UI: its sprite, count label, collider and reload indicator.
 * UpdateSprite chooses the sprite by item name; for None it shows a placeholder with the count
 * hidden and the collider off. UpdateCount writes the count and, when isNothingCloseButton is set,
 * hides the whole button at zero and shows it again for any other count. Reloading passes a time
 * on to ReloadingUI.
 */
using UnityEngine;

public class GameItemButton : MonoBehaviour
{
    [SerializeField]
    private UIButton item_UIButton;
    [SerializeField]
    private UISprite item_UISprite;
    [SerializeField]
    private UILabel itemCount_UILabel;
    [SerializeField]
    private BoxCollider boxCollider;
    [SerializeField]
    private ReloadingUI reloadingUI;
    public Joystick joystick;
    public int itemButtonIndex;
    [SerializeField]
    private bool isNothingCloseButton;

    public void Reloading(float time)
    {
        reloadingUI.SetPercent_Auto(time);
    }

    public void UpdateCount(int count)
    {
        itemCount_UILabel.text = count.ToString();
        // Only buttons with isNothingCloseButton set hide themselves; others stay visible and show
        // 0.
        if (isNothingCloseButton)
        {
            if (count == 0)
            {
                // SetActive is called only when the state actually changes.
                if (gameObject.activeSelf == true)
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (gameObject.activeSelf == false)
                {
                    gameObject.SetActive(true);
                }
            }
        }
    }

    public void UpdateSprite(GameItemName gameBackpackItem)
    {
        // Each listed weapon or item uses a sprite of the same name and turns on the count label
        // and collider. A name not listed leaves the button as it was.
        switch (gameBackpackItem)
        {
            case GameItemName.None:
                item_UIButton.normalSprite = "Question_circle_blue";
                itemCount_UILabel.gameObject.SetActive(false);
                // With the collider off, the empty slot stops taking input.
                boxCollider.enabled = false;
                break;
            case GameItemName.Pistol:
                item_UIButton.normalSprite = "Pistol";
                itemCount_UILabel.gameObject.SetActive(true);
                boxCollider.enabled = true;
                break;
            case GameItemName.Shotgun:
                item_UIButton.normalSprite = "Shotgun";
                itemCount_UILabel.gameObject.SetActive(true);
                boxCollider.enabled = true;
                break;
            case GameItemName.AK47:
                item_UIButton.normalSprite = "AK47";
                itemCount_UILabel.gameObject.SetActive(true);
                boxCollider.enabled = true;
                break;
            case GameItemName.GatlingGun:
                item_UIButton.normalSprite = "GatlingGun";
                itemCount_UILabel.gameObject.SetActive(true);
                boxCollider.enabled = true;
                break;
            case GameItemName.RPG:
                item_UIButton.normalSprite = "RPG";
                itemCount_UILabel.gameObject.SetActive(true);
                boxCollider.enabled = true;
                break;
            case GameItemName.Grenade:
                item_UIButton.normalSprite = "Grenade";
                itemCount_UILabel.gameObject.SetActive(true);
                boxCollider.enabled = true;
                break;
            case GameItemName.Medkit:
                item_UIButton.normalSprite = "Medkit";
                itemCount_UILabel.gameObject.SetActive(true);
                boxCollider.enabled = true;
                break;
        }
    }
}
