// The game's scene, built from the real classes as a Unity scene holds it: managers, camera, player, tower, menus
// and the assets in their plainest form, with blank art. Build() starts the engine over and returns the main objects.
using System.Collections.Generic;
using System.Reflection;
using Alrenix.Framework;
using Alrenix.Framework.Interface;
using Alrenix.Framework.Inventory.Price;
using Alrenix.Framework.Menu;
using Alrenix.Framework.Progress;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using Alrenix.Module.Character;
using Alrenix.Module.Revive;
using Alrenix.StackJump.Ads;
using Alrenix.StackJump.FX;
using Alrenix.StackJump.Gameplay;
using Alrenix.StackJump.Level;
using Alrenix.StackJump.LevelManager;
using Alrenix.StackJump.RateUs;
using Alrenix.StackJump.Themes;
using Alrenix.StackJump.UI;
using Dalmevan.Sauce.Internal.Ads;
using DG.Tweening;
using DG.Tweening.Core;
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The instance fields hand the main objects made by Build back to its caller. The static prefabs
/// holder and roots list are replaced on each Build.
/// </summary>
public class Scene
{
    public GameManager GameManager;
    public CameraFollow CameraFollow;
    public MainMenu MainMenu;
    public Button Play;
    public MenuSettings Settings;
    public ProgressScreen Progress;
    public MenuHighScore HighScore;
    public CharacterSelect CharacterSelect;
    public LevelSelectMenu LevelSelect;
    public ReviveManager ReviveManager;
    public CharacterSettings Characters;
    public LevelSettings Levels;
    public StatsData Stats;

    /// <summary>
    /// The holder is inactive, so every template parented under it is inactive in hierarchy. Find
    /// and PrintScreen therefore skip the templates, and only their copies show.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Objects made by Root stay inactive until the end of Build, where they are switched on in the
    /// order they were added.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    // The first active object of that name (any name when null) holding a T.
    public static T Find<T>(string name) where T : Component
    {
        foreach (GameObject go in Engine.AllGameObjects())
        {
            // Objects are tested in the order Engine.AllGameObjects gives them, and the first
            // match wins. A child that shares the name but lacks a T is passed over.
            if (go.activeInHierarchy && (name == null || go.name == name) && go.GetComponent<T>() != null)
            {
                return go.GetComponent<T>();
            }
        }
        return null;
    }

