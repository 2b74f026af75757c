/*
 * Plays the game through Playing, whose Do runs a semicolon-separated command script and returns
 * what was printed, and checks that text for slot counts, UI labels and sent RPCs. The three
 * format strings build button sequences with {0} as the slot index. WalkTo and PickUpWhatBobThrows
 * bring the backpack into the state each check needs. Each test runs its own Playing inside using,
 * so it is disposed when the test ends.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J11 and J13 from the start command, then the rules they rest on. The player spawns at random, so these play a step at a
// time: look around (ls), then walk there with the stick. What no loot holds, another player (bob) throws down at the player's feet.
public class BackpackJobsTests
{
    const string Play = "wait 3; call GameMainMenu Connect; wait 4; ";
    const string Use = "call GameButtonCenter PressButton {0}; call GameButtonCenter ReleaseButton {0}; ";
    /// <summary>
    /// The drag is released while it is over the trash, and only then does it leave the trash.
    /// </summary>
    const string Trash = "call GameButtonCenter PressButton {0}; call GameButtonCenter DragOverButtonOnTrash; call GameButtonCenter ReleaseButton {0}; call GameButtonCenter DragOutButtonOnTrash; ";

    [Fact]
    public void J11_NearAnItemThePickButtonShowsAndPickingPutsItInTheBackpack()
    {
        using (var game = new Playing())
        {
            // A room another player opened: its seed lays the loot out; they leave before the player looks around.
            game.Do("peer open bob bobRoom/12; wait 3; call GameMainMenu Connect; wait 4; peer leave bob");
            // WalkTo takes a regular expression for the listing, as the anchored and escaped
            // patterns below show, and returns what was printed on arrival.
            string near = game.WalkTo("Medkit");
            Assert.Contains("PickItemButton: Pick up", near);
            Assert.Contains("ItemDescriptionUI(Clone)/Label: [b]医药包", near);
            string picked = game.Do("call GameButtonCenter PickItem; wait 0.5; show");
            Assert.Contains("ItemButton4/Count: 1", picked);
            Assert.DoesNotContain("PickItemButton", picked);

            game.WalkTo("^  (Shotgun|AK47|GatlingGun|RPG|Grenade)\\(");
            // The pattern [1-9]\d* needs a count of at least one in the same slot as the weapon's
            // icon.
            Assert.Matches("ItemButton1/Count: [1-9]\\d*\\s+[^\\n]*ItemButton1 <(Shotgun|AK47|GatlingGun|RPG|Grenade)>", game.Do("call GameButtonCenter PickItem; wait 0.5; show"));

            game.WalkTo("\\[Equipment");
            string worn = game.Do("call GameButtonCenter PickItem; wait 0.5; call EquipmentBackpackMenu OpenMenu; show");
            Assert.Matches("EquipmentSlot0/Root/Name: \\[b\\]\\S", worn);
            Assert.Matches("EquipmentSlot0/Root/Property: \\s*\\[i\\]\\[ffffff\\]\\S+\\d", worn);
        }
    }

    [Fact]
    public void J13_ADrinkHealsOverTimeAnEmptyWeaponIsThrownDownAndTrashedOrTakenOffThingsLieOnTheGroundAgain()
    {
        using (var game = new Playing())
        {
            game.Do(Play + "peer join bob; peer spawn bob Human 1900 0 1900");
            game.PickUpWhatBobThrows(GameItemName.Lv3_Clothing, 1);
            game.PickUpWhatBobThrows(GameItemName.EnergyDrink, 3);
            game.PickUpWhatBobThrows(GameItemName.Shotgun, 20);
            game.PickUpWhatBobThrows(GameItemName.RPG, 1);
            // Hit for 100 of 160 HP (100 + the clothing's 60); a sip heals 3% at once and every 3 s.
            string drinking = game.Do("peer rpc bob 100001 RPCHit All 100 bob false 0 0; peer leave bob; " + string.Format(Use, 6) + "wait 7; peer sent");
            // 3% of 160 is 4.8, healed as 4; within the 7 s wait that comes at once, at 3 s and at
            // 6 s, so three times.
            Assert.Equal(3, Regex.Matches(drinking, "RPCHeal\\(4\\)").Count);

            string emptied = game.Do(string.Format(Use, 2) + "wait 0.5; ls; show");
            // One press empties the one-rocket RPG: it lies on the ground with its throw-down
            // effect, slot 2 shows the placeholder icon, and 2 s later it is no longer listed.
            Assert.Contains("Weapon_RPG(Clone) [WeaponAudio, Weapon, ThrowDownItemEffect, Rigidbody]", emptied);
            Assert.Contains("ItemButton2 <Question_circle_blue>", emptied);
            Assert.DoesNotContain("Weapon_RPG(Clone) [", game.Do("wait 2; ls"));

            // Trashing leaves 13 of the 20 rounds in slot 1; the other 7 lie down as a Shotgun,
            // and picking it up brings the count back to 20.
            Assert.Contains("ItemButton1/Count: 13", game.Do(string.Format(Trash, 1) + "wait 0.5; show"));
            game.WalkTo("^  Shotgun\\(");
            Assert.Contains("ItemButton1/Count: 20", game.Do("call GameButtonCenter PickItem; wait 0.5; show"));
            // A heal item goes to the trash one at a time.
            Assert.Contains("ItemButton6/Count: 1", game.Do(string.Format(Trash, 6) + "wait 0.5; show"));
            game.WalkTo("^  EnergyDrink\\(");
            // 3 drinks, less one sipped and one trashed, leave 1; picking the trashed one up makes
            // 2.
            Assert.Contains("ItemButton6/Count: 2", game.Do("call GameButtonCenter PickItem; wait 0.5; show"));

            // Without the clothing the maximum is 100, so a sip heals 3% of 100 = 3.
            string off = game.Do("call EquipmentBackpackMenu OpenMenu; call EquipmentBackpackMenu CloseEquipmentBackpackUI 0; wait 0.5; show; " + string.Format(Use, 6) + "wait 0.5; peer sent");
            Assert.DoesNotContain("EquipmentSlot0/Root", off);
            Assert.Contains("RPCHeal(3)", off);
            game.WalkTo("^  Lv3_Clothing\\(");
            Assert.Contains("EquipmentSlot0/Root/Name: [b]Lv3", game.Do("call GameButtonCenter PickItem; wait 0.5; show"));
        }
    }

    [Fact]
    public void AMedkitHealsAfter9sABandageAfter7sAndATouchCancels()
    {
        using (var game = new Playing())
        {
            game.Do(Play + "peer join bob; peer spawn bob Human 1900 0 1900");
            game.PickUpWhatBobThrows(GameItemName.Medkit, 1);
            game.PickUpWhatBobThrows(GameItemName.Bandage, 2);
            game.Do("peer rpc bob 100001 RPCHit All 90 bob false 0 0; peer leave bob");

            // A touch 1 s into the bandage in slot 5 cancels it, and no heal follows in the next 7
            // s.
            string cancelled = game.Do(string.Format(Use, 5) + "wait 1; touch 190 160 began; wait 0.1; touch 190 160 ended; wait 7");
            Assert.Contains("取消治疗", cancelled);
            Assert.DoesNotContain("治疗量", cancelled);
            // The medkit in slot 4 heals 75 between 8.7 and 9.2 s; the bandage heals 35 between
            // 6.7 and 7.2 s.
            Assert.DoesNotContain("治疗量", game.Do(string.Format(Use, 4) + "wait 8.7"));
            Assert.Contains("治疗量： 75", game.Do("wait 0.5"));
            Assert.DoesNotContain("治疗量", game.Do(string.Format(Use, 5) + "wait 6.7"));
            Assert.Contains("治疗量： 35", game.Do("wait 0.5"));
        }
    }

    [Fact]
    public void AFourthKindOfWeaponShowsTheFullTipWhileMoreOfAHeldOneAddsItsAmmo()
    {
        using (var game = new Playing())
        {
            game.Do(Play + "peer join bob; peer spawn bob Human 1900 0 1900");
            foreach (GameItemName weapon in new[] { GameItemName.Shotgun, GameItemName.AK47, GameItemName.RPG, GameItemName.Shotgun })
                game.PickUpWhatBobThrows(weapon, 5);
            string full = game.PickUpWhatBobThrows(GameItemName.GatlingGun, 5);
            Assert.Contains("Tips_WeaponWasFull: Weapon slots are full", full);
            // The second Shotgun adds its 5 rounds to the first (5 + 5 = 10); the Gatling gun, a
            // fourth kind, takes no slot.
            Assert.Contains("ItemButton1/Count: 10", full);
            Assert.DoesNotContain("<GatlingGun>", full);
        }
    }
}
