/*
 * Gives a character a health bar taken from the scene's HpUIManager and forwards name and health
 * calls to it. InstantiateHpUI must run first, because the other calls use hpUI without a check.
 */
using UnityEngine;

public class HumanUIs : MonoBehaviour {
	HpUIManager hpUIManager;
	
	[HideInInspector]
	public HpUI hpUI;
	[SerializeField]
	float hpUIHeight = 5;

	public void InstantiateHpUI(float hpPercent)
	{
		hpUIManager = GameObject.FindWithTag("HpUIManager").GetComponent<HpUIManager>();
		hpUI = hpUIManager.InstantiateHpUI();
		hpUI.Initialize(hpPercent, transform, hpUIHeight);
	}

	public void SetName(string playerName)
	{
		hpUI.SetName(playerName);
	}

	public void ShowName()
	{
		hpUI.ShowName();
	}

	public void HideName()
	{
		hpUI.HideName();
	}

	public void SetHpPercent(float hpPercent)
	{
		hpUI.SetHpPercent(hpPercent);
	}

	public void RecycleHpUI()
	{
		// Clearing hpUI means a second call does nothing.
		if(hpUI)
		{
			hpUIManager.RecycleHpUI(hpUI);
			hpUI = null;
		}
	}

	public void Show()
	{
		hpUI.gameObject.SetActive(true);
	}

	public void Hide()
	{
		hpUI.gameObject.SetActive(false);
	}
}
