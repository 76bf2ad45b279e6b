// Stand-in for the MoPub ad network SDK (global): every ad unit loads at once (unless FailLoads is set, for tests);
// a shown full-screen ad closes on the next frame, a rewarded video as watched. Banners are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MoPubWrapper
{
    /// <summary>
    /// Does nothing in this stub, whereas the MoPub SDK prepares the native banner plugin for each
    /// listed ad unit.
    /// </summary>
    public static void LoadBannerPluginsForAdUnits(params string[] adUnitIds) { }
}

public class MoPubBase
{
    public enum AdPosition { BottomCenter }
}

public class MoPubAndroid : MoPubBase
{
    public static void CreateBanner(string adUnitId, AdPosition position) { MoPubManager.LoadBanner(adUnitId); }
    public static void ShowBanner(string adUnitId, bool shouldShow) { Console.WriteLine("[MoPub] banner " + adUnitId + (shouldShow ? " shown" : " hidden")); }
    public static void DestroyBanner(string adUnitId) { Console.WriteLine("[MoPub] banner " + adUnitId + " destroyed"); }
    public static void RequestInterstitialAd(string adUnitId) { MoPubManager.LoadInterstitial(adUnitId); }
    public static void ShowInterstitialAd(string adUnitId) { MoPubManager.ShowInterstitial(adUnitId); }
    public static void RequestRewardedVideo(string adUnitId) { MoPubManager.LoadRewardedVideo(adUnitId); }
    public static void ShowRewardedVideo(string adUnitId) { MoPubManager.ShowRewardedVideo(adUnitId); }
}

public class MoPubManager : MonoBehaviour
{
    public static bool FailLoads;

    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent;
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;

    static MoPubManager runner;
    static List<Action> pending = new List<Action>();

    static MoPubManager()
    {
        Engine.Resetting += () =>
        {
            FailLoads = false;
            pending.Clear();
            OnAdLoadedEvent = null;
            OnAdFailedEvent = null;
            OnAdClickedEvent = null;
            OnInterstitialLoadedEvent = null;
            OnInterstitialFailedEvent = null;
            OnInterstitialShownEvent = null;
            OnInterstitialDismissedEvent = null;
            OnRewardedVideoLoadedEvent = null;
            OnRewardedVideoFailedEvent = null;
            OnRewardedVideoReceivedRewardEvent = null;
            OnRewardedVideoClosedEvent = null;
        };
    }

    /// <summary>
    /// The banner height is fixed at 50 in this stub; the MoPub SDK reports the loaded banner's own
    /// height.
    /// </summary>
    internal static void LoadBanner(string adUnitId) { Load(adUnitId, id => OnAdLoadedEvent?.Invoke(id, 50f), OnAdFailedEvent); }

    internal static void LoadInterstitial(string adUnitId) { Load(adUnitId, OnInterstitialLoadedEvent, OnInterstitialFailedEvent); }

    internal static void LoadRewardedVideo(string adUnitId) { Load(adUnitId, OnRewardedVideoLoadedEvent, OnRewardedVideoFailedEvent); }

    /// <summary>
    /// Loaded or failed fires inside the request call here, before it returns; the MoPub SDK
    /// answers later, once the network request completes.
    /// </summary>
    static void Load(string adUnitId, Action<string> loaded, Action<string, string> failed)
    {
        if (FailLoads)
            failed?.Invoke(adUnitId, "no fill");
        else
            loaded?.Invoke(adUnitId);
    }

    internal static void ShowInterstitial(string adUnitId)
    {
        Console.WriteLine("[MoPub] interstitial " + adUnitId + " shown");
        OnInterstitialShownEvent?.Invoke(adUnitId);
        NextFrame(() => OnInterstitialDismissedEvent?.Invoke(adUnitId));
    }

    internal static void ShowRewardedVideo(string adUnitId)
    {
        Console.WriteLine("[MoPub] rewarded video " + adUnitId + " shown");
        NextFrame(() =>
        {
            OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId);
            OnRewardedVideoClosedEvent?.Invoke(adUnitId);
        });
    }

    // A shown ad closes on the next frame: callers set up what follows Show (e.g. a loading indicator) after the call.
    static void NextFrame(Action action)
    {
        if (!runner)
            runner = new GameObject("MoPubManager").AddComponent<MoPubManager>();
        pending.Add(action);
    }

    void Update()
    {
        List<Action> due = pending;
        pending = new List<Action>();
        foreach (Action action in due)
            action();
    }
}
