/*
 * ScriptableObject describing one reward: a fixed or ranged integer amount, display settings, and
 * a RewardType named by string. GrantReward draws the amount once through GetValue and raises a
 * game event named after the type. It then resolves the RewardType subclass by name through
 * reflection, lets that subclass apply the reward, and reports to analytics. GetValueString
 * formats the amount according to the type's flags, checking ShowNothing, then time, then enum,
 * then plain number or range.
 */
using Alrenix.Framework.Analytics;
using Alrenix.Framework.Events;
using Alrenix.Framework.Menu;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Framework.Rewards
{
    public class RewardEvent
    {
        public const string OnRewardEarned = "Reward";
    }

    [CreateAssetMenu(fileName = "Reward1", menuName = "Alrenix Template/Reward")]
    public class Reward : ScriptableObject
    {
        public int rewardEventInt;

        public string name;
        public string rewardTerm;

        public int selectionIndex;

        [SerializeField]
        public bool isFixed;
        [SerializeField]
        public bool isOrdered; // Used in exclusive multiple rewards to determine if the list of rewards should be ordered or random
        [SerializeField]
        public int intValue;
        [SerializeField]
        public int minValue;
        [SerializeField]
        public int maxValue;
        [SerializeField]
        public int roundTo;

        [SerializeField]
        public bool boolValue;

        public List<int> intListValue;

        [SerializeField]
        public RewardType rewardType = new RewardType();

        /// <summary>
        /// Static, so one value is shared by all rewards; it is set at the start of each
        /// GrantReward.
        /// </summary>
        public static Reward LastReward = null;

        /// <summary>
        /// The value the last GrantReward drew once for its event, grant and analytics.
        /// </summary>
        public int GrantedValue { get; private set; }

        public int GetValue()
        {
            int value = intValue;

            if (!isFixed)
            {
                // Non-fixed rewards draw a new random value on every call, so two calls can
                // differ. GrantReward keeps its single draw in GrantedValue.
                value = RandomRewardValue(minValue, maxValue, roundTo);
            }

            return value;
        }

        public string GetRewardType()
        {
            return rewardType.RewardTypeString;
        }

        public string GetValueString()
        {
            // Flags come from the type class named by RewardTypeString. An unknown name gives
            // Null, so the checks below fall through to the number or range display.
            RewardType.TypeFlags flags = RewardType.GetFlags(rewardType.RewardTypeString);


            if ((flags & RewardType.TypeFlags.ShowNothing) != 0)
            {
                return string.Empty;
            }

            if ((flags & RewardType.TypeFlags.ShowAsTime) != 0)
            {
                // intValue is read as seconds: 3725 gives 1:02:05 and 125 gives 2:05.
                var timeSpan = new TimeSpan(0, 0, intValue);

                if (timeSpan.TotalHours >= 1)
                {
                    return string.Format("{0:0}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
                }
                else
                {
                    return string.Format("{0:0}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
                }
            }


            if ((flags & RewardType.TypeFlags.ShowAsEnum) != 0)
            {
                // intValue indexes the enum names directly. When enumString is null, the code
                // falls through to the number display.
                if (rewardType.enumString != null)
                    return rewardType.enumString[intValue];
            }

            // Fixed rewards, or types whose stored flag lacks AllowRanges, show intValue.
            // Otherwise both ends of the range are rounded down to roundTo, so 15 to 47 by 10
            // shows 10-40.
            if(isFixed || (rewardType.flag & RewardType.TypeFlags.AllowRanges) == 0)
            {
                return intValue.ToString();
            }

            return (RoundValue(minValue).ToString()) + "-" + (RoundValue(maxValue).ToString());
        }

        /// <summary>
        /// Unity's int Range excludes max. With roundTo set, it picks a multiple inside the range,
        /// both ends included. Example: 10 to 50 by 10 gives 10, 20, 30, 40 or 50.
        /// </summary>
        int RandomRewardValue(int min, int max, int roundTo)
        {
            if (roundTo == 0)
                return UnityEngine.Random.Range(min, max);

            // Trace: 15 to 47 by 10 gives multiples from ceil(1.5) = 2 to floor(4.7) = 4, so the
            // result is 20, 30 or 40. The +1 below makes the top multiple reachable.
            int roundToRange = Mathf.CeilToInt((min) / (float)roundTo);
            int roundToMax = Mathf.FloorToInt((max) / (float)roundTo);            

            return (UnityEngine.Random.Range(roundToRange, roundToMax + 1) * roundTo);
        }

        int GetValueFromRange()
        {
            // Unlike RandomRewardValue with roundTo 0, this includes maxValue.
            return UnityEngine.Random.Range(minValue, maxValue + 1);
        }

        int RoundValue(int value)
        {
            if (roundTo > 0)
            {
                // Integer division truncates toward zero: 47 by 10 gives 40 and -47 gives -40.
                value = (value / roundTo) * roundTo;
            }

            return value;
        }

		public static string[] GetRewardTypeStrings()
		{
			return RewardType.GetRewardTypes();
		}

        public void GrantReward()
        {
            LastReward = this;
            GrantedValue = GetValue();

            // The event carries the same GrantedValue that is granted and reported below.
            GameEventManager.Instance.Notify("RewardTotal" + rewardType.RewardTypeString, new GameEventArgs(GrantedValue, 492876847));

            RewardType rewardScript = RewardType.GetRewardTypeFromName(GetRewardType());
            // The subclass instance is newly created and separate from the serialized rewardType
            // field.
            rewardScript.GrantReward(this);

            try
            {
                AnalyticsManager.RewardActivated(this, GrantedValue);
            }
            catch (System.NullReferenceException)
            {
                Debug.LogError("Error in AnalyticsManager! (RewardActivated)");
            }
        }
    }
}
