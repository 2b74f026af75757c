// Stand-in for UIItemSlot from NGUI's inventory example (not available here): the base that the
// game's UIEquipmentSlot and UIStorageSlot override.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace (InvGameItem item);
}
