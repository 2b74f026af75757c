// Stand-in for NGUI's UITextList (the library is not available here): only the members the game calls,
// plus textLabel, the label a scene gives the list to show its lines in.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;

	readonly List<string> mParagraphs = new List<string>();

	public void Add (string text)
	{
		mParagraphs.Add(text);
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}
}
