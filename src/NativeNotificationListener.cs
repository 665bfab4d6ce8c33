using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps one click listener alive across scenes and turns a tapped notification's "action" and
/// "actioninfo" fields into a store or web link.
/// </summary>
public class NativeNotificationListener : MonoBehaviour
{
    public bool debug = true;

    private static bool _instanceFound = false;

    /// <summary>
    /// This method retains this gameObject across all scenes.
    /// Once NativeNotificationAgent is initiated, NativeNotification Singleton instance is also created in case it is not already initialized.
    /// </summary>
    void Awake()
    {
        NativeNotificationAgent.RetainGameObject(ref _instanceFound, this.gameObject);
    }

    /// <summary>
    /// This method called on the creation of the component.
    /// This calls the method which registers the events and corresponding event handlers.
    /// </summary>
    void OnEnable()
    {
        NativeNotificationAgent.OnNotificationClicked += OnNotificationClicked;
    }

    /// <summary>
    /// This method called on the destruction of the component.
    /// This calls the method which un-registers the events and corresponding event handlers.
    /// </summary>
    void OnDisable()
    {
        NativeNotificationAgent.OnNotificationClicked -= OnNotificationClicked;
    }

    /// <summary>
    /// This method called on the event, when notification is received on the device.
    /// To find the values of the fields -> (ex: My Custom fields are "action" & "actioninfo")
    /// notification.fields.Count = 2.
    /// notification["action"] = action Info.
    /// notification["actioninfo"] = some field value.
    /// </summary>
    /// <param name="notification">Notification.</param>
    void OnNotificationClicked(Dictionary<string, string> notification)
    {
        // A payload without "action" or "actioninfo", or with any other action value, is ignored.
        if (!notification.ContainsKey("action") || !notification.ContainsKey("actioninfo"))
            return;
        if (notification["action"] == "opengame")
        {
            // The id is escaped so spaces or & stay inside the id parameter, e.g. "a b&c" becomes
            // "a%20b%26c".
            Application.OpenURL("market://details?id=" + Uri.EscapeDataString(notification["actioninfo"]));
        }
        else if (notification["action"] == "openurl")
        {
            if (IsOpenableLink(notification["actioninfo"]))
            {
                Application.OpenURL(notification["actioninfo"]);
            }
            else if (debug)
            {
                Debug.Log(this.GetType().ToString() + "::OnNotificationClicked ignored link -> " + notification["actioninfo"]);
            }
        }
    }

    /// <summary>
    /// Accepts only absolute http, https and market links. Null, empty, relative or other-scheme
    /// strings return false.
    /// </summary>
    private static bool IsOpenableLink(string link)
    {
        Uri uri;
        if (string.IsNullOrEmpty(link) || !Uri.TryCreate(link, UriKind.Absolute, out uri))
            return false;
        return uri.Scheme == Uri.UriSchemeHttp
            || uri.Scheme == Uri.UriSchemeHttps
            || uri.Scheme == "market";
    }
}
