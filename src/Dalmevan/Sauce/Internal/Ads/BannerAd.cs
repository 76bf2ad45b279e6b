/*
 * Holds the shown state and the listeners of one banner on a mediation ad unit, and logs each step
 * with both names. Show, Hide, Destroy and event registration are virtual. Subclasses raise the
 * protected callbacks, which pass load and failure on to OnAdLoaded and OnAdFailed.
 */
using Dalmevan.Sauce.Internal.Utils;
using System;

namespace Dalmevan.Sauce.Internal.Ads
{
    /// <summary>
    /// Base for banners, like InterstitialAd: subclasses do the mediation calls and report back through the protected callbacks.
    /// </summary>
    public class BannerAd
    {
        private const string TAG = "BannerAd";

        public Action OnAdLoaded;
        public Action OnAdFailed;

        protected string _adUnit;
        protected bool _isShowing;
        private string _mediation;

        public BannerAd(string mediation, string adUnit)
        {
            _mediation = mediation;
            _adUnit = adUnit;
            DebugLog("Creating a banner");
        }

        public virtual void Show()
        {
            DebugLog("Show");
            _isShowing = true;
        }

        public virtual void Hide()
        {
            DebugLog("Hide");
            _isShowing = false;
        }

        /// <summary>
        /// Destroy clears the listeners through UnregisterEvents, so a later load or failure
        /// reaches no one.
        /// </summary>
        public virtual void Destroy()
        {
            DebugLog("Destroy");
            _isShowing = false;
            UnregisterEvents();
        }

        protected virtual void RegisterEvents()
        {
            DebugLog("RegisterEvents");
        }

        protected virtual void UnregisterEvents()
        {
            DebugLog("UnregisterEvents");
            // With both actions null, the callbacks' ?.Invoke does nothing and only the log line
            // remains.
            OnAdLoaded = null;
            OnAdFailed = null;
        }

        protected void OnAdFailedCallback(string error)
        {
            DebugLog("OnAdFailedCallback: " + error);
            OnAdFailed?.Invoke();
        }

        /// <summary>
        /// The height is only logged; listeners get no argument.
        /// </summary>
        protected void OnAdLoadedCallback(float height)
        {
            DebugLog("OnAdLoadedCallback, height " + height);
            OnAdLoaded?.Invoke();
        }

        protected void OnAdClickedCallback()
        {
            DebugLog("OnAdClickedCallback");
        }

        protected void DebugLog(string message)
        {
            DalmevanLog.Log(TAG, "BannerAd - Mediation: " + _mediation + " - AdUnit: " + _adUnit + " - " + message);
        }
    }
}
