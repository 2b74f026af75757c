/*
 * Runs one match: it tracks the living Human list, counts the player's kills and money, decides
 * loss and victory, and drives the pause, result and reset screens. Shared state sits in statics
 * such as gameState, the random seed and leftSurvivorCount. Survivors enter through LoginHuman and
 * leave through SurvivorDie, which can end the match with GameOver or Win. Both fix the score,
 * slow time down and use Invoke to show results later, and ResetGame then clears the counters and
 * returns to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon;

public class GameManager : Photon.PunBehaviour
{
	public static GameState gameState;
	GameState gameStateBeforePause;



	[SerializeField]
	GameObject logo;
	[SerializeField]
	GameMainMenu gameMainMenu;
	[SerializeField]
	GamePlayingMenu gamePlayingMenu;
	[SerializeField]
	GameObject gameResumeMenu;
	[SerializeField]
	GameOverMenu gameOverMenu;
	[SerializeField]
	GameWinMenu gameWinMenu;
	[SerializeField]
	UILabel nowSurvivorCount_UIlabel;


	[SerializeField]
	PlayerCreater playerCreater;
	[SerializeField]
	GameResetSystem gameResetSystem;
	[SerializeField]
	GameBGM gameBGM;
	[SerializeField]
	GameCamera gameCamera;



	[SerializeField]
	PlantAndStoneCreater plantAndStoneCreater;

	[SerializeField]
	AudioClip gameOverSound;
	[SerializeField]
	AudioClip getMoneySound;

	[SerializeField]
	PoisonGas poisonGas;

	[SerializeField]
	GameTutorial gameTutorial;

	[SerializeField]
	BroadcastSystem broadcastSystem;

	[SerializeField]
	Helicopter helicopter;

	[SerializeField]
	AmbientSystem ambientSystem;


	[SerializeField]
	CloudSystem cloudSystem;


	[SerializeField]
	RateWindow rateWindow;


	public static int gameRandomSeed;
	public static bool wasInitializedRandomSeed;


	public static int leftSurvivorCount;


	private int gameScore;
	private int getMoney;
	private float gameStartTime;
	private string gamePassTime;
	public int playerKills;



	private int idIndex;

	private int myID;

	private bool playerIsGameOver;


	public static bool playerIsIndoor;
	public static int playerFloorNum;

	private List<Human> humanList = new List<Human> ();

	private void Awake ()
	{

		playerIsGameOver = false;
		gameStartTime = Time.time;

		Invoke ("RandomBornPoint", 1f);
	}




	public void LoginHuman (Human _human)
	{
		humanList.Add (_human);
		// leftSurvivorCount and the on-screen count follow humanList after every add and removal.
		leftSurvivorCount = humanList.Count;
		nowSurvivorCount_UIlabel.text = humanList.Count.ToString ();
	}

	[PunRPC]
	public void SetGameRandomSeed ()
	{
		// Only the master picks the seed, from the current second (0-59); OthersBuffered keeps the
		// RPC in the room so players who join later get the same seed.
		if (PhotonNetwork.isMasterClient) {
			wasInitializedRandomSeed = true;
			gameRandomSeed = System.DateTime.Now.Second;
			photonView.RPC ("RPCSetGameRandomSeed", PhotonTargets.OthersBuffered, gameRandomSeed);
		}

	}


	[PunRPC]
	public void RPCSetGameRandomSeed (int _gameRandomSeed)
	{
		wasInitializedRandomSeed = true;
		gameRandomSeed = _gameRandomSeed;
	}


	private void RandomBornPoint ()
	{
		cloudSystem.PresetCloud ();
	}



	public void StartGameButtonOpen ()
	{
	}




	public void DestroyLogo ()
	{
		if (logo) {
			Destroy (logo);
		}

	}

	public void SurvivorDie (bool isMine, Human _human)
	{
		Debug.Log ("幸存者死亡或离线");

		humanList.Remove (_human);
		leftSurvivorCount = humanList.Count;
		nowSurvivorCount_UIlabel.text = humanList.Count.ToString ();

		if (gameState == GameState.OnBigWorld) {

			if (isMine) {
				GameOver ();
			} else {

				bool diffTeam = false;

				// After another player's death, once few enough remain to be one team, the player
				// wins if all share the first survivor's teamID. Example: three left, all on team
				// A, with MaxPlayersOfTeam at least 3, so Win runs.
				if (humanList.Count <= GameCommonProperties.MaxPlayersOfTeam) {
					string theTeamID = humanList [0].teamID;

					for (int i = 0; i < humanList.Count; i++) {
						if (theTeamID != humanList [i].teamID) {
							//还有敌军
							diffTeam = true;
							break;
						}

					}

					if (!diffTeam) {
						Win ();
					}
				}
			}
		}
	}



	public void PlayerKill ()
	{
		playerKills += 1;
		PlayerInformation.Money += 1;
		getMoney += 1;


		// The car index adds a per-kill bonus: index 7 gives 2 money in total, 11 or 12 give 3,
		// and any other index gives 1.
		if (PlayerInformation.usingCarIndex == 7) {

			PlayerInformation.Money += 1;
			getMoney += 1;
		} else if (PlayerInformation.usingCarIndex == 11 || PlayerInformation.usingCarIndex == 12) {


			PlayerInformation.Money += 2;
			getMoney += 2;
		}

		gamePlayingMenu.GetMoney ();
		PlayGetMoneySound ();

	}

	public void WinAddMoney ()
	{
		PlayerInformation.Money += 300;
		getMoney += 300;
	}




	public void GetItem (GameItemName gameItemName)
	{
		gamePlayingMenu.GetItem (gameItemName);
	}

	public void WeaponReloading ()
	{
		gamePlayingMenu.WeaponReloading ();
	}

	public void HideWeaponReloadingUI()
	{
		gamePlayingMenu.HideWeaponReloadingUI ();
	}



	public void ShowWarning_LeaveThePoisonGas ()
	{
		gamePlayingMenu.ShowWarning_LeaveThePoisonGas ();
	}

	public void HideWarning_LeaveThePoisonGas ()
	{
		gamePlayingMenu.HideWarning_LeaveThePoisonGas ();
	}



	public void GameStart ()
	{
		gameState = GameState.OnWaittingRoom;
		gameStartTime = Time.time;
		gameMainMenu.CloseMenu ();
		gamePlayingMenu.OpenMenu ();
		playerCreater.ActivePlayerControl ();


		gameResetSystem.ActiveAll ();



		gameTutorial.CheckTutorialWasFinished ();
		broadcastSystem.Welcome ();
	}

	public void GamePause ()
	{
		Time.timeScale = 0;
		// Remembered so GameResume returns to the exact state before the pause.
		gameStateBeforePause = gameState;
		gameState = GameState.Pause;
		gameCamera.OpenBlur ();
		gamePlayingMenu.CloseMenu ();
		gameResumeMenu.SetActive (true);
	}

	public void GameResume ()
	{
		Time.timeScale = 1;
		gameState = gameStateBeforePause;
		gameCamera.CloseBlur ();
		gameResumeMenu.SetActive (false);
		gamePlayingMenu.OpenMenu ();
	}




	/// <summary>
	/// Example: if five others are alive when the player dies, gameScore is 6; the same call also
	/// updates the stored best score, win count and kill total.
	/// </summary>
	void CalculateScoreAndTime ()
	{
		// A player who died is no longer in humanList but still counts in their own rank.
		gameScore = humanList.Count + (playerIsGameOver ? 1 : 0);
		gamePassTime = FormatConvetor.TimeFormatTo_mm_ss (Time.time - gameStartTime);

		SetTheBestSurviveScore ();
		SetSurviveQuantity ();
		SetTotalKillsQuantity ();
	}



	//Game Result
	void GameOver ()
	{
		// The End check makes GameOver run only once. Invoke uses scaled time, so at a time scale
		// of 0.25 a 0.25 s delay is about one real second; the result screen and normal speed
		// arrive together.
		if (gameState != GameState.End) {
			Debug.Log ("你死了，游戏结束");
			gameState = GameState.End;
			playerIsGameOver = true;

			gameMainMenu.CloseMenu ();


			CalculateScoreAndTime ();
			CloseUpTimeStart ();
			Invoke ("CloseUpTimeCancel", 0.25f);
			Invoke ("GameOver2", 0.25f);

			Invoke ("PlayGameOverSound", 0.5f);
		}
	}





	void Win ()
	{
		// Same one-shot guard; slow motion lasts 0.5 scaled seconds, about two real seconds, while
		// the helicopter activates and the poison gas pauses.
		if (gameState != GameState.End) {
			Debug.Log ("你获得胜利");
			gameState = GameState.End;




			gameMainMenu.CloseMenu ();
			gamePlayingMenu.CloseMenu ();
			gameWinMenu.OpenMenu ();



			CalculateScoreAndTime ();
			CloseUpTimeStart ();
			helicopter.Active ();
			poisonGas.Pause ();
			Invoke ("CloseUpTimeCancel", 0.5f);
			
		}
	}

	void PlayGameOverSound ()
	{
		AudioSource.PlayClipAtPoint (gameOverSound, Vector3.zero);

	}

	public void PlayGetMoneySound ()
	{
		AudioSource.PlayClipAtPoint (getMoneySound, Vector3.zero, 0.5f);
	}


	void GameOver2 ()
	{
		gameCamera.OpenBlur ();
		gamePlayingMenu.CloseMenu ();
		gameOverMenu.SetSurvivor (gameScore);
		gameOverMenu.SetKill (playerKills);
		gameOverMenu.SetGetMoney (getMoney);
		gameOverMenu.SetTime (gamePassTime);
		gameOverMenu.OpenMenu ();
	}

	public void Win2 ()
	{
		gameCamera.OpenBlur ();
		gameWinMenu.CloseMenu ();
		gameOverMenu.OpenMenu ();
		gameOverMenu.Win ();
		gameOverMenu.SetKill (playerKills);
		gameOverMenu.SetGetMoney (getMoney);
		gameOverMenu.SetTime (gamePassTime);
	}













	public void ResetGame ()
	{



		// A placing of 80 or better, with the rate window available, opens that window instead;
		// the counters are not reset on that path.
		if (gameScore <= 80 && rateWindow.IsShow ()) {
			gameOverMenu.CloseMenu ();
			rateWindow.OpenMenu ();
		} else {
			Reset ();
			gameResetSystem.ResetAll ();
			
			gameMainMenu.OpenMenu ();
			gameOverMenu.CloseMenu ();
			gameCamera.CloseBlur ();

			ambientSystem.RandomAmbientLight ();
			cloudSystem.PresetCloud ();
			RandomBornPoint ();

			gameState = GameState.OnMenu;
		}



	}



	void Reset ()
	{
		// idIndex is cleared along with the counters; GameStart sets gameStartTime again.
		gameScore = 0;
		getMoney = 0;
		idIndex = 0;
		playerKills = 0;

		HideWeaponReloadingUI();

		HideWarning_LeaveThePoisonGas ();
	}









	void CloseUpTimeStart ()
	{
		// fixedDeltaTime shrinks with the time scale (0.02 × 0.25 = 0.005 s), so physics keeps the
		// same steps per real second and slow motion stays smooth.
		Time.timeScale = 0.25f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale; 
	}

	void CloseUpTimeCancel ()
	{
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f;
	}

	//以上是游戏部分

	private void SetTheBestSurviveScore ()
	{
		// Lower is better: the score is the number of survivors left when the match ends; 0 means none yet.
		if (PlayerInformation.theBestSurviveScore == 0 || gameScore < PlayerInformation.theBestSurviveScore) {
			PlayerInformation.SetTheBestSurviveScore (gameScore);
			gameOverMenu.NewScore ();
		}
	}

	private void SetSurviveQuantity ()
	{
		// Only an outright win, placing 1, adds to the survive count.
		if (gameScore == 1) {
			PlayerInformation.AddSurviveQuantity (1);
		}
	}

	private void SetTotalKillsQuantity ()
	{
		PlayerInformation.AddTotalKillsQuantity (playerKills);
	}












	#region Photon Messages

	public void LeaveRoom ()
	{
		PhotonNetwork.LeaveRoom ();
	}

	/// <summary>
	/// Leaving the room, for example through LeaveRoom, always returns to the main menu scene.
	/// </summary>
	void OnLeftRoom ()
	{
		//离开房间，回到主菜单
		UnityEngine.SceneManagement.SceneManager.LoadScene ("MainMenu");
	}

	void OnDisconnectedFromPhoton ()
	{
		Debug.Log ("OnDisconnectedFromPhoton 断开与Photon连接");

		// If the match is still running, losing the connection sends the player to the main menu;
		// after the end, the result screen stays up.
		if (gameState != GameState.End) {
			UnityEngine.SceneManagement.SceneManager.LoadScene ("MainMenu");
		} else {
			//玩家选择结算界面返回键，因为个人结算同样调用离开房间函数
			//游戏结束时，主机退出房间，游戏客户端断开与Photon
			//游戏客户端玩家任然处在房间内，而房间内已经没有了主机（客户端），预制件“Photon Messenger”销毁 
		}
	}

	void OnMasterClientSwitched (PhotonPlayer newMasterClient)
	{
		Debug.Log ("OnMasterClientSwitched 主客户端发生改变，改为 " + newMasterClient.NickName + "   " + newMasterClient.ID);
		
	}

	#endregion






	public static int gameDifficultyLevel = 1;
}
