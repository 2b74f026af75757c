// Stand-in for NGUI's TweenAlpha (the library is not available here): only the members the game
// calls, plus from and to, which a scene sets. It fades the label or sprite on its object from
// `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate (float factor)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			Color c = label.color;
			c.a = alpha;
			label.color = c;
		}
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null)
		{
			Color c = sprite.color;
			c.a = alpha;
			sprite.color = c;
		}
	}
}
