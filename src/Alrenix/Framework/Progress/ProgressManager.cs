/*
 * Singleton that collects registered ProgressItems and turns them into one overall percentage: the
 * equal-weight mean of each item's percentage. Items add themselves through AddProgressItem, which
 * keeps the list sorted by descending SortPriority. Other code calls SetDirty, and the next Update
 * recalculates: it rebuilds the name and percentage arrays, fills the optional text readout,
 * reports the analytics value, and asks the progress screen cached in Start to refresh.
 */
using Alrenix.Framework.Analytics;
using Alrenix.Framework.Interface;
using Alrenix.Framework.Menu;
using Alrenix.Framework.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework.Progress
{
    public class ProgressManager : Singleton<ProgressManager>
    {
        //Overall Progress
        public List<ProgressItem> ProgressItems;
        public float ProgressPercentage;

        public string[] ProgressItemNames;
        public float[] ProgressItemPercentages;

        public Text ProgressText;
        ProgressScreen progressMenu;

        public bool LoggingEnabled;

        bool isDirty = true;

        protected override void AwakeSingleton()
        {
            if (ProgressItems == null)
                ProgressItems = new List<ProgressItem>();
        }

        void Start()
        {
            RecalculateProgress();

            if (MenuScreenManager.InstanceExists())
            {
                // progressMenu stays null when no MenuScreenManager exists, and Update then skips
                // the screen refresh.
                progressMenu = (ProgressScreen)MenuScreenManager.Instance.GetMenuScreen(typeof(ProgressScreen));
            }
        }

        public void SetDirty()
        {
            isDirty = true;
        }

        private void Update()
        {
            if(isDirty)
            {
                // The flag is cleared before recalculating, so a SetDirty made during the refresh
                // schedules one more pass on the next frame.
                isDirty = false;
                RecalculateProgress();

                if (progressMenu != null)
                    progressMenu.UpdateProgressMenu();
            }
        }

        public void AddProgressItem(ProgressItem instance)
        {
            ProgressItems.Add(instance);

            SortProgressItems();
        }

        void SortProgressItems()
        {
            ProgressItems.Sort((x, y) =>
            {
                if (x == null && y == null)
                    return 0;
                if (x == null)
                    return 1;
                if (y == null)
                    return -1;
                // The negated comparison puts higher SortPriority first and nulls last. Example:
                // priorities 1, 5, 3 sort to 5, 3, 1.
                return -x.SortPriority.CompareTo(y.SortPriority);
            });
        }

        void RecalculateProgress()
        {
            int ProgressItemCount = ProgressItems.Count;

            float progress = 0;

            // Rebuilt on every pass, so the array lengths match the item count that PrintProgress
            // and ProgressScreen index by.
            ProgressItemNames = new string[ProgressItemCount];
            ProgressItemPercentages = new float[ProgressItemCount];

            for (int i = 0; i < ProgressItemCount; ++i)
            {
                float percentage = ProgressItems[i].Progress.Percentage;

                // Each item weighs 1/count, so the loop yields the mean. Items at 50% and 100%
                // give 0.5*50 + 0.5*100 = 75. With no items the loop is skipped and progress stays
                // 0.
                progress += (1f / ProgressItemCount) * percentage;

                ProgressItemNames[i] = ProgressItems[i].ID;
                ProgressItemPercentages[i] = percentage;
            }

            ProgressPercentage = progress;

            LogString("Progress: " + ProgressPercentage);

            if(ProgressText != null)
            {
                ProgressText.text = PrintProgress();
            }

            //Upload progress
            AnalyticsManager.ProgressUpdated((int)ProgressPercentage);
        }

        string PrintProgress()
        {
            int ProgressItemCount = ProgressItems.Count;

            string progressString = string.Empty;

            progressString += "Progress: " + ProgressPercentage.ToString("F2") + "%\n";

            for(int i = 0; i < ProgressItemCount; ++i)
            {
                progressString += ProgressItemNames[i] + ": " + ProgressItemPercentages[i].ToString("F2") + "%\n";
            }

            return progressString;
        }

        void LogString(string str)
        {
            if (LoggingEnabled)
            {
                Debug.Log(str);
            }
        }
    }

}
