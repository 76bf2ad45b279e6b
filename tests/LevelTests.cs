/*
 * Plays levels, the leveling progression, interstitial ads and the launch rules through the scene,
 * using taps and elapsed time. CompleteNormalLevel and ShortRun drive a whole run from a menu back
 * to it and assert that they got there, so each later step starts from a known screen. The
 * currency checks count on the 75 credited at first launch. PlayerPrefs and SaveManager keys are
 * staged or read to check what is kept between launches.
 */
using System;
using Alrenix.Framework.Saving;
using Alrenix.StackJump.Ads;
using Alrenix.StackJump.Gameplay;
using Alrenix.StackJump.Level;
using Alrenix.StackJump.LevelManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Levels, leveling, interstitials between runs and the launch rules, played through the scene.
public class LevelTests
{
    // Frames until done, at most 15 s.
    static void Until(Func<bool> done)
    {
        // done is checked before each frame, so a condition that is already true costs no frame; a
        // condition that never holds uses all 900.
        for (int i = 0; i < 900 && !done(); i++)
            Engine.Frame();
    }

    // From the level screen: the Normal level (10 platforms) landed to its end, then the popup closed.
    // Returns what it paid and the reward the HUD's currency panel showed (null: no panel).
    static (int, string) CompleteNormalLevel(Scene s)
    {
        // Level1-1 is the Normal level, played as 10 landings 0.85 s apart.
        Play.Click("Level1-1");
        Engine.Run(0.2f);
        for (int i = 0; i < 10; i++)
        {
            Play.Tap();
            Engine.Run(0.85f);
        }
        // Read right after the last landing, before the popup closes.
        Assert.True(s.GameManager.clearedGame);
        // Taking away the coins the player picked up leaves what the level paid plus anything held
        // before.
        int currency = Rig.Value("Currency"), coins = Player.Instance.currencyCount;
        string shown = Scene.Find<Text>("CurrencyReward")?.text;
        // 8 s covers the end-of-level popup before Continue is clicked.
        Engine.Run(8f);
        Play.Click("Continue");
        Engine.Run(1f);
        Assert.NotNull(Scene.Find<Button>("Level1-1"));
        return (currency - coins, shown);
    }

    [Fact]
    public void LevelCompletedRewardsOnceAndIsSaved()
    {
        Scene s = Play.Launch("Currency");
        Play.Click("Levels");
        Engine.Run(1f);
        // Expects the 75 from first launch plus the completion reward, shown as "+reward".
        int reward = s.GameManager.levelCompleteReward;
        Assert.Equal((75 + reward, "+" + reward), CompleteNormalLevel(s));
        int currency = Rig.Value("Currency");
        // A second completion shows no reward panel and leaves the currency as it was.
        Assert.Null(CompleteNormalLevel(s).Item2);
        Assert.Equal(currency, Rig.Value("Currency"));
        Play.Relaunch("Currency");
        // Completion is saved for (0, 0), while the next level (0, 1) stays uncompleted.
        Assert.True(LevelManager.instance.GetLevelCompleted(0, 0));
        Assert.False(LevelManager.instance.GetLevelCompleted(0, 1));
        Assert.Equal(currency, Rig.Value("Currency"));
        Assert.Empty(Engine.Exceptions);
    }

