/*
 * Counts the shown cash up or down to the profile's current cash over half a second, then plays
 * the purchase sound unless it is already playing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpdateCash : MonoBehaviour {

	int cashAnim;

	void Start()
	{
		cashAnim = GlobalGameManager.Profile.Cash;
	}

	void OnUpdate()
	{
		int from = cashAnim;
		int aim = GlobalGameManager.Profile.Cash;

		Text text = GetComponent<Text>();

		DOTween.To(()=>from, x=>from = x, aim, .5f).OnUpdate( delegate {
			text.text = from.ToString();
		});

		// Set to the target at once, so a second update starts from the final value, not the
		// number shown mid-animation.
		cashAnim = aim;

		GlobalSoundPlayer sp = GlobalSoundPlayer.Instance;

		if(sp && !sp.GetComponent<AudioSource>().isPlaying)
			sp.Play(sp.Purchase);
	}
}
