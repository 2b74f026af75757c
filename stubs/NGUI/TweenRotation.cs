// Stand-in for NGUI's TweenRotation (the library is not available here): only the members the game
// calls, plus from and to (Euler angles), which a scene sets. It turns the object from `from` to `to`.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}
