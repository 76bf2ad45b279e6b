/*
 * Shows the streak as "x" and the number, for example "x3", on a text object that Show turns on
 * and Hide turns off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.StackJump.UI
{
    /// <summary>
    /// Shows the current perfect-landing streak.
    /// </summary>
    public class PerfectJumpCounterUI : MonoBehaviour
    {
        public static PerfectJumpCounterUI instance;

        public Text counterText;

        void Awake()
        {
            instance = this;
        }

        public void Show(int streak)
        {
            counterText.text = "x" + streak;
            counterText.gameObject.SetActive(true);
        }

        public void Hide()
        {
            counterText.gameObject.SetActive(false);
        }
    }
}
