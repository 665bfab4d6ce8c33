using UnityEngine;

/// <summary>
/// Plays a rewarded video through AdsHandler and hands out the reward once it is watched: a repair
/// is announced on Dispatcher, fuel is given by the FuelPurchase on this GameObject.
/// </summary>
public class ShowRewardAd : MonoBehaviour
{
    /// <summary>
    /// Answers "init_reward_vid"; e.data is the Reward.
    /// </summary>
    void OnInitRewardVid(CEvent e)
    {
        Show((int)(Reward)e.data);
    }

    /// <summary>
    /// Takes the Reward as an int.
    /// </summary>
    public void Show(int reward)
    {
        Reward r = (Reward)reward;
        AdsHandler.Instance.ShowRewardedVideo(() => OnWatched(r), () => OnFailed(r));
    }

    void OnWatched(Reward reward)
    {
        if (reward == Reward.REPAIR)
        {
            Dispatcher.The.dispatch(MainHubEvents.REPAIR_COMPLETE);
        }
        else if (reward == Reward.FUEL)
        {
            SendMessage("GiveFuel");
        }
    }

    // A failed fuel video gives nothing and says nothing.
    void OnFailed(Reward reward)
    {
        if (reward == Reward.REPAIR)
        {
            Dispatcher.The.dispatch(MainHubEvents.REPAIR_FAIL);
        }
    }
}
