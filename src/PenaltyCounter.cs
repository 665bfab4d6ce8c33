/*
 * Counts penalties on a Text label, adding two per event and shaking the label's scale.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;

public class PenaltyCounter : MonoBehaviour {
    private Text t;
    private int count;

    void Awake() {
        t = GetComponent<Text>();
    }

    void OnPenalty() {
        transform.DOShakeScale(1f, 1f, 10, 90f);
        // The scale is reset to one straight after the shake tween is created.
        GetComponent<RectTransform>().localScale = Vector3.one;
        count += 2;
        t.text = count.ToString();
    }
}
