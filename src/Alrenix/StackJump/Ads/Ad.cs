using System;
using Alrenix.Framework.Utility;
using Dalmevan.Sauce.Internal.Ads;

namespace Alrenix.StackJump.Ads
{
    /// <summary>
    /// The game's ads through DalmevanAds, on the ad units set before Awake. Each play calls back
    /// once: onDone, or exactly one of onWatched and onClosedEarly (closed early too when no video is loaded).
    /// </summary>
    public class Ad : Singleton<Ad>
    {
        public AdUnits adUnits;
        public bool AdsEnabled = true;

        protected override void AwakeSingleton()
        {
            DalmevanAds.Init(adUnits);
        }

        public void PlayInterstitialAd(Action onDone)
        {
            if (!DalmevanAds.ShowInterstitial(onDone))
            {
                onDone();
            }
        }

        public void PlayRewardAd(Action onWatched, Action onClosedEarly)
        {
            if (!DalmevanAds.ShowRewardedVideo(onWatched, onClosedEarly))
            {
                onClosedEarly();
            }
        }
    }
}
