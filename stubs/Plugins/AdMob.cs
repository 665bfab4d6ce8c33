// Stand-in of the AdMob phone plugin: AdmobAd (the ad switch) and AdmobAdAgent (its events).
using System;
using UnityEngine;

/// <summary>
/// The AdMob singleton. Nothing is shown; it only remembers whether ads are enabled.
/// </summary>
public class AdmobAd
{
    private static AdmobAd instance;

    public bool IsEnabled { get; private set; } = true;

    public static AdmobAd Instance()
    {
        if (instance == null)
        {
            instance = new AdmobAd();
        }
        return instance;
    }

    public void EnableAd()
    {
        IsEnabled = true;
        Debug.Log("AdmobAd: ads enabled");
    }

    public void DisableAd()
    {
        IsEnabled = false;
        Debug.Log("AdmobAd: ads disabled");
    }

    internal static void Reset()
    {
        instance = null;
    }
}

/// <summary>
/// The events the AdMob service sends. The service is not here: the host or a test raises them
/// with the Raise methods.
/// </summary>
public static class AdmobAdAgent
{
    private static GameObject kept;

    public static event Action OnReceiveAd;
    public static event Action<string> OnFailedToReceiveAd;
    public static event Action OnPresentScreen;
    public static event Action OnDismissScreen;
    public static event Action OnLeaveApplication;
    public static event Action OnReceiveAdInterstitial;
    public static event Action<string> OnFailedToReceiveAdInterstitial;
    public static event Action OnPresentScreenInterstitial;
    public static event Action OnDismissScreenInterstitial;
    public static event Action OnLeaveApplicationInterstitial;
    public static event Action OnAdShown;
    public static event Action OnAdHidden;

    /// <summary>
    /// Keeps the first listener's object across scenes; a later copy is destroyed.
    /// </summary>
    public static void RetainGameObject(ref bool instanceFound, GameObject go)
    {
        PluginStandIns.Retain(ref instanceFound, ref kept, go);
    }

    public static void RaiseReceiveAd() => OnReceiveAd?.Invoke();
    public static void RaiseFailedToReceiveAd(string err) => OnFailedToReceiveAd?.Invoke(err);
    public static void RaisePresentScreen() => OnPresentScreen?.Invoke();
    public static void RaiseDismissScreen() => OnDismissScreen?.Invoke();
    public static void RaiseLeaveApplication() => OnLeaveApplication?.Invoke();
    public static void RaiseReceiveAdInterstitial() => OnReceiveAdInterstitial?.Invoke();
    public static void RaiseFailedToReceiveAdInterstitial(string err) => OnFailedToReceiveAdInterstitial?.Invoke(err);
    public static void RaisePresentScreenInterstitial() => OnPresentScreenInterstitial?.Invoke();
    public static void RaiseDismissScreenInterstitial() => OnDismissScreenInterstitial?.Invoke();
    public static void RaiseLeaveApplicationInterstitial() => OnLeaveApplicationInterstitial?.Invoke();
    public static void RaiseAdShown() => OnAdShown?.Invoke();
    public static void RaiseAdHidden() => OnAdHidden?.Invoke();

    internal static void Reset()
    {
        kept = null;
        OnReceiveAd = null;
        OnFailedToReceiveAd = null;
        OnPresentScreen = null;
        OnDismissScreen = null;
        OnLeaveApplication = null;
        OnReceiveAdInterstitial = null;
        OnFailedToReceiveAdInterstitial = null;
        OnPresentScreenInterstitial = null;
        OnDismissScreenInterstitial = null;
        OnLeaveApplicationInterstitial = null;
        OnAdShown = null;
        OnAdHidden = null;
    }
}
