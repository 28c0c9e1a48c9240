/*
 * Drives the scripts as the example does: each test gets a fresh scene, feeds lines to Program.Run
 * through Play, and compares what the stubs and the state line print with the expected text. The
 * constructor resets every static field first, so results do not depend on test order. Parallel
 * runs are turned off because the tests share that static state and the redirected Console output.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's scene afresh and plays lines as the start reads them.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset and rebuild runs before every test.
    /// </summary>
    public GameTests()
    {
        // The scripts keep static state, as Unity does between scenes: reset it to a fresh start.
        foreach (Type type in typeof(AdHandler).Assembly.GetTypes())
        {
            // Static lists, including readonly ones, are emptied in place; other writable static
            // fields are set to null, and constants and readonly fields are left as they are.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.GetValue(null) is IList list) list.Clear();
                else if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
            }
        }
        // These two start at non-default values, so they are restored after the blanket reset
        // above.
        Time.timeScale = 1f;
        StateManager.backscreenAvailable = true;
        // Rebuilding runs each Awake again, which sets the Instance fields that were just cleared.
        Program.BuildScene();
    }

    /// <summary>
    /// One writer collects everything printed during the test; seen counts the characters already
    /// returned, so each Play returns only the new lines.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    private int seen;

    /// <summary>Plays the lines and returns what was printed since the last call, a state line after each.</summary>
    private string[] Play(params string[] lines)
    {
        Console.SetOut(output);
        foreach (string line in lines) Program.Run(line);
        string printed = output.ToString().Substring(seen);
        seen += printed.Length;
        // Empty lines are dropped, so each count below is of printed lines only.
        return printed.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void BackKeyOpensAndClosesTheBackScreenWhileItIsAvailable()
    {
        // The first frame runs Start, which prints a banner load and a state line; Skip(2) drops
        // those two, and the Escape frame then prints two lines followed by its state.
        string[] opened = Play("frame", "frame 0.1 Escape");
        Assert.Equal(new[] {
            "Analytics: Backscreen | Opened backscreen |  | 0", "AdMob: HideBannerAd",
            "timeScale=0.01 back=True screens=1 bonusText=\"\" scale=1.00 alpha=1.00 bonusNumber=\"\" health=0" }, opened.Skip(2));
        Assert.True(StateManager.backscreenOpen);
        Assert.Equal("BackScreen(Clone)", GameManager.Instance.displayedPrefabs[0].name);

        // Skip(1) drops the plain frame's state line, leaving the four lines printed when the back
        // screen closes.
        string[] closed = Play("frame", "frame 0.1 Escape");
        Assert.Equal(new[] {
            "Analytics: Backscreen | Return to game (Hardware btn) |  | 0", "AdMob: RepositionBannerAd Top_Centered 0 0",
            "AdMob: ShowBannerAd", "IAS: ResetBackscreenBanners" }, closed.Skip(1).Take(4));
        Assert.StartsWith("timeScale=1 back=False screens=0", closed.Last());
        Assert.False(StateManager.backscreenOpen);
        Assert.True(AdHandler.bannerIsShowing);

        StateManager.backscreenAvailable = false;
        // With the back screen unavailable, Escape prints nothing, so only the state line remains.
        Assert.Single(Play("frame 0.1 Escape"));
    }

    [Fact]
    public void StuntsBuildTheComboLabelUntilTheComboEnds()
    {
        // The first frame runs Combo_Handler's Start, which hands its own GameObject to c_tracker.
        Play("frame", "Combo_Handler.addLeftRoll", "Combo_Handler.stuntRegister Jump 1.5");
        Assert.Same(Combo_Handler.Instance.gameObject, c_tracker.Instance.bonusHandler);

        Assert.Equal("timeScale=1 back=False screens=0 bonusText=\"Left Roll x 1 h [0000FF]Jump[-]\" scale=1.36 alpha=0.88 bonusNumber=\"100.00 + 1.50\" health=0",
            Play("frame 1").Last());
        Assert.Contains("bonusText=\"Left Roll x 1 g Jump[0000FF][-]\"", Play("Combo_Handler.stuntFinish", "frame 1.2").Last());
        Assert.True(Combo_Handler.Instance.isComboRunning);
        // The combo ends in the 0.1 s frame that follows the 1.2 s frame, but the label is cleared
        // only on the frame after that.
        Play("frame 0.1");
        Assert.False(Combo_Handler.Instance.isComboRunning);
        Assert.Contains("bonusText=\"\"", Play("frame").Last());

        Assert.Contains("bonusNumber=\"\"", Play("Combo_Handler.clearBonusNumber").Last());
    }

    [Fact]
    public void HealthReachesTheGameManager()
    {
        // "42.5" is converted to the method's parameter type by Program.Call, and the state line
        // reads health from GameManager.
        Assert.EndsWith("health=42.5", Play("Combo_Handler.healthReceiver 42.5").Last());
    }

    [Fact]
    public void BannersAreShownHiddenAndPreloaded()
    {
        // The first frame's Start loads a hidden standard banner, so it is ready but not showing.
        Assert.Equal("AdMob: LoadBannerAd Standard Top_Centered True", Play("frame")[0]);
        Assert.True(AdHandler.bannerIsReady);
        Assert.False(AdHandler.bannerIsShowing);

        Assert.Equal(new[] { "AdMob: RepositionBannerAd Bottom_Centered 0 0", "AdMob: ShowBannerAd" },
            Play("AdHandler.showAdvert false").SkipLast(1));
        Assert.True(AdHandler.bannerIsShowing);

        Assert.Equal("AdMob: HideBannerAd", Play("AdHandler.hideAdvert")[0]);
        Assert.False(AdHandler.bannerIsShowing);

        Assert.Equal(new[] { "AdMob: DestroyBannerAd", "AdMob: LoadBannerAd Standard Top_Centered True" },
            Play("AdHandler.destroyAdvertAndPreload").SkipLast(1));
        Assert.True(AdHandler.bannerIsReady);

        // The network shows a banner that the game no longer wants: it is hidden again.
        AdmobAdAgent.OnAdShown();
        // The callback was invoked outside Run, so Play with no lines returns only what that
        // callback printed.
        Assert.Equal("AdMob: HideBannerAd", Play()[0]);
        Assert.False(AdHandler.bannerIsShowing);
    }

    [Fact]
    public void ALargeBannerIsPlacedAtItsOffsetThenReplacedByAStandardOne()
    {
        Play("frame");
        string[] large = Play("AdHandler.showLargeBanner 12.7");
        Assert.Equal("AdMob: LoadBannerAd Tablets_IAB_MRect_300x250 Middle_Left False", large[0]);
        // The offset of 12.7 reaches the stub as the whole number 12.
        Assert.Contains("AdMob: RepositionBannerAd Middle_Left 12 0", large);

        Assert.Equal("AdMob: LoadBannerAd Standard Top_Centered False", Play("AdHandler.showAdvert true true")[0]);
    }

    [Fact]
    public void InterstitialsLoadShowAndComeBackOnTheTimer()
    {
        // 30 s of game time stays under the 60 s interval, and nothing has been loaded yet, so the
        // call prints only its state line.
        Play("frame 30");
        Assert.Single(Play("AdHandler.showInterstitialIfReady"));
        Assert.False(AdHandler.wait_for_interstitial);

        // Loads once: the second call finds it ready.
        string[] loaded = Play("AdHandler.showInterstitial true", "AdHandler.showInterstitial true");
        Assert.Equal("AdMob: LoadInterstitialAd True", loaded[0]);
        // Three lines: the single load and one state line for each call, because the second call
        // finds the ad ready and loads nothing.
        Assert.Equal(3, loaded.Length);
        Assert.Equal(new[] { "AdMob: ShowInterstitialAd", "AdMob: LoadInterstitialAd True" },
            Play("AdHandler.showInterstitialIfReady").SkipLast(1));
        Assert.True(AdHandler.wait_for_interstitial);
        // The delegate is invoked directly, as the ad network would call it.
        AdmobAdAgent.OnLeaveApplicationInterstitial();
        Assert.False(AdHandler.wait_for_interstitial);

        // The dismissed ad reset the timer: the next one shows once the interval has passed again.
        Assert.Single(Play("frame 59"));
        Assert.Equal(new[] { "AdMob: ShowInterstitialAd", "AdMob: LoadInterstitialAd True" }, Play("frame 2").SkipLast(1));
        Assert.Single(Play("frame 59"));
    }

    [Fact]
    public void FailedAdsClearTheirFlagsAreLoggedAndLoadAfresh()
    {
        // The failures are raised by invoking the delegates directly, since the stub never fails
        // by itself.
        Play("frame", "AdHandler.showInterstitial");
        AdmobAdAgent.OnFailedToReceiveAd("no fill");
        Assert.False(AdHandler.bannerIsReady);
        Assert.Equal(new[] { "Failed to recieve Banner Ad: Error: no fill",
            "Analytics: Error | Failed to recieve AdMob Banner: no fill |  | 0",
            "AdMob: LoadBannerAd Standard Top_Centered False" }, Play("AdHandler.showAdvert").Take(3));

        AdmobAdAgent.OnFailedToReceiveAdInterstitial("timeout");
        Assert.False(AdHandler.interstitialReady);
        Assert.False(AdHandler.interstitialLoading);
        Assert.Equal(new[] { "Failed to recieve Interstitial Ad: Error: timeout",
            "Analytics: Error  | Failed to recieve AdMob Interstitial: timeout |  | 0",
            "AdHandler: Failed to Recieve Interstitial timeout", "AdMob: LoadInterstitialAd True" },
            Play("AdHandler.showInterstitial").Take(4));
    }

    [Fact]
    public void CachedProductsMatchTheirExactID()
    {
        CachedIABInventory.IABInventory.Add(new CachedIABInventory("coins_500", 500, "$0.99"));
        CachedIABInventory.IABInventory.Add(new CachedIABInventory("coins_1000", 1000, "$1.99"));
        Assert.Equal(1000, CachedIABInventory.IABInventory.Find(p => p.IsProductID("coins_1000")).CoinReward);
        // The product ID match is case-sensitive: "Coins_1000" does not match "coins_1000".
        Assert.Null(CachedIABInventory.IABInventory.Find(p => p.IsProductID("Coins_1000")));
    }
}
