// Stand-in for NGUI's UILabel (the library is not available here): only the members the game calls.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	[SerializeField] string mText = "";
	[SerializeField] Color mColor = Color.white;
	[SerializeField] Color mEffectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}
}
