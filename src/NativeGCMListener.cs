using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps one push listener alive across scenes. It registers the device with GCM on start and sends
/// the registration id to the game's server.
/// </summary>
public class NativeGCMListener : MonoBehaviour
{
	private bool _debug = true;

	/// <summary>
	/// Shared across scenes and passed by ref so RetainGameObject can read and set it.
	/// </summary>
	private static bool _instanceFound = false;
	
	/// <summary>
	/// This method retains this gameObject across all scenes.
	/// Once NativeGCMAgent is initiated, NativeGCM Singleton instance is also created in case it is not already initialized.
	/// </summary>
	void Awake ()
	{
		// Runs before OnEnable and Start, so the NativeGCM singleton exists before events are
		// subscribed and before Init is called.
		NativeGCMAgent.RetainGameObject (ref _instanceFound, this.gameObject);
		NativeGCM.Instance ();
	}

	void Start (){
		// Init takes an array of sender ids; this one has a single slot, filled on the next line.
		var registrationSenderIds = new string[]{ string.Empty };

		registrationSenderIds [0] = vg_interstitial.GAndroidPushNotId;  
        Debug.Log("startup " + registrationSenderIds[0]);
		
		// Init receives the sender ids and the server base link; RegisterDevice is called only
		// after it.
		NativeGCM.Instance ().Init (registrationSenderIds, true, vg_interstitial.houseadslink);
		
		NativeGCM.Instance ().RegisterDevice ();
	}

	/// <summary>
	/// This method called on the creation of the component.
	/// This calls the method which registers the events and corresponding event handlers.
	/// </summary>
	void OnEnable ()
	{
		// Static events: every subscription here has a matching removal in OnDisable, or a
		// destroyed listener would stay referenced.
		NativeGCMAgent.OnDeviceRegistered += OnDeviceRegistered;
				
		NativeGCMAgent.OnFailedToRegisterDevice += OnFailedToRegisterDevice;
				
		NativeGCMAgent.OnDeviceUnregistered += OnDeviceUnregistered;
				
		NativeGCMAgent.OnFailedToUnregisterDevice += OnFailedToUnregisterDevice;
				
		NativeGCMAgent.OnMessageSentToCloud += OnMessageSentToCloud;
				
		NativeGCMAgent.OnFailedToSendMessageToCloud += OnFailedToSendMessageToCloud;
				
		NativeGCMAgent.OnDeviceRegistrationIdPosted += OnDeviceRegistrationIdPosted;
		
		NativeGCMAgent.OnFailedToPostDeviceRegistrationId += OnFailedToPostDeviceRegistrationId;
		
		NativeGCMAgent.OnNotificationReceived += OnNotificationReceived;
	}
	
	/// <summary>
	/// This method called on the destruction of the component.
	/// This calls the method which un-registers the events and corresponding event handlers.
	/// </summary>
	void OnDisable ()
	{
		NativeGCMAgent.OnDeviceRegistered -= OnDeviceRegistered;
		
		NativeGCMAgent.OnFailedToRegisterDevice -= OnFailedToRegisterDevice;
		
		NativeGCMAgent.OnDeviceUnregistered -= OnDeviceUnregistered;
		
		NativeGCMAgent.OnFailedToUnregisterDevice -= OnFailedToUnregisterDevice;
		
		NativeGCMAgent.OnMessageSentToCloud -= OnMessageSentToCloud;
		
		NativeGCMAgent.OnFailedToSendMessageToCloud -= OnFailedToSendMessageToCloud;
		
		NativeGCMAgent.OnDeviceRegistrationIdPosted -= OnDeviceRegistrationIdPosted;
		
		NativeGCMAgent.OnFailedToPostDeviceRegistrationId -= OnFailedToPostDeviceRegistrationId;
		
		NativeGCMAgent.OnNotificationReceived -= OnNotificationReceived;
	}
	
	/// <summary>
	/// This method called on the event, when device successfully registered itself with GCM server in Android.
	/// </summary>
	/// <param name="registrationId">Registration identifier in string.</param>
	void OnDeviceRegistered (string registrationId)
	{ 
		// Started before the debug check so the id is uploaded even with logging off. The
		// coroutine runs on this component and stops if its GameObject is destroyed or
		// deactivated.
		StartCoroutine(savecodenow(registrationId));
		if (_debug) {
            Debug.Log(this.GetType().ToString() + "::OnDeviceRegistered fired. registrationId -> " + registrationId);
		}
	}
	
