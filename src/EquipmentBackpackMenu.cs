/*
 * Shows or hides this menu's GameObject and passes per-slot updates to the EquipmentBackpackUI at
 * the same index.
 */
using UnityEngine;

public class EquipmentBackpackMenu : MonoBehaviour
{
    [SerializeField] private GameItemButtonCenter gameItemButtonCenter;
	[SerializeField] private EquipmentBackpackUI[] equipmentBackpackUIs;

	public void OpenMenu()
	{
		this.gameObject.SetActive(true);
	}

	public void CloseMenu()
	{
		this.gameObject.SetActive(false);
	}

	public void SetEquipmentBackpackUI(int index, Equipment equipment)
	{
		equipmentBackpackUIs[index].SetEquipmentBackpackUI(equipment);
	}

	public void CloseEquipmentBackpackUI(int index)
	{
		// Closing a slot also unloads the equipment at the same index in gameItemButtonCenter, so
		// the slot indices must match in both places.
		equipmentBackpackUIs[index].Close();
        gameItemButtonCenter.UnloadEquipment(index);
	}
}
