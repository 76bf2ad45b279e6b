/*
 * Plays whole runs through the scene with Play's helpers and checks what each step leaves behind:
 * the score, the scores stored in PlayerPrefs, the revive offer, fever and fireballs. All timing
 * is in seconds of engine time. Jumps spaces taps by a fixed gap, LandThenDie builds on it to
 * reach the revive offer after a chosen number of landings, and StartLevel goes through the levels
 * menu. Each test starts with Play.Launch, which gives it a fresh data folder, and ends by
 * checking that the engine recorded no exceptions.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Menu;
using Alrenix.Module.Revive;
using Alrenix.StackJump.Gameplay;
using Alrenix.StackJump.Level;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Runs played through the scene: a tap 0.17 s after a landing lands on the next platform, one 0.57 s after is a side hit.
public class RunTests
{
    static int Score => ChunksManager.instance.Score;

    static ReviveScreen Offer => MenuScreenManager.Instance.GetMenuScreen<ReviveScreen>();

    /// <summary>
    /// Best score, today's best, the number of runs in the average, and the average itself, in that
    /// order.
    /// </summary>
    static (int, int, int, float) Stored => (PlayerPrefs.GetInt("PPHighScore"), PlayerPrefs.GetInt("PPTodayScore"), PlayerPrefs.GetInt("PPAverageCount"), PlayerPrefs.GetFloat("PPAverageScore"));

    /// <summary>
    /// Null while no fever effect is attached to the player.
    /// </summary>
    static Transform Fever => Player.Instance.transform.Find("FeverEffect(Clone)");

    static void Jumps(int count, float gap = 0.85f)
    {
        for (int i = 0; i < count; i++)
        {
            Play.Tap();
            // Play.Tap already runs one frame, so waiting gap minus one frame puts the taps
            // exactly gap seconds apart.
            Engine.Run(gap - Engine.FrameTime);
        }
    }

    // Lands `landings` times, then jumps too late: the side hit kills and the revive is offered.
    static void LandThenDie(int landings)
    {
        Engine.Run(0.2f);
        Jumps(landings);
        // After the last tap of Jumps 0.85 s have passed, and 0.4 s more makes 1.25 s. A landing
        // comes 0.68 s after its tap (0.85 − 0.17), so this tap falls 0.57 s after it: the side
        // hit. The 1.5 s gap then leaves time for the offer to open.
        Engine.Run(0.4f);
        Jumps(1, 1.5f);
    }

    static void StartLevel(string button)
    {
        Play.Click("Levels");
        Engine.Run(1f);
        Play.Click(button);
    }

    [Fact]
    public void EndlessRunScoresDiesStoresTheScoresAndOpensTheMenu()
    {
        Scene s = Play.Launch();
        Play.Click("Play");
        Engine.Run(0.2f);
        Jumps(1);
        Assert.Equal(1, Score);
        Jumps(2);
        Assert.Equal(3, Score);
        Engine.Run(0.4f);
        Jumps(1, 1.5f);
        Assert.True(Offer.menuIsOpen && !Player.Instance.canUpdate);
        // Without the Currency cohort the offer has no pay button, while ReviveOffer finds one
        // with that cohort.
        Assert.Null(Scene.Find<Button>("buttonRevive"));
        Play.Click("NoThanks");
        Engine.Run(3f);
        Assert.False(s.GameManager.gameStarted);
        // After one run of 3, the best, today's best and the average are all 3, over a count of 1.
        Assert.Equal((3, 3, 1, 3f), Stored);
        Assert.Equal((1, 3, 3), (Rig.Value("TotalRuns"), Rig.Value("Score"), Rig.Value("TopScore")));
        Assert.Equal("3", Play.Shown("HighScoreValue"));
        // The front menu stays closed behind the high score screen until Continue is clicked.
        Assert.False(s.MainMenu.isOpen);
        Play.Click("Continue");
        Engine.Run(1f);
        Assert.True(s.MainMenu.isOpen);
        Assert.Equal(("3", "3"), (Play.Shown("Score"), Play.Shown("Best")));

        // A lower run: the best and today's scores stay, the average is the mean, no popup holds the menu.
        Play.Click("Play");
        LandThenDie(1);
        Play.Click("NoThanks");
        Engine.Run(3f);
        // The second run scores 1, so the best and today's best stay 3 and the average is (3 + 1)
        // / 2 = 2 over 2 runs.
        Assert.Equal((3, 3, 2, 2f), Stored);
        Assert.Equal((2, 1, 3), (Rig.Value("TotalRuns"), Rig.Value("Score"), Rig.Value("TopScore")));
        Assert.True(s.MainMenu.isOpen);
        Assert.Equal(("1", "3"), (Play.Shown("Score"), Play.Shown("Best")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HighScoreTitleComparesTheScoreWithTheBest()
    {
        Play.Launch();
        // A score of 4 beats the stored best of 0. The next score of 3 stays under the new best of
        // 4, so the title changes.
        foreach ((int landings, string title) in new[] { (4, "New highscore!"), (3, "Great score!") })
        {
            Play.Click("Play");
            LandThenDie(landings);
            Play.Click("NoThanks");
            Engine.Run(3f);
            Assert.Equal((landings.ToString(), title), (Play.Shown("HighScoreValue"), Play.Shown("HighScoreTitle")));
            Play.Click("Continue");
            Engine.Run(1f);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ATapOverTheUiDoesNotJump()
    {
        Play.Launch();
        Play.Click("Play");
        Engine.Run(0.2f);
        // Any object in PointerOverUI makes the tap count as over the UI.
        Engine.PointerOverUI.Add(new GameObject("Panel"));
        Play.Tap();
        Assert.Equal(0, Player.Instance.jumpCount);
        Engine.PointerOverUI.Clear();
        Play.Tap();
        Assert.Equal(1, Player.Instance.jumpCount);
        Assert.Empty(Engine.Exceptions);
    }

    // Paid (Currency cohort) or watched, the run goes on; with no answer the countdown refuses and the run ends.
    [Theory]
    [InlineData("buttonRevive", 25)]
    [InlineData("Video", 75)]
    [InlineData(null, 75)]
    public void ReviveOffer(string choice, int currency)
    {
        Scene s = Play.Launch("Currency");
        Play.Click("Play");
        LandThenDie(1);
        Assert.True(Offer.menuIsOpen && Scene.Find<Button>("buttonRevive") != null);
        Engine.Run(0.5f);
        if (choice == null)
        {
            // Without a choice, 5.5 s in all lets the countdown run out.
            Engine.Run(5f);
            Assert.False(s.GameManager.gameStarted);
            Assert.Equal((1, currency), (Rig.Value("TotalRuns"), Rig.Value("Currency")));
        }
        else
        {
            string printed = Play.Printed(() =>
            {
                Play.Click(choice);
                Engine.Frame();
            });
            // Only the video path prints the rewarded video request.
            Assert.Equal(choice == "Video", printed.Contains("rewarded video"));
            // Paying leaves 25, where watching the video or letting the countdown lapse leaves 75,
            // so the pay button takes 50.
            Assert.Equal(currency, Rig.Value("Currency"));
            Engine.Run(3.2f);
            // After 3.2 s the run takes taps again: the 1 landing before the death plus this one
            // make 2.
            Jumps(1);
            Assert.Equal(2, Score);
            Assert.True(s.GameManager.gameStarted);
        }
        Assert.Empty(Engine.Exceptions);
    }

    // A destroyed offer no longer answers the ad's events.
    [Fact]
    public void ADestroyedReviveScreenIgnoresTheAdEvents()
    {
        Play.Launch();
        Object.Destroy(Offer.gameObject);
        // Object.Destroy takes effect at the end of a frame, so one frame runs before the event is
        // raised.
        Engine.Frame();
        bool accepted = false;
        GameEventManager.Instance.Subscribe("OnReviveAccepted", (sender, args) => accepted = true);
        GameEventManager.Instance.Notify("OnReviveAdWatched", new GameEventArgs());
        Assert.False(accepted);
        Assert.Empty(Engine.Exceptions);
    }

    // The endless run takes the fireball chance from the chunks' values, a level run from its level.
    [Theory]
    [InlineData(null)]
    [InlineData("Level1-4")]
    public void LandingOnAFireballEndsTheRunWithTheFireOnThePlayer(string level)
    {
        Scene s = Play.Launch();
        if (level == null)
        {
            // Play.Build set every fireball chance to 0, so the test raises it after Launch.
            ChunksManager.instance.values.fireballChance = 100;
            Play.Click("Play");
        }
        else
        {
            // Index 3 of the first category is the level behind the Level1-4 button.
            s.Levels.categories[0].levels[3].fireballChance = 100;
            StartLevel(level);
        }
        Engine.Run(0.2f);
        Jumps(1);
        Assert.NotNull(Player.Instance.transform.Find("FireParticles(Clone)"));
        Assert.Equal(0, Score);
        Assert.False(Player.Instance.canUpdate);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PerfectStreakBringsFeverInNormalModeAndAMissEndsAPerfectJumpsRun()
    {
        Play.Launch();
        StartLevel("Level1-1");
        Engine.Run(0.34f);
        // Taps 1.02 s apart: each landing finds its platform at rest. Tiers of 2 landings score 1, 2, 3.
        int[] scores = { 1, 3, 5, 8, 11, 15 };
        // The score goes up by 1, 2, 2, 3, 3 and 4. Fever shows only after the sixth landing.
        for (int i = 0; i < scores.Length; i++)
        {
            Assert.Null(Fever);
            Jumps(1, i < 5 ? 1.02f : 0.85f);
            Assert.Equal(scores[i], Score);
        }
        Assert.NotNull(Fever);
        // The sixth gap was 0.85 s, so this landing is not on a resting platform. It scores 1 and
        // ends the fever, yet the run goes on.
        Jumps(1);
        Assert.Equal(16, Score);
        Assert.Null(Fever);
        Assert.True(GameManager.instance.gameStarted);
        Assert.Empty(Engine.Exceptions);

        // Launch again on a new data folder. On Level1-2 the same 0.85 s rhythm ends the run at
        // its second landing, with one platform counted.
        Play.Launch();
        StartLevel("Level1-2");
        Engine.Run(0.2f);
        Jumps(1);
        Assert.True(GameManager.instance.gameStarted);
        Jumps(1);
        Assert.False(GameManager.instance.gameStarted);
        Assert.Equal(1, ChunksManager.instance.currentPlatformsCount);
        Assert.Empty(Engine.Exceptions);
    }
}
