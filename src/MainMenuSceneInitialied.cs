/*
 * When the menu scene starts, reloads saved game data, sets the game state to OnMenu, clears the
 * stored room channel, team channel and team ID, and leaves the chat channels.
 */
using UnityEngine;

public class MainMenuSceneInitialied : MonoBehaviour {

	void Awake () {
		PlayerInformation.LoadGameDatas ();
		
		GameManager.gameState = GameState.OnMenu;
		
		PlayerInformation.MyRoomChannel = string.Empty;
		PlayerInformation.MyTeamChannel = string.Empty;
		PlayerInformation.MyTeamID = string.Empty;

		ChatHandler.Instance.LeaveRoomChannels();
		ChatHandler.Instance.LeaveTeamChannels();
	}
}
