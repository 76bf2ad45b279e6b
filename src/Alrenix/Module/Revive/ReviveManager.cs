/*
 * Answers the revive request event. If the player can neither pay nor watch a rewarded video, it
 * sends OnReviveRefused and stops there. Otherwise it opens the revive screen, showing a button
 * for each option that is possible. GetStatus also picks the screen's message: close to the high
 * score, close to a locked character's challenge, or plain. It stores the scores it compared in
 * public properties.
 */
using UnityEngine;
using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using Alrenix.Module.Character;
using Alrenix.StackJump.Gameplay;
using Alrenix.StackJump.Level;
using Dalmevan.Sauce.Internal.Ads;

namespace Alrenix.Module.Revive
{
    /// <summary>
    /// Answers the revive request: a revive is paid with currency (when currency is on and the player
    /// can afford the price) or by a rewarded video (when one is loaded); with neither it is refused and
    /// the run ends. The screen comes from UIData's prefab, placed under UIParent.
    /// </summary>
    public class ReviveManager : Singleton<ReviveManager>
    {
        public ReviveUIData UIData;
        public Transform UIParent;
        public float reviveTime = 5f;
        public int revivePrice = 50;
        public float almostShare = 0.75f;

        public int CurrentScore { get; private set; }
        public int HighScore { get; private set; }
        public int CurrentChallengeValue { get; private set; }
        public int CurrentChallengeRequired { get; private set; }

        ReviveScreen screen;

        protected override void AwakeSingleton()
        {
            // The screen is created in Awake, so it already exists when requests start arriving
            // after Start subscribes.
            GameObject ui = Instantiate(UIData.UIPrefab, UIParent);
            ui.SetActive(true);
            screen = ui.GetComponent<ReviveScreen>();
        }

        void Start()
        {
            GameEventManager.Instance.Subscribe("OnReviveRequestEvent", OnReviveRequest);
        }

        public float GetReviveTime()
        {
            return reviveTime;
        }

        public int GetRevivePrice()
        {
            return revivePrice;
        }

        public void DoCloseReviveMenu()
        {
            screen.CloseMenu();
        }

        void OnReviveRequest(object sender, GameEventArgs args)
        {
            // Paying needs both currency switched on and a TotalCurrency balance of at least
            // revivePrice.
            bool canPay = GameManager.instance.CurrencyEnabled() && StatManager.Instance.GetStatFromName("TotalCurrency").CanSpendCurrency(revivePrice);
            bool canWatch = DalmevanAds.IsRewardedVideoAvailable();
            // Only "neither option" leads to No; GetStatus then decides which Yes applies.
            CanDoRevive status = GetStatus(canPay || canWatch);
            if (status == CanDoRevive.No)
            {
                GameEventManager.Instance.Notify("OnReviveRefused", new GameEventArgs());
                return;
            }

            screen.SetStatus(status);
            // The pay button is found by its child name, so renaming it in the prefab breaks this
            // lookup.
            screen.menuScreen.transform.Find("buttonRevive").gameObject.SetActive(canPay);
            screen.SetVideoButton(canWatch);
            screen.OpenMenu();
        }

        CanDoRevive GetStatus(bool possible)
        {
            if (!possible)
            {
                return CanDoRevive.No;
            }

            CurrentScore = ChunksManager.instance.Score;
            HighScore = ChunksManager.instance.highScore;
            // With almostShare 0.75 and a high score of 200, scores from 150 to 199 count as close
            // to the high score.
            if (CurrentScore < HighScore && CurrentScore >= HighScore * almostShare)
            {
                return CanDoRevive.YesHighScore;
            }

            // The locked challenge closest to completion; a score challenge counts this run's score.
            float best = 0;
            foreach (CharacterItem c in CharacterManager.Instance.CharacterSettings.Characters)
            {
                // Skips characters without a requirement and those already unlocked.
                if (!c.UnlockRequirement || CharacterManager.Instance.UnlockData[c.ID].CharacterUnlocked)
                {
                    continue;
                }
                int value = StatManager.Instance.GetStatValue(c.Statistic).GetValue<int>();
                if (c.Statistic == "TopScore")
                {
                    value = Mathf.Max(value, CurrentScore);
                }
                // Example: a requirement of 40 with 32 reached gives a share of 0.8.
                float share = (float)value / c.Value;
                // Only shares above 0 are kept. If nothing is kept, the challenge properties keep
                // their values from an earlier request.
                if (share > best)
                {
                    best = share;
                    CurrentChallengeValue = value;
                    CurrentChallengeRequired = c.Value;
                }
            }
            // A share of 0.8 with almostShare 0.75 gives YesChallenge. A share of 1 or more, or
            // one below 0.75, gives plain Yes.
            return best >= almostShare && best < 1 ? CanDoRevive.YesChallenge : CanDoRevive.Yes;
        }
    }
}
