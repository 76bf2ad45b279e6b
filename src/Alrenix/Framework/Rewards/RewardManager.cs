/*
 * Asset that holds a list of Reward assets.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alrenix.Framework.Rewards
{
    public class RewardManager : ScriptableObject
    {
        public List<Reward> Rewards;
    }
}
