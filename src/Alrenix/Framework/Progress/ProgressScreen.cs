/*
 * Menu screen that builds one stat bar and one circle segment per registered progress item, fills
 * them from ProgressManager, and animates them in and out. GenerateProgressMenu creates the circle
 * segments at once and starts a coroutine that spawns stat bars one per delay, then calls
 * UpdateMenu. Later refreshes through UpdateProgressMenu hide every cached animator and re-enable
 * them one by one. ProgressStatBars is indexed in step with ProgressManager.ProgressItems, so both
 * keep the same order. Closing plays the cached animations backwards, last first, after their
 * start delays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Alrenix.Framework.Menu;
using Alrenix.Framework.Utility;
using System;

namespace Alrenix.Framework.Progress
{
    public class ProgressScreen : MenuScreenBase
    {
        [Header("Progress Screen")]
        public Color[] StatColors;

        [HideInInspector]
        public ProgressStatItem[] ProgressStatList2; //Cached StatItems

        public GameObject StatBarPrefab;
        public GameObject CircleBarPrefab;
        public GameObject StatListPrefab;

        public Transform StatBarHolder;
        public Transform CircleBarHolder;
        public Transform StatsPanel;

        public Text TotalPercentageText;

        public struct ProgressStatBar
        {
            public Image BackgroundBar;
            public I2.Loc.Localize StatNameText;
            public Text StatProgressText;
            public Image CircleBar;
        }

        /// <summary>
        /// Null until GenerateProgressMenu runs. UpdateProgressMenu uses that null to choose
        /// between building and only refreshing.
        /// </summary>
        ProgressStatBar[] ProgressStatBars;

        public string StatAnimationName;
        public bool ScaleHeight;
        public float ScaleHeightSize;
        public float ScaleHeightSpace;
        public float startOutDelayBottom;

        [Header("Stat Animations")]
        public float startOutDelay = 0.2f;
        public float PanelAppearanceDelay = 0.1f;
        public float BottomPanelAppearanceDelay = 0.1f;

        [HideInInspector]
        public List<AlrenixAnimator> animations = new List<AlrenixAnimator>();
        [HideInInspector]
        public List<AlrenixAnimator> bottomAnimations = new List<AlrenixAnimator>();

        public void GenerateProgressMenu()
        {
            // Does nothing while the screen object is inactive, leaving ProgressStatBars
            // unchanged.
            if (!gameObject.activeInHierarchy)
                return;

            //Caching stat items
            if (ProgressStatList2 == null || ProgressStatList2.Length == 0)
                ProgressStatList2 = GetComponentsInChildren<ProgressStatItem>(true);

            //Stat Bars
            int ProgressItemCount = ProgressManager.Instance.ProgressItems.Count;
            // Sized from the current item count. The spawning coroutine and the circle loop below
            // both fill entries of this array by index.
            ProgressStatBars = new ProgressStatBar[ProgressItemCount];
            MovementEffects.Timing.RunCoroutine(SpawnStatBar(ProgressItemCount, PanelAppearanceDelay));

            //Circle Bars
            for (int i = 0; i < ProgressItemCount; ++i)
            {
                GameObject CircleBarObject = Instantiate(CircleBarPrefab, CircleBarHolder);
                CircleBarObject.SetActive(true);

                CircleBarObject.transform.localPosition = Vector3.zero;
                CircleBarObject.transform.localScale = Vector3.one;
                // After Instantiate, childCount - 2 - i places each new circle just before the
                // previous one and keeps the holder's last child at the end. With children A, B,
                // the first circle gives A, C0, B and the second gives A, C1, C0, B, so later
                // circles draw beneath earlier ones.
                CircleBarObject.transform.SetSiblingIndex(CircleBarHolder.transform.childCount - 2 - i);

                ProgressStatBars[i].CircleBar = CircleBarObject.GetComponent<Image>();
                // Colours cycle through StatColors by item index.
                ProgressStatBars[i].CircleBar.color = GetStatColor(i);
            }

            // Caching only animations containing the bottom animation name
            bottomAnimations.Clear();
            AlrenixAnimator[] anims = StatsPanel.GetComponentsInChildren<AlrenixAnimator>();
            for(int i = 0; i < anims.Length; i++)
            {
                if (anims[i].animationId == StatAnimationName)
                    bottomAnimations.Add(anims[i]);
            }

        }

        IEnumerator<float> SpawnStatBar(int statCount, float delay)
        {
            GameObject StatBarObject = null;
            RectTransform StatTransform = null;

            for (int i = 0; i < statCount; ++i)
            {
                StatBarObject = Instantiate(StatBarPrefab, StatBarHolder);
                StatBarObject.SetActive(false);

                StatTransform = StatBarObject.GetComponent<RectTransform>();
                // Moves each bar 120 units lower per index from the prefab's own anchored
                // position, so bar 2 sits 240 below bar 0.
                StatTransform.anchoredPosition += new Vector2(0, -120 * i);
                StatTransform.localScale = Vector3.one;

                ProgressStatBars[i].BackgroundBar = StatBarObject.GetComponentInChildren<Image>(true);
                StatBarObject.SetActive(true);

                StatBarObject.name += "(" + i + ")";
                this.animations.Add(StatBarObject.GetComponent<AlrenixAnimator>());

                Color c = GetStatColor(i);
                // The bar background uses the stat colour at an alpha of 180 out of 255.
                c.a = 180f / 255f;
                ProgressStatBars[i].BackgroundBar.color = c;

                // Takes the first Localize and the second Text under the bar, so the prefab's
                // child order decides which Text shows the count. The item's ID string is then
                // used as the localization term.
                ProgressStatBars[i].StatNameText = StatBarObject.GetComponentsInChildren<I2.Loc.Localize>()[0];
                ProgressStatBars[i].StatProgressText = StatBarObject.GetComponentsInChildren<Text>()[1];
                ProgressStatBars[i].StatNameText.SetTerm(ProgressManager.Instance.ProgressItemNames[i]);

                // An index equal to childCount moves the bar to the end of its siblings.
                StatBarObject.transform.SetSiblingIndex(StatBarHolder.transform.childCount);
                StatBarObject.transform.localPosition = new Vector3(StatBarObject.transform.localPosition.x, StatBarObject.transform.localPosition.y, 0);

                if (ScaleHeight)
                {
                    // Shares ScaleHeightSize among the bars after a 15-unit gap between each pair.
                    // With size 600 and 4 bars, (600 - 45) / 4 = 138.75 each. statCount is at
                    // least 1 inside this loop, so the division has a nonzero divisor.
                    StatBarObject.GetComponent<LayoutElement>().minHeight = (ScaleHeightSize - 15 * (statCount >= 1? statCount - 1 : 0)) / statCount;
                }

                // Bars appear one per delay, and UpdateMenu runs only after the last one.
                yield return MovementEffects.Timing.WaitForSeconds(delay);
            }

            UpdateMenu();

            yield break;
        }
        
        public void UpdateProgressMenu()
        {
            // Skips all work while the screen object is inactive or has no children.
            if (!IsEnabled())
                return;

            if (ProgressStatBars == null)
            {
                // The first refresh builds the bars instead. The builder's coroutine writes the
                // values itself when it finishes.
                GenerateProgressMenu();
                return;
            }

            for (int i = 0; i < animations.Count; ++i)
            {
                // Every bar is hidden first so that the coroutine below re-enables them one per
                // delay, in sequence.
                animations[i].gameObject.SetActive(false);
            }

            MovementEffects.Timing.RunCoroutine(EnableStatBars(animations, PanelAppearanceDelay));

            for (int i = 0; i < bottomAnimations.Count; ++i)
            {
                bottomAnimations[i].gameObject.SetActive(false);
            }

            MovementEffects.Timing.RunCoroutine(EnableStatBars(bottomAnimations, BottomPanelAppearanceDelay));

            // Values are written immediately, before the bars finish reappearing.
            UpdateMenu();
        }

        IEnumerator<float> EnableStatBars(List<AlrenixAnimator> animations, float delay)
        {
            //As you can only do translation animations in the UI, this works
            //Lets the animation finish before enabling the next bar
            for (int i = 0; i < animations.Count; ++i)
            {
                animations[i].gameObject.SetActive(true);
                yield return MovementEffects.Timing.WaitForSeconds(delay);
            }
        }

        public void UpdateMenu()
        {
            // statCount is the current item count, while the loop runs over the bars built
            // earlier. Each item's share of the circle is its fraction divided by statCount.
            int statCount = ProgressManager.Instance.ProgressItems.Count;

            TotalPercentageText.text = ProgressManager.Instance.ProgressPercentage.ToString("N0") + "%";

            float fraction = 0;
            // An item registered after the bars were built has no bar.
            for (int i = 0; i < ProgressStatBars.Length; i++)
            {
                if (ProgressStatBars[i].StatProgressText != null)
                {
                    ProgressStatBars[i].StatProgressText.text = ProgressManager.Instance.ProgressItems[i].Progress.Divident.ToString() + "/" +
                        ProgressManager.Instance.ProgressItems[i].Progress.Divisor.ToString();
                }
                
                if(ProgressStatBars[i].CircleBar != null)
                {
                    // Each circle fills to the running total so the segments stack. Two items at
                    // 0.5 and 1.0 give fills 0.25 and 0.75, and since later circles sit beneath
                    // earlier ones, each shows only its own slice.
                    ProgressStatBars[i].CircleBar.fillAmount = fraction + (ProgressManager.Instance.ProgressItems[i].Progress.Fraction / statCount);
                    fraction += ProgressManager.Instance.ProgressItems[i].Progress.Fraction / statCount;
                }
                
            }

            for (int i = 0; i < ProgressStatList2.Length; i++)
            {
                ProgressStatList2[i].UpdateMenu();
            }
        }

        protected override void OnMenuOpen()
        {
            // Refreshes only when the menu screen object is active in the hierarchy.
            if (menuScreen.activeInHierarchy)
            {
                UpdateProgressMenu();
            }
        }

        Color GetStatColor(int id)
        {
            if (StatColors.Length == 0)
                return Color.white;

            // Example: with three colours, item 4 uses colour 1.
            return StatColors[id % StatColors.Length];
        }

        public bool IsEnabled()
        {
            if (!menuScreen.activeInHierarchy)
                return false;

            // A menu screen without children counts as not shown.
            if (menuScreen.transform.childCount == 0)
                return false;

            return true;
        }

        #region Menu Buttons
        public void OpenLeaderboardMenu()
        {
            SetActive();
        }

        public override void CloseMenu()
        {
            base.CloseMenu();

            // Close both top and bottom stat bar animations
            Invoke("CloseTopStatBars", startOutDelay);
            Invoke("CloseBottomStatBars", startOutDelayBottom);
        }

        public void CloseTopStatBars()
        {
            MovementEffects.Timing.RunCoroutine(AnimateTopStatBars());
        }

        public void CloseBottomStatBars()
        {
            MovementEffects.Timing.RunCoroutine(AnimateBottomStatBars());
        }

        IEnumerator<float> AnimateTopStatBars()
        {
            // Reverses from the last bar to the first, one per PanelAppearanceDelay, mirroring the
            // opening order.
            for (int i = animations.Count - 1; i >= 0; --i)
            {
                animations[i].DoAnimateBackwardsWithNewDelay(0);
                yield return MovementEffects.Timing.WaitForSeconds(PanelAppearanceDelay);
            }
        }

        IEnumerator<float> AnimateBottomStatBars()
        {
            for (int i = bottomAnimations.Count - 1; i >= 0; --i)
            {
                bottomAnimations[i].DoAnimateBackwardsWithNewDelay(0);
                yield return MovementEffects.Timing.WaitForSeconds(BottomPanelAppearanceDelay);
            }
        }

        public void SetActive()
        {

        }

        IEnumerator<float> SetActiveWhenAuthenticated()
        {
            yield return 0;
        }
        #endregion
    }
}
