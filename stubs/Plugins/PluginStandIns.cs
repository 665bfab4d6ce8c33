// Stand-in of the phone plugins (ads, push, notifications, analytics, billing): shared host-side helpers.
using UnityEngine;

/// <summary>
/// Host side of the plugin stand-ins: keeps the agents' listener objects and resets all plugin state
/// (the engine calls Reset when it resets).
/// </summary>
internal static class PluginStandIns
{
    /// <summary>
    /// Keeps the first listener object across scenes and destroys later copies. A kept object that
    /// has been destroyed (e.g. by an engine reset) no longer counts, whatever the flag says.
    /// </summary>
    internal static void Retain(ref bool instanceFound, ref GameObject kept, GameObject go)
    {
        if (instanceFound && kept != null && kept != go)
        {
            Object.Destroy(go);
            return;
        }
        instanceFound = true;
        kept = go;
        Object.DontDestroyOnLoad(go);
    }

    internal static void Reset()
    {
        AdmobAd.Reset();
        AdmobAdAgent.Reset();
        AdsHandler.Reset();
        NativeGCM.Reset();
        NativeGCMAgent.Reset();
        NativeNotificationAgent.Reset();
        Analytics.Reset();
        Unibill.Unibiller.Reset();
    }
}
