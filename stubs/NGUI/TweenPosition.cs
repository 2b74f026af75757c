// Stand-in for NGUI's TweenPosition (the library is not available here): only the members the game
// calls. It moves the object's local position from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
