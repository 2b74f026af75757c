/*
 * Plays the host game through Player.Play with scripted commands and asserts on the text it
 * prints; peer and chat commands act for other players, and their logs show what the game sent
 * them. Each script starts with Play, which connects from the main menu. Several tests cut the
 * output at a printed message, so that a check applies only before or after it. SpawnPointTests
 * instead builds a small scene in-process and steps the engine itself.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J8–J10 from the start command, with a simulated second player; then the rules they rest on.
public class MatchStartTests
{
    /// <summary>
    /// Ends with "; " because Player.Play turns each "; " into a line break, so more commands can
    /// be appended by concatenation.
    /// </summary>
    const string Play = "wait 3; call GameMainMenu Connect; wait 3; ";

    // A player of team 19667628Team joins zia's room ziaRoom/27 with bob; zia leaves, so the player is the master.
    public static string TeamSave() { return FightJobsTests.Seeded("19667628"); }
    public const string InZiasRoom = "peer open zia ziaRoom/27; " + Play + "peer join bob; peer leave zia; ";

    [Fact]
    public void J8_J9_TheWaitingRoomFormsATeamCountsDownAndTheMatchStartsOnATileCentre()
    {
        string played = Player.Play(TeamSave(), InZiasRoom + "show; chat bob connect; chat bob sub room; wait 12; chat bob log; "
            + "chat bob tell me #JoinParty_Request/bob; wait 1; chat bob log; wait 32; show; ls");
        // Everything before the last 随机地图板块 is the waiting room and the rest is the world; without
        // that message LastIndexOf gives -1 and Substring throws.
        string room = played.Substring(0, played.LastIndexOf("随机地图板块"));
        Assert.Contains("生成玩家", room);
        Assert.Contains("Tutorial_cn_1/Text", room);
        Assert.Contains("创建新队伍", room);
        Assert.Contains("bob got OnGetMessages [ziaRoom/27] 19667628: #Party_NeedPlayer/", room);
        Assert.Contains("允许玩家bob加入队伍", room);
        Assert.Matches("bob got OnPrivateMessage \\d+: #JoinParty_Reply/\\d+Team/", room);

        string world = played.Substring(room.Length);
        // The tile comes from team and room alone, so it is the same in every process.
        Assert.Matches("找出可玩家可生成点\\s+\\(2500\\.0, 0\\.0, 1500\\.0\\)", world);
        Assert.Contains("生成玩家", world);
        Assert.Contains("SurvivorCount", world);
        Assert.Matches("GameItem", world);
        Assert.Matches("Car_\\w+\\(Clone\\)", world);
    }

    [Fact]
    public void J10_TheJoystickMovesTheAvatarAndTheMinimapFollows()
    {
        // The finger moves 100 pixels right; the last MiniMap X printed must exceed the first by
        // more than 5.
        string moved = Player.Play(Player.NewSave(), Play + "wait 1; show; touch 200 300 began; wait 0.1; touch 300 300 moved; wait 2; show; touch 300 300 ended");
        MatchCollection x = Regex.Matches(moved, "MiniMap/X: (\\d+)");
        Assert.True(int.Parse(x[x.Count - 1].Groups[1].Value) > int.Parse(x[0].Groups[1].Value) + 5);
    }

    [Fact]
    public void AnotherLeadersTeamIsJoinedWhenItReplies()
    {
        // bob asks for players in the room, the player's request reaches him, and he replies with
        // his team; he then lists bob and 19667628 as its members, and carl asks the player to
        // join.
        string played = Player.Play(TeamSave(), Play + "peer join bob; chat bob connect; chat bob sub room; wait 1; chat bob say room #Party_NeedPlayer/bob; wait 1; chat bob log; "
            + "chat bob tell me #JoinParty_Reply/bobTeam/bobTeam; wait 1; chat bob sub bobTeam; chat bob say bobTeam #SyncTeamPlayerList/bob/19667628; wait 1; "
            + "chat carl connect; chat carl tell me #JoinParty_Request/carl; wait 1");
        Assert.Contains("bob got OnPrivateMessage", played);
        Assert.Contains("#JoinParty_Request/", played);
        Assert.Contains("已加入到队伍:bobTeam", played);
        Assert.DoesNotContain("创建新队伍", played);
        // The leader's list makes the team full for its member too, so carl's request gets no place.
        Assert.Contains("收到加入队伍请求信息，发送人：carl", played);
        Assert.DoesNotContain("允许玩家carl加入队伍", played);
        Assert.DoesNotContain("Exception", played);
    }

    [Fact]
    public void ATeammateWhoLeavesIsTakenOutOfTheTeam()
    {
        string played = Player.Play(FightJobsTests.Seeded(), Play + "peer join bob; chat bob connect; chat bob sub room; wait 12; chat bob tell me #JoinParty_Request/bob; wait 1; "
            + "peer spawn bob Human 2000 0 2000; peer rpc bob 200001 SetIDAndName OthersBuffered bob 10001Team Bob; wait 6; peer leave bob; wait 6");
        // IndexOf gives -1 for a missing message, which joined > 0 rules out; left > joined puts
        // the departure after the join.
        int joined = played.IndexOf("允许玩家bob加入队伍"), left = played.IndexOf("发送到所有客户端，玩家已死亡");
        Assert.True(joined > 0 && left > joined);
        // The need-player broadcast is absent while bob is in the team and appears only after he
        // has left.
        Assert.DoesNotContain("发送队伍需要玩家信息", played.Substring(joined, left - joined));
        Assert.Contains("发送队伍需要玩家信息", played.Substring(left));
    }

    [Fact]
    public void TheTutorialShowsUntilItIsFinished()
    {
        string save = Player.NewSave();
        Assert.Contains("Tutorial_cn_1/Text", Player.Play(save, Play + "show; call Tutorial_cn_1 CloseTutorial; call Tutorial_cn_2 CloseTutorial"));
        Assert.DoesNotContain("Tutorial_cn", Player.Play(save, Play + "show"));
    }

    [Fact]
    public void TheCountdownWaitsForEnoughPlayersUnlessTheMasterForcesIt()
    {
        // Alone, 35 s of waiting end with 人数不足 and no room closing; ForceStart closes the room
        // within the same wait.
        string alone = Player.Play(Player.NewSave(), Play + "wait 35; show");
        Assert.Contains("人数不足", alone);
        Assert.DoesNotContain("房间关闭", alone);
        Assert.Contains("房间关闭", Player.Play(Player.NewSave(), Play + "call GameStartCountdown ForceStart; wait 35"));
    }
}

public class SpawnPointTests
{
    [Fact]
    public void APlayerSpawnsOnlyOnLawnDesertOrRoad()
    {
        // The lawn box spans x -8 to -6 with its top at y 0, and the lake spans -6 to 10 with its
        // top at 0.1. Both are on layer 11, the only bit in the creator's mask 1 << 11 = 2048.
        Vector3? found = null;
        Engine.BuildScene(() =>
        {
            var lawn = new GameObject("Lawn") { tag = "Lawn", layer = 11 };
            lawn.AddComponent<BoxCollider>().size = new Vector3(2, 1, 20);
            lawn.transform.position = new Vector3(-7, -0.5f, 0);
            var lake = new GameObject("Lake") { tag = "Water", layer = 11 };
            lake.AddComponent<BoxCollider>().size = new Vector3(16, 1, 20);
            lake.transform.position = new Vector3(2, -0.4f, 0);
            var creater = new GameObject("PlayerCreater").AddComponent<PlayerCreater>();
            SceneKit.Set(creater, "layer", (LayerMask)(1 << 11));
        });
        Object.FindObjectOfType<PlayerCreater>().FindInstantiatePoint(Vector3.zero, 8, p => found = p);
        // Allows at most 200 steps of 0.02 s, 4 s of game time, for the callback; the point must
        // lie on the lawn's top.
        for (int i = 0; i < 200 && found == null; i++) Engine.Step(0.02f);
        Assert.NotNull(found);
        Assert.InRange(found.Value.x, -8, -6);
        Assert.Equal(0, found.Value.y, 3);
    }
}
