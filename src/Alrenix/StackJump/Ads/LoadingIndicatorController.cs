using UnityEngine;
using Alrenix.Framework.Utility;

namespace Alrenix.StackJump.Ads
{
    /// <summary>
    /// The spinner shown while an ad is loading or playing.
    /// </summary>
    public class LoadingIndicatorController : Singleton<LoadingIndicatorController>
    {
        public GameObject indicator;

        public void ShowIndicator()
        {
            indicator.SetActive(true);
        }

        public void HideIndicator()
        {
            indicator.SetActive(false);
        }
    }
}
