/*
 * Tracks whether an interstitial ad is loaded and passes ad lifecycle callbacks on to public
 * Action hooks. Subclasses override the virtual Fetch, Show, RegisterEvents and UnregisterEvents
 * to wire them to a mediation SDK. A load resets the retry backoff and marks the ad loaded, and a
 * failure starts the backoff when autofetch is on. A close runs Complete, which fires OnComplete
 * once, drops it, and fetches again when autofetch is on.
 */
using Dalmevan.Sauce.Internal.Utils;
using System;
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads
{
	public class InterstitialAd
	{
		private const string TAG = "InterstitialAd";

		public Action OnComplete;
		public Action OnAdClicked;
		public Action OnAdLoaded;
		public Action OnAdFailed;

		protected string _adUnit;
		private string _mediation;
		private bool _loaded;
        private bool _autofetch;
		private ExponentialBackoff.ExpBackoff _backoff;

		public InterstitialAd(string mediation, string adUnit, bool autofetch)
		{
			DebugLog("Creating an interstitial for ad unit " + adUnit);

			this._mediation = mediation;
			this._adUnit = adUnit;
            _autofetch = autofetch;

			// The backoff is given Fetch as the action to retry after failures, and each
			// successful load resets it.
			_backoff = ExponentialBackoff.CreateExpBackoff(Fetch, TAG);
		}

		protected virtual void Fetch()
		{
			DebugLog("Fetch");
			_loaded = false;
		}
        
        protected void AutoFetch()
        {
            if (_autofetch)
            {
                Fetch();
            }
            else
            {
                DebugLog("AUTOFETCH IS DISABLED. IF THIS IS FOR TEST PURPOSES, IGNORE THIS MESSAGE");
            }
        }

		public virtual void Show()
		{
			DebugLog("Show");
		}

		public virtual bool IsLoaded()
		{
			return _loaded;
		}

		protected void Complete()
		{
			// Cleared before the callback runs, so the base IsLoaded already reports false inside
			// OnComplete.
			_loaded = false;

			if (OnComplete != null)
				OnComplete();

			// OnComplete is cleared after firing, so a caller must set it again before each Show.
			OnComplete = null;

			AutoFetch();
		}

		public void Destroy()
		{
			DebugLog("Destroy");
			//nothing to destroy here
			UnregisterEvents();
		}

		#region Events 

		#pragma warning disable 109
		protected virtual void RegisterEvents()
		{
			DebugLog("RegisterEvents");
		}
		#pragma warning restore 109

		protected virtual void UnregisterEvents()
		{
			DebugLog("UnregisterEvents");
			OnComplete = null;
			OnAdClicked = null;
			OnAdFailed = null;
			OnAdLoaded = null;
		}

		protected void OnAdLoadedCallback()
		{
			DebugLog("OnAdLoadedCallback");
			_backoff.Reset();
			_loaded = true;

			if (OnAdLoaded != null)
				OnAdLoaded();
		}

		protected void OnAdClickedCallback()
		{
			DebugLog("OnAdClickedCallback");

			if (OnAdClicked != null)
				OnAdClicked();
		}

		protected void OnAdClosedCallback()
		{
			DebugLog("OnAdClosedCallback");
			Complete();
		}

		protected void OnAdExpiredCallback()
		{
            DebugLog("OnAdExpiredCallback");
			AutoFetch();
		}

		protected void OnAdFailedCallback()
		{
			DebugLog("OnAdFailedCallback");

			// Without autofetch, a failure only notifies OnAdFailed and no retry is scheduled.
			if (_autofetch)
			{
				_backoff.Start();
			}

			if (OnAdFailed != null)
				OnAdFailed();
		}
		#endregion

		protected void DebugLog(string message)
		{
			DalmevanLog.Log( TAG, "InterstitialAd - Mediation: " + _mediation + " - AdUnit: " + _adUnit + " - " + message);
		}
	}
}
