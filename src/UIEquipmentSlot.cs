using UnityEngine;

/// <summary>
/// Item slot that relates to the equipment of the player:
/// - Requests the tooltip from the player's inventory.
/// - Equipping an item puts back the item currently in the slot instead.
///
/// This script essentially implements what the player can do with his equipment. You could arguably
/// attach this script directly to the player, but then you wouldn't be able to reuse any of these
/// features anywhere else, nor would a player be able to equip things placed inside the inventory.
/// This script is the ideal middle ground that makes everything work in a nice, modular way.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// With no equipment assigned, the slot observes no item.
	/// </summary>
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Convenience function that returns the item in the player's equipment.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }
	
	/// <summary>
	/// Equip the item.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment, the incoming item is handed straight back, so the caller keeps it and
		// nothing is equipped.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
