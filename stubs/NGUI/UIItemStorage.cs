// Stand-in for UIItemStorage from NGUI's inventory example (not available here): only the members the
// game's example scripts call. Slots are numbered from 0 and grow as items are put in.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
	readonly List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem (int slot)
	{
		return (slot >= 0 && slot < mItems.Count) ? mItems[slot] : null;
	}

	// Puts item into slot and returns what was there; a negative slot takes nothing and hands the
	// item back.
	public InvGameItem Replace (int slot, InvGameItem item)
	{
		if (slot < 0) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem previous = mItems[slot];
		mItems[slot] = item;
		return previous;
	}
}
