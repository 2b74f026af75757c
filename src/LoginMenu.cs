/*
 * Prefills the nickname field from PlayerPrefs and, when a name is submitted, stores it for Photon
 * and for the next launch, then opens the main menu and hides itself.
 */
using UnityEngine;

public class LoginMenu : Photon.PunBehaviour {
	[SerializeField]
	private GameMainMenu gameMainMenu;
	[SerializeField]
	private UILabel edtNickname;
	[SerializeField]
	private UILabel messages;

	void Start () {
		string defaultName = string.Empty;

		if (edtNickname != null)
		{
			if (PlayerPrefs.HasKey("PlayerName"))
			{
				defaultName = PlayerPrefs.GetString("PlayerName");
				Debug.Log (defaultName);
				edtNickname.text = defaultName;
			}
		}
		
		// Assigned even when edtNickname is missing or nothing was saved, in which case
		// defaultName stays string.Empty.
		PhotonNetwork.playerName = defaultName;
	}

	public void SetPlayerName(string value) {
		PhotonNetwork.playerName = value;
		PlayerPrefs.SetString("PlayerName", value);
		
		gameMainMenu.OpenMenu ();
		gameObject.SetActive (false);
	}
}
