#pragma warning disable 1591

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Culls the child widgets of a scrolled list based on whether they come into the view or not.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Cull Content")]
public class UICullContent : MonoBehaviour
{
	public delegate void OnInitializeItem (GameObject go, int wrapIndex, int realIndex);

	public int minIndex = 0;

	public int maxIndex = 0;

	public OnInitializeItem onInitializeItem;

	public int itemSize = 100;
	/// <summary>
	/// Number of item slots kept active beyond each panel edge, e.g. itemSize 100 and 6
	/// reservations keep items up to 600 units outside the clip area.
	/// </summary>
	public int itemReservations = 6;

	public bool cullContent = true;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal = false;
	protected bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start () { Initialize(); }

	public void Initialize ()
	{
		// Sorting lays out child positions before culling, and hooking onClipMove makes culling
		// rerun whenever the panel scrolls.
		SortBasedOnScrollMovement();
		WrapContent();

		if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		mFirstTime = false;
	}

	public void Reset()
	{
		mChildren.Clear();
	}

	/// <summary>
	/// Callback triggered by the UIScrollView when the clipping moves.
	/// </summary>

	protected virtual void OnMove (UIPanel panel) { WrapContent(); }

	/// <summary>
	/// Collect the children, sort them along the scroll direction and reset their positions.
	/// </summary>

	[ContextMenu("Sort Based on Scroll Movement")]
	public virtual void SortBasedOnScrollMovement ()
	{
		if (!CacheScrollView()) return;

		mChildren.Clear();

		for (int i = 0; i < mTrans.childCount; ++i)
		{
			mChildren.Add(mTrans.GetChild(i));
		}

		if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
		else mChildren.Sort(UIGrid.SortVertical);

		ResetChildPositions();
	}

	/// <summary>
	/// Cache the scroll view and return 'false' if the scroll view is not found.
	/// </summary>

	protected bool CacheScrollView ()
	{
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		// A missing scroll view, or movement that is neither horizontal nor vertical, returns
		// false and sorting is skipped.
		mScroll = mPanel.GetComponent<UIScrollView>();
		if (mScroll == null) return false;
		if (mScroll.movement == UIScrollView.Movement.Horizontal)
		{
			mHorizontal = true;
		}
		else if (mScroll.movement == UIScrollView.Movement.Vertical)
		{
			mHorizontal = false;
		}
		else return false;
		return true;
	}

	/// <summary>
	/// Set the initial position for children.
	/// </summary>

	protected virtual void ResetChildPositions ()
	{
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			// Children sit one itemSize apart from zero, and vertical lists grow downward, e.g.
			// the third child lands at y = -200.
			t.localPosition = mHorizontal ?
				new Vector3(i * itemSize, 0f, 0f) :
				new Vector3(0f, -i * itemSize, 0f);
		}
	}

	/// <summary>
	/// Wrap the content.
	/// </summary>

	public virtual void WrapContent ()
	{
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector3[] corners = mPanel.worldCorners;
		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = corners[i];
			// Corners are converted into this transform's local space so they compare with the
			// children's localPosition.
			v = mTrans.InverseTransformPoint(v);
			corners[i] = v;
		}

		// corners[0] and corners[2] are opposite corners, so their midpoint is the panel centre.
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		bool allWithinRange = true;
		float ext2 = extents * 2f;

		if (mHorizontal)
		{
			float min = corners[0].x - itemSize * itemReservations;
			float max = corners[2].x + itemSize * itemReservations;

			for (int i = 0, imax = mChildren.Count; i < imax; ++i)
			{
				Transform t = mChildren[i];
				float distance = (t.localPosition.x - center.x);

				if (cullContent)
				{
					// Adding the clip offset and removing this transform's own offset tracks how
					// far the list has scrolled.
					distance += mPanel.clipOffset.x - mTrans.localPosition.x;

					// Pressed items are never toggled, so a press or drag that is in progress
					// keeps its target object active.
					if (!UICamera.IsPressed(t.gameObject))
						NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
				}
			}
		}
		else
		{
			float min = corners[0].y - itemSize * itemReservations;
			float max = corners[2].y + itemSize * itemReservations;

			for (int i = 0, imax = mChildren.Count; i < imax; ++i)
			{
				Transform t = mChildren[i];
				float distance = (t.localPosition.y - center.y);

				if (cullContent)
				{
					distance += mPanel.clipOffset.y - mTrans.localPosition.y;

					if (!UICamera.IsPressed(t.gameObject))
						NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
				}
			}
		}
	}
}
