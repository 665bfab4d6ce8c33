/*
 * Tweens this UI element's local position to TweenTo each time OnFinish runs, using the chosen
 * ease and duration.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TweenUIPositionOnFinish : MonoBehaviour {
	public float Duration = 1f;
	public bool AutoSetStartingPosition;
	public Vector3 TweenTo;
	public Vector3 From;
	public Ease EaseFunction;

	RectTransform Rect;
	Tween tweener;

	void Awake()
	{
		Rect = GetComponent<RectTransform>();

		if(AutoSetStartingPosition)
			From = Rect.localPosition;
	}

	void OnFinish()
	{
		// A tween still running is killed first, so two tweens never write the position at once.
		if(tweener != null && tweener.IsPlaying())
			tweener.Kill();

		tweener = DOTween.To(()=> Rect.localPosition, x=> Rect.localPosition = x, TweenTo, Duration).SetEase(EaseFunction);
	}
}
