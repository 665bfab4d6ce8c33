/*
 * After Delay seconds, fades the attached CanvasGroup's alpha from its current value to To over
 * Speed seconds with EaseType. When the fade ends and DontBlockRayCastOnDone is set, the group
 * stops blocking raycasts, so UI beneath it can receive clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class CanvasGroupAlphaTweener : MonoBehaviour {

    public float From;
    public float To;
    public float Speed = 1f;
    public bool DontBlockRayCastOnDone = true;
    public float Delay = 1f;
    public Ease EaseType = Ease.Linear;
    CanvasGroup group;

    void Start()
    {
        group = GetComponent<CanvasGroup>();
        DOTween.To(() => group.alpha, (x) => group.alpha = x, To, Speed).SetEase(EaseType).OnComplete(OnDone).SetDelay(Delay);
    }
    void OnDone()
    {
        if(DontBlockRayCastOnDone)
        {
            group.blocksRaycasts = false;
        }
    }

    void OnValidate()
    {
        group = GetComponent(typeof(CanvasGroup)) as CanvasGroup;
        // Changing values in the Inspector previews From on the group.
        group.alpha = From;
    }
}
