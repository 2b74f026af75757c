/*
 * Tabbed leaderboard screen: each Open method first calls CloseAll, then shows one tab's highlight
 * (board_Up01 to 04) and its content, so only one tab is visible. Three tabs open Leaderboard
 * panels; the personal tab fills three labels from PlayerInformation instead. OpenMenu always
 * lands on the total-survive tab.
 */
using UnityEngine;

public class GameLeaderboardMenu : MonoBehaviour
{
	[SerializeField]
	UILabel theBestSurviveScore;
	[SerializeField]
	UILabel surviveQuantity;
	[SerializeField]
	UILabel totalKillsQuantity;

	[SerializeField]
	Leaderboard totalSurviveCount_Leaderboard;
	[SerializeField]
	Leaderboard weekSurviveCount_Leaderboard;
	[SerializeField]
	Leaderboard totalKilled_Leaderboard;


	[SerializeField]
	GameObject person;

	[SerializeField]
	GameObject board_Up01;
	[SerializeField]
	GameObject board_Up02;
	[SerializeField]
	GameObject board_Up03;
	[SerializeField]
	GameObject board_Up04;



	
	public void OpenMenu ()
	{
		gameObject.SetActive (true);
		OpenTotalSurviveCount ();
	}	
	
	public void CloseMenu ()
	{
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Hides every tab and highlight; the Open methods rely on this so that two tabs never show
	/// together.
	/// </summary>
	public void CloseAll ()
	{
		totalSurviveCount_Leaderboard.Close ();
		weekSurviveCount_Leaderboard.Close ();
		totalKilled_Leaderboard.Close ();
		person.SetActive (false);
		board_Up01.SetActive (false);
		board_Up02.SetActive (false);
		board_Up03.SetActive (false);
		board_Up04.SetActive (false);
	}

	public void OpenTotalSurviveCount ()
	{
		CloseAll ();
		board_Up01.SetActive (true);
		totalSurviveCount_Leaderboard.Open ();
	}
	
	public void OpenWeekSurviveCount ()
	{
		CloseAll ();
		board_Up02.SetActive (true);
		weekSurviveCount_Leaderboard.Open ();
	}
	
	public void OpenTotalKilled ()
	{
		CloseAll ();
		board_Up03.SetActive (true);
		totalKilled_Leaderboard.Open ();
	}

	public void OpenPerson ()
	{
		CloseAll ();
		board_Up04.SetActive (true);

		// Refreshed each time the personal tab opens, so the labels show stats saved after the
		// menu was first shown.
		SetTheBestSurviveScore ();
		SetSurviveQuantity ();
		SetTotalKillsQuantity ();
		person.SetActive (true);
	}

	private void SetTheBestSurviveScore ()
	{
		theBestSurviveScore.text = PlayerInformation.theBestSurviveScore.ToString ();
	}

	private void SetSurviveQuantity ()
	{
		surviveQuantity.text = PlayerInformation.surviveQuantity.ToString ();
	}

	private void SetTotalKillsQuantity ()
	{
		totalKillsQuantity.text = PlayerInformation.totalKillsQuantity.ToString ();
	}





}
