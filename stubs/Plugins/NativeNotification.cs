// Stand-in of the local notification plugin: NativeNotificationAgent (the click event).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends OnNotificationClicked when the host or a test calls RaiseNotificationClicked.
/// </summary>
public static class NativeNotificationAgent
{
    private static GameObject kept;

    public static event Action<Dictionary<string, string>> OnNotificationClicked;

    /// <summary>
    /// Keeps the first listener's object across scenes; a later copy is destroyed.
    /// </summary>
    public static void RetainGameObject(ref bool instanceFound, GameObject go)
    {
        PluginStandIns.Retain(ref instanceFound, ref kept, go);
    }

    public static void RaiseNotificationClicked(Dictionary<string, string> notification) => OnNotificationClicked?.Invoke(notification);

    internal static void Reset()
    {
        kept = null;
        OnNotificationClicked = null;
    }
}
