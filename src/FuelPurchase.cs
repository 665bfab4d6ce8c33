/*
 * Adds fuel to the profile, either bought with cash or granted after a reward video, up to a cap
 * of 10.
 */
using UnityEngine;

public class FuelPurchase : MonoBehaviour {
    void Show() {
        gameObject.SetActive(true);
    }

    public void Purchase(int price) {
        int c = GlobalGameManager.Profile.Cash;
        int f = GlobalGameManager.Profile.Fuel;
        GlobalSoundPlayer player = GlobalSoundPlayer.Instance;
        // At the cap a notification sound plays and nothing is charged.
        if (f >= 10) {
            if (player) {
                player.Play(player.Notification);
            }
            return;
        }

        // With too little cash, only no_cash is sent; the profile is left as it was.
        if (c < price) {
            Dispatcher.The.dispatch("no_cash");
            return;
        }
        // The profile changes first, then the new fuel count is broadcast, saved, and the cash
        // display is told to refresh.
        GlobalGameManager.Profile.Fuel++;
        GlobalGameManager.Profile.Cash -= price;
        Dispatcher.The.dispatch("fuel_change", GlobalGameManager.Profile.Fuel);
        Data.SaveProgress(GlobalGameManager.Profile);

        Dispatcher.The.dispatch("update_cash");
    }

    public void ShowRewardVid() {
        int f = GlobalGameManager.Profile.Fuel;
        if(f >= 10) {
            GlobalSoundPlayer player = GlobalSoundPlayer.Instance;
            if (player) {
                player.Play(player.Notification);
            }
            return;
        }
        // Only the request is sent here; GiveFuel adds the fuel for free and does not check the
        // cap itself.
        Dispatcher.The.dispatch("init_reward_vid", Reward.FUEL);
    }

    void GiveFuel() {
        GlobalGameManager.Profile.Fuel++;
        Dispatcher.The.dispatch("fuel_change", GlobalGameManager.Profile.Fuel);
        Data.SaveProgress(GlobalGameManager.Profile);
    }
}
