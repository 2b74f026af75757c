// Stand-in for InvDatabase from NGUI's inventory example (not available here): only the members the
// game's example scripts call. Every enabled database is in list; an item ID is the database's
// place in list shifted left by 16, plus the item's place in items.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> mList = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list
	{
		get { return mList.ToArray(); }
	}

	public static InvBaseItem FindByID (int id)
	{
		int db = id >> 16;
		int index = id & 0xFFFF;
		if (db < 0 || db >= mList.Count) return null;
		List<InvBaseItem> dbItems = mList[db].items;
		return index < dbItems.Count ? dbItems[index] : null;
	}

	void OnEnable ()
	{
		mList.Add(this);
	}

	void OnDisable ()
	{
		mList.Remove(this);
	}
}
