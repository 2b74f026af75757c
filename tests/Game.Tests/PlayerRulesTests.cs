using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static FightJobsTests;

// The rules the player's touches, weapons and items rest on (J10, J11, J12, J13).
public class PlayerRulesTests
{
    static Vector3[] Bullets(string listed)
    {
        return Regex.Matches(listed, "^  Bullet\\(Clone\\) \\[.* at \\(.*", RegexOptions.Multiline).Select(m => Playing.At(m.Value)).ToArray();
    }

    static float Spread(Vector3[] at) { return at.SelectMany(a => at.Select(b => (a - b).magnitude)).Max(); }

    // In the waiting room bob stands 10 m west of the player, carl 6 m east, and carl gets into the car there: the shot goes to bob.
    [Fact]
    public void AnEnemyWhoGetsIntoACarIsAimedAtNoMore()
    {
        using (var game = new Playing())
        {
            game.Do(InRoom);
            game.Walk(Playing.Me(game.Do("ls")), new Vector3(1964, 0, 1975));
            string shot = game.Do("peer join bob; peer join carl; peer spawn bob Human 1954 0 1975; peer rpc bob 200001 SetIDAndName OthersBuffered bob bobTeam Bob; wait 0.5; "
                + "peer spawn carl Human 1970 0 1975; peer rpc carl 300001 SetIDAndName OthersBuffered carl carlTeam Carl; wait 0.5; "
                + "peer rpc carl 1001 GetOnCar_RequestToMasterClient MasterClient 300001; wait 0.5; peer sent; mark; " + Use(0) + "wait 0.3; peer sent");
            Assert.Contains("GetOnCar(0, 1001) on view 300001", shot);
            Assert.Contains("RPCOpenFire(0, 200001, \"Human\"", Marked(shot)[1]);
        }
    }

    // A pickup's model turns by its rotation (1 degree a second about y) while it is shown.
    [Fact]
    public void APickupModelTurns()
    {
        var effect = SceneKit.Make<GameItemEffect>("Model");
        for (int i = 0; i < 20; i++) Engine.Step(0.1f);
        Assert.InRange(effect.transform.eulerAngles.y, 1.5f, 2.5f);
        Object.Destroy(effect.gameObject);
    }

    // The system may cancel a touch instead of ending it: the walking stick (left) and the aim stick (right) let go all the same.
    [Fact]
    public void ACancelledTouchLetsGoOfTheWalkingAndTheAimingStick()
    {
        using (var game = new Playing())
        {
            game.Do(InRoom);
            string[] walk = Marked(game.Do("touch 190 160 began; wait 0.1; touch 490 160 moved; wait 0.5; touch 490 160 canceled; wait 0.2; ls; mark; wait 1; ls"));
            Assert.InRange((Playing.Me(walk[1]) - Playing.Me(walk[0])).magnitude, 0, 0.3f);

            // Button 0's aim stick rests at (928, 72) on the screen; its knob reaches 0.2 NGUI units (72 pixels) from there.
            string aim = game.Do("call GameButtonCenter PressButton 0; touch 928 72 began; wait 0.1; touch 960 100 moved; wait 0.1; touch 1000 130 moved; wait 0.1; "
                + "ls Human(Clone)/FireControlSystem; mark; touch 1000 130 canceled; call GameButtonCenter ReleaseButton 0; wait 0.3; ls Human(Clone)/FireControlSystem");
            string[] part = Marked(aim);
            Assert.Matches("(?m)^  Human\\(Clone\\)/FireControlSystem/WeaponAimRay \\[", part[0]);
            Assert.DoesNotMatch("(?m)^  Human\\(Clone\\)/FireControlSystem/WeaponAimRay \\[", part[1]);
        }
    }

    // bob's RPCs give the player's avatar equipment of +100% accuracy (shotgun pellets fly together, 10 degrees of spread gone) and
    // take it off again (they spread). A drink dropped on the trash, which hides on release, leaves the next release to drink.
    // An AK47 with one round fires one shot of its burst of three.
    [Fact]
    public void AccuracyNarrowsTheSpreadBothWaysTheTrashTakesOneItemAndABurstEndsWithTheAmmo()
    {
        using (var game = new Playing())
        {
            game.Do(InRoom + "peer join bob");
            Vector3 me = Playing.Me(game.Do("ls"));
            game.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "peer spawn bob Human {0:F1} 0 {1:F1}; wait 0.5", me.x + 300, me.z));
            game.PickUpWhatBobThrows(GameItemName.EnergyDrink, 3);
            string drunk = game.Do("call GameButtonCenter PressButton 6; call GameButtonCenter DragOverButtonOnTrash; call GameButtonCenter ReleaseButton 6; wait 0.5; " + Use(6) + "wait 0.5; show");
            Assert.Contains("使用能量饮料", drunk);
            Assert.Contains("ItemButton6/Count: 1", drunk);

            game.PickUpWhatBobThrows(GameItemName.Shotgun, 20);
            string aimed = game.Do("peer rpc bob 100001 RPCGetEquipment All 0 25 0 0 0 100 0 0 0 0 0 0 False 0 0; wait 0.2; " + Use(1) + "wait 0.2; ls; mark; wait 2.5; "
                + "peer rpc bob 100001 RPCUnloadEquipment All 1,1,1 0; wait 0.2; " + Use(1) + "wait 0.2; ls");
            string[] part = Marked(aimed);
            Assert.Equal(5, Bullets(part[0]).Length);
            Assert.InRange(Spread(Bullets(part[0])), 0, 0.3f);
            Assert.True(Spread(Bullets(part[1])) > 0.3f, "without the accuracy the pellets spread");
            Assert.DoesNotContain("Exception", aimed);

            game.PickUpWhatBobThrows(GameItemName.AK47, 1);
            Assert.Single(Bullets(game.Do("wait 2.5; " + Use(2) + "wait 0.5; ls")));
        }
    }
}
