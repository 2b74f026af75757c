// Stand-in for NGUI's UIButton (the library is not available here): only the members the game calls.
// The button's states (hover, pressed, disabled) are not drawn yet; these hold the values set.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] string mNormalSprite;
	[SerializeField] string mDisabledSprite;
	[SerializeField] Color mDefaultColor = Color.white;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; }
	}

	public string disabledSprite
	{
		get { return mDisabledSprite; }
		set { mDisabledSprite = value; }
	}

	public Color defaultColor
	{
		get { return mDefaultColor; }
		set { mDefaultColor = value; }
	}
}
