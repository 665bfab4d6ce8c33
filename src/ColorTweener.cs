/*
 * Sets the attached UI graphic to From, then tweens its color to To over Speed seconds,
 * ping-ponging forever when Yoyo is on and playing once otherwise. The tween is tagged with this
 * component so OnDestroy can kill it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ColorTweener : MonoBehaviour {

    public Color  From;
    public Color To;
    public bool Yoyo = true;
    public float Speed = 1f;
    public Ease EaseType = Ease.Linear;
    MaskableGraphic img;

    void Start()
    {
        img = GetComponent(typeof(MaskableGraphic)) as MaskableGraphic;
        img.color = From;
        DOTween.To(() => img.color, (x) => img.color = x, To, Speed).SetLoops(Yoyo ? -1 : 1, LoopType.Yoyo).SetEase(EaseType).SetId(this);
    }
    void OnDestroy()
    {
        DOTween.Kill(this);
    }
    void OnValidate()
    {
        img = GetComponent(typeof(MaskableGraphic)) as MaskableGraphic;
        img.color = From;
    }
}
