using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.StackJump.UI
{
    /// <summary>
    /// The "+N" of a level's currency reward.
    /// </summary>
    public class CurrencyRewardText : MonoBehaviour
    {
        public static CurrencyRewardText Instance;

        public Text rewardText;

        void Awake()
        {
            Instance = this;
        }

        public void SetCurrency(int amount)
        {
            rewardText.text = "+" + amount;
        }
    }
}
