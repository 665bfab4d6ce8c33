/*
 * Pops up a combo counter and its prefix label with DOTween. UpdateStreak shows the combo from the
 * IScoreProcessor, and OnReset flashes it red and drops it away when the streak breaks. Both
 * handlers share FirstPost, so whichever is called first is swallowed. The fail flag stops
 * repeated resets from replaying the animation until a new streak is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DisplayStreak : MonoBehaviour {
	
	//combo
	public GameObject Prefix;
	
	
	private IScoreProcessor p;
	
	Text t, t2;
	
	/// <summary>
	/// Starting local positions, restored by OnResetColor after the reset drop.
	/// </summary>
	Vector3 pos;
	Vector3 pos2;
	bool fail;
	
	bool FirstPost = true;

	void Awake()
	{
		p = (IScoreProcessor)GameObject.FindGameObjectWithTag("Logic").GetComponent(typeof(IScoreProcessor));
		t = GetComponent<Text>();
		t2 = Prefix.GetComponent<Text>();
		pos = transform.localPosition;
		pos2 = Prefix.transform.localPosition;
	}

	void OnReset()
	{
		if(FirstPost)
		{
			FirstPost = false;
			return;
		}
		if(fail)
		{
			return;
		}
		else
		{
			fail = true;
		}
		// Zero-duration tweens apply the full opacity and red color at once.
		t.DOFade(1.0f,0.0f);
		t2.DOFade(1.0f,0.0f);
		t.DOColor( Color.red,0.0f);
		t2.DOColor( Color.red,0.0f);
		transform.localScale = Vector3.zero;
		transform.DOScale(1.0f,0.2f).SetEase(Ease.OutBack);
		transform.DORotate(new Vector3(0,0,Random.Range(-45,45)), 0.2f, RotateMode.FastBeyond360).SetEase(Ease.OutBack);
		
		Prefix.transform.localScale = Vector3.zero;
		Prefix.transform.DOScale(1.0f,0.2f).SetEase(Ease.OutBack);
		Prefix.transform.DORotate(new Vector3(0,0,Random.Range(-45,45)), 0.2f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
		
		
		
		transform.DOLocalMoveY(pos.y-100.0f,2.0f).SetDelay(0.2f);
		Prefix.transform.DOLocalMoveY(pos.y-100.0f,2.0f).SetDelay(0.2f);
		
		// Only the main text's fade calls OnResetColor, which restores colors, positions and zero
		// scale after both labels have faded over the same two seconds.
		t.DOFade(0.0f,2.0f).SetDelay(0.2f).OnComplete(OnResetColor);
		t2.DOFade(0.0f,2.0f).SetDelay(0.2f);
	}
	
	void OnResetColor()
	{
		t.DOColor( Color.black,0.0f);
		t2.DOColor(Color.black,0.0f);
		
		
		transform.localPosition = pos;
		Prefix.transform.localPosition = pos2;
		
		transform.localScale = Vector3.zero;
		Prefix.transform.localScale = Vector3.zero;
	}
	
	void UpdateStreak()
	{
		if(FirstPost)
		{
			FirstPost = false;
			return;
		}
		// Combos below 2 show nothing, so the first value displayed is x2.
		if(p.GetCombo() < 2)
		{
			return;
		}
		fail = false;
		string value = "x" + p.GetCombo().ToString();
		
		t.text = value;
		
		t.DOFade(1.0f,0.0f);
		t2.DOFade(1.0f,0.0f);
		
		transform.localScale = Vector3.zero;
		transform.DOScale(1.0f,0.2f).SetEase(Ease.OutBack);
		transform.DORotate(new Vector3(0,0,Random.Range(-45,45)), 0.2f, RotateMode.FastBeyond360).SetEase(Ease.OutBack);
		
		Prefix.transform.localScale = Vector3.zero;
		Prefix.transform.DOScale(1.0f,0.2f).SetEase(Ease.OutBack);
		Prefix.transform.DORotate(new Vector3(0,0,Random.Range(-45,45)), 0.2f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
		
		t.DOFade(0.0f,2.0f);
		t2.DOFade(0.0f,2.0f);
	}
	
}
