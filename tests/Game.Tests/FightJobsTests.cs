using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static FightJobsTests;

// J12, J16 and J17 from the start command with simulated players, then the rules they rest on. Damage is applied by each avatar's
// owner, so what counts is the player's own avatar: another player's shot is their RPCOpenFire replayed on the local copy of their
// avatar, and their death comes as their Die RPC. The player spawns at random, so fights go a step at a time (Playing): look, then act.
public class FightJobsTests
{
    internal const string InRoom = "wait 3; call GameMainMenu Connect; wait 3; ";
    internal const string Start = "call GameStartCountdown ForceStart; wait 32; ";
    internal static string Use(int i) { return "call GameButtonCenter PressButton " + i + "; call GameButtonCenter ReleaseButton " + i + "; "; }

    // bob (view 200001) and carl (300001) stand east and west of the player, each of his own team, each with an RPG in slot 1.
    internal static Vector3 Enemies(Playing game, float bobEast, float carlWest)
    {
        Vector3 me = Playing.Me(game.Do("ls"));
        game.Do(string.Format(CultureInfo.InvariantCulture, "peer spawn bob Human {0:F1} 0 {2:F1}; peer spawn carl Human {1:F1} 0 {2:F1}; ", me.x + bobEast, me.x - carlWest, me.z)
            + "peer rpc bob 200001 SetIDAndName OthersBuffered bob bobTeam Bob; peer rpc carl 300001 SetIDAndName OthersBuffered carl carlTeam Carl; "
            + "peer rpc bob 200001 SetGameBackpackItemInfos OthersBuffered 1 5 9 False; peer rpc carl 300001 SetGameBackpackItemInfos OthersBuffered 1 5 9 False; wait 0.5");
        return me;
    }

    // A new save that already holds the player's network ID.
    internal static string Seeded(string networkId = "10001")
    {
        string save = Player.NewSave();
        File.WriteAllText(save, "NetworkID\t" + networkId + "\n");
        return save;
    }

    // What was printed after the typed word `mark` (the host answers it as an unknown command) up to the next one.
    internal static string[] Marked(string played) { return Regex.Split(played, "Unknown command: mark\\n"); }

    [Fact]
    public void J12_TheNearestEnemyIsAimedAtAShotgunFiresFivePelletsAGrenadeAndARocketKillThePlayerWhoseBackpackFalls()
    {
        using (var game = new Playing())
        {
            game.Do(InRoom + "peer join bob; peer join carl; " + Start);
            Vector3 me = Enemies(game, 16, 10);
            game.PickUpWhatBobThrows(GameItemName.Shotgun, 20);
            string fired = game.Do("peer sent; " + Use(1) + "ls; show; peer sent");
            Assert.Contains("RPCOpenFire(1, 300001, \"Human\"", fired);
            Assert.Equal(5, Regex.Matches(fired, "^  Bullet\\(Clone\\)", RegexOptions.Multiline).Count);
            Assert.Contains("ItemButton1/Count: 19", fired);

            // carl throws a grenade (slot 2) at the player from the west, then fires a rocket.
            string hit = game.Do("peer rpc carl 300001 SetGameBackpackItemInfos OthersBuffered 2 6 3 False; wait 0.2; "
                + "peer rpc carl 300001 RPCOpenFire Others 2 100002 Human 1,0,0; wait 3.5; ls HpUIManager/HpUI(Clone)/HpRoot; peer sent");
            Assert.Contains("RPCHit(70, \"carl\", False, 0, 0)", hit);
            Assert.Matches("Slider1 \\[SpriteRenderer\\] at .* scale \\(0\\.3, 1\\.0, 1\\.0\\)", hit);

            string[] dead = Marked(game.Do("peer rpc carl 300001 RPCOpenFire Others 1 100002 Human 1,0,0; wait 0.5; show; mark; wait 2.5; show; ls; peer sent"));
            Assert.Contains("HpChangeValueText(Clone): -60", dead[0]);
            Assert.Contains("你死了，游戏结束", dead[0]);
            Assert.Contains("Die(\"carl\")", dead[1]);
            Assert.Matches("InstantiateItem_Clinet\\(\\d+, 2, 19, ", dead[1]);
            Assert.Contains(Regex.Matches(dead[1], "^  Shotgun\\(Clone\\) \\[.* at \\(.*", RegexOptions.Multiline).Select(l => Playing.At(l.Value)),
                p => new Vector2(p.x - me.x, p.z - me.z).magnitude < 8);
            Assert.Contains("SurvivorTitle/Survivor: 3", dead[1]);
        }
    }

