/*
 * Exercise the launch flow and the interstitial ad rules by stepping frames through Host. Ads
 * starts a fresh launch with a chosen ad type and returns the SDK whose interstitialsShown counter
 * the ad assertions read. VisitMenu reloads the menu and reports how many interstitials that one
 * visit added.
 */
using System;
using System.IO;
using APPTUTTi;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Host
{
    /// <summary>
    /// Init reports failure at once, so the manager's error path runs without any network.
    /// </summary>
    class FailingSdk : SuperSDK
    {
        public override void Init(Action<int, bool> success, Action<string> failure) => failure("no network");
    }

    /// <summary>A fresh launch whose SDK reports the given ad type, with the ad manager started.</summary>
    static SuperSDK Ads(int adType)
    {
        Engine.Reset();
        SuperSDK.Instance = new SuperSDK { adType = adType };
        new GameObject("ADManager").AddComponent<ADManager>();
        Frames(1);
        return SuperSDK.Instance;
    }

    static int VisitMenu()
    {
        // Counts by difference, so ads shown earlier in the same launch do not change the result.
        int before = SuperSDK.Instance.interstitialsShown;
        SceneManager.LoadScene("MainMenuTemp");
        new GameObject("MainMenu").AddComponent<MainMenuAds>();
        Frames(1);
        return SuperSDK.Instance.interstitialsShown - before;
    }

    [Fact]
    public void SplashPausesSoundThenLoadsTheMenuAndLaterLoadsGoStraightThere()
    {
        new GameObject("Splash").AddComponent<Splash>();
        Assert.True(AudioListener.pause);
        // Nineteen frames leave no scene active yet; the twentieth loads the menu and resumes
        // sound.
        Frames(19);
        Assert.Null(SceneManager.GetActiveScene().name);
        Frames(1);
        Assert.Equal("MainMenuTemp", SceneManager.GetActiveScene().name);
        Assert.False(AudioListener.pause);

        // A later splash reaches the menu within the same call, with no frames stepped.
        SceneManager.LoadScene(0);
        new GameObject("Splash").AddComponent<Splash>();
        Assert.Equal("MainMenuTemp", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AdServiceSurvivesSceneLoadsAndType4ShowsAdsOnATimer()
    {
        var sdk = Ads(4);
        var manager = ADManager.Instance;
        Assert.NotNull(manager);
        Assert.Equal(4, ADManager.displayStatus);
        // The manager must stay alive across scene loads, and adding a second ADManager must leave
        // Instance on the first one.
        SceneManager.LoadScene("MainMenuTemp");
        Assert.True(manager);
        SceneManager.LoadScene(0);
        new GameObject("ADManager").AddComponent<ADManager>();
        Assert.Same(manager, ADManager.Instance);
        // Counting from the frame Ads stepped, the first timed ad appears in frame 10 or 11 and
        // the next in frame 261 or 262.
        Frames(8);
        Assert.Equal(0, sdk.interstitialsShown);
        Frames(2);
        Assert.Equal(1, sdk.interstitialsShown);
        Frames(249);
        Assert.Equal(1, sdk.interstitialsShown);
        Frames(2);
        Assert.Equal(2, sdk.interstitialsShown);
    }

    [Fact]
    public void AnInitFailureIsLogged()
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            SuperSDK.Instance = new FailingSdk();
            new GameObject("ADManager").AddComponent<ADManager>();
            Frames(1);
        }
        finally
        {
            // Restored in finally so a throwing setup cannot leave later tests writing into the
            // capture buffer.
            Console.SetOut(console);
        }
        Assert.Contains("init fail, errorMsg=no network", log.ToString());
    }

    [Theory]
    [InlineData(1, 60)]
    [InlineData(2, 30)]
    public void AfterAnInterstitialTheNextWaitsOutItsCooldownInRealTime(int status, int cooldown)
    {
        var sdk = Ads(status);
        ADManager.Instance.ShowInterstitial();
        // With time scale at zero, the cooldown can only pass in unscaled time; for status 1, 59
        // steps still refuse the second ad and two more let it through.
        Time.timeScale = 0;
        Frames(cooldown - 1, 1);
        ADManager.Instance.ShowInterstitial();
        Assert.Equal(1, sdk.interstitialsShown);
        Frames(2, 1);
        ADManager.Instance.ShowInterstitial();
        Assert.Equal(2, sdk.interstitialsShown);
    }

    [Fact]
    public void Status3HasNoCooldownAndOtherStatusesShowNone()
    {
        var sdk = Ads(3);
        ADManager.Instance.ShowInterstitial();
        ADManager.Instance.ShowInterstitial();
        Assert.Equal(2, sdk.interstitialsShown);

        sdk = Ads(0);
        ADManager.Instance.ShowInterstitial();
        Assert.Equal(0, sdk.interstitialsShown);
    }

    [Fact]
    public void MenuShowsAnAdFromTheSecondVisitOnStatus1AndEveryVisitOn2And3()
    {
        // Status 1 skips the first menu visit, 3 and 2 show one ad per visit, and 4 shows none
        // from the menu.
        Ads(1);
        Assert.Equal(0, VisitMenu());
        Assert.Equal(1, VisitMenu());

        Ads(3);
        Assert.Equal(1, VisitMenu());
        Assert.Equal(1, VisitMenu());

        Ads(2);
        Assert.Equal(1, VisitMenu());

        Ads(4);
        Assert.Equal(0, VisitMenu());
    }
}
