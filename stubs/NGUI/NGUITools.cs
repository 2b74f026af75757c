// Stand-in for NGUI's NGUITools (the library is not available here): only the members the game calls.
using UnityEngine;

public static class NGUITools
{
	// Both ends are included.
	public static int RandomRange (int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	// The object itself is searched first, then each parent up to the root.
	public static T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static void SetActive (GameObject go, bool state, bool compatibilityMode)
	{
		if (go != null) go.SetActive(state);
	}
}