    [Fact]
    public void J16_KillingTheLastOtherTeamWinsTheKillAnd300CoinsAndTheHelicopterTheStatsAreSavedAndLeavingReturnsToTheMenu()
    {
        string save = Seeded();
        string[] part = Marked(Player.Play(save, InRoom + "peer join bob; peer join carl; " + Start
            + "peer spawn bob Human 500 0 500; peer spawn carl Human 520 0 500; peer rpc bob 200001 SetIDAndName OthersBuffered bob bobTeam Bob; "
            + "peer rpc carl 300001 SetIDAndName OthersBuffered carl carlTeam Carl; wait 0.5; mark; "
            + "peer rpc carl 300001 Die All -1; wait 0.5; show; mark; "
            + "peer rpc bob 200001 RPCHit Others 100 10001 False 0 0; peer rpc bob 200001 Die All 10001; wait 0.5; show; ls; mark; wait 7; show; mark; "
            + "call GameManager Win2; wait 4; show; mark; call GameManager ResetGame; wait 0.2; show; mark; call GameManager LeaveRoom; wait 1.5; show"));
        Assert.Contains("SurvivorCount: 2", part[1]);
        Assert.DoesNotContain("你获得胜利", part[1]);
        Assert.Contains("[UI Root/GameWinMenu]", part[2]);
        Assert.Matches("(?m)^  Helicopter \\[Helicopter\\]", part[2]);
        Assert.Contains("AddPlayerMoney: +300", part[3]);
        Assert.Contains("PlayerMoney: 301", part[3]);
        Assert.Contains("WinTitle: Winner", part[4]);
        Assert.Contains("Kill: 1", part[4]);
        Assert.Contains("GetMoney: 301", part[4]);
        Assert.Contains("[UI Root/RateWindow]", part[5]);
        Assert.Contains("[UIRoot/GameMainMenu]", part[6]);
        string saved = File.ReadAllText(save);
        foreach (string stat in new[] { "TotalKillsQuantity\t1", "SurviveQuantity\t1", "TheBestSurviveScore\t1" })
            Assert.Contains(stat, saved);
    }

    [Fact]
    public void J17_EachDeathIsBroadcastWithTheSurvivorsLeft()
    {
        string played = Player.Play(Seeded(), InRoom + "peer join bob; peer join carl; " + Start
            + "peer spawn bob Human 500 0 500; peer spawn carl Human 520 0 500; peer rpc bob 200001 SetIDAndName OthersBuffered bob bobTeam Bob; "
            + "peer rpc carl 300001 SetIDAndName OthersBuffered carl carlTeam Carl; wait 0.5; "
            + "peer rpc bob 200001 RPCHit Others 100 10001 False 0 0; peer rpc bob 200001 Die All 10001; wait 0.5; "
            + "peer rpc carl 300001 RPCHit Others 99 -1 False 0 0; peer rpc carl 300001 RPCHit Others 1 -1 False 0 0; wait 0.5; show; ls");
        Assert.Matches("BroadcastMessage\\(Clone\\): 一名幸存者被\\S+了，剩余2名", played);
        Assert.Matches("BroadcastMessage\\(Clone\\): 一名幸存者被\\S+了，剩余1名", played);
        // bob's own client removes his avatar from every scene.
        Assert.DoesNotMatch("Human\\(Clone\\) \\[[^\\n]* at \\(500\\.0, 0\\.0, 500\\.0\\)", played);
        Assert.DoesNotContain("network-remove", played);
        Assert.DoesNotContain("Exception", played);
    }

