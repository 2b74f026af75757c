/*
 * Gives a car a floating health bar taken from the scene's HpUIManager pool. InstantiateHpUI must
 * run before SetHpPercent. Once RecycleHpUI returns the bar to the pool, Show, Hide and later
 * recycles do nothing.
 */
using UnityEngine;

public class CarUIs : MonoBehaviour
{
    private HpUIManager hpUIManager;
    private HpUI hpUI;
    [SerializeField]
    private float hpUIHeight=5;
    public void InstantiateHpUI(float hpPercent)
    {
        hpUIManager=GameObject.FindWithTag("HpUIManager").GetComponent<HpUIManager>();
        hpUI=hpUIManager.InstantiateHpUI();
        // The bar follows this transform at hpUIHeight above it.
        hpUI.Initialize(hpPercent,transform,hpUIHeight);
    }
    public void SetHpPercent(float hpPercent)
    {
        hpUI.SetHpPercent(hpPercent);
    }
    public void RecycleHpUI()
    {
        if(hpUI!=null)
        {
            hpUIManager.RecycleHpUI(hpUI);
            // Cleared so later Show, Hide and RecycleHpUI calls skip the returned bar.
            hpUI=null;
        }
    }
    public void Show()
    {
        if(hpUI!=null)
        {
            hpUI.gameObject.SetActive(true);
        }
    }
    public void Hide()
    {
        if(hpUI!=null)
        {
            hpUI.gameObject.SetActive(false);
        }
    }
}
