/*
 * Counts the ends of runs in PlayerPrefs and shows a two-button rating dialog when the count
 * reaches requestsBeforePrompt. Rate opens the store page for the app's bundle identifier; any
 * other answer sets the count back to 0.
 */
using UnityEngine;

namespace Alrenix.StackJump.RateUs
{
    /// <summary>
    /// Asks for a rating at the requestsBeforePrompt-th end of a run; "Later" starts the count over.
    /// </summary>
    public class RateUs : MonoBehaviour
    {
        public static RateUs instance;

        public int requestsBeforePrompt = 5;

        const string RequestsKey = "RateUsRequests";

        void Awake()
        {
            instance = this;
        }

        public void OnRateRequest()
        {
            int requests = PlayerPrefs.GetInt(RequestsKey, 0) + 1;
            PlayerPrefs.SetInt(RequestsKey, requests);
            // Only the exact count prompts. Rate does not reset the count, so with 5 it goes on to
            // 6, 7 and higher, and no later run asks again.
            if (requests == requestsBeforePrompt)
            {
                NPBinding.UI.ShowAlertDialogWithMultipleButtons("Rate us", "Enjoying the game? Please rate it!", new string[] { "Later", "Rate" }, OnPromptClosed);
            }
        }

        void OnPromptClosed(string buttonPressed)
        {
            if (buttonPressed.Equals("Rate"))
            {
                NPBinding.Utility.OpenStoreLink(NPBinding.Utility.GetBundleIdentifier());
            }
            else
            {
                PlayerPrefs.SetInt(RequestsKey, 0);
            }
        }
    }
}
