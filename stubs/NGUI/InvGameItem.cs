// Stand-in for InvGameItem from NGUI's inventory example (not available here): only the members the
// game's example scripts call, plus baseItem, which equipping reads the slot from.
[System.Serializable]
public class InvGameItem
{
	// The game names no quality values; it casts them from random ints.
	public enum Quality
	{
	}

	public Quality quality;
	public int itemLevel;

	readonly int mBaseItemID;
	readonly InvBaseItem mBaseItem;

	public InvGameItem (int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public InvBaseItem baseItem
	{
		get { return mBaseItem; }
	}
}
