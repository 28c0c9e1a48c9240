// Stand-in for the AdMob plugin and its ad network: each call prints "AdMob: <method> <arguments>", and
// the network answers at once through AdmobAdAgent's delegates, never failing by itself.
using System;

public class AdmobAd
{
    public enum BannerAdType { Standard, Tablets_IAB_MRect_300x250 }

    public enum AdLayout { Top_Centered, Bottom_Centered, Middle_Left }

    private static readonly AdmobAd instance = new AdmobAd();
    private static bool bannerLoaded;
    private static bool interstitialLoaded;

    public static AdmobAd Instance() { return instance; }

    private static void Print(string method, params object[] args)
    {
        Console.WriteLine(("AdMob: " + method + " " + string.Join(" ", args)).TrimEnd());
    }

    public void LoadBannerAd(BannerAdType type, AdLayout layout, bool hide)
    {
        Print("LoadBannerAd", type, layout, hide);
        bannerLoaded = true;
        AdmobAdAgent.OnReceiveAd?.Invoke();
        if (!hide) AdmobAdAgent.OnAdShown?.Invoke();
    }

    public void ShowBannerAd()
    {
        Print("ShowBannerAd");
        if (bannerLoaded) AdmobAdAgent.OnAdShown?.Invoke();
    }

    public void HideBannerAd() { Print("HideBannerAd"); }

    public void DestroyBannerAd()
    {
        Print("DestroyBannerAd");
        bannerLoaded = false;
    }

    public void RepositionBannerAd(AdLayout layout, int x = 0, int y = 0) { Print("RepositionBannerAd", layout, x, y); }

    public void LoadInterstitialAd(bool hide)
    {
        Print("LoadInterstitialAd", hide);
        interstitialLoaded = true;
        AdmobAdAgent.OnReceiveAdInterstitial?.Invoke();
    }

    /// <summary>Shows a loaded interstitial, which the player closes at once.</summary>
    public void ShowInterstitialAd()
    {
        Print("ShowInterstitialAd");
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        AdmobAdAgent.OnPresentScreenInterstitial?.Invoke();
        AdmobAdAgent.OnDismissScreenInterstitial?.Invoke();
    }
}

public class AdmobAdAgent
{
    public delegate void OnReceiveAd_Delegate();
    public delegate void OnFailedToReceiveAd_Delegate(string err);
    public delegate void OnAdShown_Delegate();
    public delegate void OnReceiveAdInterstitial_Delegate();
    public delegate void OnFailedToReceiveAdInterstitial_Delegate(string err);
    public delegate void OnPresentScreenInterstitial_Delegate();
    public delegate void OnDismissScreenInterstitial_Delegate();
    public delegate void OnLeaveApplicationInterstitial_Delegate();

    public static OnReceiveAd_Delegate OnReceiveAd;
    public static OnFailedToReceiveAd_Delegate OnFailedToReceiveAd;
    public static OnAdShown_Delegate OnAdShown;
    public static OnReceiveAdInterstitial_Delegate OnReceiveAdInterstitial;
    public static OnFailedToReceiveAdInterstitial_Delegate OnFailedToReceiveAdInterstitial;
    public static OnPresentScreenInterstitial_Delegate OnPresentScreenInterstitial;
    public static OnDismissScreenInterstitial_Delegate OnDismissScreenInterstitial;
    public static OnLeaveApplicationInterstitial_Delegate OnLeaveApplicationInterstitial;
}
