/*
 * Tracks the active level as a category index and a level index, and starts it: GameManager gets
 * the level's game mode and its platform count as the level number, then the main camera animates
 * to gameplay. Completed levels are loaded through ES2 from "Levels" in Awake and saved back
 * whenever a new one is added. Failed runs are reported to GameAnalytics as a design event.
 */
using System.Collections.Generic;
using Alrenix.StackJump.Gameplay;
using GameAnalyticsSDK;
using UnityEngine;

namespace Alrenix.StackJump.LevelManager
{
    /// <summary>
    /// Starts the chosen level (GameManager takes its game mode, and its platform count as the
    /// level number) and keeps the completed levels, saved under "Levels".
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        public static LevelManager instance;

        public LevelSettings levelSettings;

        [System.NonSerialized]
        public int ActiveCategoryID;
        [System.NonSerialized]
        public int ActiveLevelID;

        List<Level.Level> completed = new List<Level.Level>();

        public LevelData ActiveLevel
        {
            // Reads through both indexes on every call. Before any level is chosen, both are 0,
            // which gives the first level of the first category.
            get { return levelSettings.categories[ActiveCategoryID].levels[ActiveLevelID]; }
        }

        void Awake()
        {
            instance = this;
            if (ES2.Exists("Levels"))
            {
                completed = ES2.LoadList<Level.Level>("Levels");
            }
        }

        public void StartGameWithLevelSettings(LevelSettings.LevelCategory category, LevelData data)
        {
            // IndexOf matches by reference, so the arguments must be the objects held in
            // levelSettings. An object not found there gives -1.
            ActiveCategoryID = levelSettings.categories.IndexOf(category);
            ActiveLevelID = category.levels.IndexOf(data);
            StartGameWithLevelSettings();
        }

        /// <summary>
        /// Starts the active level, again after a failed run.
        /// </summary>
        public void StartGameWithLevelSettings()
        {
            LevelData data = ActiveLevel;
            GameManager.instance.gameMode = data.gameMode;
            GameManager.instance.levelNumber = data.platformCount;
            Camera.main.GetComponent<CameraFollow>().StartAnimationFromCurrentPosition("toGameplay");
        }

        public bool GetLevelCompleted(int category, int level)
        {
            return completed.Exists(l => l.category == category && l.level == level);
        }

        public void ActiveLevelCompleted()
        {
            // Only a first completion is added and saved, so clearing a level again writes
            // nothing.
            if (!GetLevelCompleted(ActiveCategoryID, ActiveLevelID))
            {
                completed.Add(new Level.Level { category = ActiveCategoryID, level = ActiveLevelID });
                ES2.Save(completed, "Levels");
            }
        }

        public void SendLevelFailedAnalytics()
        {
            // The event id holds both indexes counted from 0. For example, category 1, level 3
            // gives "LevelFailed:1:3".
            GameAnalytics.NewDesignEvent("LevelFailed:" + ActiveCategoryID + ":" + ActiveLevelID);
        }
    }
}
