/*
 * Sends the framework's progress, reward and revive events to GameAnalytics as design events, with
 * the given number as the event value.
 */
using Alrenix.Framework.Rewards;
using GameAnalyticsSDK;

namespace Alrenix.Framework.Analytics
{
    /// <summary>
    /// The framework's analytics, sent as GameAnalytics design events.
    /// </summary>
    public static class AnalyticsManager
    {
        public static void ProgressUpdated(int percent)
        {
            GameAnalytics.NewDesignEvent("Progress:Updated", percent);
        }

        public static void RewardActivated(Reward reward, int value)
        {
            // The event name is built from the reward's type, so each reward type gets its own
            // event.
            GameAnalytics.NewDesignEvent("Reward:" + reward.GetRewardType(), value);
        }

        public static void ReviveActivated(int price)
        {
            GameAnalytics.NewDesignEvent("Revive:Activated", price);
        }
    }
}