	/// <summary>
	/// Sends the registration id, the bundle id and this device's unique identifier as query
	/// parameters to androidpush.php under houseadslink. It waits for the request to finish and
	/// does not read the reply.
	/// </summary>
	IEnumerator savecodenow(string code)
	{
		WWW www = new WWW(vg_interstitial.houseadslink + "/androidpush.php?savedevicecode=" + code + "&bid=" + vg_interstitial.GBundleId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier);
		yield return www;
	}
	
	/// <summary>
	/// This method called on the event, when device fails to register itself with GCM server in Android.
	/// </summary>
	/// <param name="err">Err.</param>
	void OnFailedToRegisterDevice (string err)
	{
		if (_debug) {
            Debug.Log(this.GetType().ToString() + "::OnFailedToRegisterDevice fired. Error -> " + err);
		}
	}
	
	/// <summary>
	/// This method called on the event, when device unregistered from receiving push Notifications.
	/// </summary>
	void OnDeviceUnregistered ()
	{
		if (_debug) {
            Debug.Log(this.GetType().ToString() + "::OnDeviceUnregistered fired.");
		}
	}
	
	/// <summary>
	/// This method called on the event, when device fails to unregisters itself from receiving push Notifications.
	/// </summary>
	/// <param name="err">Err.</param>
	void OnFailedToUnregisterDevice (string err)
	{
		if (_debug) {
            Debug.Log(this.GetType().ToString() + "::OnFailedToUnregisterDevice fired. Error -> " + err);
		}
	}
  
	/// <summary>
	/// This method called on the event, when message is successfully sent to GCM server for Android.
	/// </summary>
	/// <param name="msgId">Message identifier in string.</param>
	void OnMessageSentToCloud (string msgId)
	{
		if (_debug) {
            Debug.Log(this.GetType().ToString() + "::OnMessageSentToCloud fired. msgId -> " + msgId);
		}
	}
  
	/// <summary>
	/// This method called on the event, when message fails to send to GCM server for Android.
	/// </summary>
	/// <param name="msgId">Message identifier in string.</param>
	/// <param name="err">Error.</param>
	void OnFailedToSendMessageToCloud (string msgId, string err)
	{
		if (_debug) {
            Debug.Log(this.GetType().ToString() + "::OnFailedToSendMessageToCloud fired. msgId -> " + msgId + ", Error -> " + err);
		}
	}

	/// <summary>
	/// This method called on the event, when device registrationId is successfully posted to thirdparty server for Android.
	/// To find the registrationId -> NativeGCM.Instance ().RegistrationId;
	/// </summary>
	/// <param name="registrationId">Registration identifier in string.</param>
	/// <param name="response">Response from the thirdParty Server in string.</param>
	void OnDeviceRegistrationIdPosted (string registrationId, string response)
	{
		if (_debug) {
            Debug.Log(this.GetType().ToString() + "::OnDeviceRegistrationIdPosted fired. registrationId -> " + registrationId + ", response -> " + response);
		}
	}

	/// <summary>
	/// This method called on the event, when device registrationId is failed to post to thirdparty server for Android.
	/// To find the registrationId -> NativeGCM.Instance ().RegistrationId;
	/// </summary>
	/// <param name="registrationId">Registration identifier in string.</param>
	/// <param name="err">Error.</param>
	void OnFailedToPostDeviceRegistrationId (string registrationId, string err)
	{
		if (_debug) {
            Debug.Log(this.GetType().ToString() + "::OnFailedToPostDeviceRegistrationId fired. registrationId -> " + registrationId + ", Error -> " + err);
		}
	}
	
	/// <summary>
	/// This method called on the event, when notification is received on the device.
	/// To find the values of the fields -> (ex: My Custom fields are "sendername" & "somefield")
	/// notification.fields.Count = 2.
	/// notification["sendername"] = senders name.
	/// notification["somefield"] = some field value.
	/// </summary>
	/// <param name="notification">Notification.</param>
	void OnNotificationReceived(Dictionary<string, string> notification)
	{
		if (_debug) {
            // Count is the number of fields in the payload.
            Debug.Log(this.GetType().ToString() + "::OnNotificationReceived fired. notification.fields -> " + notification.Count);
			// Keys are copied to a list so the dictionary can be indexed by position; entries
			// whose value is null are not logged.
			List<string> keysInDictionary = new List<string>(notification.Keys);
			
			for (int i=0; i<keysInDictionary.Count; i++)
			{
				string key = keysInDictionary[i];
				if(key != null)
				{
					string value = notification[key];
					if(value != null)
					{
                        Debug.Log("notification[\"" + key + "\"] -> " + value);
					}
				}
			}
		}
	}
}
