/*
 * Slides a UI element between two local positions when the pause event fires: a true flag in the
 * event data moves it to TweenTo, and false returns it to From.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class TweenUIPositionOnPause : OnPauseTrigger
{
	public float Duration = 1f;
	public bool AutoSetStartingPosition;
	public Vector3 TweenTo;
	public Vector3 From;
	public Ease EaseFunction;

	private RectTransform Rect;
	private Tween tweener;

	protected override void Start()
	{
		base.Start();

		Rect = GetComponent<RectTransform>();

		// With AutoSetStartingPosition, the element's position at Start becomes the unpaused
		// position.
		if(AutoSetStartingPosition)
			From = Rect.localPosition;
	}

	protected override void OnPause(CEvent e)
	{
		// e.data must hold a boxed bool, or this cast throws.
		bool enabled = (bool)e.data;

		if(tweener!= null && tweener.IsPlaying())
			tweener.Kill();

		if(enabled)	tweener = DOTween.To(()=> Rect.localPosition, x=> Rect.localPosition = x, TweenTo, Duration).SetEase(EaseFunction);
		else tweener = DOTween.To(()=> Rect.localPosition, x=> Rect.localPosition = x, From, Duration).SetEase(EaseFunction);
	}
}
