/*
 * Runs a single play session of the stacking jump game. At startup it reads the player cohort,
 * grants currency on first launch and updates the daily play streak. It starts runs in the current
 * game mode, turns taps into jumps, and on death or completion records scores, fires events and
 * schedules a reset. Control flows from GameStart or GameStartLevel into GameStartInit, then
 * Update and HandleTouch during play, then GameOver (directly or through runCompleted). A later
 * unhideButton call leads to doReset, which either restarts the level or returns to the menu
 * through delayedReset, possibly showing an interstitial. The shared flags gameStarted,
 * clearedGame and forceQuit decide which branch each step takes, and the time scale follows
 * gameMode.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using Alrenix.Module.Character;
using Alrenix.StackJump.Ads;
using Alrenix.StackJump.LevelManager;
using Alrenix.StackJump.Level;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameAnalyticsSDK;
using Alrenix.StackJump.Themes;
using Alrenix.StackJump.UI;

namespace Alrenix.StackJump.Gameplay
{
	public class GameManager : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake; UpdateTimeScale, GetTimeScaleMode and runCompleted read gameMode
		/// through this static rather than through this.
		/// </summary>
		public static GameManager instance;
		public int theme = 1;

		//BEGIN SETTINGS
		public float PerfectJumpPrecision = 0.025f; //How perfect a jump needs to be (lower is stricter)

		[HideInInspector]
		public int levelNumber = 100; //handles level number (and difficulty)
		public Button startButton; //Player start button gameobject
		public GameObject playerGO; //player (to look for keys)
		private bool firstRun = true;
		public bool firstOpen = true;

		public AnimationCurve stackFallAnimation; //animation to use for platforms that fall after player leaves them
		public bool platformsShouldFall; //true if platforms should fall after player leaves them
		public float resetTime = 2f; //time to wait before resetting the level (0 to skip)
		public float reviveResetTime = 3f; //time to wait before resetting the level when reviving (0 to skip) (is not used)
		public float levelCompleteReviveTime = 0.5f; //time to wait before resetting the level when level completed (0 to skip)
		public bool stopOnCollision; //does the platform stop the player jumping once they hit it
		public int endlessLevelNumber; //if above 0 then the game is in endless mode with this as the starting level number

		//currency data
		public int currencyRangeMin = 5;
		public int currencyRangeMax = 8;
		public float currencyVerticalOffset = 2.5f;
		public int StartCurrency = 75;

		//level data
		public float levelCompleteTime = 5f;
		public int levelCompleteReward = 20;

		//ad data: 
		public float interstitialMinTime = 30f;
		public int minRunsForInterstitial = 5;


		//END SETTINGS
		//begin system use variables

		[System.NonSerialized]
		public int cachedLevelNumber;
		[HideInInspector]
		public int currentPlatformsCount; //Stored current platform count
		/// <summary>
		/// Time.fixedTime at run start, handed to chunksManager.InitValues.
		/// </summary>
		private float gameStartedTime; //Stored time since game started for bonus block

		[HideInInspector]
		public bool gameStarted; //Stored if game has started (player has first jumped)
		private Rigidbody rb;

		private List<Level.PlatformValues> pValues; //holds platform settings

		private Level.ChunksManager chunksManager;

		private Vector3 cameraStartingPosition;
		private Vector3 playerStartingPosition;
		private Quaternion playerStartingRotation;
		private Quaternion cameraStartingRotation;

		private bool endlessMode;

		public bool challengesEnabled;
		public bool currencyEnabled;
		public GameObject currencyObject;

		public LevelSettings.GameMode gameMode;
		/// <summary>
		/// Stays empty unless ES2 has a list saved under "Levels".
		/// </summary>
		private List<Level.Level> levels = new List<Level.Level>();
		public GameObject fireworks;
		/// <summary>
		/// Set by runCompleted and cleared by GameStartInit and delayedReset; while true, doReset
		/// takes the menu path instead of restarting the level.
		/// </summary>
		public bool clearedGame;
		/// <summary>
		/// Set only by exitRun so that doReset returns to the menu even in a level mode;
		/// delayedReset clears it.
		/// </summary>
		private bool forceQuit;
		/// <summary>
		/// Compared with Time.time, so with the default 0 and interstitialMinTime of 30 no
		/// interstitial can play in the first 30 seconds after launch.
		/// </summary>
		public float lastInterstitialTime;
		public bool enableSafeArea;
		public bool enableScoreZones { get { return true; } } //Toggle for score windows
		public bool enableFeverMode { get { return true; } } //Toggle for fever Mode
		public bool enableThemeSelection { get { return true; } } //Toggle for level themes
 		/// <summary>
 		/// Polls every 0.3 s until the ChallengeAdBar singleton exists, then activates it once; the
 		/// loop never ends if that instance never appears.
 		/// </summary>
 		IEnumerator ActivateBannerWhenAvailable()
		{
			Debug.LogError("Starting ActivateBannerWhenAvailable!");
			while (ChallengeAdBar.Instance == null)
			{
				yield return new WaitForSeconds(0.3f);
			}
			ChallengeAdBar.Instance.Activate();
			Debug.LogError("challengeAdBar found activating!");
		}

		void Awake()
		{
			// The "Currency" cohort turns both challenges and currency on, and any other value
			// turns both off; the null check keeps Equals from being called on a missing cohort.
			string currentCohort = DalmevanSauce.GetPlayerCohort();
			if (currentCohort != null && currentCohort.Equals("Currency"))
			{
				challengesEnabled = true;
				currencyEnabled = true;
			}
			else
			{
				challengesEnabled = false;
				currencyEnabled = false;
			}

			Application.targetFrameRate = 60;
			// Set in Awake so that other components' Start methods can already reach the manager.
			instance = this;
			chunksManager = GetComponent<Level.ChunksManager>();
		}

		// Use this for initialization
		void Start()
		{
			// Disables the Unity logger from here on, so the Debug.Log calls later in this class
			// print nothing.
			Debug. unityLogger.logEnabled = false;
			// * New player handling * //
			if(PlayerPrefs.GetInt("PPFirstTime", 1) == 1)
			{
				GameEventManager.Instance.Notify("UpdateCurrency", new GameEventArgs(StartCurrency , 492876847 ));
				PlayerPrefs.SetInt ("PPFirstTime",0);
				PlayerPrefs.Save ();
				firstOpen = true;
			}
			else
			{
				firstOpen = false;
			}

			CheckDates ();

			if (endlessLevelNumber > 0)
			{
				levelNumber = endlessLevelNumber;
				endlessMode = true;
			}
			if (LevelingManager.Instance && LevelingManager.Instance.IsLevelingActive)
			{
				levelNumber = LevelingManager.Instance.GetAmountOfStacks();
				cachedLevelNumber = levelNumber;
			}

			
			
			if (ES2.Exists("Levels"))
			{
				levels = ES2.LoadList<Level.Level>("Levels");
			}

			// Roughly 3.5 times Unity's default of -9.81.
			Physics.gravity = new Vector3(0f, -35f, 0f);//kept faster then physics engine to help glide sensitivity feel more responsive

			Debug.Log("Game manager initiated!");

			// The player's start pose is captured once here, and GameStartInit puts the player
			// back to it on every run.
			rb = playerGO.GetComponent<Rigidbody>(); //get rigidbody on player
			cameraStartingPosition = Camera.main.transform.position;
			cameraStartingRotation = Camera.main.transform.rotation;
			playerStartingPosition = playerGO.transform.position;
			playerStartingRotation = playerGO.transform.rotation;

			StatManager.Instance.SaveAllStatsAsyncDelay();
			CharacterManager.Instance.UnlockCharactersBasedOnUnlockRequirements();
		}

		void Update()
		{
			// Input is ignored until a run has started.
			if (!gameStarted)
				return;

			HandleTouch();
		}

		private void GameStartInit()
		{
			clearedGame = false;
			if (isEndless())
			{
				cachedLevelNumber = levelNumber;
				GameEventManager.Instance.Notify("OnGameStart", new GameEventArgs());

			}

			// Score resets when there is no leveling, when leveling is inactive, or when a
			// Standard run follows a dead leveling chain; a surviving chain keeps its score.
			if ((!LevelingManager.Instance || !LevelingManager.Instance.IsLevelingActive || (!LevelingManager.Instance.IsStillAlive && gameMode == LevelSettings.GameMode.Standard)))
			{
				ChunksManager.instance.Score = 0;
				if (LevelingManager.Instance)
					LevelingManager.Instance.ShowPanel();
			}
			
			currentPlatformsCount = 0;
			Player.Instance.transform.position = playerStartingPosition;
			Player.Instance.transform.rotation = playerStartingRotation;

			Player.Instance.ResetAnimation();
			// Reread from Player.Instance rather than relying on the body cached in Start.
			rb = Player.Instance.GetComponent<Rigidbody>();

			gameStartedTime = Time.fixedTime;
			chunksManager.InitValues(gameStartedTime);
			chunksManager.StartGame();

			// Only vertical movement remains free.
			rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			gameStarted = true;
			Player.Instance.StartGame();
			DalmevanSauce.OnGameStarted();
			if (LevelingManager.Instance)
				LevelingManager.Instance.IsStillAlive = true;
			firstRun = false;
		}

		public void DelayedGameStart()
		{
			// Defers GameStart to a later frame instead of running it inside the caller.
			Invoke("GameStart", 0.001f);
		}

		public void GameStart()
		{
			// Tells the native Android side that play has begun and releases the Java reference
			// straight away.
			AndroidJavaClass businessLogicClass = new AndroidJavaClass("com.ting.ShowAds");
			businessLogicClass.CallStatic("adsType","Play");
			businessLogicClass.Dispose();


			// This path always forces Standard mode, which isEndless treats as endless.
			this.gameMode = LevelSettings.GameMode.Standard;
			GameStartInit();
			
			Camera.main.GetComponent<CameraFollow>().StartAnimationFromCurrentPosition("toGameplay");
			AudioController.ResetPitch("Perfect");
			UpdateTimeScale();
		}

		public void GameStartLevel()
		{
			LevelManager.LevelManager.instance.StartGameWithLevelSettings();
			GameStartInit();
			UpdateTimeScale();
		}

		public void GameStartLevel(LevelSettings.LevelCategory category, LevelData data)
		{
			LevelManager.LevelManager.instance.StartGameWithLevelSettings(category, data);
			GameStartInit();


			UpdateTimeScale();

		}

		public void UpdateTimeScale(bool menu = false)
		{
            // For example, a slowTimeScale of 0.5 gives fixedDeltaTime ≈ 0.0083, which keeps
            // physics at 60 steps per real second. Scales of 1 or more keep the 1/60 step, so
            // physics runs more often per real second. When menu is true the fixed step is kept
            // but timeScale is set back to 1.
            float timeScale = 1;
			if (instance.gameMode == LevelSettings.GameMode.SlowMotion)
			{
				timeScale = LevelManager.LevelManager.instance.levelSettings.slowTimeScale;

			} else if (instance.gameMode == LevelSettings.GameMode.HighSpeed)
			{
				timeScale = LevelManager.LevelManager.instance.levelSettings.fastTimeScale;
			}

			if (timeScale < 1)
			{
				Time.fixedDeltaTime = timeScale / 60;
			}
			else
			{
				Time.fixedDeltaTime = 1f / 60f;
			}
			if (menu)
			{
				timeScale = 1f;
			}
			Time.timeScale = timeScale;
        }

		/// <summary>
		/// Does the same mode lookup as UpdateTimeScale without touching Time.
		/// </summary>
		public float GetTimeScaleMode()
		{
			if (instance.gameMode == LevelSettings.GameMode.SlowMotion)
			{
				return LevelManager.LevelManager.instance.levelSettings.slowTimeScale;

			}
			else if (instance.gameMode == LevelSettings.GameMode.HighSpeed)
			{
				return LevelManager.LevelManager.instance.levelSettings.fastTimeScale;
			}
			return 1f;
		}

		public float GetTimeMod()
		{
			// For example, a time scale of 0.5 gives 2; a time scale of 0 gives float infinity.
			return 1f/Time.timeScale;
		}

		private void HandleTouch()
		{
			// Mouse button 0 also reports the first touch on mobile. Taps that land on UI never
			// reach the player.
			if (Input.GetMouseButtonDown(0) && !IsPointerOverUIObject())
			{
				Debug.LogFormat("Can Jump {0}", Player.Instance.canJump());
				if (Player.Instance.canJump())
				{
					Player.Instance.Jump();
				}
				else
				{
					Player.Instance.runTimer();
				}
			}
		}

		private bool IsPointerOverUIObject()
		{
			// Raycasts the pointer against every UI raycaster, and any hit counts as being over
			// UI.
			UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
			eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
			UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
			return results.Count > 0;
		}

		public void unhideButton()
		{
			// With a resetTime of 0 the reset happens in the same frame; otherwise it is a pending
			// Invoke that exitRun can cancel.
			if(resetTime == 0)
			{
				doReset();
			}
			else
			{
				Invoke("doReset", resetTime);
			}		
		}

        private void doReset()
		{
			// A failed level run that was not quit rebuilds its chunks and restarts the same level
			// 0.01 s later. Cleared runs, Standard mode and forced quits take the menu reset
			// instead.
			if(!clearedGame && !isEndless() && !forceQuit)
            {
				chunksManager.DoReset();
				Invoke("restartLevel", 0.01f);
			}
			else
			{
				// The ad attempt is made at 0.5 s and the menu reset at 1 s, but only when no
				// leveling chain is still alive.
				if(interstitialCheck() && (!LevelingManager.Instance || !LevelingManager.Instance.IsStillAlive))
				{
					Invoke("delayedReset",1f);
					Invoke("doInterstitialCheck" , 0.5f);
				}
                else
                {
					delayedReset();
				}
			}
		}

		void delayedReset()
        {
			clearedGame = false;
			forceQuit = false;
			chunksManager.DoReset();
			CameraFollow.instance.resetDistance();
			// Broadcasts OnGameEnd with priority, carrying 1 and the final score.
			GameEventManager.Instance.NotifyWithPriority("OnGameEnd", new GameEventArgs(1, chunksManager.Score), true);
			if (LevelingManager.Instance)
				LevelingManager.Instance.UpdateIndicators();
			if (ScoreIndicatorManager.InstanceExists())
			{
				ScoreIndicatorManager.Instance.OnEnd();
			}
		}

		bool interstitialCheck()
        {
			int totalRuns = StatManager.Instance.GetStatValue("TotalRuns").GetValue<int>();
			float currentTime = Time.time;
			// All four must hold; with the defaults, at least 5 runs and 30 s since the last ad.
			if(totalRuns >= minRunsForInterstitial && Dalmevan.Sauce.Internal.Ads.DalmevanAds.IsInterstitialAvailable() && (currentTime - lastInterstitialTime) >= interstitialMinTime && Ad.Instance.AdsEnabled)
			{
				return true;
			}
			return false;
		}
		void doInterstitialCheck()
        {
			float currentTime = Time.time;
			// Checks the timing again after the delay. The timestamp is taken before playing, so
			// repeat calls within interstitialMinTime do nothing.
			if ((currentTime - lastInterstitialTime) >= interstitialMinTime && Ad.Instance.AdsEnabled)
			{
				lastInterstitialTime = Time.time;
				Ad.Instance.PlayInterstitialAd(InterstitialFinished);
				if (Ad.Instance.AdsEnabled)
				{
					// The indicator stays up until the ad's completion callback,
					// InterstitialFinished, hides it.
					LoadingIndicatorController.Instance.ShowIndicator();
				}
			}
		}
		void InterstitialFinished()
		{
			LoadingIndicatorController.Instance.HideIndicator();
			GL.InvalidateState();
		}

		void restartLevel()
		{
			// When random selection is on, a fresh character is applied before each restart.
			if (CharacterSelect.instance.SelectRandomCharacter==true)
			{
				ThemeBuilder.instance.setCharacter(CharacterSelect.instance.GetRandomCharacter());
			}
			
			CameraFollow.instance.resetDistance();
			GameStartLevel();
		}

		public void SetFrozen(bool frozen)
		{
			chunksManager.SetFrozen(frozen);
		}

		public void GameOver(bool instant = false)
		{
			Debug.Log("Gameplay... GameOver....");

			AndroidJavaClass businessLogicClass = new AndroidJavaClass("com.ting.ShowAds");
			businessLogicClass.CallStatic("adsType","GameOver");
			businessLogicClass.Dispose();


			Player.Instance.DisablePlayer();

			chunksManager.GameOver();
			// A leveling chain that is still alive only stops play here and skips scoring and the
			// camera move-out.
			if (LevelingManager.Instance && LevelingManager.Instance.IsLevelingActive && LevelingManager.Instance.IsStillAlive)
			{
				//Level leveling handles itself
				gameStarted = false;

			}
			else
			{
				gameStarted = false;
				DalmevanSauce.OnGameFinished(ChunksManager.instance.Score);

				if (isEndless())
				{
					int currentScore = ChunksManager.instance.Score;

					int highScore = PlayerPrefs.GetInt("PPHighScore", 0);
					if (currentScore > highScore)
					{
						highScore = currentScore;
					}
					int averageCount = PlayerPrefs.GetInt("PPAverageCount", 0);
					float averageScore = PlayerPrefs.GetFloat("PPAverageScore", 0f);
					// Defaults to the current time, so the first run counts as the same day.
					string savedTime = PlayerPrefs.GetString("PPTodayTime", DateTime.Now.ToBinary().ToString());
					int todayScore = PlayerPrefs.GetInt("PPTodayScore", 0);

					DateTime prevTime = DateTime.FromBinary(long.Parse(savedTime));

					// Today's best is replaced on a new day or year, or when the score is higher.
					// For example, a saved 40 from yesterday becomes today's 15 after scoring 15.
					if (prevTime.DayOfYear != DateTime.Now.DayOfYear || prevTime.Year != DateTime.Now.Year || currentScore > todayScore)
					{
						PlayerPrefs.SetString("PPTodayTime", DateTime.Now.ToBinary().ToString());
						PlayerPrefs.SetInt("PPTodayScore", currentScore);
						ChunksManager.instance.todayScore = currentScore;
					}
					ChunksManager.instance.previousScore = currentScore;
					ChunksManager.instance.highScore = highScore;
					// Running mean: an average of 10 over 4 runs plus a score of 20 gives
					// (40+20)/5 = 12.
					ChunksManager.instance.averageScore = ((averageScore*averageCount) + currentScore) / (averageCount + 1);

					PlayerPrefs.SetInt("PPScore", currentScore);
					PlayerPrefs.SetInt("PPHighScore", highScore);
					PlayerPrefs.SetInt("PPAverageCount", averageCount + 1);
					PlayerPrefs.SetFloat("PPAverageScore", ChunksManager.instance.averageScore);

					

					// The event name uses the score rounded to a multiple of 5; for example, 23
					// gives 4.6, which rounds to 5, giving "Score:25".
					GameAnalytics.NewDesignEvent("Score:" + (Mathf.RoundToInt(currentScore / 5f) * 5), currentScore);


					GameEventManager.Instance.Notify("UpdateJumps", new GameEventArgs(Player.Instance.jumpCount));
					GameEventManager.Instance.Notify("UpdatePerfectJumps", new GameEventArgs(Player.Instance.perfectJumpCount));
					GameEventManager.Instance.Notify("UpdateScore", new GameEventArgs(currentScore));
					GameEventManager.Instance.Notify("UpdateCurrency", new GameEventArgs(Player.Instance.currencyCount ));
					GameEventManager.Instance.Notify("UpdateRuns", new GameEventArgs(1));
					GameEventManager.Instance.Notify("OnDeath", new GameEventArgs());
					int totalRuns = StatManager.Instance.GetStatValue("TotalRuns").GetValue<int>();
					OnAddTotalRunCounter(totalRuns);


					StatManager.Instance.SaveAllStatsAsyncDelay(0.5f);
					CharacterManager.Instance.UnlockCharactersBasedOnUnlockRequirements();
				}

				// Standard mode always lands here whether or not the run was cleared, so the cheer
				// branch below only occurs in level modes.
				if (isEndless())
				{
					if(!instant)
					{
						VibrationManager.Instance.Vibrate(VibrationManager.VibrationType.Heavy);
					}
					if (instant)
					{
						// With an instant game over, the camera move is skipped and the reset is
						// scheduled right away.
						instance.unhideButton();
					}
					else
					{ 
						Camera cam = Camera.main;
						CameraFollow cameraFollow = cam.GetComponent<CameraFollow>();
						cameraFollow.moveOut(chunksManager.calculateContainerBoundsEndless());
					}
				}
				else if (!clearedGame)
				{
					// get player bounds!
					Bounds b = Player.Instance.GetComponentInChildren<SkinnedMeshRenderer>().bounds;
					// Pads the player's mesh bounds by 8 units so the camera frames the
					// surrounding area.
					b.Expand(8f);
					Camera.main.GetComponent<CameraFollow>().moveOut(b);
					LevelManager.LevelManager.instance.SendLevelFailedAnalytics();
					if (!instant)
					{
						VibrationManager.Instance.Vibrate(VibrationManager.VibrationType.Heavy);
					}

				}
				else
				{
					AudioController.Play(ThemeBuilder.ThemeString("theme{X}Cheer"));
					if (!instant)
					{
						VibrationManager.Instance.Vibrate(VibrationManager.VibrationType.Success);
					}
				}
				if (LevelingManager.Instance)
					LevelingManager.Instance.ResetProgressBar();
				UpdateTimeScale();
				PerfectJumpCounterUI.instance.Hide();
			}

		}

		private void OnAddTotalRunCounter(int runStat)
		{
			// Only these milestone counts send an event; other counts send nothing.
			switch (runStat)
			{
				case 1:
					GameAnalytics.NewDesignEvent("RunsPlayed:1");
					break;
				case 2:
					GameAnalytics.NewDesignEvent("RunsPlayed:2");
					break;
				case 5:
					GameAnalytics.NewDesignEvent("RunsPlayed:5");
					break;
				case 10:
					GameAnalytics.NewDesignEvent("RunsPlayed:10");
					break;
				case 25:
					GameAnalytics.NewDesignEvent("RunsPlayed:25");
					break;
				case 50:
					GameAnalytics.NewDesignEvent("RunsPlayed:50");
					break;
				case 100:
					GameAnalytics.NewDesignEvent("RunsPlayed:100");
					break;
				case 1000:
					GameAnalytics.NewDesignEvent("RunsPlayed:1000");
					break;
			}
		}

		public void runCompleted()
		{
			clearedGame = true;
			if (LevelingManager.Instance && LevelingManager.Instance.IsLevelingActive && instance.gameMode == LevelSettings.GameMode.Standard)
			{
				LevelingManager.Instance.LevelUp();
				Player.Instance.DisableFeverMode();
				levelNumber = LevelingManager.Instance.GetAmountOfStacks();
				if (fireworks)
				{
					GameObject fw = Instantiate(fireworks, Camera.main.transform);
					fw.transform.localPosition = fireworks.transform.position;
					
				}

			}
			else
			{
				levelNumber++;
				if (LevelingManager.Instance)
					LevelingManager.Instance.IsStillAlive = false;
				if (fireworks)
				{
					GameObject fw = Instantiate(fireworks, Camera.main.transform);
					fw.transform.localPosition = fireworks.transform.position;

				}

				ES2.Save(levelNumber, "CurrentLevel");
				// The reward is paid only on the first completion of a non-Standard level with
				// currency on. For example, 50 held plus the reward of 20 sends 70.
				if (instance.gameMode != LevelSettings.GameMode.Standard && !LevelManager.LevelManager.instance.GetLevelCompleted(LevelManager.LevelManager.instance.ActiveCategoryID, LevelManager.LevelManager.instance.ActiveLevelID) && CurrencyEnabled()) 
				{
					int totalCurrency = Player.Instance.currencyCount + levelCompleteReward;
					GameEventManager.Instance.Notify("UpdateCurrency", new GameEventArgs(totalCurrency, 492876847 ));
					CurrencyRewardText.Instance.SetCurrency(levelCompleteReward);
					StatManager.Instance.SaveAllStatsAsyncDelay();
					if (CurrencyPanel.instance)
					{
						CurrencyPanel.instance.Show();
					}
				}
				if (instance.gameMode != LevelSettings.GameMode.Standard)
				{
					LevelManager.LevelManager.instance.ActiveLevelCompleted();
				}
			}

			AudioController.Play("ScoreIndicatorHighscore");

			Camera.main.GetComponent<CameraFollow>().moveOut(Player.Instance.GetComponentInChildren<SkinnedMeshRenderer>().bounds, levelCompleteTime);




			Player.Instance.RunFinished();

			// Called after clearedGame is set, so GameOver plays the cheer in level modes and
			// doReset later goes to the menu.
			this.GameOver();
			StatManager.Instance.SaveAllStatsAsyncDelay(0.5f);
			CharacterManager.Instance.UnlockCharactersBasedOnUnlockRequirements();
        }

		public void exitRun()
        {
			// Stops the camera's move-out and cancels any pending doReset, then resets immediately
			// down the menu path because forceQuit is set.
			CameraFollow.instance.StopAllCoroutines();
			CameraFollow.instance.movingOut = false;

			forceQuit = true;
			CancelInvoke("doReset");
			Player.Instance.DisablePlayer();
			gameStarted = false; //Stop game play
			Time.timeScale = 1f;
			chunksManager.GameOver();
			doReset();
			
		}

		public bool isGameStarted()
		{
			return gameStarted;
		}

		public bool isEndless()
		{
			// True for Standard mode only.
			return gameMode == LevelSettings.GameMode.Standard;
		}

		public void CheckDates()
		{

			int today = GetCurrentDay();
			int last = PlayerPrefs.GetInt("DayPlayLast", 0);
			int count = PlayerPrefs.GetInt("DayPlayCount", 1);
			// Streak rules: a last play yesterday adds 1, an older last play resets to 1, and a
			// play earlier the same day leaves the count as is. A later saved day is clamped to
			// today. The prefs are written only when the day changes.
			if (last < today - 1)
			{
				count = 1;
			}
			else if (last == today - 1)
			{
				count++;
			}
			else if (last > today) { last = today; }

			//check stats system

			if (StatManager.InstanceExists())
			{
				StatManager.Instance.GetStatFromName("DaysPlayedInARow").SetStatValue(count);
			}
			else
			{
				Debug.LogWarning("No stat manager found - stats may not be saved or processed!");
			}

			if (last != today)
			{
				PlayerPrefs.SetInt("DayPlayLast", today);
				PlayerPrefs.SetInt("DayPlayCount", count);

			}



		}

		public int GetCurrentDay()
		{
			// Whole local days elapsed since DateTime.MinValue, so consecutive calendar days
			// differ by 1.
			return (int)(System.DateTime.Now - System.DateTime.MinValue).TotalDays;
		}

		public bool CurrencyEnabled()

		{
			// Currency counts as enabled only when both the cohort flag is set and a currency
			// object is assigned.
			if (currencyEnabled == true && currencyObject!=null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
