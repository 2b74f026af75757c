// Stand-in for NGUI's UIButton (the library is not available here): only the members the game calls.
// Hover, pressed and disabled states are not drawn; the normal sprite and the default colour are shown on the button's UISprite.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] string mNormalSprite;
	[SerializeField] string mDisabledSprite;
	[SerializeField] Color mDefaultColor = Color.white;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	public string disabledSprite
	{
		get { return mDisabledSprite; }
		set { mDisabledSprite = value; }
	}

	public Color defaultColor
	{
		get { return mDefaultColor; }
		set
		{
			mDefaultColor = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.color = value;
		}
	}
}
