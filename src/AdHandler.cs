/*
 * Keeps static state for banner and interstitial ads around AdmobAd, which loads, shows, moves and
 * hides ads, and AdmobAdAgent, whose events report what happened. init subscribes the handlers
 * once and preloads a hidden top banner. After that, callers and callbacks update the shared
 * flags. Callers set adShouldShow to say whether a banner is wanted, and callbacks set the ready
 * and showing flags. Interstitials run in a cycle: showInterstitial(true) starts a load,
 * OnReceiveAdInterstitial marks it ready, showInterstitial() displays it, and dismissing it resets
 * the GameManager timer and starts loading the next one.
 */
using UnityEngine;

public class AdHandler
{
    public static bool interstitialReady = false;
    public static bool interstitialLoading = false;

    public static bool wait_for_interstitial = false;

    private static bool _bannerIsReady = false;
    private static bool _bannerIsShowing = false;

    public static bool initialised = false;

    public static bool bannerIsShowing
    {
        get { return _bannerIsShowing; }
    }

    public static bool bannerIsReady
    {
        get { return _bannerIsReady; }
    }

    public static bool lastWasBig = false;
    private static bool adShouldShow = false;

    /// <summary>
    /// Subscribes the eight AdmobAdAgent events, guarded by initialised unless force is passed,
    /// then preloads a hidden top banner.
    /// </summary>
    public static void init(bool force = false)
    {

        if (!initialised || force) {
            initialised = true;
            AdmobAdAgent.OnFailedToReceiveAd += new AdmobAdAgent.OnFailedToReceiveAd_Delegate(HandleAdmobAdAgentOnFailedToReceiveAd);
            AdmobAdAgent.OnFailedToReceiveAdInterstitial += new AdmobAdAgent.OnFailedToReceiveAdInterstitial_Delegate(HandleAdmobAdAgentOnFailedToReceiveAdInterstitial);
            AdmobAdAgent.OnDismissScreenInterstitial += new AdmobAdAgent.OnDismissScreenInterstitial_Delegate(HandleAdmobAdAgentOnDismissScreenInterstitial);
            AdmobAdAgent.OnReceiveAdInterstitial += new AdmobAdAgent.OnReceiveAdInterstitial_Delegate(HandleAdmobAdAgentOnReceiveAdInterstitial);
            AdmobAdAgent.OnPresentScreenInterstitial += new AdmobAdAgent.OnPresentScreenInterstitial_Delegate(HandleOnPresentScreenInterstitial);
            AdmobAdAgent.OnLeaveApplicationInterstitial += new AdmobAdAgent.OnLeaveApplicationInterstitial_Delegate(HandleOnLeaveApplicationInterstitial);
            AdmobAdAgent.OnAdShown += new AdmobAdAgent.OnAdShown_Delegate(HandleAdmobAdAgentOnAdShown);
            AdmobAdAgent.OnReceiveAd += new AdmobAdAgent.OnReceiveAd_Delegate(HandleAdmobAdAgentOnReceiveAd);
            // With doShow false, adShouldShow becomes false and LoadBannerAd receives true as its
            // last argument, so the banner is loaded but not wanted on screen.
            showAdvert(true, false);
        }
    }

    static void HandleOnLeaveApplicationInterstitial()
    {
        wait_for_interstitial = false;
    }

    static void HandleOnPresentScreenInterstitial()
    {
        interstitialReady = false;
    }

    static void HandleAdmobAdAgentOnReceiveAd()
    {
        quickDebug("is ready");
        _bannerIsReady = true;
    }

    /// <summary>
    /// A banner can report it is shown after hideAdvert or a hidden preload has cleared
    /// adShouldShow; in that case it is hidden at once instead of being marked as showing.
    /// </summary>
    static void HandleAdmobAdAgentOnAdShown()
    {

        quickDebug("onshown");
        if (!adShouldShow)
        {
            hideAdvert();

        }
        else
        {
            quickDebug("is showing");
            _bannerIsShowing = true;
        }
    }

    static void HandleAdmobAdAgentOnReceiveAdInterstitial()
    {
        interstitialReady = true;
        interstitialLoading = false;
    }

    /// <summary>
    /// Clearing both flags lets the next showInterstitial call start a fresh load instead of
    /// waiting on the one that failed.
    /// </summary>
    static void HandleAdmobAdAgentOnFailedToReceiveAdInterstitial(string err)
    {
        Debug.LogWarning("Failed to recieve Interstitial Ad: Error: " + err);

        // If theres a google analyitics instance, then reort the error.
        if (GoogleAnalytics.Instance != null)
        {
            GoogleAnalytics.Instance.LogEvent("Error ", "Failed to recieve AdMob Interstitial: " + err, string.Empty, 0); 
        }

        interstitialReady = false;
        interstitialLoading = false;

        Debug.Log("AdHandler: Failed to Recieve Interstitial " + err);
    }

    static void HandleAdmobAdAgentOnFailedToReceiveAd(string err)
    {
        _bannerIsReady = false;
        Debug.LogWarning("Failed to recieve Banner Ad: Error: " + err);

        // If theres a google analyitics instance, then reort the error.
        if (GoogleAnalytics.Instance != null)
        {
    		GoogleAnalytics.Instance.LogEvent("Error","Failed to recieve AdMob Banner: " + err, string.Empty, 0); 
        }
    }

