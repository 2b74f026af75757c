using UnityEngine;

/// <summary>
/// Item slot that relates to the UIItemStorage:
/// - Requests the tooltip from the player's inventory.
/// - Equipping an item puts back the item currently in the slot instead.
///
/// This script essentially implements how items are placed inside a box.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// With no storage assigned, the slot observes no item.
	/// </summary>
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// Convenience function that returns the item in the player's inventory.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Equip the item.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without storage, the item is returned unchanged, so nothing is stored.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
