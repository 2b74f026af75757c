// Stand-in for NGUI's UILocalize (the library is not available here): only the members the game calls.
// On enable it writes its key into the label on the same object; with no dictionary loaded yet the
// key stands for its own text.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable ()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = key;
	}
}
