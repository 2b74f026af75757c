// Stand-in for InvEquipment from NGUI's inventory example (not available here): only the members the
// game's example scripts call. One item per slot.
using System.Collections.Generic;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	// Returns the item that was in the item's slot before.
	public InvGameItem Equip (InvGameItem item)
	{
		if (item == null || item.baseItem == null) return null;
		return Replace(item.baseItem.slot, item);
	}

	// Puts item (null empties the slot) into slot and returns what was there.
	public InvGameItem Replace (InvBaseItem.Slot slot, InvGameItem item)
	{
		InvGameItem previous = GetItem(slot);
		if (item != null) mItems[slot] = item;
		else mItems.Remove(slot);
		return previous;
	}

	public InvGameItem GetItem (InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return mItems.TryGetValue(slot, out item) ? item : null;
	}
}
