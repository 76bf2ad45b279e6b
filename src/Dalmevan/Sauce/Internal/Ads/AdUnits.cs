/*
 * Holds three ad unit identifiers (banner, interstitial, rewarded video) as a serializable object
 * whose public fields Unity can edit in the inspector. IsEmpty reports true only when none of the
 * three is set.
 */
using System;
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads
{
    [Serializable]
    public class AdUnits
    {   
        [Tooltip("Leave blank if you don't want banner ads in your game")]
        public string BannerAdUnit = string.Empty;
        [Tooltip("Leave blank if you don't want interstitial ads in your game")]
        public string InterstitialAdUnit = string.Empty;
        [Tooltip("Leave blank if you don't want rewarded video ads in your game")]
        public string RewardedVideoAdUnit = string.Empty;

        /// <summary>
        /// Sets every field to string.Empty rather than null, so a fresh instance counts as empty.
        /// </summary>
        public AdUnits() { BannerAdUnit = string.Empty; InterstitialAdUnit = string.Empty; RewardedVideoAdUnit = string.Empty; }

        public AdUnits(string bannerAdUnit, string interstitialAdUnit, string rewardedVideoAdUnit)
        {
            this.BannerAdUnit = bannerAdUnit;
            this.InterstitialAdUnit = interstitialAdUnit;
            this.RewardedVideoAdUnit = rewardedVideoAdUnit;
        }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(BannerAdUnit)
                && string.IsNullOrEmpty(InterstitialAdUnit)
                && string.IsNullOrEmpty(RewardedVideoAdUnit);
        }
    }
}
