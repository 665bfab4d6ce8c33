/// <summary>
/// The ad LoadingScreen waits for: Show raises OnCloseCallBack when the ad closes, or
/// OnFailCallBack when it fails.
/// </summary>
public interface IShowAd
{
    event System.Action OnCloseCallBack;
    event System.Action OnFailCallBack;

    void Show();
    void Preload();
    void ClearCloseCallBack();
    void ClearFailCallBack();
}
