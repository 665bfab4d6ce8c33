/*
 * On a no-cash event, plays an error sound if a sound player exists and scales the pop-up from
 * zero to full size over 0.5 s with an overshoot ease.
 */
using UnityEngine;
using DG.Tweening;

public class NoCashHandler : MonoBehaviour {
    public GameObject NoCashPopUp;
    void OnNoCash() {
        GlobalSoundPlayer player = GlobalSoundPlayer.Instance;
        if (player) {
            player.Play(player.NotificationError);
        }
        NoCashPopUp.transform.localScale = Vector3.zero;
        NoCashPopUp.transform.DOScale(1f, .5f).SetEase(Ease.OutBack);
        NoCashPopUp.SetActive(true);
    }
}
