/*
 * Active adds a SafePoint-type Flag to this object and Reset recycles its UI and destroys it, so
 * Reset needs a prior Active.
 */
using UnityEngine;

public class SafePoint : MonoBehaviour
{
	private Flag flag;

	public void Active ()
	{
		flag = gameObject.AddComponent<Flag> ();
		flag.Initialize (FlagType.SafePoint, false, false);
	}

	public void Reset ()
	{
		flag.RecycleFlagUI ();
		Destroy (flag);
	}
}
