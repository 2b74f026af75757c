/*
 * Shows a text message in a panel and replays its fade and slide tweens from the start each time;
 * CloseWindow only hides the panel.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour {
	[SerializeField]
	private GameObject uiPanel;
	[SerializeField]
	private TweenAlpha tweenAlpha;
	[SerializeField]
	private TweenPosition tweenPosition;
	[SerializeField]
	private UILabel message_UILabel;

	public void ShowMessage(string message) {
		uiPanel.SetActive (true);
		message_UILabel.text = message;
		
		// Resetting before PlayForward makes a message shown mid-animation restart from the
		// beginning.
		tweenAlpha.ResetToBeginning ();
		tweenAlpha.PlayForward ();
		tweenPosition.ResetToBeginning ();
		tweenPosition.PlayForward ();
	}

	public void CloseWindow() {
		uiPanel.SetActive (false);
	}
}
