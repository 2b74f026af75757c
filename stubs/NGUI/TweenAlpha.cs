// Stand-in for NGUI's TweenAlpha (the library is not available here): only the members the game
// calls, plus from and to, which a scene sets. It fades the label or sprite on its object from
// `from` to `to`, and the widgets below it.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate (float factor)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		foreach (UILabel label in GetComponentsInChildren<UILabel>(true))
		{
			Color c = label.color;
			c.a = alpha;
			label.color = c;
		}
		foreach (UISprite sprite in GetComponentsInChildren<UISprite>(true))
		{
			Color c = sprite.color;
			c.a = alpha;
			sprite.color = c;
		}
	}
}