    /// <summary>
    /// showInterstitial was given true, so this only loads. interstitialReady was cleared when the
    /// ad was shown, so the load goes ahead unless one is already pending.
    /// </summary>
    static void HandleAdmobAdAgentOnDismissScreenInterstitial()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.resetInterstitialTimer();
        }
        
        showInterstitial(true);
    }

    /// <summary>
    /// wait_for_interstitial is set only when an ad is about to be shown. It is cleared by a later
    /// call that finds nothing ready, or by HandleOnLeaveApplicationInterstitial.
    /// </summary>
    public static void showInterstitialIfReady()
    {
        if (interstitialReady)
        {
            wait_for_interstitial = true;
            showInterstitial();
        }
        else
        {
            wait_for_interstitial = false;
        }
    }

    /// <summary>
    /// When hide is true, the method only loads, and it does so only when nothing is loading or
    /// ready, so repeated calls never stack loads. When hide is false, a ready ad is shown after
    /// both flags are cleared; otherwise a load starts. For example, a first call with nothing
    /// loaded recurses with true and sets interstitialLoading. A later call, after
    /// OnReceiveAdInterstitial, shows the ad.
    /// </summary>
    public static void showInterstitial(bool hide=false)
    {
        if (hide)
        {
            if (!interstitialLoading && !interstitialReady)
            {
                interstitialLoading = true;
                AdmobAd.Instance().LoadInterstitialAd(hide);
            }
            else
            {

            }
        }
        else
        {

            if (interstitialReady)
            {
                interstitialReady = false;
                interstitialLoading = false;
                AdmobAd.Instance().ShowInterstitialAd();
            }
            else
            {
                if (!interstitialLoading && !interstitialReady)
                {
                    showInterstitial(true);
                }
            }
        }
    }

    private static int getScreenSize()
    {
        return GameManager.getScreenSize();
    }

    /// <summary>
    /// A standard banner that is ready is only moved to the top or bottom. Any other banner,
    /// including a ready large one (lastWasBig true), is reloaded as a standard banner at the
    /// requested position.
    /// </summary>
    public static void showAdvert(bool top = true, bool doShow = true)
    {
        if (willAdvertShow)
        {
            // A large banner left loaded is replaced by a standard one; a ready standard one is
            // only repositioned.
            if (!lastWasBig && bannerIsReady)
            {
                if (top)
                {
                    quickDebug("Loading top ad...");
                    AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.Top_Centered);
                }
                else
                {

                    quickDebug("Loading bottom ad...");
                    AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.Bottom_Centered);
                }
            }
            else
            {
                // This is cleared before the load so that only the new load's OnReceiveAd callback
                // marks the banner ready.
                _bannerIsReady = false;

                if (top)
                {
                    quickDebug("Loading top ad...");
                    AdmobAd.Instance().LoadBannerAd((getScreenSize() > 1) ? 
                       AdmobAd.BannerAdType.Standard
                       : AdmobAd.BannerAdType.Standard
                       , AdmobAd.AdLayout.Top_Centered, !doShow);
                }
                else
                {

                    quickDebug("Loading bottom ad...");
                    AdmobAd.Instance().LoadBannerAd((getScreenSize() > 1) ?
                        AdmobAd.BannerAdType.Standard
                        : AdmobAd.BannerAdType.Standard
                        , AdmobAd.AdLayout.Bottom_Centered, !doShow);
                }
            }

            lastWasBig = false;
            
            // This is recorded so that HandleAdmobAdAgentOnAdShown can decide whether a banner
            // that appears later should stay visible.
            adShouldShow = doShow;
            
            if (doShow)
            {
                quickDebug("Showing Banner Ad");
                 
                // Because of the branch above, this is false whenever a reload was just started. A
                // loading banner is therefore not shown here, and its visibility then depends on
                // the flag passed to LoadBannerAd.
                if (_bannerIsReady)
                {
                    quickDebug("Nope it's not ready");
                    AdmobAd.Instance().ShowBannerAd();
                }
            }
        }
    }

    /// <summary>
    /// Clearing adShouldShow also makes any OnAdShown that arrives later hide the banner again.
    /// </summary>
    public static void hideAdvert()
    {
        quickDebug("Hiding banner ad.");
        AdmobAd.Instance().HideBannerAd();
        adShouldShow = false;
        _bannerIsShowing = false;
    }

    /// <summary>
    /// Resets every banner flag so that no stale state survives, then preloads a hidden top
    /// standard banner.
    /// </summary>
    public static void destroyAdvertAndPreload()
    {
        quickDebug("Destroy Banner ad");

        if (willAdvertShow)
        {
            AdmobAd.Instance().DestroyBannerAd();
            adShouldShow = false;
            _bannerIsShowing = false;
            _bannerIsReady = false;
            showAdvert(true, false);
        }
    }

    /// <summary>
    /// A 300x250 banner is loaded at middle-left unless a large one is already loaded and ready, in
    /// which case it is reused. The inOffset value is floored and passed as the first offset to
    /// RepositionBannerAd, so 12.7 becomes 12. That reposition runs whenever doShow is true, even
    /// while the banner is still loading.
    /// </summary>
    public static void showLargeBanner(float inOffset, bool doShow = true)
    {
        if (willAdvertShow)
        {

            if (!lastWasBig || !_bannerIsReady)
            {
                lastWasBig = true;
                _bannerIsReady = false;
                AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Tablets_IAB_MRect_300x250, AdmobAd.AdLayout.Middle_Left, !doShow);
            }
            
            adShouldShow = doShow;
            
            
            if (doShow)
            {
        
                if (bannerIsReady)
                {
                    AdmobAd.Instance().ShowBannerAd();
                    quickDebug("Showing large ad");
                }
                
                AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.Middle_Left, Mathf.FloorToInt(inOffset), 0);
            }

        }
    }

   
    /**
     * Disable this method to cancel ads. 
     */
    public static bool willAdvertShow
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Has an empty body, so every quickDebug call above produces no output.
    /// </summary>
    public static void quickDebug(string inString)
    {
    }
}
