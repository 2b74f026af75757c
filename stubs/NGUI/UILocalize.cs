// Stand-in for NGUI's UILocalize (the library is not available here): only the members the game calls.
// At Start, and at each enable after it, it writes its key into the label on the same object; with no
// dictionary loaded the key stands for its own text.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;
	bool started;

	void OnEnable ()
	{
		if (started) OnLocalize();
	}

	void Start ()
	{
		started = true;
		OnLocalize();
	}

	void OnLocalize ()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = key;
	}
}
