/*
 * A set of small Unity components for UI, audio, tutorial flow and visual effects. Sound and music
 * toggles send mute and unmute events through the global Dispatcher, and a few components read
 * GlobalSoundPlayer.Instance to play clips. The tutorial works like this: TutPageTrigger shows a
 * TutPage and dispatches "game_pause" true, OkPanel dispatches "on_page_done", and PageControl's
 * OnPageDone hides the current page and trigger, dispatches "game_pause" false and activates the
 * next pair. FaderPanel keeps a single instance across scene loads and fades a full-screen image
 * with DOTween. The remaining components move, rotate, tween or spawn effects each frame or on
 * start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
#pragma warning disable CS0169
#pragma warning disable CS1591
#pragma warning disable CS0649
#pragma warning disable CS8019
#pragma warning disable CS1573
#pragma warning disable CS1572
public class MuteSound : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Starts false, so the first Mute call dispatches "mute_sound".
	/// </summary>
	private bool IsMuted;
	void Start()
	{
	}
	public void Mute()
	{
		// The state is flipped before dispatching, so the event always names the new state.
		IsMuted = !IsMuted;
		if (IsMuted)
			Dispatcher.The.dispatchEvent("mute_sound");
		else
			Dispatcher.The.dispatchEvent("unmute_sound");
	}
}
public class OnPilonHit : UnityEngine.MonoBehaviour
{
	public UnityEngine.ParticleSystem[] PS;
	/// <summary>
	/// Holds the object carried by the most recent OnNext event and stays null until one arrives.
	/// </summary>
	UnityEngine.GameObject Parent;
	void OnNext(CEvent e)
	{
		Parent = (UnityEngine.GameObject)e.data;
	}
	void OnHit()
	{
		// Effects play only when this object's direct parent is the object named by the last
		// OnNext.
		if (Parent == gameObject.transform.parent.gameObject)
		{
			for (int i = 0; i < PS.Length; ++i)
			{
				PS[i].gameObject.SetActive(true);
				// Stop before Play restarts each system from its beginning, even if it is still
				// playing.
				PS[i].Stop();
				PS[i].Play();
			}
		}
	}
}
public class ScrollingUVs : UnityEngine.MonoBehaviour
{
	public UnityEngine.Vector2 uvAnimationRate = new UnityEngine.Vector2(1.0f, 0.0f);
	public string textureName = "_MainTex";
	/// <summary>
	/// The offset accumulates without wrapping, so the texture keeps scrolling. For example, a rate
	/// of (1, 0) at 60 fps adds about 0.0167 to x each frame, which moves one full tile per second.
	/// </summary>
	UnityEngine.Vector2 uvOffset = UnityEngine.Vector2.zero;
	public int materialIndex = 0;
	UnityEngine.Renderer r;
	void Start()
	{
		r = GetComponent<UnityEngine.Renderer>();
	}
	void LateUpdate()
	{
		uvOffset += (uvAnimationRate * UnityEngine.Time.deltaTime);
		// Renderer.materials gives per-renderer material instances, so only this renderer scrolls.
		r.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
	}
}
///////////////////////////////////////////////////
// ShakeCam.cs
///////////////////////////////////////////////////
public class ShakeCam : UnityEngine.MonoBehaviour
{
	void OnHit()
	{
		GlobalSoundPlayer player = GlobalSoundPlayer.Instance;
		// A Unity object tests false when it is null or destroyed, so without a sound player the
		// hit is silent.
		if (player)
		{
			player.Play(player.PilonHit);
		}
	}
}
public class SideToSideTweener : UnityEngine.MonoBehaviour
{
	public float duration = 0.0f;
	void Start()
	{
		// The target x is in screen pixels plus a third of the width. For example, a width of 1080
		// gives 1440, while y and z stay unchanged.
		UnityEngine.Vector3 ToPosition = new UnityEngine.Vector3(UnityEngine.Screen.width + (UnityEngine.Screen.width/3),
			transform.position.y, transform.position.z);
		// SetLoops(-1, Restart) repeats forever and jumps back to the start position each cycle.
		// The linear ease keeps the speed constant.
		DG.Tweening.ShortcutExtensions.DOMove(transform, ToPosition, duration, false).SetLoops(-1, DG.Tweening.LoopType.Restart).SetEase(DG.Tweening.Ease.Linear);
	}
}
public class CubeFollow : UnityEngine.MonoBehaviour
{
	UnityEngine.Transform follow;
	FluffyUnderware.Curvy.Controllers.SplineController spline;
	void Start()
	{
		// Finds the first object tagged "SplineFollow" once, at Start; its SplineController
		// supplies the forward speed.
		follow = UnityEngine.GameObject.FindGameObjectWithTag("SplineFollow").transform;
		spline = follow.GetComponent<FluffyUnderware.Curvy.Controllers.SplineController>();
	}
	void FixedUpdate()
	{
		// A Slerp factor of 0.5 closes half of the remaining angle each fixed step, so the
		// rotation trails the followed object smoothly.
		transform.rotation = UnityEngine.Quaternion.Slerp(transform.rotation, follow.rotation, 0.5f);
		// Moves along the object's own forward axis at spline.Speed units per second.
		transform.position += transform.forward * UnityEngine.Time.fixedDeltaTime * spline.Speed;
	}
}
public class OkPanel : UnityEngine.MonoBehaviour
{
	float delta;
	/// <summary>
	/// OnDone is ignored until 1.5 seconds of Update time have passed. delta is never reset.
	/// </summary>
	float DisableTimer = 1.5f;
	public void OnDone()
	{
		if (delta > DisableTimer)
			Dispatcher.The.dispatch("on_page_done");
	}
	public void Update()
	{
		delta += UnityEngine.Time.deltaTime;
	}
}
public class PageControl : UnityEngine.MonoBehaviour
{
	int pageCount;
	int currentPageIndex = 0;
	public TutPage currentPage;
	UnityEngine.Transform t;
	public UnityEngine.GameObject Triggers;
	void Awake()
	{
		// Every child of currentPage's parent counts as a page, in sibling order. currentPage must
		// therefore be child 0, because the index starts at 0.
		t = currentPage.transform.parent;
		pageCount = t.childCount;
	}
	void OnPageDone()
	{
		currentPage.Done();
		currentPage.gameObject.SetActive(false);
		// Children of Triggers are matched to pages by the same index.
		Triggers.transform.GetChild(currentPageIndex).gameObject.SetActive(false);
		Dispatcher.The.dispatch("game_pause", false);
		currentPageIndex++;
		// After the last page the index equals pageCount, and nothing new is activated. For
		// example, with 3 pages the third Done makes the index 3 and the method returns here.
		if (currentPageIndex == pageCount)
			return;
		currentPage = t.GetChild(currentPageIndex).GetComponent<TutPage>();
		currentPage.gameObject.SetActive(true);
		Triggers.transform.GetChild(currentPageIndex).gameObject.SetActive(true);
	}
}
public class TutPage : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] ToActivate;
	public UnityEngine.GameObject[] ToHideOnDone;
	public bool OneShot;
	bool shown;
	void Start()
	{
		// Objects in ToActivate stay hidden until Show is called.
		for (int i = 0; i < ToActivate.Length; ++i)
		{
			ToActivate[i].SetActive(false);
		}
	}
	public void Show()
	{
		// A OneShot page shows only once; other pages reactivate their objects on every Show.
		if (OneShot && shown)
			return;
		shown = true;
		for (int i = 0; i < ToActivate.Length; ++i)
		{
			ToActivate[i].SetActive(true);
		}
	}
	public void Done()
	{
		// Done hides only ToHideOnDone; objects in ToActivate stay as they are.
		for (int i = 0; i < ToHideOnDone.Length; ++i)
		{
			ToHideOnDone[i].SetActive(false);
		}
	}
}
public class TutPageTrigger : UnityEngine.MonoBehaviour
{
	public TutPage tutPage;
	public bool PauseGame = true;
	void OnTriggerEnter(UnityEngine.Collider col)
	{
		// Only colliders tagged "Player" trigger the page, and only when a page is assigned.
		if (col.tag == "Player")
			if (tutPage)
			{
				tutPage.Show();
				// For a OneShot page the trigger disables itself, so it cannot fire again.
				if (tutPage.OneShot)
					gameObject.SetActive(false);
				if(PauseGame)
					Dispatcher.The.dispatch("game_pause", true);
			}
	}
}
public class AudioUIControl : UnityEngine.MonoBehaviour
{
	public bool IsMusic;
	public bool IsSound;
	public bool SoundIsMuted = false;
	public bool MusicIsMuted = false;
	public SwapSprite SpriteSwap;
	/// <summary>
	/// PlayerPrefs defaults to 1 when a key is missing, so audio counts as unmuted unless the
	/// stored value is 0. A muted setting swaps the sprite to its alternate look and sets the
	/// matching flag.
	/// </summary>
	void Start()
	{
		if (IsSound)
		{
			if (UnityEngine.PlayerPrefs.GetInt("AudioConfig_Sound", 1) == 0)
			{
				if (SpriteSwap)
					SpriteSwap.Swap();
				SoundIsMuted = true;
			}
		}
		if(IsMusic)
		{
			if (UnityEngine.PlayerPrefs.GetInt("AudioConfig_Music", 1) == 0)
			{
				if (SpriteSwap)
					SpriteSwap.Swap();
				MusicIsMuted = true;
			}
		}
	}
	public void SwitchSound()
	{
		// The event is chosen from the current flag before the flip, so it names the state being
		// switched to.
		if (SoundIsMuted)
			Dispatcher.The.dispatchEvent("unmute_sound");
		else
			Dispatcher.The.dispatchEvent("mute_sound");
		SoundIsMuted = !SoundIsMuted;
	}
	public void SwitchMusic()
	{
		if (MusicIsMuted)
			Dispatcher.The.dispatchEvent("unmute_music");
		else
			Dispatcher.The.dispatchEvent("mute_music");
		MusicIsMuted = !MusicIsMuted;
	}
}
public class ConfirmDialogue : UnityEngine.MonoBehaviour
{
	public Confirm OnConfirm;
	public Confirm OnCancel;
	public UnityEngine.UI.Text TabText;
	public UnityEngine.UI.Text Context;
	/// <summary>
	/// Unassigned Confirm delegates are skipped; assigned ones are called with no arguments.
	/// </summary>
	public void OnConfirmClicked()
	{
		if (OnConfirm != null)
			OnConfirm();
	}
	public void OnCancelClicked()
	{
		if (OnCancel != null)
			OnCancel();
	}
}
public class DeleteOnClick : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler
{
	public UnityEngine.GameObject Target;
	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Destroys Target when it is set, otherwise this component's own GameObject.
		if (Target)
			UnityEngine.Object.Destroy(Target);
		else
			UnityEngine.Object.Destroy(gameObject);
	}
}
///////////////////////////////////////////////////
// FaderPanel.cs
///////////////////////////////////////////////////
[UnityEngine.RequireComponent(typeof(UnityEngine.UI.Image))]
public class FaderPanel : UnityEngine.MonoBehaviour
{
	private UnityEngine.CanvasGroup CG;
	public float duration = 1.0f;
	public bool FadeInOnStart = false;
	private static FaderPanel instance;
	private UnityEngine.UI.Image img;
	public static FaderPanel Instance
	{
		get { return instance; }
	}
	/// <summary>
	/// Singleton setup: the first FaderPanel claims instance and survives scene loads, and any
	/// later one destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		img = GetComponent<UnityEngine.UI.Image>();
		if (instance != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			instance = this;
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		// FadeIn runs before CG is assigned below, which is why both fade methods fetch the
		// CanvasGroup when it is null.
		if (FadeInOnStart)
			FadeIn(null);
		CG = GetComponent<UnityEngine.CanvasGroup>();
	}
	/// <summary>
	/// Fades the image alpha to 1 (opaque) over duration seconds and blocks input while fading. On
	/// completion the callback runs first, then OnDone.
	/// </summary>
	public void FadeOut(DG.Tweening.TweenCallback callback = null)
	{
		if (CG == null)
			CG = GetComponent<UnityEngine.CanvasGroup>();
		CG.blocksRaycasts = true;
		CG.interactable = true;
		// DOTween.ToAlpha animates only the color's alpha channel; the RGB values are kept.
		DG.Tweening.DOTween.ToAlpha(() => img.color, x => img.color = x, 1.0f, duration).OnComplete(() => {
			if (callback != null)
				callback();
			OnDone();
		});
	}
	/// <summary>
	/// Input blocking is released at the end of every fade, so even a fully opaque panel lets
	/// clicks through afterwards.
	/// </summary>
	void OnDone()
	{
		CG.blocksRaycasts = false;
		CG.interactable = false;
	}
	/// <summary>
	/// Same sequence as FadeOut, but the alpha goes to 0 (transparent).
	/// </summary>
	public void FadeIn(DG.Tweening.TweenCallback callback = null)
	{
		if (CG == null)
			CG = GetComponent<UnityEngine.CanvasGroup>();
		CG.blocksRaycasts = true;
		CG.interactable = true;
		GetComponent<UnityEngine.CanvasGroup>().blocksRaycasts = true;
		DG.Tweening.DOTween.ToAlpha(() => img.color, x => img.color = x, 0.0f, duration).OnComplete(() => {
			if (callback != null)
				callback();
			OnDone();
		});
	}
}
///////////////////////////////////////////////////
// ImageParticle.cs
///////////////////////////////////////////////////
public class ImageParticle : UnityEngine.MonoBehaviour
{
	public ImageTweenDirection Direction;
	public float Speed = 1.0f;
	public float MoveDistance = 100.0f;
	public float Alpha = 1.0f;
	public float ScaleTo = 1.0f;
	/// <summary>
	/// The image starts transparent, fades to Alpha over Speed seconds, then yoyos back. Move and
	/// scale both run for Speed * 2, so all three tweens end together. For example, with Speed 0.5
	/// and Alpha 0.8, alpha reaches 0.8 at 0.5 s and returns to 0 at 1.0 s, which is when
	/// OnComplete is invoked.
	/// </summary>
	public void Begin(UnityEngine.Sprite s, ImageParticleCallBack OnComplete)
	{
		var image = GetComponent<UnityEngine.UI.Image>();
		image.sprite = s;
		image.color = new UnityEngine.Color(image.color.r, image.color.g, image.color.b, 0);
		image.DOFade(Alpha, Speed).SetLoops(2, DG.Tweening.LoopType.Yoyo).OnComplete(() => OnComplete(this)).SetEase(DG.Tweening.Ease.Linear);
		UnityEngine.RectTransform rTransform = (UnityEngine.RectTransform)this.transform;
		// Scale is reset because a pooled particle keeps the scale it reached in its previous run.
		rTransform.localScale = UnityEngine.Vector3.one;
		UnityEngine.Vector3 ToPosition = this.transform.localPosition;
		switch (Direction)
		{
			case ImageTweenDirection.Left:
				ToPosition += new UnityEngine.Vector3(-MoveDistance, 0, 0);
				break;
			case ImageTweenDirection.Right:
				ToPosition += new UnityEngine.Vector3(MoveDistance, 0, 0);
				break;
			case ImageTweenDirection.Up:
				ToPosition += new UnityEngine.Vector3(0, MoveDistance, 0);
				break;
			case ImageTweenDirection.Down:
				ToPosition += new UnityEngine.Vector3(0, -MoveDistance, 0);
				break;
			// Unknown directions move left, the same as Left.
			default:
				ToPosition += new UnityEngine.Vector3(-MoveDistance, 0, 0);
				break;
		}
		transform.DOLocalMove(ToPosition, Speed * 2, false).SetEase(DG.Tweening.Ease.Linear);
		transform.DOScale(new UnityEngine.Vector3(ScaleTo, ScaleTo), Speed * 2).SetEase(DG.Tweening.Ease.Linear);
	}
}
///////////////////////////////////////////////////
// ImageParticleEmitter.cs
///////////////////////////////////////////////////
public class ImageParticleEmitter : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Finished particles are pushed here and reused instead of being instantiated again.
	/// </summary>
	private System.Collections.Generic.Stack<ImageParticle> pool = new System.Collections.Generic.Stack<ImageParticle>();
	public UnityEngine.GameObject ImageParticle;
	public ImageTweenDirection Direction;
	public UnityEngine.Sprite[] Sprites;
	[UnityEngine.Header("Rate and Max Count")]
	public float Rate = 1.0f;
	public int MaxCount = 30;
	public float MaxAlpha = 1.0f;
	[UnityEngine.HeaderAttribute("Particle Properties")]
	public float MinAlpha = 0.0f;
	public float MinDuration = 0.1f;
	public float MaxDuration = 1.0f;
	public float MinMovedistance = 50f;
	public float MaxMovedistance = 200f;
	public float MinScaleTo = 1.0f;
	public float MaxScaleTo = 1.0f;
	[UnityEngine.HeaderAttribute("Bounds")]
	public float MinHeightBound = -350f;
	public float MaxHeightBound = 350f;
	public float MinWidthBound = -250f;
	public float MaxWidthBound = 250f;
	/// <summary>
	/// Number of live particles; spawning stops while it is at MaxCount.
	/// </summary>
	int count = 0;
	float timer;
	void Start()
	{
	}
	void Update()
	{
		timer += UnityEngine.Time.deltaTime;
		if (timer > Rate)
		{
			// Subtracting Rate keeps the remainder, and at most one particle spawns per frame. For
			// example, with Rate 1, a timer of 1.02 spawns one and leaves 0.02. The interval is
			// used up even when the count is full.
			timer -= Rate;
			if (count >= MaxCount)
				return;
			count++;
			var img = (pool.Count > 0) ? pool.Pop() : null;
			if (img == null)
			{
				var imgParticleObj = UnityEngine.GameObject.Instantiate(ImageParticle);
				imgParticleObj.transform.SetParent(this.transform, false);
				// The prefab is a plain GameObject; the ImageParticle component is added at
				// runtime and stays with the pooled object.
				img = imgParticleObj.AddComponent<ImageParticle>();
			}
			img.gameObject.SetActive(true);
			img.Direction = Direction;
			img.ScaleTo = UnityEngine.Random.Range(MinScaleTo, MaxScaleTo);
			img.Speed = UnityEngine.Random.Range(MinDuration, MaxDuration);
			img.Alpha = UnityEngine.Random.Range(MinAlpha, MaxAlpha);
			img.MoveDistance = UnityEngine.Random.Range(MinMovedistance, MaxMovedistance);
			// The spawn point is random, in local coordinates, inside the bounds rectangle around
			// the emitter.
			img.gameObject.transform.localPosition = new UnityEngine.Vector3(UnityEngine.Random.Range(MinWidthBound, MaxWidthBound), UnityEngine.Random.Range(MinHeightBound, MaxHeightBound), 0f);
			// The int Random.Range excludes its upper bound, so the index falls in 0..Length-1.
			// Sprites must not be empty.
			img.Begin(Sprites[UnityEngine.Random.Range(0, Sprites.Length)], OnParticleComplete);
		}
	}
	void OnParticleComplete(ImageParticle img)
	{
		img.gameObject.SetActive(false);
		pool.Push(img);
		count--;
	}
}
///////////////////////////////////////////////////
// LootAt.cs
///////////////////////////////////////////////////
public class LootAt : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform target;

	// Use this for initialization
	void Start()
	{
		// Any Inspector value for target is replaced at Start by the object tagged "MainCamera".
		target = UnityEngine.GameObject.FindWithTag("MainCamera").transform;
	}

	// Update is called once per frame
	void Update()
	{
		transform.LookAt(target);
	}
}
///////////////////////////////////////////////////
// OnButtonClickSound.cs
///////////////////////////////////////////////////
public class OnButtonClickSound : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler
{
	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		GlobalSoundPlayer player = GlobalSoundPlayer.Instance;
		if (player)
		{
			var button = GetComponent<UnityEngine.UI.Button>();
			// A Button that is not interactable plays Notification. Objects without a Button play
			// the normal click.
			if (button != null && !button.interactable)
				player.Play(player.Notification);
			else
				player.Play(player.ButtonClick);
		}
	}
}
///////////////////////////////////////////////////
// OnButtonPurchaseSound.cs
///////////////////////////////////////////////////
public class OnButtonPurchaseSound : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler
{
	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		GlobalSoundPlayer player = GlobalSoundPlayer.Instance;
		if (player)
		{
			player.Play(player.Purchase);
		}
	}
}
///////////////////////////////////////////////////
// OnGoalHitSound.cs
///////////////////////////////////////////////////
public class OnGoalHitSound : UnityEngine.MonoBehaviour
{
	void OnGoalHit()
	{
		GlobalSoundPlayer player = GlobalSoundPlayer.Instance;
		if (player)
		{
			player.Play(player.GoalHit);
		}
	}
}
///////////////////////////////////////////////////
// Rotate.cs
///////////////////////////////////////////////////
public class Rotate : UnityEngine.MonoBehaviour
{
	public float SpeedX = 0.1f;
	public float SpeedY = 0.1f;
	public float SpeedZ = 0.1f;
	void Start()
	{
	}
	void Update()
	{
		// The rotation is in degrees per frame and is not scaled by deltaTime, so speed depends on
		// frame rate. For example, 0.1 at 60 fps is 6 degrees per second.
		transform.Rotate(new UnityEngine.Vector3(SpeedX, SpeedY, SpeedZ));
	}
}
///////////////////////////////////////////////////
// RotateImage.cs
///////////////////////////////////////////////////
public class RotateImage : UnityEngine.MonoBehaviour
{
	public float RotationSpeed = 10;
	UnityEngine.RectTransform r;
	void Start()
	{
		r = GetComponent<UnityEngine.RectTransform>();
	}
	void Update()
	{
		// Scaled by deltaTime, so 10 means 10 degrees per second around z.
		r.eulerAngles += new UnityEngine.Vector3(0, 0, RotationSpeed * UnityEngine.Time.deltaTime);
	}
}
///////////////////////////////////////////////////
// ShowHideOnFirstRun.cs
///////////////////////////////////////////////////
public class ShowHideOnFirstRun : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject ToShow;
	public UnityEngine.GameObject ToHide;
	void Start()
	{
		// Acts only on first play; otherwise both objects keep their scene state.
		if (GlobalGameManager.IsFirstPlay)
		{
			if (ToShow != null)
				ToShow.SetActive(true);
			if (ToHide != null)
				ToHide.SetActive(false);
		}
	}
}
///////////////////////////////////////////////////
// TrackPlayerPos.cs
///////////////////////////////////////////////////
public class TrackPlayerPos : UnityEngine.MonoBehaviour
{
	UnityEngine.GameObject player;
	public bool trackY = false;
	public bool trackZ = false;

	public bool rotationY = false;
	public bool rotationZ = false;

	public bool trackX = true;
	public bool rotationX = true;
	void Start()
	{
		player = UnityEngine.GameObject.FindGameObjectWithTag("Player");
	}

	void Update()
	{
		// Copies only the selected axes of the player's local position. By default only x is
		// copied.
		transform.localPosition = new UnityEngine.Vector3(trackX ? player.transform.localPosition.x : transform.localPosition.x, trackY ? player.transform.localPosition.y : transform.localPosition.y, trackZ ? player.transform.localPosition.z : transform.localPosition.z);
		UnityEngine.Vector3 playerAngle = player.transform.localRotation.eulerAngles;
		// Axes that are not tracked are set to 0, not kept at their current angle.
		playerAngle.x = rotationX ? playerAngle.x : 0;
		playerAngle.y = rotationY ? playerAngle.y : 0;
		playerAngle.z = rotationZ ? playerAngle.z : 0;
		transform.localRotation = UnityEngine.Quaternion.Euler(playerAngle);
	}
}
///////////////////////////////////////////////////
// TweenTo.cs
///////////////////////////////////////////////////
public class TweenTo : UnityEngine.MonoBehaviour
{
	public bool PlayOnStart = true;
	public bool ToCurrentPosition;
	public UnityEngine.Vector3 Position;
	private DG.Tweening.Tween tween;
	public bool TweenChildren;
	UnityEngine.Transform trans;
	public float Duration = 1.0f;
	public float Delay = 0.0f;
	public bool DelayFallOff = true;
	[UnityEngine.Range(0.0f, 1.0f)]
	public float FallOffStrength = 1.0f;
	private float fallOffCount = 0.0f;
	public bool PreserveChildRelation = true;
	public bool Loop;
	public DG.Tweening.LoopType loopType;
	public DG.Tweening.Ease EaseFunction = DG.Tweening.Ease.Linear;
	public UnityEngine.AnimationCurve CustomCurve;
	public bool PreserveX, PreserveY, PreserveZ;
	public bool local = false;
	public TweenTo NextTween;
	public CallBack CBack;
	int count = 0;
	UnityEngine.Vector3 scenePosition;
	void Start()
	{
		trans = GetComponent<UnityEngine.Transform>();
		// The starting position is captured once, at Start, in local or world space depending on
		// local. It is the return target when ToCurrentPosition is set.
		scenePosition = local ? trans.localPosition : trans.position;
		if (PlayOnStart)
			Play();
	}
	public void Play()
	{
		if (TweenChildren)
		{
			fallOffCount = 0;
			UnityEngine.Vector3 Parent = new UnityEngine.Vector3();
			UnityEngine.Vector3 To = new UnityEngine.Vector3();
			for (int i = 0; i < trans.childCount; ++i)
			{
				UnityEngine.Transform child = trans.GetChild(i);
				// The first child's world position is the reference, and each child keeps its
				// offset from it so the group moves in formation.
				if (i == 0)
					Parent = child.position;
				UnityEngine.Vector3 position = child.position;
				if (ToCurrentPosition)
				{
					To = child.position;
					// From-mode: the child jumps to Position plus its offset, then tweens back to
					// where it was.
					child.position = new UnityEngine.Vector3(PreserveX ? child.position.x : (Position + position - Parent).x, PreserveY ? child.position.y : (Position + position - Parent).y, PreserveZ ? child.position.z : (Position + position - Parent).z);
				}
				else
				{
					To = Position + (PreserveChildRelation ? (position - Parent) : UnityEngine.Vector3.zero);
					To.x = PreserveX ? child.position.x : To.x;
					To.y = PreserveY ? child.position.y : To.y;
					To.z = PreserveZ ? child.position.z : To.z;
				}
				// Child tweens always use world position. SetId(gameObject) lets Stop kill them
				// all together. Each child's delay grows by Duration * FallOffStrength. For
				// example, with Duration 1, strength 0.5 and Delay 0, the delays are 0, 0.5 and
				// 1.0.
				var childTween = DOTween.To(() => child.position, x => child.position = x, To, Duration).SetId(gameObject).SetDelay(Delay + fallOffCount * FallOffStrength)
					.OnComplete(OnComplete);
				if (EaseFunction == Ease.INTERNAL_Custom)
					childTween.SetEase(CustomCurve);
				else
					childTween.SetEase(EaseFunction);
				// count tracks tweens that are still running, so OnComplete can tell when every
				// one has finished.
				count++;
				fallOffCount += Duration;
			}
		}
		else
		{
			count++;
			UnityEngine.Vector3 To;
			if (ToCurrentPosition)
			{
				if (local)
				{
					To = scenePosition;
					// From-mode: the object snaps to Position and tweens back to its starting
					// position; preserved axes stay at Position's values.
					trans.localPosition = Position;
					To.x = PreserveX ? trans.localPosition.x : To.x;
					To.y = PreserveY ? trans.localPosition.y : To.y;
					To.z = PreserveZ ? trans.localPosition.z : To.z;
				}
				else
				{
					To = scenePosition;
					trans.position = Position;
					To.x = PreserveX ? trans.position.x : To.x;
					To.y = PreserveY ? trans.position.y : To.y;
					To.z = PreserveZ ? trans.position.z : To.z;
				}
			}
			else
			{
				To = Position;
				UnityEngine.Vector3 current = local ? trans.localPosition : trans.position;
				To.x = PreserveX ? current.x : To.x;
				To.y = PreserveY ? current.y : To.y;
				To.z = PreserveZ ? current.z : To.z;
			}
			if (local)
				tween = DOTween.To(() => trans.localPosition, x => trans.localPosition = x, To, Duration).SetDelay(Delay).OnComplete(OnComplete);
			else
				tween = DOTween.To(() => trans.position, x => trans.position = x, To, Duration).SetDelay(Delay).OnComplete(OnComplete);
			if (EaseFunction == Ease.INTERNAL_Custom)
				tween.SetEase(CustomCurve);
			else
				tween.SetEase(EaseFunction);
		}
	}
	/// <summary>
	/// NextTween starts only once every outstanding tween has finished. CBack runs on each
	/// completion, so it fires once per child in children mode.
	/// </summary>
	void OnComplete()
	{
		count--;
		if (count == 0 && NextTween != null)
		{
			NextTween.Play();
		}
		if (CBack != null)
			CBack();
	}
	void OnValidate()
	{
	}
	public void Stop()
	{
		// Kill(true) sends the tweens to their end values before removing them.
		if (TweenChildren)
			DOTween.Kill(gameObject, true);
		if (tween != null)
			tween.Kill(true);
	}
	/// <summary>
	/// Flipping the mode swaps the start and target, so the tween runs in the opposite direction.
	/// </summary>
	public void Reverse()
	{
		ToCurrentPosition = !ToCurrentPosition;
		Play();
	}
}
///////////////////////////////////////////////////
// ZeroZRotation.cs
///////////////////////////////////////////////////
public class ZeroZRotation : UnityEngine.MonoBehaviour
{
	UnityEngine.Transform trans;
	UnityEngine.Vector3 StartAngle;
	void Start()
	{
		trans = GetComponent<UnityEngine.Transform>();
		// StartAngle.z is 0 by construction, so every LateUpdate forces the world z angle to 0
		// while keeping x and y. LateUpdate runs after the frame's Update changes.
		StartAngle = new UnityEngine.Vector3(trans.eulerAngles.x, trans.eulerAngles.y, 0);
	}
	void LateUpdate()
	{
		trans.eulerAngles = new UnityEngine.Vector3(trans.eulerAngles.x, trans.eulerAngles.y, StartAngle.z);
	}
}
