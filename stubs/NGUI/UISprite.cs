// Stand-in for NGUI's UISprite (the library is not available here): only the members the game calls.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	[SerializeField] string mSpriteName;
	[SerializeField] Color mColor = Color.white;
	[SerializeField] float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
