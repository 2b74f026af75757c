/*
 * Spawns a FlagUI from the pool, parents it here with unit scale, and initializes it before
 * returning it.
 */
using UnityEngine;

public class FlagUIManager : MonoBehaviour
{
	public FlagUI InstantiateFlagUI(FlagType flagType, bool isHideRealFlag)
	{
		FlagUI flagUI = GamePool.flagUIPool.Spawn().GetComponent<FlagUI>();

		flagUI.transform.parent = transform;
		flagUI.transform.localScale = Vector3.one;

		flagUI.Initialize(flagType, isHideRealFlag);

		return flagUI;
	}
}
