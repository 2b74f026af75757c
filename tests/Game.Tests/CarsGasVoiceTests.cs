/*
 * Drives the game with command scripts through Playing and Player and checks the text they return:
 * object listings with positions, the shown buttons, and what the peers were sent. The car tests
 * board the parked car, drive it, and add peers who take a seat, are refused one, or shoot the
 * car. The gas tests move the gas clock's start with RPCs from bob and check the warning, the flag
 * arrow and the HP ticks. The voice tests flip the two switches, read the save file, and play
 * again from it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J14 (cars), J15 (poison gas) and J18 (voice switches) from the start command; then the rules they rest on.
public class CarsGasVoiceTests
{
    /// <summary>
    /// The shared opening of the scripts; its trailing "; " lets more commands be appended
    /// directly.
    /// </summary>
    const string Play = "wait 3; call GameMainMenu Connect; wait 3; ";
    /// <summary>
    /// float.Parse reads the listed coordinates with "." as the decimal point whatever the
    /// machine's culture, so "1970.5" is never misread.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // Plays into the waiting room, walks the avatar with the stick to the car parked at (1970, 1975) facing +x (view 1001), then
    // types the rest; then, if given, walks to the car parked at (2030, 2025) and types that.
    static string PlayAtCar(string then, string atSecondCar = null)
    {
        // The game is disposed when the block ends, even when a script or walk throws.
        using (var game = new Playing())
        {
            string seen = game.Do(Play);
            // Each walk starts from the avatar's current position, read from a fresh listing.
            seen += game.Walk(Playing.Me(game.Do("ls")), new Vector3(1970, 0, 1975));
            seen += game.Do(then);
            // The "SECOND CAR" line marks where the second car's output starts; J14 splits the
            // text there.
            return atSecondCar == null ? seen : seen + "SECOND CAR\n" + game.Walk(Playing.Me(game.Do("ls")), new Vector3(2030, 0, 2025)) + game.Do(atSecondCar);
        }
    }

    static float[] X(string played, string pattern)
    {
        // Takes the x of every listed line matching pattern followed by " +N at (x,", in output
        // order; e.g. "...CarPlayerControl] +1 at (1970.5, 0, 1975)" gives 1970.5.
        return Regex.Matches(played, pattern + " \\+\\d+ at \\(([-\\d.]+),").Select(m => float.Parse(m.Groups[1].Value, Inv)).ToArray();
    }

    [Fact]
    public void J14_TheDriverDrivesTurbosAndGetsOffBesideTheCar()
    {
        string played = PlayAtCar("call GameButtonCenter GetOnCar; wait 1; show; ls Human(Clone); ls; key W down; wait 2; key W up; ls; wait 4; ls; "
            + "call TurboButton StartTurbo; key W down; wait 2; key W up; ls; show; call GameButtonCenter GetOffCar; wait 1; show; ls",
            "call GameButtonCenter GetOnCar; wait 1; ls; key W down; wait 2; key W up; ls; wait 4; ls; key Q down; key W down; wait 2; key Q up; key W up; ls");
        Assert.Contains("Car_Buggy(Clone)/Seat0/Human(Clone)", played);
        Assert.Contains("One shot audio plays engine", played);
        Assert.Contains("TurboEffect/One shot audio plays turboLoop", played);
        // In output order, car[0] and car[1] bracket the first two-second drive and car[2] and
        // car[3] the turbo drive; only the first car's lines come first.
        float[] car = X(played, "CarPlayerControl\\]");
        Assert.True(car[1] - car[0] > 5, "the motor moves the car");
        // With numbers: if the plain drive moved the car 10 m, the turbo drive must cover more
        // than 20 m.
        Assert.True(car[3] - car[2] > 2 * (car[1] - car[0]), "turbo boosts");

        // second keeps the marker itself, which the regexes below never match.
        string first = played.Substring(0, played.IndexOf("SECOND CAR")), second = played.Substring(first.Length);
        // on is the first boarding message and off the last shown get-off button; between them the
        // driver has no pistol button, and after off it is back.
        int on = first.IndexOf("允许上车"), off = first.LastIndexOf("GetOffCarButton: Get off");
        Assert.True(on > 0 && off > on);
        Assert.DoesNotContain("ItemButton0 <Pistol>", first.Substring(on, off - on));
        Assert.Contains("ItemButton0 <Pistol>", first.Substring(off));
        // The last Human(Clone) x in the first part must lie within 5 m of car[3], the car's last
        // driven x.
        Assert.InRange(X(first, "Human\\(Clone\\) \\[[^\\]]*\\]").Last() - car[3], -5, 5);
        // On foot the camera leads no more: it stands over the player.
        Vector3 camera = Playing.At(Regex.Matches(first, "  GameCamera \\[.*").Last().Value);
        Assert.InRange((camera - Playing.At(Regex.Matches(first, "  Human\\(Clone\\) \\[.*HumanPlayerControl.*").Last().Value)).magnitude, 0, 2);

        // The second car gets the turbo (Q), and the parked first car stays where it was left.
        Vector3[] driven = Regex.Matches(second, ".*CarPlayerControl\\].*").Select(m => Playing.At(m.Value)).ToArray();
        Assert.True((driven[3] - driven[2]).magnitude > 2 * (driven[1] - driven[0]).magnitude, "turbo boosts the second car");
        // Car_Buggy lines without CarPlayerControl are the parked car; Distinct folds identical
        // lines, so exactly one line means it never moved, and z < 1990 places it near the first
        // car's spot, not the second's.
        Assert.Single(Regex.Matches(second, "  Car_Buggy\\(Clone\\) \\[.*").Select(m => m.Value).Where(l => !l.Contains("CarPlayerControl")).Distinct(), l => Playing.At(l).z < 1990);
    }

    [Fact]
    public void ThePassengerTakesTheNextSeatAFullCarRefusesAndTheFreedDriversSeatMakesTheDriver()
    {
        // bob asks for a seat with his view 200001, then the player boards; carol asks for the car
        // with both seats taken; then bob gets off, and the player gets off and on again into the
        // freed seat.
        string played = PlayAtCar("peer join bob; peer spawn bob Human 1970 0 1975; wait 0.5; peer rpc bob 1001 GetOnCar_RequestToMasterClient MasterClient 200001; wait 0.5; "
            + "call GameButtonCenter GetOnCar; wait 1; show; ls Human(Clone); "
            + "peer join carol; peer spawn carol Human 1970 0 1975; wait 0.5; peer rpc carol 1001 GetOnCar_RequestToMasterClient MasterClient 300001; wait 0.5; "
            + "peer rpc bob 1001 GetOffCar_RequestToMasterClient MasterClient 0 200001; wait 0.5; call GameButtonCenter GetOffCar; wait 0.5; call GameButtonCenter GetOnCar; wait 1; show; ls Human(Clone); peer sent");
        Assert.Contains("GetOnCar(0, 1001) on view 200001", played);
        Assert.Contains("GetOnCar(1, 1001) on view 100001", played);
        // carol's view gets no call at all, so the full car refused her.
        Assert.DoesNotContain("on view 300001", played);
        Assert.Contains("GetOffCar(0, 1001) on view 200001", played);
        Assert.Contains("GetOnCar(0, 1001) on view 100001", played);
        Assert.Contains("TransferOwnership of view 1001", played);

        // The passenger listing (Seat1) comes first; the driver listing is the first Seat0 line
        // after it.
        int passenger = played.IndexOf("/Seat1/Human(Clone)"), driver = played.IndexOf("/Seat0/Human(Clone)", passenger);
        Assert.True(passenger > 0 && driver > passenger);
        // The show before the passenger listing is the passenger's, with pistol and get-off
        // button; the one between the two listings is the driver's, without the pistol.
        Assert.Contains("ItemButton0 <Pistol>", played.Substring(0, passenger));
        Assert.Contains("GetOffCarButton: Get off", played.Substring(0, passenger));
        Assert.DoesNotContain("ItemButton0 <Pistol>", played.Substring(passenger, driver - passenger));
    }

    // bob, 20 m east, fires his RPG at the player's car until it blows up and puts the player on foot; walking on, the camera follows
    // the player, not a car's lead.
    [Fact]
    public void ACarBlownUpPutsItsDriverOnFootAndTheCameraFollowsOnFoot()
    {
        // bob's fire RPC is repeated seven times, each followed by 3.05 s; the touch drag
        // afterwards walks the player on foot.
        string played = PlayAtCar("call GameButtonCenter GetOnCar; wait 1; peer join bob; peer spawn bob Human 1990 0 1975; "
            + "peer rpc bob 200001 SetGameBackpackItemInfos OthersBuffered 1 5 20 False; wait 0.5; "
            + string.Concat(Enumerable.Repeat("peer rpc bob 200001 RPCOpenFire Others 1 1001 Car -1,0,0; wait 3.05; ", 7))
            + "show; touch 190 160 began; wait 0.1; touch 490 160 moved; wait 1.5; ls; touch 190 160 ended");
        // The last shown pistol button belongs to the on-foot player, so walking holds only what
        // came after the blast.
        string walking = played.Substring(played.LastIndexOf("ItemButton0 <Pistol>"));
        Assert.DoesNotContain("GetOffCarButton", walking);
        Vector3 camera = Playing.At(Regex.Match(walking, "  GameCamera \\[.*").Value);
        Assert.InRange((camera - Playing.Me(walking)).magnitude, 0, 3);
    }

    // bob, a second player in the room, sends the gas clock's start as the master would: long ago, then the real start.
    const string Gas = "peer join bob; wait 36; ";
    /// <summary>
    /// bob sends this start on view 3, the gas clock, to every client.
    /// </summary>
    const string LongAgo = "peer rpc bob 3 RPCInitializedPoisonGas All -600; ";

    [Fact]
    public void J15_OutsideTheShrunkenGasTheWarningShowsAndTheSafePointGetsItsFlag()
    {
        string played;
        // arrow[0] and arrow[1] hold the flag arrow's screen position after the first and the
        // second walk.
        var arrow = new Vector3[2];
        using (var game = new Playing(MatchStartTests.TeamSave()))
        {
            // The gas shows its safe area (its clock started long enough ago); the player walks to 100 m from the safe point with it
            // to the screen's left, then to its right (the camera looks from the south-west).
            played = game.Do(MatchStartTests.InZiasRoom + "wait 36; show; ls; peer rpc bob 3 RPCInitializedPoisonGas All 0; wait 1");
            for (int i = 0; i < 2; i++)
            {
                string seen = game.Do("ls");
                // The factor 1 - 2i is +1 then -1, so the targets are safe point + (70, 0, -70)
                // and safe point + (-70, 0, 70), each about 99 m away.
                played += game.Walk(Playing.Me(seen), Playing.At(Regex.Match(seen, "SafePoint \\[.*").Value) + new Vector3(70, 0, -70) * (1 - 2 * i));
                arrow[i] = Playing.At(Regex.Match(game.Do("ls FlagUIManager"), "  UI Root/FlagUIManager/FlagUI.*").Value);
            }
            // The long-ago start is sent again after the walks, then the final state is shown and
            // listed.
            played += game.Do(LongAgo + "wait 3.5; show; ls; ls FlagUIManager");
        }
        // The first entry of this message splits the text; inside, the other message shows and the
        // warning does not.
        int left = played.IndexOf("进入毒雾");
        Assert.True(left > 0);
        string inside = played.Substring(0, left), outside = played.Substring(left);
        Assert.Contains("离开毒雾", inside);
        Assert.DoesNotContain("Leave the poison gas!", inside);
        Assert.Contains("SafePoint [SafePoint] at", inside);
        Assert.Contains("Warning_LeaveThePoisonGas: Leave the poison gas!", outside);
        Assert.Contains("BroadcastMessage(Clone): 毒雾开始转移", outside);
        Assert.Contains("  PoisonGas_SafeTexture [] +1 at", outside);
        Assert.Contains("SafePoint [SafePoint, Flag] at", outside);
        Assert.Contains("UI Root/FlagUIManager/FlagUI(Clone) [TweenScale, FlagUI]", outside);
        // The arrow's x must cross from below -0.5 to above 0.5 between the two walks.
        Assert.True(arrow[0].x < -0.5f && arrow[1].x > 0.5f, "the arrow moves to the side where the safe point is: " + arrow[0] + " " + arrow[1]);
    }

    [Fact]
    public void TheGasTakesHpOnlyOutsideTheZone()
    {
        // peer sent is read after each phase: before the gas, after the long-ago start, after the
        // start at 40, and 2.5 s after the final show.
        string played = Player.Play(Player.NewSave(), Play + Gas + "wait 1; peer sent; " + LongAgo + "wait 3.5; peer sent; "
            + "peer rpc bob 3 RPCInitializedPoisonGas All 40; wait 0.5; peer sent; show; wait 2.5; peer sent");
        // Each gas tick is this RPC on the player's view.
        const string tick = "RPCPoisonGas() on view 100002";
        int left = played.IndexOf("进入毒雾"), back = played.LastIndexOf("离开毒雾"), last = played.LastIndexOf("MiniMap/X:");
        Assert.True(left > 0 && back > left && last > back);
        Assert.DoesNotContain(tick, played.Substring(0, left));
        // Between entering and leaving the zone, 2 to 4 ticks are accepted, which leaves room for
        // timing.
        Assert.InRange(Regex.Matches(played.Substring(left, back - left), Regex.Escape(tick)).Count, 2, 4);
        Assert.DoesNotContain("Leave the poison gas!", played.Substring(back));
        // last is the final show's minimap line, so no tick may follow in the final 2.5 s.
        Assert.DoesNotContain(tick, played.Substring(last));
    }

    // The two voice buttons as shown, in order: a dimmed button is switched off.
    static string[] Voice(string played)
    {
        // Captures each button with its icon name and an optional " dimmed"; e.g. "TransmitButton
        // <Microphone> dimmed".
        return Regex.Matches(played, "(TransmitButton|MuteButton) <\\w+>( dimmed)?").Select(m => m.Value).ToArray();
    }

    [Fact]
    public void J18_TheVoiceSwitchesAreSavedAndAppliedAtTheNextStart()
    {
        // Both plays below use this one save path, so the second play starts from what the first
        // saved.
        string save = Player.NewSave();
        Assert.Equal(new[] { "TransmitButton <Microphone>", "MuteButton <Speaker>", "TransmitButton <Microphone> dimmed", "MuteButton <Speaker>" },
            Voice(Player.Play(save, Play + "show; call PhotonVoiceManager Microphone_Transmit_Switch; show")));
        // The transmit switch is written to the save as a tab-separated 0.
        Assert.Contains("Microphone_Transmit\t0", File.ReadAllText(save));
        Assert.Equal(new[] { "TransmitButton <Microphone> dimmed", "MuteButton <Speaker>" }, Voice(Player.Play(save, Play + "show")));
    }

    [Fact]
    public void TransmittingNeedsListeningAndNotListeningStopsTransmitting()
    {
        // Muting dims both buttons, so not listening stops transmitting; switching transmit on
        // then brings both buttons back, so transmitting turns listening on.
        Assert.Equal(new[] { "TransmitButton <Microphone> dimmed", "MuteButton <Speaker> dimmed", "TransmitButton <Microphone>", "MuteButton <Speaker>" },
            Voice(Player.Play(Player.NewSave(), Play + "call PhotonVoiceManager Microphone_Mute_Switch; show; call PhotonVoiceManager Microphone_Transmit_Switch; show")));
    }
}
