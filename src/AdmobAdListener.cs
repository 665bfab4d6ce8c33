using UnityEngine;

/// <summary>
/// Keeps one AdMob listener alive across scenes and logs its events. Only interstitial load results
/// are passed on to AdsHandler.
/// </summary>
public class AdmobAdListener : MonoBehaviour
{
	public bool debug = true;
	
	/// <summary>
	/// Static, so every copy of this component in every scene shares it. It is passed by ref so
	/// RetainGameObject can read and set it.
	/// </summary>
	private static bool _instanceFound = false;
	
	/// <summary>
	/// This method retains this gameObject across all scenes.
	/// Once AdmobAdAgent is initiated, AdmobAd Singleton instance is also created in case it is not already initialized.
	/// </summary>
	void Awake ()
	{
		// Awake runs before OnEnable, so retention and the AdmobAd singleton are in place before
		// any event is subscribed.
		AdmobAdAgent.RetainGameObject (ref _instanceFound, this.gameObject);
		AdmobAd.Instance ();
	}
	
	
	
	/// <summary>
	/// This method called on the creation of the component.
	/// This calls the method which registers the events and corresponding event handlers.
	/// </summary>
	void OnEnable ()
	{
		// These are static events, so each subscription must be mirrored in OnDisable. Otherwise a
		// disabled or destroyed listener stays referenced and keeps firing.
		AdmobAdAgent.OnReceiveAd += OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen += OnPresentScreen;
		AdmobAdAgent.OnDismissScreen += OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
		
		AdmobAdAgent.OnAdShown += OnAdShown;
		AdmobAdAgent.OnAdHidden += OnAdHidden;
	}

	/// <summary>
	/// This method called on the destruction of the component.
	/// This calls the method which un-registers the events and corresponding event handlers.
	/// </summary>
	void OnDisable ()
	{
		// Removes exactly what OnEnable added. Without this, re-enabling would add a second copy
		// and every event would log twice.
		AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
		
		AdmobAdAgent.OnAdShown -= OnAdShown;
		AdmobAdAgent.OnAdHidden -= OnAdHidden;
	}
	
	/// <summary>
	/// This method called on the event, when AdmobAd is success to receive advertisement.
	/// </summary>
	void OnReceiveAd ()
	{
		// Logging only. Set the public debug field off to silence every handler here.
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnReceiveAd() Fired.");
		}
	}
  
	/// <summary>
	/// This method called on the event, when AdmobAd is fail to receive advertisement.
	/// </summary>
	/// <param name="err">Err.</param>
	void OnFailedToReceiveAd (string err)
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnFailedToReceiveAd() Fired. Error: " + err);
		}
	}
  
	/// <summary>
	/// This method called on the event, when presents modal screen for AdmobAd(The banner advertisement).
	/// </summary>
	void OnPresentScreen ()
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnPresentScreen() Fired.");
		}
	}
	
	/// <summary>
	/// This method called on the event, when dismisses modal screen for AdmobAd(The banner advertisement).
	/// </summary>
	void OnDismissScreen ()
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnDismissScreen() Fired.");
		}
	}
  
	/// <summary>
	/// This method called on the event, when AdmobAd is leaving the application and going to other application.
	/// This event occurs after that you clicked on the Ad, or by some other reasons.
	/// </summary>
	void OnLeaveApplication ()
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnLeaveApplication() Fired.");
		}
	}

	/// <summary>
	/// This method called on the event, when AdmobAd Interstitial is successfully recevied.
	/// </summary>
	void OnReceiveAdInterstitial ()
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnReceiveAdInterstitial() Fired.");
		}
        // Only interstitial load results change AdsHandler's AdMob state; banner events just log.
        AdsHandler.Instance.SwitchAdmobState(true);
	}
  
	/// <summary>
	/// This method called on the event, when AdmobAd Interstitial is failed to receive because of some reasons.
	/// This shows us why it failed to receive the Interstitial.
	/// </summary>
	/// <param name="err">Err.</param>
	void OnFailedToReceiveAdInterstitial (string err)
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
		}
        // ShowMediatedAdOnLoad also listens to this event during Show and treats it as an error
        // that ends the ad wait.
        AdsHandler.Instance.SwitchAdmobState(false);
	}
	
	/// <summary>
	/// This method called on the event, when presents modal screen for AdmobAd Intertitial.
	/// </summary>
	void OnPresentScreenInterstitial ()
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnPresentScreenInterstitial() Fired.");
		}
	}
	
	/// <summary>
	/// This method called on the event, when dismisses modal screen for AdmobAd Intertitial.
	/// </summary>
	void OnDismissScreenInterstitial ()
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnDismissScreenInterstitial() Fired.");
		}
	}

	/// <summary>
	/// This method called on the event, when AdmobAd Interstitial leaves the application.
	/// </summary>
	void OnLeaveApplicationInterstitial ()
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnLeaveApplicationInterstitial() Fired.");
		}
	}
  
	/// <summary>
	/// This method called on the event, when AdmobAd Interstitial shown.
	/// </summary>
	void OnAdShown ()
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnAdShown() Fired.");
		}
	}
	
	/// <summary>
	/// This method called on the event, when AdmobAd Interstitial hides.
	/// </summary>
	void OnAdHidden ()
	{
		if (debug) {
			Debug.Log (this.GetType ().ToString () + " - OnAdHidden() Fired.");
		}
	}
}
