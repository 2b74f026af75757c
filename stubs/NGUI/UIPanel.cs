// Stand-in for NGUI's UIPanel (the library is not available here): only the members the game calls,
// plus baseClipRegion, the clip area a scene gives the panel (centre x, y and size z, w), which
// worldCorners is computed from.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public delegate void OnClippingMoved (UIPanel panel);

	public OnClippingMoved onClipMove;
	public bool useSortingOrder;
	public Vector4 baseClipRegion;

	[SerializeField] Vector2 mClipOffset;
	[SerializeField] int mSortingOrder;

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	// Bottom-left, top-left, top-right, bottom-right of the clip area, in world space; a new array
	// each call, so callers may overwrite it.
	public Vector3[] worldCorners
	{
		get
		{
			float cx = baseClipRegion.x + mClipOffset.x;
			float cy = baseClipRegion.y + mClipOffset.y;
			float hw = baseClipRegion.z * 0.5f;
			float hh = baseClipRegion.w * 0.5f;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(cx - hw, cy - hh, 0f)),
				t.TransformPoint(new Vector3(cx - hw, cy + hh, 0f)),
				t.TransformPoint(new Vector3(cx + hw, cy + hh, 0f)),
				t.TransformPoint(new Vector3(cx + hw, cy - hh, 0f)),
			};
		}
	}
}
