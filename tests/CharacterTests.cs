/*
 * Plays the character features through the launched scene: buying with currency, the progress
 * figures that follow from unlocks, the random-character switch and character challenges. Each
 * test launches a scene, some with the "Currency" cohort, and credits currency through the event
 * manager. It then drives clicks and elapsed time, so the waits in the helpers must cover the
 * screens' transitions before anything is read. Every test ends by checking that the engine
 * recorded no exceptions while it played.
 */
using System.Collections.Generic;
using Alrenix.Framework.Events;
using Alrenix.Module.Character;
using Alrenix.StackJump.Gameplay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests
{
    // As a reward pays it.
    static void Earn(int amount) { GameEventManager.Instance.Notify("UpdateCurrency", new GameEventArgs(amount, 492876847)); }

    static void OpenCharacters() { Play.Click("Characters"); Engine.Run(1f); }

    /// <summary>
    /// Waits 3.1 s after the click, and the callers read the price and currency straight after it,
    /// so the purchase has to be settled by then.
    /// </summary>
    static void Buy() { Play.Click("Buy"); Engine.Run(3.1f); }

    // A run of that many landings, the revive refused, back at the front menu.
    static void Run(int landings = 0)
    {
        Play.Click("Play");
        Engine.Run(0.2f);
        // Each landing is one tap followed by 0.85 s of play, so Run(10) plays 10 taps over 8.5 s.
        for (int i = 0; i < landings; i++)
        {
            Play.Tap();
            Engine.Run(0.85f);
        }
        // With no more taps the run ends, and the 3 s let the revive offer appear before NoThanks
        // refuses it.
        Engine.Run(3f);
        Play.Click("NoThanks");
        Engine.Run(3f);
        // Continue is clicked only after more than one landing, so runs of zero or one landing
        // expect to reach the menu without that screen.
        if (landings > 1)
            Play.Click("Continue");
        Engine.Run(1.5f);
    }

    [Fact]
    public void BuyingUnlocksALockedCharacterAtAPriceRisingToItsCap()
    {
        Scene s = Play.Launch("Currency");
        s.Characters.Categories[1].IncludeInUnlockingMachine = true;
        // Launch credits 75, so the balance is 475, and after paying 100, 150 and 200 it is 25.
        Earn(400);
        OpenCharacters();
        foreach (int price in new[] { 100, 150, 200 })
        {
            int before = Rig.Value("Currency");
            Assert.Equal(price.ToString(), Play.Shown("BuyPrice"));
            Buy();
            Assert.Equal(before - price, Rig.Value("Currency"));
        }
        // The price stops rising at 200, and four of five are unlocked: the starting one and the
        // three bought.
        Assert.Equal("200", Play.Shown("BuyPrice"));
        Assert.Equal("4/5", Play.Shown("Unlocked"));
        // With 25 left, a buy at 200 changes neither the balance nor the count.
        Buy();
        Assert.Equal(25, Rig.Value("Currency"));
        Assert.Equal("4/5", Play.Shown("Unlocked"));
        // After the relaunch the saved buy cost is still the capped 200.
        Play.Relaunch("Currency");
        Assert.Equal(200, CharacterManager.Instance.CharacterBuyCost);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BuyingACharacterRaisesTheProgressOnTheFrontMenuAndTheProgressScreen()
    {
        Play.Launch("Currency");
        // 75 + 100 = 175, and one of five characters unlocked reads as 20.
        Earn(100);
        Assert.Equal("20", Play.Shown("ProgressValue"));
        OpenCharacters();
        // The 100 buy makes it 2 of 5, so both screens then read 40.
        Buy();
        Play.Click("Back");
        Engine.Run(1f);
        Assert.Equal("40", Play.Shown("ProgressValue"));
        Play.Click("Progress");
        Engine.Run(1.5f);
        Assert.Equal(("40%", "2/5"), (Play.Shown("TotalPercentage"), Play.Shown("StatProgress")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RandomSwitchPicksEachRunsCharacterAndTheChoiceIsSaved()
    {
        Scene s = Play.Launch("Currency");
        // 75 + 175 = 250 pays the first two prices, 100 and 150, leaving three characters unlocked
        // and nothing to spend.
        Earn(175);
        OpenCharacters();
        Buy();
        Buy();
        Play.Click("Back");
        Engine.Run(1f);
        HashSet<string> seen = new HashSet<string>();
        // Runs until two different characters have appeared, at most 20 times, so the later
        // Equal(2) means the picks varied within that bound.
        for (int i = 0; i < 20 && seen.Count < 2; i++)
        {
            Run();
            seen.Add(Player.Instance.name);
        }
        Assert.Subset(new HashSet<string> { "Cube(Clone)", "Ball(Clone)", "Cone(Clone)" }, seen);
        Assert.Equal(2, seen.Count);

        OpenCharacters();
        // The switch click turns random picking off, which the relaunch shows was saved, and after
        // the −400 drag every run plays Ball.
        Engine.Click(Scene.Find<Switch>("Random").gameObject);
        RectTransform scroll = Scene.Find<CharacterSelectScroll>(null).GetComponent<RectTransform>();
        Engine.Drag(scroll.gameObject, -400f);
        Engine.Run(1f);
        Play.Click("Back");
        // The closing screen's scroll no longer moves.
        Engine.Drag(scroll.gameObject, 400f);
        Engine.Run(1f);
        Assert.Equal(-400f, scroll.offsetMin.x, 1f);
        Run();
        Run();
        Assert.Equal("Ball(Clone)", Player.Instance.name);
        // The relaunch reads the switch's saved state and the chosen character back.
        s = Play.Relaunch("Currency");
        Assert.False(s.CharacterSelect.SelectRandomCharacter);
        Run();
        Assert.Equal("Ball(Clone)", Player.Instance.name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReachingAChallengeUnlocksItsCharacterAndOffersAnUnlockAtGameEnd()
    {
        Scene s = Play.Launch();
        // Characters[3] is taken from the settings list so its unlock flag can be looked up by ID.
        CharacterItem star = s.Characters.Characters[3];
        // Ten landings reach its challenge, and that game end also offers a second unlock, shown
        // as Ball or Cone.
        Run(10);
        Assert.True(CharacterManager.Instance.UnlockData[star.ID].CharacterUnlocked);
        Assert.Contains(Play.Shown("UnlockedCharacter"), new[] { "Ball", "Cone" });
        Assert.True(s.MainMenu.isOpen);
        Engine.Run(2f);
        // The unlock text belongs to that one game end, so the next run shows none.
        Run();
        Assert.Null(Scene.Find<Text>("UnlockedCharacter"));
        Play.Relaunch();
        OpenCharacters();
        // 3/5 means the starting character, the challenge one and the offered one.
        Assert.Equal("3/5", Play.Shown("Unlocked"));
        Assert.Empty(Engine.Exceptions);
    }
}
