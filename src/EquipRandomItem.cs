/*
 * On click, equips one randomly chosen item from the first database list onto the assigned
 * InvEquipment, with random quality and level.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		List<InvBaseItem> items = InvDatabase.list[0].items;
		// An empty list must stop here: Random.Range(0, 0) returns 0, and items[0] would throw.
		if (items.Count == 0) return;

		int maxLevel = 12;
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];
		InvGameItem invItem = new InvGameItem(index, baseItem);
		invItem.quality = (InvGameItem.Quality)Random.Range(0, maxLevel);
		invItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(invItem);
	}
}
