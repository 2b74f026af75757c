// Stand-in for NGUI's UIGrid (the library is not available here): only the members the game calls,
// plus the layout a scene gives the grid (arrangement, cellWidth, cellHeight). An enabled grid
// lines up its active children on its next Update and then disables itself.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Left to right.
	public static int SortHorizontal (Transform a, Transform b)
	{
		return a.localPosition.x.CompareTo(b.localPosition.x);
	}

	// Top to bottom.
	public static int SortVertical (Transform a, Transform b)
	{
		return b.localPosition.y.CompareTo(a.localPosition.y);
	}

	void Update ()
	{
		Reposition();
		enabled = false;
	}

	void Reposition ()
	{
		Transform t = transform;
		int index = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(index * cellWidth, 0f, z) :
				new Vector3(0f, -index * cellHeight, z);
			++index;
		}
	}
}