    // While players wait, the first simulated death and supply drop come at times drawn from the room's seed: 65 s and 68 s in room 7.
    [Fact]
    public void J17_InTheWaittingRoomSimulatedEventsAreBroadcastAndASupplyDropLandsNearTheSafePoint()
    {
        using (var game = new Playing())
        {
            string played = game.Do("peer open bob bobRoom/7; " + InRoom + "wait 1; peer leave bob; wait 70; show; ls");
            Assert.Matches("BroadcastMessage\\(Clone\\): 一名幸存者被\\S+了，剩余\\d+名", played);
            Assert.Contains("BroadcastMessage(Clone): 补给品已投放", played);
            string dropped = Regex.Match(played, "  \\S+ \\[[^\\n]*GameItem\\] \\+1 at \\(\\S+, 1\\.5, \\S+\\)").Value;
            Vector3 drop = Playing.At(dropped);
            Assert.InRange(new Vector2(drop.x - 2000, drop.z - 2000).magnitude, 0, 50);

            // The dropped item is set up and listed like the others: near it, its pick button and description show; picking takes it.
            string near = game.Walk(Playing.Me(played), drop);
            Assert.Contains("PickItemButton: Pick up", near);
            Assert.Contains("ItemDescriptionUI(Clone)/Label: [b]", near);
            string picked = game.Do("call GameButtonCenter PickItem; wait 0.5; ls");
            Assert.DoesNotContain(dropped, picked);
            Assert.DoesNotContain("Exception", near + picked);
        }
    }
}

// The rules the fight and the match end rest on, played the same way (they run beside the job tests).
public class FightRulesTests
{
    // RPG 60 × crit 120% (71.99… in float, truncated to 71), less 15% defence (Lv3 clothing) = 61; without the crit 60 − 9 = 51.
    [Fact]
    public void ACriticalHitDealsItsCritDamageAndDefenceTakesItsShareOff()
    {
        using (var game = new Playing())
        {
            game.Do(InRoom + "peer join bob; peer join carl; " + Start);
            Enemies(game, 12, 12);
            game.PickUpWhatBobThrows(GameItemName.Lv3_Clothing, 1);
            string hits = game.Do("peer rpc carl 300001 RPCGetEquipment Others 0 25 0 0 0 0 100 0 0 0 0 0 False 0 0; wait 0.2; "
                + "peer rpc carl 300001 RPCOpenFire Others 1 100002 Human 1,0,0; wait 0.5; peer rpc bob 200001 RPCOpenFire Others 1 100002 Human -1,0,0; wait 0.5; peer sent");
            Assert.Contains("RPCHit(61, \"carl\", True, 0, 0)", hits);
            Assert.Contains("RPCHit(51, \"bob\", False, 0, 0)", hits);
            Assert.DoesNotContain("Die(", hits);
        }
    }

    // The pistol: 12 a magazine, 1.5 s to reload, never empty. An RPG of 2 rockets: 1 a magazine, 3 s to reload, thrown away when empty.
    [Fact]
    public void AnEmptyMagazineReloadsBeforeTheNextShotThePistolNeverRunsOutOtherWeaponsDo()
    {
        using (var game = new Playing())
        {
            game.Do(InRoom + "peer join bob; " + Start);
            Vector3 me = Playing.Me(game.Do("ls"));
            game.Do(string.Format(CultureInfo.InvariantCulture, "peer spawn bob Human {0:F1} 0 {1:F1}; wait 0.5", me.x + 300, me.z));
            string magazine = game.Do("peer sent; " + string.Concat(Enumerable.Repeat(Use(0) + "wait 0.35; ", 12)) + "peer sent; mark; " + Use(0) + "peer sent; mark; wait 1.2; " + Use(0) + "peer sent; show");
            string[] part = Marked(magazine);
            Assert.Equal(12, Regex.Matches(part[0], "RPCOpenFire\\(0,").Count);
            Assert.DoesNotContain("RPCOpenFire", part[1]);
            Assert.Contains("RPCOpenFire(0,", part[2]);
            Assert.Contains("ItemButton0/Count: ∞", part[2]);

            game.PickUpWhatBobThrows(GameItemName.RPG, 2);
            string rpg = game.Do("peer sent; mark; " + Use(1) + "wait 1; " + Use(1) + "show; ls ItemButton1; peer sent; mark; wait 2.5; " + Use(1) + "wait 0.3; show; peer sent");
            part = Marked(rpg);
            Assert.Single(Regex.Matches(part[1], "RPCOpenFire\\(1,"));
            Assert.Contains("ItemButton1/Count: 1", part[1]);
            Assert.Matches("(?m)^  .*/ItemButton1/Reloading \\[", part[1]);
            Assert.Single(Regex.Matches(part[2], "RPCOpenFire\\(1,"));
            Assert.Contains("子弹耗尽，扔出武器", part[2]);
            Assert.Contains("ItemButton1 <Question_circle_blue>", part[2]);
        }
    }