    public static Scene Build()
    {
        // Resetting the engine and clearing roots stops objects from an earlier Build from mixing
        // into this one.
        Engine.Reset();
        roots.Clear();
        Scene s = new Scene();
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        s.Stats = StatsData.CreateDefault();
        PriceItem price = Asset<PriceItem>("CharacterPrice");
        price.Prices = new List<PriceItem.NamedPrice>
        {
            new PriceItem.NamedPrice { Name = "StartPrice", Price = 100 },
            new PriceItem.NamedPrice { Name = "IncreasePrice", Price = 50 },
            new PriceItem.NamedPrice { Name = "MaxPrice", Price = 200 }
        };

        // Characters: three to buy, two challenges (a stat reaching a value).
        GameObject effect = Obj("PerfectEffect", prefabs);
        effect.AddComponent<PerfectJumpParticles>();
        GameObject bonus = Obj("BonusText", prefabs);
        bonus.AddComponent<TextMesh>();
        GameObject fever = Obj("FeverEffect", prefabs);
        CharacterSettings cs = s.Characters = Asset<CharacterSettings>("CharacterSettings");
        cs.StatsData = s.Stats;
        cs.PriceItem = price;
        cs.IncludeInProgress = true;
        (string name, string stat, int value)[] chars = { ("Cube", "", 0), ("Ball", "", 0), ("Cone", "", 0), ("Star", "TopScore", 10), ("Rocket", "TotalJumps", 100) };
        for (int i = 0; i < chars.Length; i++)
        {
            CharacterItem c = Asset<CharacterItem>(chars[i].name);
            // IDs start at 1, so the character at index 3, Star, gets ID 4, category 1, an unlock
            // requirement and the term "challenge_TopScore".
            c.ID = i + 1;
            c.Name = chars[i].name;
            // The first three characters go into category 0 and the rest into category 1. This
            // matches the GetRange(0, 3) and GetRange(3, 2) split into categories below.
            c.CategoryInt = i < 3 ? 0 : 1;
            // Each character gets its own player prefab, but all of them share the same effect,
            // bonus-text and fever templates.
            c.Model = PlayerPrefab(c.Name, effect, bonus, fever);
            c.UnlockRequirement = chars[i].value > 0;
            c.Statistic = chars[i].stat;
            c.Value = chars[i].value;
            c.DescriptionTermData = c.UnlockRequirement ? "challenge_" + c.Statistic : "";
            cs.Characters.Add(c);
        }
        // Only Cube is a default character.
        cs.DefaultCharacters = new[] { cs.Characters[0] };
        // Only the Classic category takes part in the unlocking machine.
        cs.Categories = new[] { Category("Classic", cs.Characters.GetRange(0, 3), true), Category("Challenge", cs.Characters.GetRange(3, 2), false) };

        LevelSettings levels = s.Levels = Asset<LevelSettings>("LevelSettings");
        LevelSettings.LevelCategory modes = new LevelSettings.LevelCategory { name = "Modes", levels = new List<LevelData>() };
        // The later levels bring fireballs.
        foreach ((LevelSettings.GameMode mode, int count, int fireballs) in new[] { (LevelSettings.GameMode.Normal, 10, 0), (LevelSettings.GameMode.PerfectJumps, 5, 0), (LevelSettings.GameMode.SlowMotion, 5, 20), (LevelSettings.GameMode.HighSpeed, 5, 20) })
        {
            // The loop adds one LevelData per mode, so the category holds four levels. The second
            // value of each tuple becomes platformCount and the third becomes fireballChance.
            modes.levels.Add(new LevelData { gameMode = mode, platformCount = count, fireballChance = fireballs });
        }
        levels.categories.Add(modes);
        levels.fireParticles = Obj("FireParticles", prefabs);

        // The source has one language. Its terms match the keys used elsewhere in Build: the
        // challenge_ terms match DescriptionTermData, and "progress_characters" matches the
        // progress item's ID. The {0} in the challenge texts takes a value.
        LanguageSource loc = Root("Localization").AddComponent<LanguageSource>();
        foreach ((string term, string text) in new[] { ("highscore", "New highscore!"), ("greatscore", "Great score!"), ("challenge_TopScore", "Reach a score of {0}"), ("challenge_TotalJumps", "Jump {0} times"), ("progress_characters", "Characters") })
        {
            loc.mTerms.Add(new TermData { Term = term, Languages = new[] { text } });
        }

        // Managers.
        Root("StatManager").AddComponent<StatManager>().statsData = s.Stats;
        GameObject characterManager = Root("CharacterManager");
        characterManager.AddComponent<CharacterManager>().CharacterSettings = cs;
        characterManager.AddComponent<CharacterProgressItem>().ID = "progress_characters";
        Root("MenuScreenManager").AddComponent<MenuScreenManager>();
        Root("VibrationManager").AddComponent<VibrationManager>();
        Root("Ad").AddComponent<Ad>().adUnits = new AdUnits("", "interstitial", "rewardedVideo");
        Root("LevelManager").AddComponent<LevelManager>().levelSettings = levels;
        // The tower stands at the player's column: its base is level 0, the ground's top is its top, the player starts a level up.
        GameObject tower = Root("Tower");
        GameObject platform = Obj("Platform", prefabs);
        // The platform template and the fireball template are alike: each has a 2×1×2 box collider
        // and a Platform component.
        platform.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 2f);
        platform.AddComponent<Platform>();
        GameObject fireball = Obj("Fireball", prefabs);
        fireball.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 2f);
        fireball.AddComponent<Platform>();
        GameObject gmo = Root("GameManager");
        ChunksManager chunks = gmo.AddComponent<ChunksManager>();
        chunks.platformPrefab = platform;
        chunks.fireballPrefab = fireball;
        chunks.values.fireballChance = 10;
        chunks.container = tower.transform;
        GameManager gm = s.GameManager = gmo.AddComponent<GameManager>();
        gm.stopOnCollision = true;
        gm.currencyObject = Obj("Coin", prefabs);

        ThemeBuilder themes = Root("ThemeBuilder").AddComponent<ThemeBuilder>();
        // Each theme's environment is a template with a 6×1×6 ground collider, paired with its
        // level-complete colour.
        themes.themes = new[] { MakeTheme("Environment1", new Color(1f, 0.8f, 0f, 1f)), MakeTheme("Environment2", new Color(0f, 0.8f, 1f, 1f)) };
        themes.playerSpawn = Obj("PlayerSpawn", themes.transform).transform;
        themes.playerSpawn.position = new Vector3(0f, 1f, 0f);
        // The player is a copy of Cube's prefab placed at the spawn point. It is given no parent,
        // so it is not held inactive under Prefabs.
        gm.playerGO = Object.Instantiate(cs.Characters[0].Model, themes.playerSpawn.position, Quaternion.identity);

        GameObject markers = Root("ScoreIndicators");
        markers.AddComponent<ScoreIndicatorManager>();
        foreach (ScoreIndicator.Kind kind in new[] { ScoreIndicator.Kind.Best, ScoreIndicator.Kind.Today, ScoreIndicator.Kind.Previous })
        {
            GameObject m = Obj(kind + "Marker", markers.transform);
            // All three markers stand at x = 2.5. Each one shows its kind through a TextMesh,
            // which PrintScreen lists only while it is in view.
            m.transform.position = new Vector3(2.5f, 0f, 0f);
            ScoreIndicator si = m.AddComponent<ScoreIndicator>();
            si.kind = kind;
            si.label = m.AddComponent<TextMesh>();
        }

        GameObject cam = Root("Main Camera");
        cam.transform.position = new Vector3(0f, 3f, -12f);
        // The camera stands at (0, 3, -12) and is pitched down by 10 degrees.
        cam.transform.rotation = Quaternion.Euler(10f, 0f, 0f);
        cam.AddComponent<Camera>();
        CameraFollow follow = s.CameraFollow = cam.AddComponent<CameraFollow>();
        // Both curves run straight from (0, 0) to (1, 1).
        follow.cameraMoveUpCurve = Curve(0f, 0f, 1f, 1f);
        follow.finalMoveOutCurve = Curve(0f, 0f, 1f, 1f);
        follow.cameraMoveUpTime = 0.5f;
        follow.finalMoveOutTime = 1f;
        // These tweens are relative and told apart by id. For example, "toGameplay" moves the
        // camera 1 unit down from wherever it is at the time.
        Tween(cam, "toGameplay", DOTweenAnimationType.Move, new Vector3(0f, -1f, 0f), true);
        Tween(cam, "toCharacterSelect", DOTweenAnimationType.Move, new Vector3(0f, -1f, 4f), true);
        Tween(cam, "toMainMenu", DOTweenAnimationType.Move, new Vector3(0f, 1f, -4f), true);

        Root("CharacterHolder").AddComponent<CharacterHolder>();

        // Menus.
        GameObject canvasObject = Root("Canvas");
        Transform canvas = canvasObject.AddComponent<RectTransform>();

        // Screen returns the content transform, so the widgets placed under it stay hidden until
        // the screen opens.
        Transform front = Screen("MainMenu", canvas, out s.MainMenu);
        s.MainMenu.scoreCurrent = Label("Score", front, "0");
        s.MainMenu.scoreBest = Label("Best", front, "0");
        Text currency = Label("Currency", front);
        currency.gameObject.AddComponent<NumbersUpdate>();
        currency.gameObject.AddComponent<MenuCurrency>().currencyText = currency;
        GameObject currencyIcon = UI("CurrencyIcon", front);
        currencyIcon.AddComponent<Image>();
        currencyIcon.AddComponent<MenuTextAlign>().alignTarget = currency;
        // onClick runs its listeners in the order they were added. The menu closes first, then the
        // delayed start runs, and MenuPlay's handler, added on the next line, runs last.
        s.Play = Btn("Play", front, "Play", s.MainMenu.CloseMenu, gm.DelayedGameStart);
        s.Play.onClick.AddListener(s.Play.gameObject.AddComponent<MenuPlay>().OnPlayButton);
        // These lambdas are needed because s.Settings, s.CharacterSelect, s.LevelSelect and
        // s.Progress are still null at this point. Each lambda reads its field at click time,
        // after Build has filled it in.
        Btn("Settings", front, "Settings", s.MainMenu.CloseMenu, () => s.Settings.OpenMenuWithDelay());
        Btn("Characters", front, "Characters", s.MainMenu.CloseMenu, () => s.CharacterSelect.OpenMenuWithDelay());
        Btn("Levels", front, "Levels", s.MainMenu.CloseMenu, () => s.LevelSelect.OpenMenuWithDelay());
        Button progressButton = Btn("Progress", front, "Progress", s.MainMenu.CloseMenu, () => s.Progress.OpenMenuWithDelay());
        Text progressValue = Label("ProgressValue", progressButton.transform);
        progressValue.gameObject.AddComponent<NumbersUpdate>();
        progressButton.gameObject.AddComponent<ProgressMenuButton>().progressText = progressValue;

        Transform set = Screen("SettingsMenu", canvas, out s.Settings);
        // The SFX group and the Music group share one mixer.
        AudioMixer mixer = new AudioMixer { name = "Mixer" };
        s.Settings.SFX_mixerGroupSettings = MixerGroup("SFX", mixer);
        s.Settings.Music_mixerGroupSettings = MixerGroup("Music", mixer);
        // The toggles are on, as Unity makes them; a group stored off switches its toggle, and so its mixer group, off at start.
        s.Settings.SFX_toggle = Tog<Toggle>("Sound", set, s.Settings.OnButtonPressedSound, true);
        s.Settings.Music_toggle = Tog<Toggle>("Music", set, s.Settings.OnButtonPressedMusic, true);
        // The settings stay open on these: each takes one tap.
        foreach (Button link in new[] { Btn("RateUs", set, "Rate us", s.Settings.OnButtonPressedRateUs), Btn("LikeUs", set, "Like us", s.Settings.OnButtonPressedLikeUs), Btn("FollowUs", set, "Follow us", s.Settings.OnButtonPressedFollowUs) })
        {
            link.gameObject.AddComponent<ButtonClickSpamPrevention>();
        }
        s.Settings.FacebookPage = "fb://page/example";
        s.Settings.FacebookURL = "https://example.com/facebook";
        s.Settings.TwitterPage = "twitter://user?screen_name=example";
        s.Settings.TwitterURL = "https://example.com/twitter";
        // GoBack asks MenuScreenManager.Instance at click time, so the manager only has to exist
        // when the button is pressed.
        Btn("Back", set, "Back", GoBack);

        // The progress screen: a bar and a circle segment per progress item, the stat list and the total.
        Transform prog = Screen("ProgressScreen", canvas, out s.Progress);
        // The stat bar, circle bar and stat list entry are templates under Prefabs; the progress
        // screen copies them into the holders below.
        GameObject statBar = UI("StatBar", prefabs);
        statBar.AddComponent<Image>();
        statBar.AddComponent<AlrenixAnimator>();
        Label("StatName", statBar.transform).gameObject.AddComponent<Localize>();
        Label("StatProgress", statBar.transform);
        s.Progress.StatBarPrefab = statBar;
        s.Progress.CircleBarPrefab = UI("CircleBar", prefabs);
        s.Progress.CircleBarPrefab.AddComponent<Image>();
        s.Progress.StatListPrefab = Label("Stat", prefabs).gameObject;
        s.Progress.StatListPrefab.AddComponent<ProgressStatItem>();
        s.Progress.StatBarHolder = UI("StatBars", prog).transform;
        s.Progress.CircleBarHolder = UI("Circle", prog).transform;
        s.Progress.StatsPanel = UI("Stats", prog).transform;
        // One stat entry, TotalRuns, is placed in the stats panel here as a copy of the template.
        // The copy has no Prefabs parent, so it can show.
        GameObject runs = Object.Instantiate(s.Progress.StatListPrefab, s.Progress.StatsPanel);
        runs.name = "TotalRuns";
        runs.GetComponent<ProgressStatItem>().StatName = "TotalRuns";
        s.Progress.TotalPercentageText = Label("TotalPercentage", prog);
        Btn("Back", prog, "Back", GoBack);

        Transform high = Screen("HighScore", canvas, out s.HighScore);
        s.HighScore.highScoreText = Label("HighScoreTitle", high).gameObject.AddComponent<Localize>();
        s.HighScore.highScoreValueText = Label("HighScoreValue", high);
        Btn("Continue", high, "Continue", s.HighScore.CloseMenu);

        CharacterSelect sel;
        Transform chs = Screen("CharacterSelect", canvas, out sel);
        s.CharacterSelect = sel;
        // sel already exists at this point, so its method can be passed directly instead of
        // through a lambda.
        Btn("Back", chs, "Back", sel.DoCloseMenu, s.MainMenu.OpenMenuWithDelay);
        // The screen stays open on Buy: it takes one tap.
        GameObject buy = Btn("Buy", chs, "Buy", sel.UnlockCharacterForCurrency).gameObject;
        buy.AddComponent<ButtonClickSpamPrevention>();
        sel.CharacterBuyButton = buy;
        sel.CharacterBuyText = Label("BuyPrice", buy.transform);
        sel.CharacterBuyAnimation = buy.AddComponent<AlrenixAnimator>();
        // The buy animation starts from 90% scale.
        sel.CharacterBuyAnimation.animationWrapper.from = Vector3.one * 0.9f;
        // A Switch made by Tog starts off, because isOn defaults to false.
        sel.SelectRandomCharacterSwitch = Tog<Switch>("Random", chs, sel.ToggleRandomCharacter);
        sel.characterUnlockedText = Label("Unlocked", chs);
        CharacterSelectPanel panel = sel.panel = UI("CharacterPanel", chs).AddComponent<CharacterSelectPanel>();
        panel.menuCharacter = sel;
        panel.scrollBar = UI("Scroll", panel.transform);
        // The drag command in Program finds this component by its type alone.
        sel.scroll = panel.scrollBar.AddComponent<CharacterSelectScroll>();
        CharacterPanelItem item = UI("CharacterPanelItem", prefabs).AddComponent<CharacterPanelItem>();
        item.nameText = Label("CharacterName", item.transform);
        item.Image = UI("Preview", item.transform).AddComponent<Image>();
        item.LikePanel = UI("Like", item.transform);
        item.description = UI("Description", item.transform).AddComponent<CharacterPanelDescription>();
        item.description.targetsText = Label("Target", item.description.transform);
        panel.characterPrefab = item.gameObject;
        panel.dividerPrefab = UI("Divider", prefabs);
        // The name-tag template and the live challenge overview are given the same text and
        // progress-bar parts.
        panel.CharacterNameTag = ChallengeParts(Obj("NameTag", prefabs));
        panel.challengeOverview = ChallengeParts(UI("Challenge", panel.transform));
        panel.objectsToScale = new[] { panel.challengeOverview.transform };
        GameObject tweens = Obj("Tweens", panel.transform);
        // These four tweens have no id and are not relative. Each scales to a fixed end value.
        panel.scaleUpAnimation = Tween(tweens, null, DOTweenAnimationType.Scale, Vector3.one * 1.2f, false);
        panel.scaleBackAnimation = Tween(tweens, null, DOTweenAnimationType.Scale, Vector3.one, false);
        panel.challengeFadeIn = Tween(tweens, null, DOTweenAnimationType.Scale, Vector3.one, false);
        panel.challengeFadeIn.endValueFloat = 1f;
        panel.challengeFadeOut = Tween(tweens, null, DOTweenAnimationType.Scale, Vector3.zero, false);

        Transform lvl = Screen("LevelSelect", canvas, out s.LevelSelect);
        s.LevelSelect.levelButtonParent = UI("LevelList", lvl).transform;
        // The level button template has an empty label and lives under Prefabs.
        s.LevelSelect.levelButtonPrefab = Btn("LevelButton", prefabs, "").gameObject;
        Btn("Back", lvl, "Back", GoBack);

        // In-game UI.
        GameObject hud = UI("HUD", canvas);
        GameObject counter = UI("PerfectJump", hud.transform);
        ScoreIndicatorOffset offset = counter.AddComponent<ScoreIndicatorOffset>();
        // The perfect-jump counter label starts inactive.
        hud.AddComponent<PerfectJumpCounterUI>().counterText = Label("PerfectCounter", counter.transform, "", false);
        // The currency panel starts hidden; CurrencyPanel holds a reference to it.
        GameObject currencyPanel = UI("CurrencyPanel", hud.transform, false);
        hud.AddComponent<CurrencyPanel>().panel = currencyPanel;
        hud.AddComponent<CurrencyRewardText>().rewardText = Label("CurrencyReward", currencyPanel.transform);
        hud.AddComponent<ChallengeAdBar>().bar = Label("ChallengeBar", hud.transform, "Challenge", false).gameObject;
        hud.AddComponent<LoadingIndicatorController>().indicator = Label("Loading", hud.transform, "Loading...", false).gameObject;
        // The quit button of a level run: shown once the level screen closes for a level, hidden by the end screens.
        GameObject exit = Btn("Exit", hud.transform, "Exit", gm.exitRun).gameObject;
        exit.SetActive(false);
        // A single lambda hides the exit button, and three menus share it.
        UnityAction hideExit = () => exit.SetActive(false);
        s.LevelSelect.menuClosed.AddListener(() => exit.SetActive(true));
        s.LevelSelect.menuOpened.AddListener(hideExit);
        s.MainMenu.menuOpened.AddListener(hideExit);
        s.HighScore.menuOpened.AddListener(hideExit);
        CharacterUnlockMachine machine = hud.AddComponent<CharacterUnlockMachine>();
        machine.machinePanel = UI("UnlockMachine", hud.transform, false);
        machine.characterNameText = Label("UnlockedCharacter", machine.machinePanel.transform);

        GameObject bar = UI("LevelBar", hud.transform);
        LevelingManager leveling = Root("LevelingManager").AddComponent<LevelingManager>();
        leveling.progressBarParent = bar;
        leveling.currentLevelText = Label("CurrentLevel", bar.transform);
        leveling.nextLevelText = Label("NextLevel", bar.transform);
        leveling.levelSlider = UI("LevelSlider", bar.transform).AddComponent<Slider>();
        leveling.levelSlider.fillRect = UI("Fill", leveling.levelSlider.transform).GetComponent<RectTransform>();
        // The perfect-jump counter's offset is the one object the leveling manager moves.
        leveling.objectsToMove = new[] { offset };
        leveling.panelAnimation = Tween(bar, null, DOTweenAnimationType.Scale, Vector3.one, false);
        leveling.levelupCircleAnimation = Tween(UI("LevelUpCircle", bar.transform), null, DOTweenAnimationType.Scale, Vector3.one * 1.2f, false);

        ReviveUIData reviveUI = Asset<ReviveUIData>("ReviveUI");
        // The revive UI is built as a template under Prefabs. The revive manager is given the
        // canvas as the parent for it.
        reviveUI.UIPrefab = RevivePrefab();
        ReviveManager revive = s.ReviveManager = Root("ReviveManager").AddComponent<ReviveManager>();
        revive.UIData = reviveUI;
        revive.UIParent = canvas;

        // Started after the menus, so that it finds the progress screen.
        Root("ProgressManager").AddComponent<ProgressManager>();

        GameObject events = Root("GameEvents");
        events.AddComponent<EndGameEvent>();
        events.AddComponent<CharacterUnlockStarter>();
        events.AddComponent<RateUs>();

        foreach (GameObject root in roots)
        {
            // Roots are switched on in the order they were made, so managers come on before the
            // menus and ProgressManager after them. Objects made with Obj or UI were active from
            // the start, but stayed inactive in hierarchy under their inactive root until this
            // point.
            root.SetActive(true);
        }
        return s;
    }

    // The revive screen's prefab; its buttons reach the live screen, as the copies it swaps in must.
    static GameObject RevivePrefab()
    {
        ReviveScreen rs;
        Transform content = Screen("ReviveScreen", prefabs, out rs);
        // The content object is renamed to "menuScreen" here, instead of keeping the "Content"
        // name that Screen gives it.
        content.name = "menuScreen";
        rs.countdownAnimation = UI("Countdown", rs.transform, false);
        Label("CountdownNumber", rs.countdownAnimation.transform, "3");
        rs.StatusText = Label("Status", content, "Revive");
        rs.StatusBarText = Label("StatusBar", content);
        rs.StatusSlider = UI("StatusSlider", content).AddComponent<Slider>();
        // Each button calls Revive() when clicked, which looks up the current screen at that
        // moment instead of capturing rs.
        Button yes = Btn("buttonRevive", content, "Revive", () => Revive().OnClickAcceptRevive());
        GameObject heart = UI("iconHeartFill", yes.transform);
        heart.AddComponent<Image>();
        rs.YesButtonPrice = Label("RevivePrice", yes.transform, "50");
        Button video = Btn("Video", content, "Watch video", () => Revive().OnClickVideoButton());
        video.gameObject.AddComponent<Image>();
        Button no = Btn("NoThanks", content, "No thanks", () => Revive().OnClickRefuseRevive());
        // The offer's buttons take one tap each.
        foreach (Button b in new[] { yes, video, no })
        {
            b.gameObject.AddComponent<ButtonClickSpamPrevention>();
        }
        // These fields are not public, so they are set by name through reflection. If a field of
        // that name does not exist, GetField returns null and the SetValue call throws.
        typeof(ReviveScreen).GetField("VideoButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rs, video.gameObject);
        typeof(ReviveScreen).GetField("YesButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rs, heart);
        return rs.gameObject;
    }

    static ReviveScreen Revive()
    {
        return MenuScreenManager.Instance.GetMenuScreen<ReviveScreen>();
    }

    static void GoBack()
    {
        MenuScreenManager.Instance.GoToPreviousScreen();
    }

    // One character's player prefab: the scripted jump rises 1.3 over the first half second and comes back down.
    static GameObject PlayerPrefab(string name, GameObject effect, GameObject bonus, GameObject fever)
    {
        GameObject go = Obj(name, prefabs);
        // Gravity is off, so the Rigidbody does not make the player fall; the jump follows the
        // curves instead.
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<BoxCollider>();
        go.AddComponent<Animator>();
        Obj("Body", go.transform).AddComponent<SkinnedMeshRenderer>();
        Player p = go.AddComponent<Player>();
        p.eyes = new[] { Obj("EyeL", go.transform), Obj("EyeR", go.transform) };
        p.eyes[0].transform.localPosition = new Vector3(-0.2f, 0.2f, -0.5f);
        p.eyes[1].transform.localPosition = new Vector3(0.2f, 0.2f, -0.5f);
        p.eyeAnimationCurve = Curve(0f, 0f, 1f, 1f);
        // The jump curve has keys (0, 0), (0.5, 1) and (1, 0), so it peaks halfway through.
        p.jumpAnimationCurve = Curve(0f, 0f, 0.5f, 1f, 1f, 0f);
        for (int tier = 1; tier <= 3; tier++)
        {
            // Three sequences are added, each with JumpCount 2 and Score equal to its tier (1 to
            // 3), and all of them use the same effect.
            p.PerfectJumpSequences.Add(new Player.PerfectJumpSequence { JumpCount = 2, Score = tier, newAnimation = effect });
        }
        p.PerfectJumpBonusText = bonus;
        p.FeverModeEffect = fever;
        return go;
    }

    static Theme MakeTheme(string name, Color color)
    {
        GameObject environment = Obj(name, prefabs);
        Obj("Ground", environment.transform).AddComponent<BoxCollider>().size = new Vector3(6f, 1f, 6f);
        return new Theme { environment = environment, levelCompleteColor = color };
    }

    // A mixer group's switch: the group on the mixer, its volume exposed as NAMEVolume.
    static AudioMixerGroupSettings MixerGroup(string name, AudioMixer mixer)
    {
        AudioMixerGroupSettings settings = Asset<AudioMixerGroupSettings>(name);
        settings.mixerGroup = new AudioMixerGroup { name = name, audioMixer = mixer };
        // For example, the name "SFX" gives the parameter "SFXVolume".
        settings.volumeParameter = name + "Volume";
        return settings;
    }

    static CharacterSettings.CharacterCategory Category(string name, List<CharacterItem> characters, bool machine)
    {
        // The category's term name is its display name, and its colour is always white.
        return new CharacterSettings.CharacterCategory { Name = name, CategoryTermName = name, Characters = characters, IncludeInUnlockingMachine = machine, Color = Color.white };
    }

    static GameObject ChallengeParts(GameObject go)
    {
        Label("challengeText", go.transform).gameObject.AddComponent<Localize>();
        GameObject progress = UI("progressBar", go.transform);
        Label("progressText", progress.transform);
        UI("progressBarFill", progress.transform).AddComponent<Image>();
        return go;
    }

    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        // A root starts inactive and is listed, so the loop at the end of Build switches it on.
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local position, rotation and scale as set, instead of preserving
        // the world values under the new parent.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static GameObject UI(string name, Transform parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = UI(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, string label, params UnityAction[] calls)
    {
        Button b = UI(name, parent).AddComponent<Button>();
        // The label is a child with the same name as the button. Find<Button> passes over it
        // because it holds no Button. Listeners are added in argument order.
        Label(name, b.transform, label);
        foreach (UnityAction call in calls)
        {
            b.onClick.AddListener(call);
        }
        return b;
    }

    static T Tog<T>(string name, Transform parent, UnityAction<bool> call, bool isOn = false) where T : Toggle
    {
        T t = UI(name, parent).AddComponent<T>();
        // The toggle's label shows its own name.
        Label(name, t.transform, name);
        t.isOn = isOn;
        t.onValueChanged.AddListener(call);
        return t;
    }

    // A menu screen: the screen on an active object, its content (menuScreen) closed until it opens.
    static Transform Screen<T>(string name, Transform parent, out T screen) where T : MenuScreenBase
    {
        screen = UI(name, parent).AddComponent<T>();
        // The screen object is active while its content starts inactive, so the screen's component
        // runs even while its content is hidden.
        screen.menuScreen = UI("Content", screen.transform, false);
        return screen.menuScreen.transform;
    }

    static DOTweenAnimation Tween(GameObject go, string id, DOTweenAnimationType type, Vector3 end, bool relative)
    {
        DOTweenAnimation a = go.AddComponent<DOTweenAnimation>();
        a.id = id;
        a.animationType = type;
        a.endValueV3 = end;
        // Every tween lasts 0.3 and does not play on its own. autoKill is false, so the tween is
        // kept after it finishes and can be played again.
        a.duration = 0.3f;
        a.isRelative = relative;
        a.autoPlay = false;
        a.autoKill = false;
        return a;
    }

    static T Asset<T>(string name) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    static AnimationCurve Curve(params float[] points)
    {
        // Values are read as (time, value) pairs. An odd count drops the last value, because
        // Length / 2 rounds down: 5 values give 2 keys.
        Keyframe[] keys = new Keyframe[points.Length / 2];
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = new Keyframe(points[2 * i], points[2 * i + 1]);
        }
        return new AnimationCurve(keys);
    }
}
