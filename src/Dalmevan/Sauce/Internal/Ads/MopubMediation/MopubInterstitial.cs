/*
 * Runs one MoPub ad unit as an interstitial on Android under the InterstitialAd base: Fetch and
 * Show each do the base step first, then ask MoPubAndroid to request or show the unit. Results
 * come back on MoPubManager's static events, which the constructor subscribes to. Each handler
 * drops events for other ad unit ids and hands the rest to the base's loaded, failed or closed
 * callback. A static event keeps this object reachable until UnregisterEvents removes the same
 * handlers.
 */
namespace Dalmevan.Sauce.Internal.Ads.MopubMediation
{
    /// <summary>
    /// Interstitial through MoPub on Android.
    /// </summary>
    public class MopubInterstitial : InterstitialAd
    {
        public MopubInterstitial(string adUnit, bool autofetch) : base("Mopub", adUnit, autofetch)
        {
            RegisterEvents();
        }

        /// <summary>
        /// Public way in to the protected Fetch.
        /// </summary>
        public void Load()
        {
            Fetch();
        }

        protected override void Fetch()
        {
            base.Fetch();
            MoPubAndroid.RequestInterstitialAd(_adUnit);
        }

        public override void Show()
        {
            base.Show();
            MoPubAndroid.ShowInterstitialAd(_adUnit);
        }

        #region Events

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            MoPubManager.OnInterstitialLoadedEvent += OnMoPubLoaded;
            MoPubManager.OnInterstitialFailedEvent += OnMoPubFailed;
            MoPubManager.OnInterstitialDismissedEvent += OnMoPubDismissed;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            MoPubManager.OnInterstitialLoadedEvent -= OnMoPubLoaded;
            MoPubManager.OnInterstitialFailedEvent -= OnMoPubFailed;
            MoPubManager.OnInterstitialDismissedEvent -= OnMoPubDismissed;
        }

        /// <summary>
        /// The MoPubManager events are shared by all ad units.
        /// </summary>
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
            // The error message is dropped; the base is only told that the load failed.
            if (adUnit != _adUnit)
            {
                return;
            }

            OnAdFailedCallback();
        }

        private void OnMoPubDismissed(string adUnit)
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
