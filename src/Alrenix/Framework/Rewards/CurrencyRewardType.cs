/*
 * Grants currency rewards by raising UpdateCurrency with the reward's granted value as the first
 * argument. In the default stats, that event adds the value to the Currency stat.
 */
using Alrenix.Framework.Events;

namespace Alrenix.Framework.Rewards
{
    /// <summary>
    /// Currency reward: granted through the game's UpdateCurrency event.
    /// </summary>
    public class CurrencyRewardType : RewardType
    {
        public override string GetRewardType
        {
            get { return "Currency"; }
        }

        public override TypeFlags Flags
        {
            get { return TypeFlags.AllowRanges; }
        }

        public override void GrantReward(Reward reward)
        {
            GameEventManager.Instance.Notify("UpdateCurrency", new GameEventArgs(reward.GrantedValue, 492876847));
        }
    }
}
