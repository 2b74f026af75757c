// Stand-in for TextMesh Pro's TextMeshPro component (the package is not available here): only the
// members the game calls.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		[SerializeField] string mText = "";
		[SerializeField] Color mColor = Color.white;
		[SerializeField] float mFontSize = 36f;
		[SerializeField] TextAlignmentOptions mAlignment;

		public string text
		{
			get { return mText; }
			set { mText = value; }
		}

		public Color color
		{
			get { return mColor; }
			set { mColor = value; }
		}

		public float fontSize
		{
			get { return mFontSize; }
			set { mFontSize = value; }
		}

		public TextAlignmentOptions alignment
		{
			get { return mAlignment; }
			set { mAlignment = value; }
		}
	}
}
