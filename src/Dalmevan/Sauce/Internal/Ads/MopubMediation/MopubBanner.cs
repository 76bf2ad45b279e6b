/*
 * Connects a banner ad unit to the MoPub plugin. The constructor loads the banner plugins for the
 * unit and subscribes to MoPubManager's static load, fail and click events. Each handler ignores
 * events for other ad units before passing them to the BannerAd callbacks. Show creates the banner
 * at bottom centre and makes it visible, while Hide and Destroy touch the native banner only while
 * _isShowing is set.
 */
using Dalmevan.Sauce.Internal.Utils;
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads.MopubMediation
{
	public class MopubBanner : BannerAd
    {
        public MopubBanner(string adUnit) : base("Mopub", adUnit)
        {
            MoPubWrapper.LoadBannerPluginsForAdUnits(adUnit);

            // Subscribing here ties the MoPubManager events to this instance until
            // UnregisterEvents removes them.
            RegisterEvents();
        }

        public override void Show()
        {
            base.Show();

            MoPubAndroid.CreateBanner(_adUnit, MoPubBase.AdPosition.BottomCenter);
            MoPubAndroid.ShowBanner(_adUnit, true);
        }

        public override void Hide()
        {
            if(_isShowing)
            {
                MoPubAndroid.ShowBanner(_adUnit, false);
            }

            base.Hide();
        }

        public override void Destroy()
        {
            if(_isShowing)
            {
                MoPubAndroid.DestroyBanner(_adUnit);
            }

            base.Destroy();
        }

        #region Events

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            MoPubManager.OnAdLoadedEvent += OnMoPubAdLoaded;
            MoPubManager.OnAdFailedEvent += OnMoPubAdFailed;
            MoPubManager.OnAdClickedEvent += OnMoPubAdClicked;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            MoPubManager.OnAdLoadedEvent -= OnMoPubAdLoaded;
            MoPubManager.OnAdFailedEvent -= OnMoPubAdFailed;
            MoPubManager.OnAdClickedEvent -= OnMoPubAdClicked;
        }

        private void OnMoPubAdFailed(string adUnit, string errorMsg)
        {
            // MoPubManager events are static and shared by every ad unit, so without this filter
            // one banner would react to another unit's events.
            if (adUnit != _adUnit)
            {
                return;
            }

            OnAdFailedCallback(errorMsg);
        }

        private void OnMoPubAdLoaded(string adUnit, float height)
        {
            if (adUnit != _adUnit)
            {
                return;
            }

            OnAdLoadedCallback(height);
        }

        private void OnMoPubAdClicked(string adUnit)
        {
            if (adUnit != _adUnit)
            {
                return;
            }

            OnAdClickedCallback();
        }

        #endregion
    }
}
