// Stand-in of the ad mediation plugin: AdsHandler picks the ad network; AdType names them.
using System;
using UnityEngine;

public enum AdType
{
    None,
    AdMob,
    UnityAds,
    InHouse,
    FaceBook,
    PageAd
}

/// <summary>
/// Picks the network that has an ad ready: AdMob once its interstitial has loaded, else Unity Ads
/// when the host says a video is ready, else none. Nothing is shown; the host ends a Unity Ads video
/// by calling onContinue or handleFailed, and a rewarded video ends at once.
/// </summary>
public class AdsHandler
{
    private static AdsHandler instance;

    /// <summary>Called when a Unity Ads video closes.</summary>
    public Action onContinue;
    /// <summary>Called when a Unity Ads video fails.</summary>
    public Action handleFailed;

    /// <summary>Set by the host: a Unity Ads video is loaded.</summary>
    public bool UnityAdsReady;
    /// <summary>Set by the host: rewarded videos fail instead of being watched.</summary>
    public bool RewardedVideoFails;

    private bool admobReady;
    private AdType loaded = AdType.None;

    public static AdsHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdsHandler();
            }
            return instance;
        }
    }

    /// <summary>
    /// AdMob's interstitial has loaded (true) or failed to load (false).
    /// </summary>
    public void SwitchAdmobState(bool ready)
    {
        admobReady = ready;
    }

    public AdType LoadAd()
    {
        if (admobReady)
        {
            loaded = AdType.AdMob;
        }
        else if (UnityAdsReady)
        {
            loaded = AdType.UnityAds;
        }
        else
        {
            loaded = AdType.None;
        }
        Debug.Log("AdsHandler: LoadAd -> " + loaded);
        return loaded;
    }

    /// <summary>
    /// Whether the last LoadAd found an ad.
    /// </summary>
    public bool IsPreloaded()
    {
        return loaded != AdType.None;
    }

    /// <summary>
    /// Plays a rewarded video: reports it watched, or failed when the host has set it to fail.
    /// </summary>
    public void ShowRewardedVideo(Action onWatched, Action onFailed)
    {
        Debug.Log("AdsHandler: rewarded video " + (RewardedVideoFails ? "failed" : "watched"));
        if (RewardedVideoFails)
        {
            onFailed();
        }
        else
        {
            onWatched();
        }
    }

    internal static void Reset()
    {
        instance = null;
    }
}
