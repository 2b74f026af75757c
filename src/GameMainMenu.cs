/*
 * Photon matchmaking front end. Connect either joins a random room at once or connects first, and
 * then OnConnectedToMaster finishes the join while the messages panel is up. If no room is free, a
 * new one is created, and joining a room loads the waiting-room scene. Leaving or losing the
 * connection brings back the buttons and clears GameManager's seed flag, so the next match gets a
 * fresh seed.
 */
using UnityEngine;

public class GameMainMenu : Photon.PunBehaviour
{
	string _GameVersion = "1";

	public GameObject buttons;
	public GameObject messages;

	public GameObject waitingMenu;
	public GameObject warnningMenu;



	[SerializeField]
	UILabel playerCount_UILabel;

	private bool isGotVersion;
	private bool isSameVersion;
	private bool isGotPlayerID;
	private int initializedCount;



	public PhotonLogLevel Loglevel = PhotonLogLevel.Informational;

	[Tooltip("每个房间的最大玩家数。当一个房间满了，它不能加入新的玩家，所以新的房 间将被创建。")]
	public byte MaxPlayersPerRoom = 4;

	private void Awake ()
	{
		PlayerInformation.MyTeamID = string.Empty;
		PlayerInformation.MyTeamChannel = string.Empty;



		PhotonNetwork.logLevel = Loglevel;
		// Scenes follow the master client, so the LoadLevel in OnJoinedRoom keeps room members
		// together; player objects remain when their owner leaves.
		PhotonNetwork.autoJoinLobby = false;
		PhotonNetwork.automaticallySyncScene = true;
		PhotonNetwork.autoCleanUpPlayerObjects = false;
		GameManager.wasInitializedRandomSeed = false;

		buttons.SetActive (false);
	}


	private bool isJoinRoom = false;

	private void Update ()
	{
		// Once the room is gone, the waiting panel is hidden.
		if (isJoinRoom) {
			if (PhotonNetwork.room == null) {
				isJoinRoom = false;
				waitingMenu.SetActive (false);
			}

		}
	}



	public void LeaveRoom ()
	{
		PhotonNetwork.LeaveRoom ();
		PhotonNetwork.Disconnect ();

		isJoinRoom = false;

		waitingMenu.SetActive (false);
		messages.SetActive (false);
		buttons.SetActive (true);

		GameManager.wasInitializedRandomSeed = false;
	}






	public void OpenMenu ()
	{
		gameObject.SetActive (true);
	}


	public void CloseMenu ()
	{
		gameObject.SetActive (false);
	}

	public void Connect ()
	{
		if (PhotonNetwork.connected) {
			PhotonNetwork.JoinRandomRoom ();
		} else {
			PhotonNetwork.ConnectUsingSettings (_GameVersion);
		}

		messages.SetActive (true);
		buttons.SetActive (false);
	}





	void SetGameRandomSeed (int seed)
	{
		GameManager.wasInitializedRandomSeed = true;
		GameManager.gameRandomSeed = seed;
	}





	public override void OnConnectedToMaster ()
	{
		Debug.Log ("OnConnectedToMaster-----------------------------------------");
		// The messages panel serves as the join request: Connect shows it, and LeaveRoom or a
		// disconnect hides it, so a connection without a request does not enter a room.
		if (messages.activeSelf) {
			PhotonNetwork.JoinRandomRoom ();
		}
	}

	public override void OnDisconnectedFromPhoton ()
	{
		Debug.LogWarning ("OnDisconnectedFromPhoton-----------------------------------------");

		messages.SetActive (false);
		buttons.SetActive (true);

		GameManager.wasInitializedRandomSeed = false;
	}

	public override void OnFailedToConnectToPhoton (DisconnectCause cause)
	{
		Debug.LogWarning ("OnFailedToConnectToPhoton-----------------------------------------");
	}

	public override void OnLeftRoom ()
	{
		Debug.LogWarning ("OnLeftRoom-----------------------------------------");
	}

	public override void OnLeftLobby ()
	{
		Debug.LogWarning ("OnLeftLobby-----------------------------------------");
		
	}

	public override void OnPhotonRandomJoinFailed (object[] codeAndMsg)
	{
		Debug.Log ("OnPhotonRandomJoinFailed-----------------------------------------");

		// Room name is the player's network ID, then "Room/", then the current second, for example
		// the ID followed by "Room/37" when created 37 seconds into the minute.
		PhotonNetwork.CreateRoom (PlayerInformation.GetPlayerNetworkID () + "Room/" + System.DateTime.Now.Second, new RoomOptions () {maxPlayers = MaxPlayersPerRoom}, null);
	}





	
	public override void OnJoinedRoom ()
	{
		Debug.Log ("OnJoinedRoom-----------------------------------------");
		Debug.Log (PhotonNetwork.room.PlayerCount);

		PhotonNetwork.LoadLevel("WaittingRoom");
	}
}
