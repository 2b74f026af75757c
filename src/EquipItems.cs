/*
 * Equips each configured item ID on this object's InvEquipment once at startup, giving each item a
 * random quality and level, then removes this component.
 */
using UnityEngine;

/// <summary>
/// Equip the specified items. Useful for testing the inventory system.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int maxLevel = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem item = InvDatabase.FindByID(id);

				if (item != null)
				{
					InvGameItem gi = new InvGameItem(id, item);
					// Integer Random.Range excludes the upper bound, so quality is drawn from 0 to
					// 11.
					gi.quality = (InvGameItem.Quality)Random.Range(0, maxLevel);
					gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					eq.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Runs even when itemIDs is empty or unset, so the component never stays after Start; the
		// equipped items remain.
		Destroy(this);
	}
}
