/*
 * Rating prompt: OpenMenu shows it, and Rate opens the platform's store page and then calls
 * CloseMenu, which hides the window and resets the game.
 */
using UnityEngine;

public class RateWindow : MonoBehaviour
{
	[SerializeField]
	private GameManager gameManager;

	public void OpenMenu ()
	{
		gameObject.SetActive (true);
	}

	public void CloseMenu ()
	{
		gameObject.SetActive (false);
		gameManager.ResetGame ();
	}

	public void Rate ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL ("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
		} else {
			Application.OpenURL ("market://details?id=YOUR_PACKAGE_NAME");
		}

		CloseMenu ();
	}

	//當進入GameScene呼叫,每十場顯示new版本,當顯示後Save使用者PlayerPrefs十場數值.
	public bool IsShow ()
	{
		// A missing key reads 0, drops to -1, resets to 10 and shows the prompt. Later calls save
		// 9 down to 1 without showing, and the call after 1 shows it again.
		int count = PlayerPrefs.GetInt ("Rate", 0);
		--count;
		if (count <= 0) {
			count = 10;
			PlayerPrefs.SetInt ("Rate", count);
			PlayerPrefs.Save ();
			return true;
		}

		PlayerPrefs.SetInt ("Rate", count);
		PlayerPrefs.Save ();

		return false;
	}
}
