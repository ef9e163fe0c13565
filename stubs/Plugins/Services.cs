// Plain stand-ins for the services the game calls on the phone: the Skillz tournament SDK and the
// AdMob, ChartBoost and AppBrain ad SDKs. Not the SDKs: nothing is shown or sent; each call writes
// one log line with its arguments, and ChartBoost remembers whether an interstitial is cached.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Skillz
{
    public static void StartSkillzActivity() => Debug.Log("Skillz.StartSkillzActivity()");

    public static void ReportStats(int score, Dictionary<string, string> customData) =>
        Debug.Log("Skillz.ReportStats(" + score + ", " + Text(customData) + ")");

    public static void ReportFinalScore(Dictionary<string, string> metadata) => Debug.Log("Skillz.ReportFinalScore(" + Text(metadata) + ")");

    public static void AbortGame() => Debug.Log("Skillz.AbortGame()");

    static string Text(Dictionary<string, string> data) => "{" + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)) + "}";
}

public enum AdMobAndroidAd { phone320x50 }

public enum AdMobAdPlacement { TopLeft }

public static class AdMobAndroid
{
    public static void init(string publisherId) => Debug.Log("AdMobAndroid.init(" + publisherId + ")");

    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) =>
        Debug.Log("AdMobAndroid.createBanner(" + type + ", " + placement + ")");

    public static void destroyBanner() => Debug.Log("AdMobAndroid.destroyBanner()");
}

public static class ChartBoostAndroid
{
    /// <summary>
    /// One flag serves every location: cacheInterstitial sets it at once and showInterstitial
    /// clears it, whatever location is passed. The ChartBoost SDK instead keeps its cache per
    /// location and fills it only after a network load.
    /// </summary>
    static bool cached;

    public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInTestMode) =>
        Debug.Log("ChartBoostAndroid.init(" + appId + ", " + appSignature + ", " + shouldRequestInterstitialsInTestMode + ")");

    public static void onStart() => Debug.Log("ChartBoostAndroid.onStart()");

    public static bool hasCachedInterstitial(string location)
    {
        Debug.Log("ChartBoostAndroid.hasCachedInterstitial(" + location + ") = " + cached);
        return cached;
    }

    public static void cacheInterstitial(string location)
    {
        Debug.Log("ChartBoostAndroid.cacheInterstitial(" + location + ")");
        cached = true;
    }

    public static void showInterstitial(string location)
    {
        Debug.Log("ChartBoostAndroid.showInterstitial(" + location + ")");
        cached = false;
    }
}

namespace AppLift
{
    public static class AppBrain
    {
        public static void Init() => Debug.Log("AppBrain.Init()");

        public static Ads GetAds() => new Ads();

        public class Ads
        {
            public void MaybeShowInterstitial(bool exitApp) => Debug.Log("AppBrain.GetAds().MaybeShowInterstitial(" + exitApp + ")");
        }
    }
}
