using UnityEngine;

/// <summary>
/// Attachment point for items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach a prefab to this attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again keeps the current child; passing null destroys the child
		// without making a new one.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform place = transform;
				mChild = GameObject.Instantiate(mPrefab, place.position, place.rotation);
				Transform t = mChild.transform;
				// Parent first, then reset the local pose so the child sits exactly on the point,
				// whatever the instantiate pose was.
				t.parent = place;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
