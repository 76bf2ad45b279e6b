/*
 * Checks the ad and attribution layer on its own, outside the scene: Tenjin instance caching,
 * MopubInterstitial load, show and retry timing, MopubBanner event filtering, and when AdUnits
 * counts as empty. Ad results arrive over engine time, so the tests move it forward with
 * Engine.Run, and MoPubManager.FailLoads makes loads fail.
 */
using System;
using Dalmevan.Sauce.Internal.Ads;
using Dalmevan.Sauce.Internal.Ads.MopubMediation;
using UnityEngine;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so Rig.Fresh runs before every one.
    /// </summary>
    public SdkTests()
    {
        Rig.Fresh();
    }

    [Fact]
    public void TenjinKeepsOneInstancePerKeyAndSeparateOnesPerSecret()
    {
        // A new Guid key means nothing can be cached under it yet.
        string key = Guid.NewGuid().ToString();
        BaseTenjin plain = Tenjin.getInstance(key);
        BaseTenjin secret = Tenjin.getInstance(key, "S");

        Assert.Same(plain, Tenjin.getInstance(key));
        Assert.Same(secret, Tenjin.getInstance(key, "S"));
        Assert.NotSame(plain, secret);
        Assert.IsType<DebugTenjin>(plain);
        Assert.NotSame(secret, Tenjin.getInstance(key, "T"));
        // Passing a null secret explicitly still gives a different instance from the one-argument
        // call.
        Assert.NotSame(plain, Tenjin.getInstance(key, null));
        Assert.Equal(key, plain.ApiKey);
        Assert.Null(plain.SharedSecret);
        Assert.Equal("S", secret.SharedSecret);
    }

    [Fact]
    public void InterstitialLoadsShowsClosesCompletesOnceAndFetchesAgain()
    {
        // The true argument turns on autofetch, which loads the ad again after it closes.
        MopubInterstitial ad = new MopubInterstitial("inter", true);
        int completed = 0;
        ad.Load();
        Assert.True(ad.IsLoaded());

        ad.OnComplete = () => completed++;
        ad.Show();
        Assert.Equal(0, completed);
        Engine.Run(0.1f);

        // Completion arrives over engine time, not inside Show. Once it fires, OnComplete is
        // cleared so it cannot run again, and autofetch has loaded the ad again.
        Assert.Equal(1, completed);
        Assert.Null(ad.OnComplete);
        Assert.True(ad.IsLoaded());
        Engine.Run(1f);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void FailedLoadIsRetriedWithGrowingDelaysOnlyWithAutofetch()
    {
        MoPubManager.FailLoads = true;
        int failsOn = 0, failsOff = 0;
        MopubInterstitial on = new MopubInterstitial("on", true) { OnAdFailed = () => failsOn++ };
        MopubInterstitial off = new MopubInterstitial("off", false) { OnAdFailed = () => failsOff++ };
        on.Load();
        off.Load();

        // Retries after 1, then 2, then 4 seconds: at about 1, 3 and 7.
        Engine.Run(0.9f);
        // The first failure comes within 0.9 s of Load. Each later pair of checks brackets a retry
        // by 0.1 s on either side.
        Assert.Equal(1, failsOn);
        Engine.Run(0.2f);
        Assert.Equal(2, failsOn);
        Engine.Run(1.8f);
        Assert.Equal(2, failsOn);
        Engine.Run(0.2f);
        Assert.Equal(3, failsOn);
        Engine.Run(3.8f);
        Assert.Equal(3, failsOn);
        Engine.Run(0.2f);
        Assert.Equal(4, failsOn);
        // Without autofetch there is only the first load's failure.
        Assert.Equal(1, failsOff);

        MoPubManager.FailLoads = false;
        // The next retry comes 8 s after the one at 7 s, at about 15 s. Waiting 7.1 + 8.1 = 15.2 s
        // passes it, and with loads now succeeding only the autofetching ad loads.
        Engine.Run(8.1f);
        Assert.True(on.IsLoaded());
        Assert.False(off.IsLoaded());
    }

    [Fact]
    public void MopubBannerActsOnlyOnItsOwnAdUnitsEvents()
    {
        int loadedA = 0, loadedB = 0, failedA = 0, failedB = 0;
        MopubBanner a = new MopubBanner("A") { OnAdLoaded = () => loadedA++, OnAdFailed = () => failedA++ };
        MopubBanner b = new MopubBanner("B") { OnAdLoaded = () => loadedB++, OnAdFailed = () => failedB++ };

        a.Show();
        // Show loads at once, and A's loaded event reaches only A's handler.
        Assert.Equal(1, loadedA);
        Assert.Equal(0, loadedB);

        MoPubManager.FailLoads = true;
        b.Show();
        Assert.Equal(0, failedA);
        Assert.Equal(1, failedB);
    }

    [Fact]
    public void AdUnitsIsEmptyOnlyWhenAllThreeAreBlank()
    {
        // Null and empty strings both count as blank.
        Assert.True(new AdUnits().IsEmpty());
        Assert.True(new AdUnits(null, "", null).IsEmpty());
        Assert.False(new AdUnits("banner", null, null).IsEmpty());
        Assert.False(new AdUnits("", "inter", "").IsEmpty());
        Assert.False(new AdUnits(null, null, "video").IsEmpty());
    }
}
