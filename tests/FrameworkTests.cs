/*
 * Tests the framework's parts one at a time on hand-built objects, and a few through the launched
 * scene: menu screens and their back trail, menu labels, settings, progress, rewards, prioritized
 * game events, stats and localization term lists. Rig builds those objects. Fresh points saved
 * data at a new temporary folder and resets the engine, and Add sets a component's fields while
 * its object is inactive, so the fields are in place when it wakes. Stat values are read through
 * StatManager.Instance, so any test that reads them first calls Stats or launches a scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alrenix.Framework;
using Alrenix.Framework.Events;
using Alrenix.Framework.Interface;
using Alrenix.Framework.Menu;
using Alrenix.Framework.Progress;
using Alrenix.Framework.Rewards;
using Alrenix.Framework.Stats;
using Alrenix.Module.Character;
using GameAnalyticsSDK;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

static class Rig
{
    public static void Fresh()
    {
        // Each call uses a new folder, so saved data from earlier tests is not read; Engine.Reset
        // alone keeps this variable and so loads what was saved, as the stats save test relies on.
        Environment.SetEnvironmentVariable("STACKJUMP_DATA", Path.Combine(Path.GetTempPath(), "stackjump-fw-" + Guid.NewGuid()));
        Engine.Reset();
    }

    public static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        // Objects can start inactive here, and Screen uses this for a panel that starts hidden.
        go.SetActive(active);
        return go;
    }

    // As a loaded scene: the fields are set before the component wakes.
    public static T Add<T>(GameObject go, Action<T> fill) where T : Component
    {
        // The previous activeSelf is restored afterwards, so an object made inactive by Go stays
        // inactive once its component is added.
        bool active = go.activeSelf;
        go.SetActive(false);
        T component = go.AddComponent<T>();
        fill(component);
        go.SetActive(active);
        return component;
    }

    public static Text Label(string name, GameObject parent) { return Go(name, parent).AddComponent<Text>(); }

    public static MenuScreenManager Menus() { return Add<MenuScreenManager>(Go("Menus"), m => { }); }

    /// <summary>
    /// The default stats data supply the named stats the tests read, such as Currency, Score and
    /// TotalRuns.
    /// </summary>
    public static StatManager Stats() { return Add<StatManager>(Go("Stats"), s => s.statsData = StatsData.CreateDefault()); }

    /// <summary>
    /// The arguments go into GameEventArgs in order, so Notify("UpdateCurrency", 30, 492876847)
    /// gives two arguments and Notify("UpdateCurrency", 20) gives one.
    /// </summary>
    public static void Notify(string evt, params object[] args) { GameEventManager.Instance.Notify(evt, new GameEventArgs(args)); }

    /// <summary>
    /// Reads the stat as an int, so the named stat must exist and hold one.
    /// </summary>
    public static int Value(string stat) { return StatManager.Instance.GetStatValue(stat).GetValue<int>(); }
}

public class MenuScreenTests
{
    // The screen's panel holds one scaling animator per (duration, delay) pair.
    static MenuScreenBase Screen(string name, params float[] timing)
    {
        // The panel starts inactive, and opening the screen is what shows it; the tests read its
        // activeSelf.
        GameObject root = Rig.Go(name), panel = Rig.Go("Panel", root, false);
        List<AlrenixAnimation> anims = new List<AlrenixAnimation>();
        // timing needs an even count, because an odd one would read past its end at timing[i + 1].
        for (int i = 0; i < timing.Length; i += 2)
            anims.Add(Rig.Add<AlrenixAnimator>(Rig.Go("Anim", panel), a => { a.animationWrapper.duration = timing[i]; a.animationWrapper.startDelay = timing[i + 1]; }));
        return Rig.Add<MenuScreenBase>(root, s => { s.menuScreen = panel; s.inAnimations = anims.ToArray(); });
    }

    [Fact]
    public void OpenAndCloseLastAsLongAsTheLongestAnimation()
    {
        Rig.Fresh();
        Rig.Menus();
        // Opening takes the longer of 0.5 + 0.25 and 0.3 + 0, which is 0.75 s.
        MenuScreenBase screen = Screen("Shop", 0.5f, 0.25f, 0.3f, 0f);
        Transform slow = screen.inAnimations[0].transform, fast = screen.inAnimations[1].transform;
        // One frame lets the screen and the manager start before the first open.
        Engine.Frame();
        screen.OpenMenu();
        Assert.True(screen.menuScreen.activeSelf);
        Engine.Run(0.7f);
        // At 0.7 s the slower animation is still running, so input stays off.
        Assert.True(screen.isAnimating && !screen.canvasGroup.interactable);
        Engine.Run(0.1f);
        Assert.True(screen.canvasGroup.interactable);
        // Past 0.75 s input is back and the slow animation has reached full scale.
        Assert.Equal(1f, slow.localScale.x, 3);

        screen.CloseMenu();
        // The expected values fit a close that mirrors the open over 0.75 s: the slow one shrinks
        // at once to 1 − 0.4/0.5 = 0.2, while the fast one waits until 0.45 s and is still at 1.
        Engine.Run(0.4f);
        Assert.Equal(0.2f, slow.localScale.x, 2);
        Assert.Equal(1f, fast.localScale.x);
        // At 0.85 s the close is over, the panel is hidden and the screen takes input again.
        Engine.Run(0.45f);
        Assert.False(screen.menuScreen.activeSelf);
        Assert.True(screen.canvasGroup.interactable && !screen.isAnimating);
    }

    // Start narrows the in list by name, passing over an activator on a listed object; with removeDelays
    // the close lasts as long as the longest in animation without its delay.
    [Fact]
    public void StartFiltersTheInListByNameAndTimesACloseWithoutDelays()
    {
        Rig.Fresh();
        Rig.Menus();
        // After filtering, only the 0.3 s animation with its 0.5 s delay is left, so the in
        // transition is 0.3 + 0.5 = 0.8 and the out is 0.3 once the delay is removed.
        MenuScreenBase screen = Screen("Shop", 0.3f, 0.5f, 0.2f, 0f);
        AlrenixAnimation named = screen.inAnimations[0];
        ((AlrenixAnimator)named).animationId = "MoveIn";
        named.gameObject.AddComponent<AlrenixAnimationActivator>();
        // The lower case against "MoveIn" shows that the name match ignores case.
        screen.inAnimationName = "movein";
        screen.removeDelays = true;
        Engine.Frame();
        Assert.Empty(Engine.Exceptions);
        Assert.Equal(new[] { named }, screen.inAnimations);
        Assert.Equal(0.8f, screen.screenTransitionInDuration, 3);
        Assert.Equal(0.3f, screen.screenTransitionOutDuration, 3);
    }

    [Fact]
    public void BackClosesTheCurrentScreenThenReopensThePreviousOne()
    {
        Rig.Fresh();
        MenuScreenManager manager = Rig.Menus();
        // main opens in 0.2 s and shop in 0.4 s.
        MenuScreenBase main = Screen("Main", 0.2f, 0f), shop = Screen("Shop", 0.4f, 0f);
        Engine.Frame();
        main.OpenMenu();
        Engine.Run(0.3f);
        main.CloseMenu();
        shop.OpenMenuWithDelay();
        Engine.Run(0.7f);
        // Back closes shop first, so main is still hidden 0.3 s in and is shown by 0.5 s, after
        // shop's 0.4 s close.
        manager.GoToPreviousScreen();
        Engine.Run(0.3f);
        Assert.False(main.menuScreen.activeSelf);
        Engine.Run(0.2f);
        Assert.True(main.menuScreen.activeSelf);
        Assert.False(shop.menuScreen.activeSelf);
        Assert.Same(main, manager.GetCurrentScreen);
        // Going back took shop off the trail, leaving only main.
        Assert.Equal(new[] { main }, manager.screensVisitedTrace);
    }

    [Fact]
    public void RevisitingCutsTheTrailAndScreensOutsideItAreSkipped()
    {
        Rig.Fresh();
        MenuScreenManager manager = Rig.Menus();
        // Without timings these screens have no in animations, so the asserts below follow the
        // opens and closes without any time running.
        MenuScreenBase a = Screen("A"), b = Screen("B"), c = Screen("C"), popup = Screen("Popup");
        // Popup is opened last but is kept off the trail.
        popup.includedInBreadcrumbs = false;
        Engine.Frame();
        foreach (MenuScreenBase s in new[] { a, b, c, b, popup })
            s.OpenMenu();
        // Reopening b cut c from the trail, and popup was never added.
        Assert.Equal(new[] { a, b }, manager.screensVisitedTrace);
        // Closing a screen that is off the trail leaves b as the current screen.
        popup.CloseMenu();
        Assert.Same(b, manager.GetCurrentScreen);
        // Back from b goes to a.
        manager.GoToPreviousScreen();
        Assert.Same(a, manager.GetCurrentScreen);
    }

    // As a back press on the front menu, the trail's only screen.
    [Fact]
    public void BackFromTheTrailsOnlyScreenKeepsItOpen()
    {
        Scene s = Play.Launch();
        MenuScreenManager.Instance.GoToPreviousScreen();
        Engine.Run(1f);
        Assert.Same(s.MainMenu, MenuScreenManager.Instance.GetCurrentScreen);
        Assert.True(s.MainMenu.menuScreen.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}

public class MenuStatsTests
{
    [Fact]
    public void MenuFrontShowsScoreAndBestAndKeepsTheLastScoreOnZero()
    {
        Rig.Fresh();
        Rig.Menus();
        Rig.Stats();
        GameObject root = Rig.Go("Front"), panel = Rig.Go("Panel", root);
        MenuFront front = Rig.Add<MenuFront>(root, f => { f.menuScreen = panel; f.scoreCurrent = Rig.Label("Score", panel); f.scoreBest = Rig.Label("Best", panel); });
        Engine.Frame();
        // The first score is also the best.
        Rig.Notify("UpdateScore", 12);
        Assert.Equal(("12", "12"), (front.scoreCurrent.text, front.scoreBest.text));
        // A lower score changes only the current label.
        Rig.Notify("UpdateScore", 5);
        Assert.Equal(("5", "12"), (front.scoreCurrent.text, front.scoreBest.text));
        Rig.Notify("UpdateScore", 0);
        Assert.Equal("5", front.scoreCurrent.text);
    }

    [Fact]
    public void MenuCurrencyShowsTheCurrencyAndCountsToItOnlyAfterFiveSeconds()
    {
        Rig.Fresh();
        Rig.Stats();
        // The Text is read from the NumbersUpdate object, so it has to be present once
        // NumbersUpdate is added.
        Text text = Rig.Go("Coins").AddComponent<NumbersUpdate>().GetComponent<Text>();
        Rig.Add<MenuCurrency>(Rig.Go("Currency"), m => m.currencyText = text);
        Engine.Frame();
        // The first update shows its value at once.
        Rig.Notify("UpdateCurrency", 30, 492876847);
        Assert.Equal("30", text.text);
        // 5.1 s pass before the next change, beyond the five seconds named in the test.
        Engine.Run(5.1f);
        // An untagged +20 takes the total to 50, but the label does not jump to it.
        Rig.Notify("UpdateCurrency", 20);
        Assert.Equal("30", text.text);
        Engine.Run(0.25f);
        // While counting up, the label is strictly between 30 and 50 at 0.25 s.
        Assert.InRange(int.Parse(text.text), 31, 49);
        Engine.Run(0.3f);
        // The count has reached 50 by 0.55 s.
        Assert.Equal("50", text.text);
    }
}

public class MenuTextAlignTests
{
    [Fact]
    public void CurrencyIconFollowsTheCurrencyTextsWidth()
    {
        Play.Launch();
        RectTransform icon = Scene.Find<Image>("CurrencyIcon").GetComponent<RectTransform>();
        // The 75 from first launch plus 925 makes a four-digit 1000, and one frame lets the icon
        // move after the text.
        Rig.Notify("UpdateCurrency", 925, 492876847);
        Engine.Frame();
        Assert.Equal(("1000", 20f), (Play.Shown("Currency"), icon.anchoredPosition.x));
        Assert.Empty(Engine.Exceptions);
    }
}

public class SettingsTests
{
    /// <summary>
    /// Reads each group's volume parameter from its mixer, SFX first and then music; −80 is the
    /// silenced value and 0 is full.
    /// </summary>
    static (float, float) Volumes(Scene s)
    {
        float[] db = new float[2];
        AudioMixerGroupSettings[] groups = { s.Settings.SFX_mixerGroupSettings, s.Settings.Music_mixerGroupSettings };
        for (int i = 0; i < 2; i++)
            groups[i].mixerGroup.audioMixer.GetFloat(groups[i].volumeParameter, out db[i]);
        return (db[0], db[1]);
    }

    [Fact]
    public void SoundOffSilencesTheSfxGroupAndStaysSoAtTheNextStart()
    {
        Scene s = Play.Launch();
        Play.Click("Settings");
        Engine.Run(1f);
        // Turning Sound off drops only the SFX group to −80, while music stays at 0.
        Assert.True(Engine.Click(Scene.Find<Toggle>("Sound").gameObject));
        Assert.Equal((-80f, 0f), Volumes(s));
        // After the relaunch, both the toggles and the mixer come back from the saved settings.
        s = Play.Relaunch();
        Assert.Equal((false, true), (s.Settings.SFX_toggle.isOn, s.Settings.Music_toggle.isOn));
        Assert.Equal((-80f, 0f), Volumes(s));
        Assert.Empty(Engine.Exceptions);
    }

    // The app link first; the web page a second later only when the app was not left meanwhile.
    [Fact]
    public void FollowUsOpensTheWebPageUnlessTheAppWasLeftInItsWait()
    {
        Scene s = Play.Launch();
        Play.Click("Settings");
        Engine.Run(1f);
        // Printed collects the console output of these actions, and only its [OpenURL] lines are
        // compared.
        string printed = Play.Printed(() =>
        {
            Play.Click("FollowUs");
            // 1.1 s with no pause gives the app link and then the web page.
            Engine.Run(1.1f);
            Play.Click("FollowUs");
            Engine.Run(0.3f);
            // A pause and resume within the wait counts as leaving the app, so the second click
            // opens only the app link.
            Engine.ApplicationPause(true);
            Engine.ApplicationPause(false);
            Engine.Run(1f);
        });
        string page = "[OpenURL] " + s.Settings.TwitterPage, web = "[OpenURL] " + s.Settings.TwitterURL;
        Assert.Equal(new[] { page, web, page }, printed.Split(Environment.NewLine).Where(l => l.StartsWith("[OpenURL]")));
        Assert.Empty(Engine.Exceptions);
    }
}

// The characters' progress item in the scene: unlocked characters over all five (one is unlocked at first).
public class ProgressTests
{
    /// <summary>
    /// Finds the first character whose unlock flag is off; Find gives null once all are unlocked,
    /// so callers need at least one locked.
    /// </summary>
    static CharacterItem Locked => CharacterManager.Instance.CharacterSettings.Characters.Find(c => !CharacterManager.Instance.UnlockData[c.ID].CharacterUnlocked);

    [Fact]
    public void OverallPercentageCountsTheIncludedItemAndFollowsSetDirty()
    {
        Play.Launch();
        // With the characters item left out, no item registers and the percentage is 0.
        Play.Build().Characters.IncludeInProgress = false;
        Engine.Run(1.5f);
        Assert.Empty(ProgressManager.Instance.ProgressItems);
        Assert.Equal(0f, ProgressManager.Instance.ProgressPercentage);

        // The relaunch includes the item again, and one of five unlocked gives 20.
        Play.Relaunch();
        ProgressManager manager = ProgressManager.Instance;
        Assert.Equal(20f, manager.ProgressPercentage, 3);
        Assert.Equal(new[] { "progress_characters" }, manager.ProgressItemNames);
        // Setting the flag directly leaves the figure at 20 until SetDirty; the next frame then
        // gives 2/5 = 40.
        CharacterManager.Instance.UnlockData[Locked.ID].CharacterUnlocked = true;
        Engine.Frame();
        Assert.Equal(20f, manager.ProgressPercentage, 3);
        manager.SetDirty();
        Engine.Frame();
        Assert.Equal(40f, manager.ProgressPercentage, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OpenProgressScreenFillsItsBarCircleAndStatsAndFollowsAnUnlock()
    {
        Scene s = Play.Launch();
        // Records two runs, which the screen later shows as TotalRuns.
        Rig.Notify("UpdateRuns", 2);
        Play.Click("Progress");
        Engine.Run(1.5f);
        Assert.Equal(("20%", "1/5", "Characters", "2"), (Play.Shown("TotalPercentage"), Play.Shown("StatProgress"), Play.Shown("StatName"), Play.Shown("TotalRuns")));
        // Unlocks one more (2/5 = 40%), and the open screen follows the change.
        CharacterManager.Instance.UnlockRandomCharacter(-1, false);
        Engine.Run(0.5f);
        Assert.Equal(("40%", "2/5"), (Play.Shown("TotalPercentage"), Play.Shown("StatProgress")));
        // With one item, its bar fills 0.4 of the circle.
        Assert.Equal(0.4f, Scene.Find<Image>("CircleBar(Clone)").fillAmount, 3);
        // An item registered after the bars were built: the one bar keeps its half of the circle.
        Rig.Go("More").AddComponent<CharacterProgressItem>();
        Engine.Frame();
        ProgressManager.Instance.SetDirty();
        Engine.Run(0.5f);
        // With two items each bar takes half the circle, so 0.4 × 0.5 = 0.2.
        Assert.Equal(0.2f, Scene.Find<Image>("CircleBar(Clone)").fillAmount, 3);
        Assert.Empty(Engine.Exceptions);
    }
}

public class RewardTests
{
    /// <summary>
    /// Builds a currency reward that is either fixed at value or drawn from min..max in steps of
    /// roundTo.
    /// </summary>
    static Reward Make(bool isFixed, int value, int min = 0, int max = 0, int roundTo = 0)
    {
        Reward reward = ScriptableObject.CreateInstance<Reward>();
        reward.rewardType.RewardTypeString = "Currency";
        reward.isFixed = isFixed;
        reward.intValue = value;
        reward.minValue = min;
        reward.maxValue = max;
        reward.roundTo = roundTo;
        return reward;
    }

    [Fact]
    public void ValueStringShowsTheRangeRoundedDownOnceItsFlagsAreSetOrElseTheValue()
    {
        Rig.Fresh();
        // A non-fixed reward over 15..47 in steps of 10, whose value 25 is shown while the flags
        // are unset.
        Reward reward = Make(false, 25, 15, 47, 10);
        Assert.Equal("25", reward.GetValueString());
        // After SetFlags the bounds are shown rounded down to tens: 15 → 10 and 47 → 40.
        reward.rewardType.SetFlags();
        Assert.Equal("10-40", reward.GetValueString());
        reward.isFixed = true;
        // A fixed reward shows its value.
        Assert.Equal("25", reward.GetValueString());
    }

    [Fact]
    public void GrantRaisesTheCurrencyByTheFixedValueOrADrawnMultiple()
    {
        Rig.Fresh();
        Rig.Stats();
        object[] total = null;
        GameEventManager.Instance.Subscribe("RewardTotalCurrency", (s, a) => total = new[] { a.GetArg(0), a.GetArg(1) });
        Reward reward = Make(true, 25);
        // With no launched scene there is no starting 75, so the total comes to exactly 25.
        reward.GrantReward();
        Assert.Equal(25, Rig.Value("Currency"));
        Assert.Same(reward, Reward.LastReward);
        // The RewardTotalCurrency event carries the granted amount and the same tag the currency
        // notifications use.
        Assert.Equal(new object[] { 25, 492876847 }, total);
        Assert.Contains("Reward:Currency = 25", GameAnalytics.DesignEvents);

        // A random draw over 10..50 in tens, added on top of the earlier 25.
        Make(false, 0, 10, 50, 10).GrantReward();
        int drawn = Rig.Value("Currency") - 25;
        Assert.True(drawn % 10 == 0 && drawn >= 10 && drawn <= 50, "drawn " + drawn);
        Assert.Equal(new object[] { drawn, 492876847 }, total);
    }

    [Theory]
    [InlineData(10, 50, new[] { 10, 20, 30, 40, 50 })]
    [InlineData(15, 47, new[] { 20, 30, 40 })]
    public void DrawsEveryMultipleOfRoundToInsideTheRange(int min, int max, int[] values)
    {
        Rig.Fresh();
        Reward reward = Make(false, 0, min, max, 10);
        // 300 draws make a missing value unlikely: each of five values has a (4/5)^300 chance of
        // never appearing. Over 15..47 only 20, 30 and 40 are drawn, all inside the range, while
        // GetValueString shows 10-40.
        Assert.Equal(values, Enumerable.Range(0, 300).Select(i => reward.GetValue()).Distinct().OrderBy(v => v));
    }
}

public class GameEventTests
{
    const string End = "OnGameEnd";

    [Fact]
    public void OnGameEndRunsTierByTierEachAfterACallbackOfTheOneBefore()
    {
        Rig.Fresh();
        GameEventManager events = GameEventManager.Instance;
        List<string> log = new List<string>();
        int plain = 0;
        // Two tier-2 handlers and one tier-1 handler; the plain Subscribe stands outside the
        // tiers.
        events.SubscribeWithPriority(End, (s, a) => log.Add("end"), 2);
        events.SubscribeWithPriority(End, (s, a) => log.Add("unlock"), 2);
        events.SubscribeWithPriority(End, (s, a) => log.Add("highscore"), 1);
        events.Subscribe(End, (s, a) => plain++);
        GameEventArgs args = new GameEventArgs(1);
        // With true, only the lowest tier runs, plus the plain subscribers once.
        events.NotifyWithPriority(End, args, true);
        Assert.Equal(new[] { "highscore" }, log);
        Assert.Equal(1, plain);
        // A callback with another args object, even one with equal content, does not move the
        // chain on.
        events.NotifyCallback(End, new GameEventArgs(1));
        Assert.Single(log);
        // A callback with the same args runs tier 2, with both handlers in subscription order.
        events.NotifyCallback(End, args);
        Assert.Equal(new[] { "highscore", "end", "unlock" }, log);
        // After the last tier, a callback does nothing.
        events.NotifyCallback(End, args);
        Assert.Equal(3, log.Count);

        // With false, every tier runs at once, adding three more entries.
        events.NotifyWithPriority(End, new GameEventArgs(1), false);
        Assert.Equal(6, log.Count);
    }

    [Fact]
    public void CallbackInsideATierGoesOnAtOnceAndEachGameEndStartsAfresh()
    {
        Rig.Fresh();
        GameEventManager events = GameEventManager.Instance;
        List<string> log = new List<string>();
        GameEventHandler end = (s, a) => log.Add("end");
        // The tier-1 handler calls back while it is running, so tier 5 runs straight away within
        // the same notify.
        events.SubscribeWithPriority(End, (s, a) => { log.Add("highscore"); events.NotifyCallback(End, a); }, 1);
        events.SubscribeWithPriority(End, end, 5);
        events.NotifyWithPriority(End, new GameEventArgs(1), true);
        // The second game end starts again from tier 1.
        events.NotifyWithPriority(End, new GameEventArgs(1), true);
        Assert.Equal(new[] { "highscore", "end", "highscore", "end" }, log);
        // Without the tier-5 handler the chain ends after highscore, adding only one entry.
        events.Unsubscribe(End, end);
        events.NotifyWithPriority(End, new GameEventArgs(1), true);
        Assert.Equal(5, log.Count);
    }
}

public class StatTests
{
    [Fact]
    public void GameEventsFeedTheStatsWhichRaiseTheirOwnEvents()
    {
        Rig.Fresh();
        StatManager stats = Rig.Stats();
        List<int> seen = new List<int>();
        // Subscribes to the Currency stat's own event to record each value it reports.
        GameEventManager.Instance.Subscribe(stats.GetStatFromName("Currency").GetStatEvent(), (s, a) => seen.Add((int)a.GetArg(0)));
        // Scores 7 then 3: Score holds the last one and TopScore the highest.
        Rig.Notify("UpdateScore", 7);
        Rig.Notify("UpdateScore", 3);
        Rig.Notify("UpdateRuns", 1);
        Rig.Notify("UpdateRuns", 1);
        // 10 + 5 = 15, then a pay of 4 leaves 11, and each change reports the new total.
        Rig.Notify("UpdateCurrency", 10, 492876847);
        Rig.Notify("UpdateCurrency", 5);
        Rig.Notify("OnPayEvent", 4);
        Assert.Equal(new[] { 3, 7, 2, 11 }, new[] { "Score", "TopScore", "TotalRuns", "TotalCurrency" }.Select(Rig.Value));
        Assert.Equal(new[] { 10, 15, 11 }, seen);
        // An unknown name gives a NULL-typed value instead of throwing.
        Assert.Equal(StatType.NULL, stats.GetStatValue("Nothing").type);
    }

    [Fact]
    public void SpendingTakesCurrencyOnlyWhenThereIsEnough()
    {
        Rig.Fresh();
        StatManager stats = Rig.Stats();
        // Fresh stats start at 0, so the balance is 30.
        Rig.Notify("UpdateCurrency", 30);
        Stat wallet = stats.GetStatFromName("TotalCurrency");
        int changes = 0;
        GameEventManager.Instance.Subscribe(wallet.GetStatEvent(), (s, a) => changes++);
        // 31 is more than the 30 held, so the spend is refused and raises no change event.
        Assert.False(wallet.TrySpendCurrency(31));
        Assert.True(wallet.CanSpendCurrency(30));
        // Exactly the balance can be spent, and this spend is the one change counted.
        Assert.True(wallet.TrySpendCurrency(30));
        Assert.Equal(0, Rig.Value("Currency"));
        Assert.Equal(1, changes);
    }

    [Fact]
    public void StatsAreSavedAfterTheDelayAndLoadedAtTheNextStart()
    {
        Rig.Fresh();
        StatManager stats = Rig.Stats();
        Rig.Notify("UpdateCurrency", 40);
        Rig.Notify("UpdateScore", 9);
        // The first save writes 40 and 9 after 0.5 s.
        stats.SaveAllStatsAsyncDelay(0.5f);
        Engine.Run(0.6f);
        Rig.Notify("UpdateCurrency", 2);
        // The second save's 0.5 s delay has not passed when Reset runs at 0.4 s, so the +2 is
        // lost.
        stats.SaveAllStatsAsyncDelay(0.5f);
        Engine.Run(0.4f);

        // Reset without Fresh keeps the data folder, so the new stats load what was saved.
        Engine.Reset();
        Rig.Stats();
        Assert.Equal(new[] { 40, 9 }, new[] { "Currency", "TopScore" }.Select(Rig.Value));
    }
}

public class TermListTests
{
    static LanguageSource Source(params string[] terms)
    {
        // A LanguageSource on an object named I2Languages, holding the given terms.
        LanguageSource source = Rig.Go("I2Languages").AddComponent<LanguageSource>();
        foreach (string term in terms)
            source.mTerms.Add(new TermData { Term = term });
        return source;
    }

    static string[] Names(List<TermData> terms) { return terms.Select(t => t.Term).ToArray(); }

    [Fact]
    public void NewTermsTakeTheNextFreeNumberWithoutGoingBack()
    {
        Rig.Fresh();
        // Only names made of "Tip" plus a number join the list, so "Tips" and "Hint3" do not.
        TermList tips = new TermList(Source("Tip1", "Tip2", "Tip4", "Tips", "Hint3"), "Tip");
        Assert.Equal(new[] { "Tip1", "Tip2", "Tip4" }, Names(tips.listOfTerms));
        // The numbers fit a counter that only moves upward past taken ones: 3 is free, 4 is taken
        // so 5 comes next, and then 6 even though 2 was freed.
        Assert.Equal("Tip3", tips.AddAnother().Term);
        Assert.Equal("Tip5", tips.AddAnother().Term);
        tips.RemoveTerm("Tip2");
        Assert.Equal("Tip6", tips.AddAnother().Term);
        // New terms go to the end of the list.
        Assert.Equal(new[] { "Tip1", "Tip4", "Tip3", "Tip5", "Tip6" }, Names(tips.listOfTerms));
    }

    [Fact]
    public void AnEmptiedListNumbersFromOneAgain()
    {
        Rig.Fresh();
        LanguageSource source = Source("Tip1", "Tip2");
        TermList tips = new TermList(source, "Tip");
        // Adds Tip3, and the removals below then empty the list.
        tips.AddAnother();
        tips.RemoveAt(0);
        while (tips.listOfTerms.Count > 0)
            tips.RemoveLast();
        // Once the list is empty, numbering starts at 1 again, and the removed terms are gone from
        // the source too.
        Assert.Equal("Tip1", tips.AddAnother().Term);
        Assert.Equal(new[] { "Tip1" }, Names(source.mTerms));
    }
}
