// Stand-in for the ad services (AdMob and the Unity Ads helper): they show no ad and print a line.
using UnityEngine;
using UnityEngine.Advertisements;

public class AdmobScript
{
    public static AdmobScript instance = new AdmobScript();

    public static void BannerTC() { Engine.Print("AdMob banner (none shown here)"); }

    public void showInterstitial() { Engine.Print("AdMob interstitial (none shown here)"); }
}

public static class UnityAdsHelper
{
    public static void ShowAd() { Advertisement.Show(); }
}
