/*
 * Shows whichever ad the shared AdsHandler picks and reports the outcome through fail and close
 * events, with an unscaled timeout as a fallback. Show starts the timer and hooks AdMob or Unity
 * Ads results to OnClose and OnError. OnError raises the fail event, then closes. OnClose stops
 * the timer, unhooks AdMob handlers and raises the close event only when no error occurred.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowMediatedAdOnLoad : MonoBehaviour, IShowAd
{
    bool refFound;


    //handle error on failed admob :(
    bool error = false;
    bool isPreLoad;

    AdType adType;

    bool timeoutRunning = false;
    float timeoutTimer = 0;
    public float timeoutLength;


    bool firstRun = true;

    public event System.Action OnFailCallBack;
    public event System.Action OnCloseCallBack;

	void Update()
	{
		if (!timeoutRunning)
			return;
		// Unscaled time keeps the timeout counting while Time.timeScale is zero; with
		// timeoutLength 0 the first frame with elapsed time ends the ad.
		timeoutTimer += Time.unscaledDeltaTime;
		if(timeoutTimer > timeoutLength)
		{
            Timeout();
            timeoutRunning = false;
            timeoutTimer = 0;
        }
	}

	
	public void Show()
    {
        timeoutRunning = true;
        timeoutTimer = 0;

        error = false;
        // adType still holds the previous pick here, so an AdMob ad disabled by an earlier timeout
        // is enabled again before choosing the next one.
        if (adType == AdType.AdMob)
            AdmobAd.Instance().EnableAd();

        adType = AdsHandler.Instance.LoadAd();

        if (!AdsHandler.Instance.IsPreloaded())//must have had no internet or is testing in Unity3D editor
        {
            // Reports a close at once, so callers continue even when nothing is preloaded.
            OnClose();
            return;
        }

        switch (adType)
        {
            case AdType.AdMob:
                AdmobAdAgent.OnDismissScreen += OnClose;
                AdmobAdAgent.OnDismissScreenInterstitial += OnClose;

                AdmobAdAgent.OnFailedToReceiveAd += OnError;
                AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnError;
                break;
            case AdType.UnityAds:
                AdsHandler.Instance.onContinue = OnClose;
                AdsHandler.Instance.handleFailed = OnFail;
                break;
            // Nothing is hooked for these types, so only the timeout ends them.
            case AdType.InHouse:
                break;
            case AdType.FaceBook:
                break;
			case AdType.PageAd:
				break;
			case AdType.None:
				break;
			default:
				break;
        }

        
		
	}

    void OnFail()
    {
        OnError(string.Empty);
    }

    void OnError(string err = "")
    {
        
        // Set before OnClose so the close event is suppressed; only Show clears it.
        error = true;
        if (OnFailCallBack != null)
            OnFailCallBack();
        OnClose();
    }

    void OnClose()
    {

        timeoutRunning = false;
        timeoutTimer = 0;
        switch (adType)
        {
            case AdType.AdMob:
                AdmobAdAgent.OnDismissScreen -= OnClose;
                AdmobAdAgent.OnDismissScreenInterstitial -= OnClose;
                AdmobAdAgent.OnFailedToReceiveAd -= OnError;
                AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnError;
                break;
            case AdType.UnityAds:
                break;
            case AdType.InHouse:
                break;
            case AdType.FaceBook:
                break;
			case AdType.PageAd:
				break;
			case AdType.None:
				break;
			default:
				break;
        }

        if (!error && OnCloseCallBack != null)
        {
            OnCloseCallBack();
        }
    }


    /// <summary>
    /// Disables a running AdMob ad, then closes as if dismissed; error is untouched, so the close
    /// event fires unless a failure came first.
    /// </summary>
    public void Timeout()
    {
        switch (adType)
        {
            case AdType.AdMob:
                AdmobAd.Instance().DisableAd();
                break;
            case AdType.UnityAds:
                break;
            case AdType.InHouse:
                break;
            case AdType.FaceBook:
                break;
            case AdType.PageAd:
                break;
            case AdType.None:
                break;
            default:
                break;
        }
        OnClose();
    }

    public void Preload()
    {
    }

    void OnReceive()
    {
    }

    public void ClearFailCallBack()
    {
        OnFailCallBack = null;
    }

    public void ClearCloseCallBack()
    {
        OnCloseCallBack = null;
    }
    /// <summary>
    /// Raises the close event even after an error.
    /// </summary>
    public void InvokeClose()
    {
        if (OnCloseCallBack != null)
            OnCloseCallBack();
    }

   
}
