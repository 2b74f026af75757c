// Stand-in for InvBaseItem from NGUI's inventory example (not available here): only the members the
// game's example scripts call, plus slot, the equipment slot an item goes in, which Equip needs.
[System.Serializable]
public class InvBaseItem
{
	// The game names no slot values; it only passes slots around.
	public enum Slot
	{
	}

	public Slot slot;
	public int minItemLevel;
	public int maxItemLevel;
}
