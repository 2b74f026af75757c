/*
 * Plays the host game once per Player.Play call, typing commands such as call Object Method and
 * chat commands, and checks what show and ls print. A second Play on the same save checks what
 * survives a restart. PlayerPrefsValue reads the save directly, one tab-separated key and value
 * per line. Id pulls the player ID from the output so that two runs can be compared.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// J1–J7 and J19, played from the start command with typed commands; a second Play on the same save is a restart.
public class MenuJobsTests
{
    /// <summary>
    /// A failed match leaves Groups[1].Value empty, so a run that prints no ID yields "" instead of
    /// throwing.
    /// </summary>
    static string Id(string output) { return Regex.Match(output, "MyID: 我的ID：(\\d+)").Groups[1].Value; }

    [Fact]
    public void J1_StartUpFetchesAnIdKeepsItAndShowsTheMenu()
    {
        string save = Player.NewSave();
        string first = Player.Play(save, "wait 3; show");
        Assert.Contains("成功连接到Photon服务器", first);
        Assert.Contains("已连接到Chat服务器", first);
        Assert.Contains("PlayButtonLabel: Play", first);
        Assert.NotEqual("", Id(first));
        // The restart must print the same ID, so the ID is kept in the save rather than fetched
        // anew.
        Assert.Equal(Id(first), Id(Player.Play(save, "wait 3; show")));

        // A fresh save started with a different server version gets the warning label and no play
        // button.
        string outdated = Player.Play(Player.NewSave(), "wait 3; show", "--server-version 2");
        Assert.Contains("WarnningLabel", outdated);
        Assert.DoesNotContain("PlayButtonLabel", outdated);
    }

    [Fact]
    public void J2_OptionsSwitchAndStaySwitchedAfterARestart()
    {
        string save = Player.NewSave();
        string played = Player.Play(save, "wait 2; call GameOptionsMenu OpenMenu; call GameOptionsMenu BGMButton; call GameOptionsMenu ShadowButton; call GameOptionsMenu MoreGames; call GameOptionsMenu GameRating; show");
        Assert.Contains("OpenURL market://developer?id=Example+Studio", played);
        Assert.Contains("OpenURL market://details?id=com.example.carsbattle", played);
        // After the restart both toggled switches read off and no music starts, so each change was
        // stored in the save.
        string again = Player.Play(save, "wait 2; call GameOptionsMenu OpenMenu; show");
        Assert.Contains("BGMButton <Switch_Off>", again);
        Assert.Contains("ShadowButton <Switch_Off>", again);
        Assert.DoesNotContain("GameBGM plays", again);
    }

    [Fact]
    public void J3_BuyingTakesCoinsOnlyWhenThereAreEnoughAndSurvivesARestart()
    {
        string save = Player.NewSave();
        // A new save cannot afford the 100-coin Buggy, so the button still reads Buy after the
        // attempt.
        string poor = Player.Play(save, "wait 2; call CarsStoreMenu OpenMenu; call CarsCarousel SetNowIndex 1; wait 0.2; call CarsStoreMenu BuyCarByMoney; wait 0.2; show");
        Assert.Contains("CarName: Buggy", poor);
        Assert.Contains("MoneyPriceValue: 100", poor);
        Assert.Contains("BuyCarButtonLabel: Buy", poor);
        // This run only claims the gift, whose coins pay for the car.
        Player.Play(save, "wait 3; call FreeGiftPanel GetFreeGift; call GameGiftMenu OpenMenu; call GameGiftMenu GetGift; wait 1");
        string bought = Player.Play(save, "wait 2; call CarsStoreMenu OpenMenu; call CarsCarousel SetNowIndex 1; wait 0.2; call CarsStoreMenu BuyCarByMoney; call Car_Buggy ChangeColor; call CarsStoreMenu ChooseCar; wait 0.2; show");
        int coins = int.Parse(Regex.Match(bought, "StorePlayerMoney: (\\d+)").Groups[1].Value);
        // The gift brings 150 to 399 coins (see J4) and the Buggy costs 100, so 50 to 299 remain.
        Assert.InRange(coins, 50, 299);
        Assert.Contains("ChooseCarButtonLabel: Choose", bought);
        Assert.DoesNotContain(PlayerPrefsValue(save, "OwnCars"), "1100");
        string restarted = Player.Play(save, "wait 2; call CarsStoreMenu OpenMenu; wait 0.2; show");
        Assert.Contains("CarName: Buggy", restarted);
        Assert.Contains("StorePlayerMoney: " + coins, restarted);
        Assert.Contains("ChooseCarButtonLabel: Choose", restarted);
    }

    /// <summary>
    /// Returns the whole first line that starts with the key and a tab, value included, or an empty
    /// string when no line does.
    /// </summary>
    static string PlayerPrefsValue(string save, string key)
    {
        foreach (string line in File.ReadAllLines(save)) if (line.StartsWith(key + "\t")) return line;
        return "";
    }

    [Fact]
    public void J4_TheGiftPaysAndTheNextWaitsThreeHoursAlsoAfterARestart()
    {
        string save = Player.NewSave();
        string got = Player.Play(save, "wait 6; show; call FreeGiftPanel GetFreeGift; call GameGiftMenu OpenMenu; call GameGiftMenu GetGift; wait 1; show");
        Assert.Contains("GiftGetButtonLabel: Free gift!", got);
        int coins = int.Parse(Regex.Match(got, "GiftMoneyCount: \\+(\\d+)").Groups[1].Value);
        Assert.InRange(coins, 150, 399);
        Assert.Contains("GiftPlayerMoney: " + coins, got);
        // A later start shows the three-hour wait less the seconds already gone, hence 2:5x.
        Assert.Matches("GiftLeftTime: 2:5\\d:\\d\\d", Player.Play(save, "wait 6; show"));
        // A gift that falls due while the game runs is stored as claimed when it is claimed.
        string due = Player.NewSave();
        // The last claim is dated 12 s short of three hours (10800 s) ago and URL-escaped, so the
        // gift falls due 12 s into the 50 s wait.
        File.WriteAllText(due, "TheLastGotFreeGiftDateTime\t" + System.Uri.EscapeDataString(System.DateTime.Now.AddSeconds(12 - 10800).ToString()) + "\n");
        Assert.Contains("GiftGetButtonLabel: Free gift!", Player.Play(due, "wait 50; show; call FreeGiftPanel GetFreeGift"));
        System.DateTime end = System.DateTime.Now;
        // The stored time must lie within 6 s before the end of the run, which is the moment of
        // claiming, not the moment the gift fell due about 38 s earlier.
        Assert.InRange(System.DateTime.Parse(System.Uri.UnescapeDataString(PlayerPrefsValue(due, "TheLastGotFreeGiftDateTime").Split('\t')[1])), end.AddSeconds(-6), end);
    }

    [Fact]
    public void J5_BoardsShowThePlayersRowAndThePersonalPage()
    {
        string save = Player.NewSave();
        // Writing the save directly gives the player 3 kills for the personal page to show.
        File.WriteAllText(save, "TotalKillsQuantity\t3\n");
        string shown = Player.Play(save, "wait 3; call GameLeaderboardMenu OpenMenu; wait 1; show; call GameLeaderboardMenu OpenTotalKilled; wait 1; show; call GameLeaderboardMenu OpenPerson; show");
        Assert.Contains("TotalSurviveBoard_MyRow_Label: You rank", shown);
        Assert.Contains("TotalKilledBoard_MyRow_Label: You rank", shown);
        Assert.Contains("PersonKills: 3", shown);
    }

    [Fact]
    public void J6_FriendRequestsAreSentAnsweredAndKept()
    {
        string save = Player.NewSave();
        // An empty name must print ID不能为空. bob's request is accepted and carol's declined, and
        // each answer reaches its sender as FriendReply True or False. Only "; " splits commands,
        // so the name Dan;D stays whole.
        string played = Player.Play(save, "wait 3; chat bob connect; chat carol connect; call AddFriendMenu OpenMenu; call AddFriendMenu FriendRequests \"\"; wait 3.1; call AddFriendMenu FriendRequests bob; wait 0.5; chat bob log; "
            + "chat bob tell me #FriendRequests/bob/Bob; wait 0.5; show; call FriendRequestsWindow(Clone) Accept; wait 0.5; chat bob log; "
            + "chat carol tell me #FriendRequests/carol/Carol; wait 0.5; call FriendRequestsWindow(Clone) Decline; wait 0.5; chat carol log; wait 2.5; call AddFriendMenu FriendRequests bob; wait 0.5; "
            + "chat carol tell me #FriendRequests/carol/Carol; wait 0.5; show; call FriendRequestsWindow(Clone) Decline; chat dan connect; chat dan tell me #FriendRequests/dan/Dan;D; wait 0.5; call FriendRequestsWindow(Clone) Accept; wait 0.5");
        Assert.Contains("ID不能为空", played);
        Assert.Matches("bob got OnPrivateMessage \\d+: #FriendRequests/", played);
        Assert.Contains("RequestName: Bob", played);
        Assert.Matches("bob got OnPrivateMessage \\d+: #FriendReply/True/", played);
        Assert.Matches("carol got OnPrivateMessage \\d+: #FriendReply/False/", played);
        Assert.Contains("该ID已经是你的好友了", played);
        Assert.Contains("RequestName: Carol", played);
        // A restart on the same save lists the accepted friends, Dan;D included, and not the
        // declined Carol.
        string list = Player.Play(save, "wait 3; call FriendsListMenu OpenMenu; wait 0.5; show");
        Assert.Contains("FriendName: Bob", list);
        Assert.Contains("FriendName: Dan;D", list);
        Assert.DoesNotContain("Carol", list);
    }

    [Fact]
    public void J7_PlayCreatesARoomWhenNoneIsOpenAndLoadsTheWaitingRoom()
    {
        // With no room open the random join fails and a room is created and joined; after that no
        // main-menu object is listed, so the scene has changed.
        string played = Player.Play(Player.NewSave(), "wait 3; call GameMainMenu Connect; wait 2; ls");
        Assert.Contains("OnPhotonRandomJoinFailed", played);
        Assert.Contains("OnJoinedRoom", played);
        Assert.DoesNotContain("UIRoot/GameMainMenu", played.Substring(played.IndexOf("OnJoinedRoom")));
        // Leaving first disconnects, and a join must still follow the disconnect.
        string again = Player.Play(Player.NewSave(), "wait 3; call GameMainMenu LeaveRoom; wait 1; call GameMainMenu Connect; wait 2; ls");
        Assert.Contains("OnJoinedRoom", again.Substring(again.IndexOf("OnDisconnectedFromPhoton")));
    }

    [Fact]
    public void J19_TheHouseAdComesFromTheSecondStartAndOpensItsLink()
    {
        string save = Player.NewSave();
        // The first start on a save shows no ad; the second shows the window with an image, and
        // opening it prints the link.
        Assert.DoesNotContain("ADWindow", Player.Play(save, "wait 4; show"));
        string second = Player.Play(save, "wait 4; show; call IxvatixInternalADAndNoticeWindows_Horizontal(Clone) OpenADUrl");
        Assert.Matches("ADWindow.* \\[image of \\d+ bytes\\]", second);
        Assert.Contains("OpenURL http://203.0.113.10/ad-link", second);
    }
}