    // tom is the player's teammate; bob and carl each a team of his own. A pause on the way changes nothing.
    [Fact]
    public void TheMatchIsWonOnlyWhenEveryOtherTeamIsOut()
    {
        string[] part = Marked(Player.Play(Seeded(), InRoom + "peer join tom; peer join bob; peer join carl; " + Start
            + "peer spawn tom Human 500 0 500; peer spawn bob Human 520 0 500; peer spawn carl Human 540 0 500; peer rpc tom 200001 SetIDAndName OthersBuffered tom 10001Team Tom; "
            + "peer rpc bob 300001 SetIDAndName OthersBuffered bob bobTeam Bob; peer rpc carl 400001 SetIDAndName OthersBuffered carl carlTeam Carl; wait 0.5; mark; "
            + "peer rpc carl 400001 Die All -1; wait 0.5; show; mark; call GameManager GamePause; call GameManager GameResume; peer rpc tom 200001 Die All -1; wait 0.5; show; mark; peer rpc bob 300001 Die All -1; wait 0.5; show"));
        Assert.Contains("SurvivorCount: 3", part[1]);
        Assert.Contains("SurvivorCount: 2", part[2]);
        Assert.DoesNotContain("你获得胜利", part[1] + part[2]);
        Assert.Contains("你获得胜利", part[3]);
        Assert.Contains("[UI Root/GameWinMenu]", part[3]);
    }
}

public class KillCoinsTests
{
    // The store's indices: cars 7, 11 and 12 pay one and two coins more a kill.
    [Fact]
    public void AKillPaysOneCoinTwoWithCar7AndThreeWithCars11And12()
    {
        System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.GetTempFileName());
        var encryption = SceneKit.Make<DataEncryption>("DataEncryption");
        encryption._dataEncryptionPackages.Add(new DataEncryptionPackage("Money", "0123456789-".Select(c => c.ToString()).ToArray()));
        var menu = SceneKit.Make<GamePlayingMenu>("GamePlayingMenu");
        var money = SceneKit.Make<UILabel>("Money", menu.transform);
        menu.Set("money_TweenAlpha", money.gameObject.AddComponent<TweenAlpha>()).Set("money_TweenScale", money.gameObject.AddComponent<TweenScale>()).Set("money_UILabel", money);
        var gameManager = SceneKit.Make<GameManager>("GameManager").Set("gamePlayingMenu", menu);
        var paid = new int[13];
        for (int car = 0; car < paid.Length; car++)
        {
            PlayerInformation.ChooseCar(car, CarColor.Red);
            int before = PlayerInformation.Money;
            gameManager.PlayerKill();
            paid[car] = PlayerInformation.Money - before;
        }
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 2, 1, 1, 1, 3, 3 }, paid);
        Assert.Equal(PlayerInformation.Money.ToString(), money.text);
        foreach (Component part in new Component[] { encryption, menu, gameManager })
            Object.Destroy(part.gameObject);
    }
}

public class GroundItemsTests
{
    // A client lays the master's item under the master's id; an item it lays itself afterwards (a supply drop, or one thrown down
    // once it is the master) takes the next id, so each id finds its own item.
    [Fact]
    public void AnItemLaidUnderAGivenIdIsFollowedByTheNextId()
    {
        var depot = SceneKit.Make<WeaponsAndItemsDepot>("Depot");
        depot.tag = "WeaponsAndItemsDepot";
        depot.virtualGameItems = new[] { SceneKit.Make<GameItem>("Medkit").Set("gameItemName", GameItemName.Medkit) };
        var manager = SceneKit.Make<CreateManager>("CreateManager");
        GameItem given = manager.InstantiateItem(5, GameItemName.Medkit, Vector3.zero), next = manager.InstantiateItem(GameItemName.Medkit, Vector3.one);
        Assert.Same(given, manager.FindGameItem(5));
        Assert.Same(next, manager.FindGameItem(next.id));
        foreach (Component part in new Component[] { depot, depot.virtualGameItems[0], manager, given, next })
            Object.Destroy(part.gameObject);
    }
}
