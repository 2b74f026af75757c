/*
 * Open clears every row and the failure notice, then starts the request for its rankType;
 * GameNetwork answers by calling GetPlayerInfoFromNetworkSucceed or GetPlayerInfoFromNetworkFailed
 * on this board. Each answer starts with ClearAll, so no row from an earlier answer is left on
 * screen. A success fills the fixed rows in the order the entries arrive, and always rewrites the
 * player's own row from the same data. GetMyCount gives that row's local figure when the player's
 * ID is not in the list.
 */
using UnityEngine;

/// <summary>
/// One rank board. Open starts the GameNetwork coroutine of its rankType, which sends the player's
/// figure and calls back with the best entries first as "id,value" pairs separated by ';'.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    public enum RankType
    {
        TotalSurviveCount,
        WeekSurviveCount,
        TotalKilled,
    }

    [SerializeField]
    private RankType rankType;
    [SerializeField]
    private LeaderboardPlayerInfo[] leaderboardPlayerInfos;
    [SerializeField]
    private LeaderboardPlayerInfo myLeaderboardPlayerInfo;
    [SerializeField]
    private GameObject networkFailed;

    public void Open()
    {
        gameObject.SetActive(true);
        ClearAll();

        // Started on this board, so closing it stops a request still in flight.
        GameNetwork gameNetwork = GameObject.FindWithTag("GameNetwork").GetComponent<GameNetwork>();
        switch (rankType)
        {
            case RankType.TotalSurviveCount:
                StartCoroutine(gameNetwork.UpdateSurvivedTimesRank(this));
                break;
            case RankType.WeekSurviveCount:
                StartCoroutine(gameNetwork.UpdateWeekSurvivedTimesRank(this));
                break;
            case RankType.TotalKilled:
                StartCoroutine(gameNetwork.UpdateKilledEnemyRank(this));
                break;
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void GetPlayerInfoFromNetworkSucceed(string text)
    {
        ClearAll();
        // If the player's ID never appears, the own row keeps rank "--" and the count from
        // GetMyCount.
        string myID = PlayerInformation.GetPlayerNetworkID();
        string myRank = "--";
        string myCount = GetMyCount().ToString();

        string[] entries = text.Split(';');
        // Only well-formed entries are counted. For example, "a,5;b,3;" splits into "a,5", "b,3"
        // and "", which gives ranks 1 and 2; the empty part has no comma and is skipped.
        int rank = 0;
        for (int i = 0; i < entries.Length; i++)
        {
            string[] idAndValue = entries[i].Split(',');
            if (idAndValue.Length < 2)
                continue;
            rank++;
            string id = idAndValue[0].Trim();
            string value = idAndValue[1].Trim();
            bool isMine = id == myID;
            if (isMine)
            {
                myRank = rank.ToString();
                myCount = value;
            }
            // Entries beyond the row count are not shown, but ranking carries on. With 10 rows and
            // the player 15th, myRank still becomes "15".
            if (rank <= leaderboardPlayerInfos.Length)
                leaderboardPlayerInfos[rank - 1].Initialize(rank.ToString(), value, isMine);
        }
        // This runs even when the text has no entries, so the own row is always filled.
        myLeaderboardPlayerInfo.Initialize_My(myRank, myCount, true);
    }

    public void GetPlayerInfoFromNetworkFailed()
    {
        ClearAll();
        networkFailed.SetActive(true);
    }

    // The figure GameNetwork sends for this board.
    private int GetMyCount()
    {
        switch (rankType)
        {
            case RankType.WeekSurviveCount:
                return PlayerInformation.weekSurviveQuantity;
            case RankType.TotalKilled:
                return PlayerInformation.totalKillsQuantity;
            default:
                // Also covers TotalSurviveCount.
                return PlayerInformation.surviveQuantity;
        }
    }

    private void ClearAll()
    {
        networkFailed.SetActive(false);
        for (int i = 0; i < leaderboardPlayerInfos.Length; i++)
        {
            leaderboardPlayerInfos[i].Clear();
        }
        myLeaderboardPlayerInfo.Clear();
    }
}
