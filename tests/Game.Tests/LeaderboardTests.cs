/*
 * Builds a leaderboard menu in-process from scene objects given to it by field name, then drives
 * its boards directly rather than through the host. Menu wires every field the menu and its three
 * boards read and returns the last board it built. The first test feeds that board reply strings
 * of name,count pairs and reads the row labels back by reflection. The second opens the board with
 * no network ID and steps the engine until an ID arrives from servers loaded beside the host.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
    static LeaderboardPlayerInfo Row(string name, Transform parent)
    {
        var row = SceneKit.Make<LeaderboardPlayerInfo>(name, parent);
        var label = SceneKit.Make<UILabel>("label", row.transform);
        label.gameObject.AddComponent<UILocalize>();
        return row.Set("num_UISprite", SceneKit.Make<UISprite>("numSprite", row.transform))
            .Set("num_UILabel", SceneKit.Make<UILabel>("num", row.transform))
            .Set("count_UILabel", SceneKit.Make<UILabel>("count", row.transform))
            .Set("label_UILabel", label)
            .Set("bg", SceneKit.Make<UISprite>("bg", row.transform));
    }

    /// <summary>
    /// The loop index becomes each board's rankType, so the order of fields decides the type: 0 for
    /// totalSurviveCount, 2 for totalKilled. Every pass overwrites board, rows and mine, so the
    /// tuple holds the totalKilled board, its four rows and its own row.
    /// </summary>
    static (GameLeaderboardMenu, Leaderboard, LeaderboardPlayerInfo[], LeaderboardPlayerInfo) Menu()
    {
        var menu = SceneKit.Make<GameLeaderboardMenu>("LeaderboardMenu");
        Leaderboard board = null; LeaderboardPlayerInfo[] rows = null; LeaderboardPlayerInfo mine = null;
        string[] fields = { "totalSurviveCount_Leaderboard", "weekSurviveCount_Leaderboard", "totalKilled_Leaderboard" };
        for (int i = 0; i < fields.Length; i++)
        {
            string field = fields[i];
            board = SceneKit.Make<Leaderboard>(field, menu.transform).Set("rankType", (Leaderboard.RankType)i);
            rows = new[] { Row("row1", board.transform), Row("row2", board.transform), Row("row3", board.transform), Row("row4", board.transform) };
            mine = Row("mine", board.transform);
            board.Set("leaderboardPlayerInfos", rows).Set("myLeaderboardPlayerInfo", mine).Set("networkFailed", new GameObject("failed"));
            menu.Set(field, board);
        }
        foreach (string field in new[] { "person", "board_Up01", "board_Up02", "board_Up03", "board_Up04" })
            menu.Set(field, new GameObject(field));
        menu.Set("theBestSurviveScore", SceneKit.Make<UILabel>("best")).Set("surviveQuantity", SceneKit.Make<UILabel>("survive")).Set("totalKillsQuantity", SceneKit.Make<UILabel>("kills"));
        return (menu, board, rows, mine);
    }

    /// <summary>
    /// A name the class does not declare makes GetField return null, and the chained GetValue then
    /// throws a NullReferenceException.
    /// </summary>
    static string Text(LeaderboardPlayerInfo row, string field)
    {
        return ((UILabel)typeof(LeaderboardPlayerInfo).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(row)).text;
    }

    [Fact]
    public void ReplyIsNumberedAndTheOwnRowShowsRankOrDashes()
    {
        System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.GetTempFileName());
        PlayerInformation.SetPlayerNetworkID("me");
        // This 2 is what the own row's count shows once a reply has no entry for me.
        PlayerInformation.totalKillsQuantity = 2;
        var (menu, board, rows, mine) = Menu();
        Engine.Step(0.02f);

        // Five entries with me fourth: the fourth row reads 4, and the own row shows rank 4 with
        // the count 4 from the reply; d gets none of the four rows.
        board.GetPlayerInfoFromNetworkSucceed("a,9;b,7;c,6;me,4;d,1");
        Assert.Equal("4", Text(rows[3], "num_UILabel"));
        Assert.Equal("4", Text(mine, "num_UILabel"));
        Assert.Equal("4", Text(mine, "count_UILabel"));
        Assert.Equal("You rank", Text(mine, "label_UILabel"));

        // With two entries the third row has nothing to show and its third label is hidden; me is
        // absent, so the own row shows dashes and the local kill count.
        board.GetPlayerInfoFromNetworkSucceed("a,9;b,7");
        Assert.False(rows[2].GetComponentsInChildren<UILabel>(true)[2].gameObject.activeSelf);
        Assert.Equal("--", Text(mine, "num_UILabel"));
        Assert.Equal("2", Text(mine, "count_UILabel"));
        Assert.Equal("Unranked", Text(mine, "label_UILabel"));
    }

    // A player with no network ID who opens a board gets one from the game server (the stand-in servers, loaded from the host's folder).
    [Fact]
    public void ABoardOpenedWithoutAnIdFetchesAndKeepsOne()
    {
        dynamic servers = System.Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Player.Host), "Servers.dll")).GetType("StandInServers"));
        // Start's result is used as the port; the process-wide default proxy sends HttpClient
        // requests that use it to those servers.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + servers.Start(0, "1"));
        PlayerInformation.SetPlayerNetworkID(string.Empty);
        var (menu, board, rows, mine) = Menu();
        var network = SceneKit.Make<GameNetwork>("GameNetwork");
        network.gameObject.tag = "GameNetwork";
        board.Open();
        // Runs up to 500 rounds of a 0.02 s step and a 10 ms sleep, ending as soon as the ID is no
        // longer empty. Cleanup comes before the assert, so it happens whatever the result.
        for (int i = 0; i < 500 && PlayerInformation.GetPlayerNetworkID() == string.Empty; i++) { Engine.Step(0.02f); System.Threading.Thread.Sleep(10); }
        servers.Stop();
        Object.Destroy(network.gameObject);
        Assert.Matches("^\\d+$", PlayerInformation.GetPlayerNetworkID());
    }
}
