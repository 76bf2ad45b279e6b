using Dalmevan.Sauce.Internal.Ads.MopubMediation;
using System;

namespace Dalmevan.Sauce.Internal.Ads
{
    /// <summary>
    /// The game's entry to the ads: one interstitial and one rewarded video, on the ad units given to Init (blank: none).
    /// </summary>
    public static class DalmevanAds
    {
        private static MopubInterstitial _interstitial;
        private static MopubRewardedVideo _rewardedVideo;

        public static void Init(AdUnits adUnits)
        {
            _interstitial = null;
            _rewardedVideo = null;

            if (!string.IsNullOrEmpty(adUnits.InterstitialAdUnit))
            {
                _interstitial = new MopubInterstitial(adUnits.InterstitialAdUnit, true);
                _interstitial.Load();
            }

            if (!string.IsNullOrEmpty(adUnits.RewardedVideoAdUnit))
            {
                _rewardedVideo = new MopubRewardedVideo(adUnits.RewardedVideoAdUnit, true);
                _rewardedVideo.Load();
            }
        }

        public static bool IsInterstitialAvailable()
        {
            return _interstitial != null && _interstitial.IsLoaded();
        }

        public static bool IsRewardedVideoAvailable()
        {
            return _rewardedVideo != null && _rewardedVideo.IsLoaded();
        }

        /// <summary>
        /// False, and no callback, when no interstitial is loaded; otherwise onComplete runs once the ad closes.
        /// </summary>
        public static bool ShowInterstitial(Action onComplete)
        {
            if (!IsInterstitialAvailable())
                return false;

            _interstitial.OnComplete = onComplete;
            _interstitial.Show();
            return true;
        }

        /// <summary>
        /// False, and no callback, when no video is loaded; otherwise exactly one of the two runs once the video closes.
        /// </summary>
        public static bool ShowRewardedVideo(Action onWatched, Action onClosedEarly)
        {
            if (!IsRewardedVideoAvailable())
                return false;

            MopubRewardedVideo video = _rewardedVideo;
            video.OnComplete = () => (video.Rewarded ? onWatched : onClosedEarly)();
            video.Show();
            return true;
        }
    }
}
