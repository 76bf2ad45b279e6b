/*
 * Runs one MoPub ad unit as a rewarded video on Android: Fetch and Show do the base step, then
 * call MoPubAndroid. The constructor subscribes to MoPubManager's static rewarded video events,
 * and each handler ignores other ad unit ids. Load, fail and close go to the base callbacks, while
 * the reward event only sets Rewarded. Code in the closed callback therefore sees true only when
 * the reward event arrived before the close event.
 */
namespace Dalmevan.Sauce.Internal.Ads.MopubMediation
{
    /// <summary>
    /// Rewarded video through MoPub on Android: the full-screen cycle of InterstitialAd, plus whether the reward came before the close.
    /// </summary>
    public class MopubRewardedVideo : InterstitialAd
    {
        /// <summary>
        /// Stays true until the next Fetch; a close does not clear it.
        /// </summary>
        public bool Rewarded { get; private set; }

        public MopubRewardedVideo(string adUnit, bool autofetch) : base("Mopub", adUnit, autofetch)
        {
            RegisterEvents();
        }

        public void Load()
        {
            Fetch();
        }

        protected override void Fetch()
        {
            base.Fetch();
            // Reset at fetch, not at show, so each loaded video starts unrewarded.
            Rewarded = false;
            MoPubAndroid.RequestRewardedVideo(_adUnit);
        }

        public override void Show()
        {
            base.Show();
            MoPubAndroid.ShowRewardedVideo(_adUnit);
        }

        #region Events

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            MoPubManager.OnRewardedVideoLoadedEvent += OnMoPubLoaded;
            MoPubManager.OnRewardedVideoFailedEvent += OnMoPubFailed;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnMoPubReward;
            MoPubManager.OnRewardedVideoClosedEvent += OnMoPubClosed;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            MoPubManager.OnRewardedVideoLoadedEvent -= OnMoPubLoaded;
            MoPubManager.OnRewardedVideoFailedEvent -= OnMoPubFailed;
            MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnMoPubReward;
            MoPubManager.OnRewardedVideoClosedEvent -= OnMoPubClosed;
        }

        private void OnMoPubLoaded(string adUnit)
        {
            if (adUnit != _adUnit)
            {
                return;
            }

            OnAdLoadedCallback();
        }

        private void OnMoPubFailed(string adUnit, string errorMsg)
        {
            if (adUnit != _adUnit)
            {
                return;
            }

            OnAdFailedCallback();
        }

        private void OnMoPubReward(string adUnit)
        {
            if (adUnit != _adUnit)
            {
                return;
            }

            // The base hears nothing from the reward itself.
            Rewarded = true;
        }

        private void OnMoPubClosed(string adUnit)
        {
            if (adUnit != _adUnit)
            {
                return;
            }

            OnAdClosedCallback();
        }

        #endregion
    }
}
