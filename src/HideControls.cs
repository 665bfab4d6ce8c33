/*
 * Hides this object when the finish message arrives.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HideControls : MonoBehaviour {
    void OnFinish() {
        gameObject.SetActive(false);
    }
}
