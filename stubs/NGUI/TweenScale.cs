// Stand-in for NGUI's TweenScale (the library is not available here): only the members the game
// calls, plus from and to, which a scene sets. It scales the object from `from` to `to`.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
