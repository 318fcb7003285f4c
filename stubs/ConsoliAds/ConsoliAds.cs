// Stand-in for the ConsoliAds ads SDK: a plain stand-in that shows no ad. It writes to standard
// output what it would show; a rewarded video counts as watched at once.
using System;
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public string productName = "Game";

    public static event Action onRewardedVideoAdShownEvent;

    public string MoreFunURL() => "http://studio.example/more-apps/";

    public string RateUsURL() => "http://studio.example/rate/";

    internal static void RewardedVideoWatched() => onRewardedVideoAdShownEvent?.Invoke();
}

public static class ConsoliGSSUtills
{
    public enum AdType { Inter }

    /// <summary>Once ads are removed (RemoveAds = 1, kept across starts) no ad is shown.</summary>
    static void Show(string ad)
    {
        if (PlayerPrefs.GetInt("RemoveAds", 0) != 1) Debug.Log("Ad shown: " + ad);
    }

    public static void showBanner() => Show("banner");
    public static void hideBanner() => Debug.Log("Ad hidden: banner");
    public static void showAd(AdType type) => Show(type.ToString());
    public static void showAd(int placement) => Show("placement " + placement);
    public static void showExitAd() => Show("exit");

    public static void showRewardedVideo()
    {
        Debug.Log("Ad shown: rewarded video");
        ConsoliAds.RewardedVideoWatched();
    }

    public static void removeAds() => PlayerPrefs.SetInt("RemoveAds", 1);

    public static void sendFeedbackEmail() => Debug.Log("Feedback email");

    public static void log(string message) => Debug.Log(message);
}

public static class CustomAnalytics
{
    public static void logDesignEvent(string eventName) => Debug.Log("Analytics: " + eventName);
}
