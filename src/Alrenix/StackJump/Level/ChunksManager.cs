using System.Collections.Generic;
using Alrenix.StackJump.Gameplay;
using UnityEngine;

namespace Alrenix.StackJump.Level
{
    /// <summary>
    /// Runs the tower, on the GameManager object. Platform i (from 1) goes under container at local
    /// height i * levelHeight, coming from the left when i is odd and from the right when even; the
    /// next one comes once the player lands on it. A level ends on platform levelNumber, a leveled
    /// endless run on its stack count; other endless runs have no last platform.
    /// </summary>
    public class ChunksManager : MonoBehaviour
    {
        public static ChunksManager instance;

        public GameObject platformPrefab;
        public GameObject fireballPrefab;
        public Transform container; //the tower's base: level 0, whose top the ground is
        public PlatformValues values;

        [System.NonSerialized]
        public int Score;
        [System.NonSerialized]
        public int currentPlatformsCount;
        [System.NonSerialized]
        public int todayScore, previousScore, highScore;
        [System.NonSerialized]
        public float averageScore;

        List<Platform> platforms = new List<Platform>();
        Platform current;
        bool running, frozen;
        int nextCurrency;

        void Awake()
        {
            instance = this;
            // The score markers start from the scores GameManager stored after earlier runs.
            highScore = PlayerPrefs.GetInt("PPHighScore", 0);
            previousScore = PlayerPrefs.GetInt("PPScore", 0);
            if (System.DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("PPTodayTime", "0"))).Date == System.DateTime.Now.Date)
            {
                todayScore = PlayerPrefs.GetInt("PPTodayScore", 0);
            }
        }

        void FixedUpdate()
        {
            // A fireball that has crossed goes, and the platform of its level follows.
            if (running && !frozen && current && current.Move(Time.fixedDeltaTime) && current.isFireball)
            {
                platforms.Remove(current);
                Destroy(current.gameObject);
                Spawn(current.idx, false);
            }
        }

        public void InitValues(float gameStartedTime)
        {
            currentPlatformsCount = 0;
            nextCurrency = NextCurrency(0);
        }

        public void StartGame()
        {
            running = true;
            frozen = false;
            if (LevelingManager.Instance && LevelingManager.Instance.IsLevelingActive)
            {
                LevelingManager.Instance.UpdateProgressBar();
            }
            Spawn(1, RollFireball());
        }

        public void SetFrozen(bool frozen)
        {
            this.frozen = frozen;
            // A revive put the fatal platform in place under the player: it counts as landed now.
            if (!frozen && current && current.revived)
            {
                current.onPlayerJumped(false);
            }
        }

        public void GameOver()
        {
            running = false;
        }

        public void DoReset()
        {
            foreach (Platform platform in platforms)
            {
                Destroy(platform.gameObject);
            }
            platforms.Clear();
            current = null;
            running = false;
            currentPlatformsCount = 0;
        }

        public Bounds calculateContainerBoundsEndless()
        {
            float height = (platforms.Count + 1) * values.levelHeight;
            return new Bounds(container.position + Vector3.up * (height * 0.5f), Vector3.up * height);
        }

        public float GetLevelY(int level)
        {
            return container.position.y + level * values.levelHeight;
        }

        public bool isLastPlatform(int idx)
        {
            if (GameManager.instance.isEndless())
            {
                return LevelingManager.Instance && LevelingManager.Instance.IsLevelingActive && idx >= LevelingManager.Instance.GetAmountOfStacks();
            }
            return idx >= GameManager.instance.levelNumber;
        }

        /// <summary>
        /// The side the platform after idx comes from: 1 right, -1 left, 0 after the last one.
        /// </summary>
        public int getPlatformDirection(int idx)
        {
            return isLastPlatform(idx) ? 0 : Side(idx + 1);
        }

        int Side(int idx)
        {
            return idx % 2 == 0 ? 1 : -1;
        }

        /// <summary>
        /// An endless run takes its chance from values, a level run from its level.
        /// </summary>
        bool RollFireball()
        {
            int chance = GameManager.instance.isEndless() ? values.fireballChance : LevelManager.LevelManager.instance.ActiveLevel.fireballChance;
            return Random.Range(0, 100) < chance;
        }

        /// <summary>
        /// Currency comes every currencyRangeMin to currencyRangeMax platforms, one for each pickup.
        /// </summary>
        int NextCurrency(int idx)
        {
            return idx + Random.Range(GameManager.instance.currencyRangeMin, GameManager.instance.currencyRangeMax + 1);
        }

        void Spawn(int idx, bool fireball)
        {
            current = Instantiate(fireball ? fireballPrefab : platformPrefab, container).GetComponent<Platform>();
            current.Init(idx, fireball, Side(idx), values);
            if (!fireball && GameManager.instance.CurrencyEnabled() && idx >= nextCurrency)
            {
                current.currency = Instantiate(GameManager.instance.currencyObject, current.transform);
                current.currency.transform.localPosition = Vector3.up * GameManager.instance.currencyVerticalOffset;
                nextCurrency = NextCurrency(idx);
            }
            platforms.Add(current);
        }

        public void OnLanded(Platform platform, bool byCollision)
        {
            if (byCollision)
            {
                Score += LevelingManager.Instance ? LevelingManager.Instance.BaseScore : 1;
            }
            currentPlatformsCount++;
            if (LevelingManager.Instance && LevelingManager.Instance.IsLevelingActive)
            {
                LevelingManager.Instance.LevelProgress(currentPlatformsCount);
            }
            if (platform.currency)
            {
                Player.Instance.currencyCount++;
                Destroy(platform.currency);
            }

            if (isLastPlatform(platform.idx))
            {
                GameManager.instance.runCompleted();
            }
            else
            {
                Spawn(platform.idx + 1, RollFireball());
            }
        }
    }
}
