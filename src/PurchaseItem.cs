/*
 * Pulses an item's UI Outline when clicked and stops it on clear; OnClick stores the looping
 * DOTween tween in t so that OnClear can reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PurchaseItem : MonoBehaviour {
    public GameObject lockGraphic;
    public int ID;

    Tweener t = null;

    public void OnClick()
    {
        // Repeat clicks are ignored while the pulse runs, so only one tween drives the outline
        // colour.
        if (t != null && t.IsPlaying())
        {
            return;
        }
        var s = GetComponent<Outline>();
        if (s != null)
        {
            t = DOTween.To(() => s.effectColor, x => s.effectColor = x, new Color(s.effectColor.r, s.effectColor.g, s.effectColor.b, 1), 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

        }
    }

    public void OnClear()
    {
        if (t != null)
        {
            // Rewinding first returns the outline colour to its starting value before the tween is
            // killed.
            t.Rewind(false);
            t.Kill();
        }
    }
	
}