    // A scene with no leveling manager: an endless run and a completed level play to the menu.
    [Fact]
    public void RunsPlayWithoutALevelingManager()
    {
        Scene s = Play.Launch();
        // Destroying the object alone leaves Instance set, so it is cleared as well.
        UnityEngine.Object.Destroy(LevelingManager.Instance.gameObject);
        LevelingManager.Instance = null;
        ShortRun();
        // The one landing is saved as a high score of 1.
        Assert.Equal(1, PlayerPrefs.GetInt("PPHighScore"));
        Play.Click("Levels");
        Engine.Run(1f);
        CompleteNormalLevel(s);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FailedLevelStartsAgainAndPaysNoRewardOutsideCurrencyCohort()
    {
        Scene s = Play.Launch();
        Play.Click("Levels");
        Engine.Run(1f);
        // One tap at 0.4 s fails this level with a score of 1, and no revive is offered.
        Play.Click("Level1-3");
        Engine.Run(0.4f);
        Play.Tap();
        Engine.Run(3f);
        Assert.False(s.GameManager.gameStarted);
        Assert.Equal(1, ChunksManager.instance.Score);
        Assert.Null(Scene.Find<Button>("NoThanks"));
        // The level starts again by itself.
        Until(() => s.GameManager.gameStarted);
        Assert.Equal(LevelSettings.GameMode.SlowMotion, s.GameManager.gameMode);
        Assert.Equal(5, s.GameManager.levelNumber);
        // Time runs at half speed, so the taps below are 0.85 / 0.5 = 1.7 s apart.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0, ChunksManager.instance.Score);
        Engine.Run(0.4f);
        for (int i = 0; i < 5; i++)
        {
            Play.Tap();
            Engine.Run(1.7f);
        }
        Assert.True(s.GameManager.clearedGame);
        // Launched without the Currency cohort, the completion pays nothing and currency stays at
        // the first 75.
        Assert.Equal(75, Rig.Value("Currency"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ExitAfterAFailedLevelStaysAtTheLevelList()
    {
        Scene s = Play.Launch();
        Play.Click("Levels");
        Engine.Run(1f);
        Play.Click("Level1-4");
        Engine.Run(0.2f);
        Play.Tap();
        // The second tap comes 0.6667 s after the first, and this run then fails.
        Engine.Run(0.6667f);
        Play.Tap();
        Engine.Run(3f);
        Play.Click("Exit");
        // Waits the full 15 s, and the game must not have restarted after Exit.
        Until(() => s.GameManager.gameStarted);
        Assert.False(s.GameManager.gameStarted);
        Play.Click("Continue");
        Engine.Run(1f);
        Assert.NotNull(Scene.Find<Button>("Level1-4"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelingUpOnTheRunsLastPlatform()
    {
        Scene s = Play.Launch("LevelingProgression");
        Play.Click("Play");
        Engine.Run(0.2f);
        Assert.NotNull(Scene.Find<Slider>("LevelSlider"));
        // The number of landings this run's level needs.
        int stacks = LevelingManager.Instance.GetAmountOfStacks();
        for (int i = 0; i < stacks; i++)
        {
            // Nothing is saved before the last landing.
            Assert.False(SaveManager.Exists("LevelingManager-currentLevelSaveKey"));
            Play.Tap();
            Engine.Run(0.85f);
        }
        Assert.Equal(stacks, ChunksManager.instance.Score);
        // Landing on the last platform saves level 2 and raises BaseScore to 2.
        Assert.Equal(2, SaveManager.Load<int>("LevelingManager-currentLevelSaveKey"));
        Assert.Equal(2, LevelingManager.Instance.BaseScore);
        Engine.Run(8f);
        Play.Click("Continue");
        Engine.Run(1f);
        Play.Click("Play");
        Engine.Run(0.2f);
        Play.Tap();
        Engine.Run(0.85f);
        // In the level 2 run, one landing already gives stacks + 2, and that run's level needs
        // stacks + 2 landings.
        Assert.Equal(stacks + 2, ChunksManager.instance.Score);
        Assert.Equal("2", Play.Shown("CurrentLevel"));
        Assert.Equal(stacks + 2, LevelingManager.Instance.GetAmountOfStacks());
        Play.Relaunch("LevelingProgression");
        Assert.Equal(2, LevelingManager.Instance.BaseScore);
        // Without the cohort there is no slider and BaseScore is 1, even with level 2 saved.
        Play.Relaunch();
        Assert.Null(Scene.Find<Slider>("LevelSlider"));
        Assert.Equal(1, LevelingManager.Instance.BaseScore);
        Assert.Empty(Engine.Exceptions);
    }

    // Play, one landing, death, no revive: back at the front menu.
    static void ShortRun()
    {
        Play.Click("Play");
        Engine.Run(0.2f);
        Play.Tap();
        Engine.Run(3f);
        Play.Click("NoThanks");
        Engine.Run(4f);
        Assert.NotNull(Scene.Find<Button>("Play"));
    }

    [Fact]
    public void InterstitialNeedsRunsTimeALoadedAdAndAdsOn()
    {
        Scene s = Play.Launch();
        int shown = 0;
        float at = 0f;
        // Counts the shows and keeps the time of the latest one.
        MoPubManager.OnInterstitialShownEvent += unit => { shown++; at = Time.time; };
        // Waiting the minimum time first leaves only the run count to hold back the first ad.
        Engine.Run(s.GameManager.interstitialMinTime);
        // minRunsForInterstitial − 1 runs show nothing, the next one shows an ad, and that ad's
        // time becomes lastInterstitialTime.
        for (int i = 1; i < s.GameManager.minRunsForInterstitial; i++)
            ShortRun();
        Assert.Equal(0, shown);
        ShortRun();
        Assert.Equal(1, shown);
        Assert.Equal(at, s.GameManager.lastInterstitialTime);
        Assert.Null(Scene.Find<Text>("Loading"));
        // Right after an ad, too little time has passed for another.
        ShortRun();
        Assert.Equal(1, shown);
        Engine.Run(s.GameManager.interstitialMinTime);
        // With ads off, nothing shows even though the time and the runs are met.
        Ad.Instance.AdsEnabled = false;
        ShortRun();
        Assert.Equal(1, shown);
        Ad.Instance.AdsEnabled = true;
        // The count still rises on this run; with loads now failing, the run after the next wait
        // shows none, and lastInterstitialTime keeps this show's time.
        MoPubManager.FailLoads = true;
        ShortRun();
        Assert.Equal(2, shown);
        Engine.Run(s.GameManager.interstitialMinTime);
        ShortRun();
        Assert.Equal(2, shown);
        Assert.Equal(at, s.GameManager.lastInterstitialTime);
        Assert.Null(Scene.Find<Text>("Loading"));
        Assert.Empty(Engine.Exceptions);
    }

    static void StageLastDay(int day, int count)
    {
        PlayerPrefs.SetInt("DayPlayLast", day);
        PlayerPrefs.SetInt("DayPlayCount", count);
    }

    [Fact]
    public void DailyStreakGrowsOnConsecutiveDays()
    {
        Scene s = Play.Launch();
        int today = s.GameManager.GetCurrentDay();
        Assert.Equal(1, Rig.Value("DaysPlayedInARow"));
        // Yesterday with a streak of 3, so the launch makes it 4.
        StageLastDay(today - 1, 3);
        Play.Relaunch();
        Assert.Equal(4, Rig.Value("DaysPlayedInARow"));
        // A second launch on the same day keeps 4 and records today.
        Play.Relaunch();
        Assert.Equal(4, Rig.Value("DaysPlayedInARow"));
        Assert.Equal(today, PlayerPrefs.GetInt("DayPlayLast"));
        // A last play two days ago breaks the streak back to 1.
        StageLastDay(today - 2, 4);
        Play.Relaunch();
        Assert.Equal(1, Rig.Value("DaysPlayedInARow"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FirstLaunchCreditsStartCurrencyOnce()
    {
        Play.Launch();
        Assert.Equal("75", Play.Shown("Currency"));
        // The relaunch does not credit the 75 again.
        Play.Relaunch();
        Assert.Equal("75", Play.Shown("Currency"));
        Assert.Equal(75, Rig.Value("Currency"));
        Assert.Empty(Engine.Exceptions);
    }
}
