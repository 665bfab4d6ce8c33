// Stand-in of the GCM push plugin: NativeGCM (registration) and NativeGCMAgent (its events).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The push singleton. RegisterDevice answers at once with an id made from the sender ids and the
/// device id; nothing goes to a push service.
/// </summary>
public class NativeGCM
{
    private static NativeGCM instance;

    private string[] senderIds;

    public string ServerLink { get; private set; }
    public string RegistrationId { get; private set; }

    public static NativeGCM Instance()
    {
        if (instance == null)
        {
            instance = new NativeGCM();
        }
        return instance;
    }

    public void Init(string[] senderIds, bool showNotifications, string serverLink)
    {
        this.senderIds = senderIds;
        ServerLink = serverLink;
    }

    public void RegisterDevice()
    {
        if (senderIds == null || senderIds.Length == 0)
        {
            NativeGCMAgent.RaiseFailedToRegisterDevice("no sender id");
            return;
        }
        RegistrationId = string.Join("-", senderIds) + "-" + SystemInfo.deviceUniqueIdentifier;
        NativeGCMAgent.RaiseDeviceRegistered(RegistrationId);
    }

    internal static void Reset()
    {
        instance = null;
    }
}

/// <summary>
/// The events the push service sends. The host or a test raises them with the Raise methods.
/// </summary>
public static class NativeGCMAgent
{
    private static GameObject kept;

    public static event Action<string> OnDeviceRegistered;
    public static event Action<string> OnFailedToRegisterDevice;
    public static event Action OnDeviceUnregistered;
    public static event Action<string> OnFailedToUnregisterDevice;
    public static event Action<string> OnMessageSentToCloud;
    public static event Action<string, string> OnFailedToSendMessageToCloud;
    public static event Action<string, string> OnDeviceRegistrationIdPosted;
    public static event Action<string, string> OnFailedToPostDeviceRegistrationId;
    public static event Action<Dictionary<string, string>> OnNotificationReceived;

    /// <summary>
    /// Keeps the first listener's object across scenes; a later copy is destroyed.
    /// </summary>
    public static void RetainGameObject(ref bool instanceFound, GameObject go)
    {
        PluginStandIns.Retain(ref instanceFound, ref kept, go);
    }

    public static void RaiseDeviceRegistered(string registrationId) => OnDeviceRegistered?.Invoke(registrationId);
    public static void RaiseFailedToRegisterDevice(string err) => OnFailedToRegisterDevice?.Invoke(err);
    public static void RaiseDeviceUnregistered() => OnDeviceUnregistered?.Invoke();
    public static void RaiseFailedToUnregisterDevice(string err) => OnFailedToUnregisterDevice?.Invoke(err);
    public static void RaiseMessageSentToCloud(string msgId) => OnMessageSentToCloud?.Invoke(msgId);
    public static void RaiseFailedToSendMessageToCloud(string msgId, string err) => OnFailedToSendMessageToCloud?.Invoke(msgId, err);
    public static void RaiseDeviceRegistrationIdPosted(string registrationId, string response) => OnDeviceRegistrationIdPosted?.Invoke(registrationId, response);
    public static void RaiseFailedToPostDeviceRegistrationId(string registrationId, string err) => OnFailedToPostDeviceRegistrationId?.Invoke(registrationId, err);
    public static void RaiseNotificationReceived(Dictionary<string, string> notification) => OnNotificationReceived?.Invoke(notification);

    internal static void Reset()
    {
        kept = null;
        OnDeviceRegistered = null;
        OnFailedToRegisterDevice = null;
        OnDeviceUnregistered = null;
        OnFailedToUnregisterDevice = null;
        OnMessageSentToCloud = null;
        OnFailedToSendMessageToCloud = null;
        OnDeviceRegistrationIdPosted = null;
        OnFailedToPostDeviceRegistrationId = null;
        OnNotificationReceived = null;
    }
}
