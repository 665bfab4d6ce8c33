/*
 * When a fuel-change event reports fuel above zero, finishes and drops any running tween and sets
 * this object's Image back to white.
 */
using UnityEngine;
using DG.Tweening;

public class FuelButton : MonoBehaviour {
    private Tween tweener;

    void OnFuelChange(CEvent e) {
        int f = (int)e.data;
        if (f > 0) {
            if (tweener != null)
                tweener.Kill(true);
            GetComponent<UnityEngine.UI.Image>().color = Color.white;
        }
    }
}
