/*
 * Drives visual-behaviour components frame by frame and checks positions, colours, alphas and
 * child counts after known elapsed times. Objects are created inside PlayerLoop.Build, and event
 * wiring goes through On, which maps dispatched event names to target methods. Run advances a
 * fixed step of .02 seconds unless told otherwise. Expected values follow from the configured
 * speeds, radii, durations and screen sizes, so changing any setup number changes the asserts.
 */
using System.Linq;
using DG.Tweening;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class VisualTests : EngineTest
{
    static readonly PointerEventData Tap = new PointerEventData();

    static void Run(int frames, float dt = .02f)
    {
        PlayerLoop.Frames(frames, dt);
    }

    static Vector3 V(float x, float y, float z = 0)
    {
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Creates an object with the extra component types and returns the T among them, adding a T if
    /// none of them is one.
    /// </summary>
    static T Add<T>(string name, params System.Type[] types) where T : Component
    {
        GameObject go = new GameObject(name, types);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// Like Add, then parents the object under the given component's transform without keeping its
    /// world position.
    /// </summary>
    static T Kid<T>(Component parent, string name, params System.Type[] types) where T : Component
    {
        T c = Add<T>(name, types);
        c.transform.SetParent(parent.transform, false);
        return c;
    }

    /// <summary>
    /// Deactivates and returns the object so it can be used inline in assignments.
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static void On(GameObject host, GameObject target, params string[] wiring)
    {
        RaceLevel.Listen(host, target, EventListener.DispatcherName.Dispatcher, wiring);
    }

    [Fact]
    public void MotionEffectsMoveTheirObjects()
    {
        PlayerLoop.SetScreen(1080, 1920);
        CoSineMotion sine = null;
        RawImage raw = null;
        MeshRenderer sea = null;
        Transform spin = null, img = null, cloud = null, shadow = null, sign = null;
        PlayerLoop.Build(() =>
        {
            Transform plane = Add<Transform>("Plane");
            plane.tag = "Player";
            plane.position = V(3, 4, 5);
            plane.rotation = Quaternion.Euler(10, 20, 30);
            Add<Camera>("Cam").tag = "MainCamera";
            sine = Add<CoSineMotion>("Sine");
            sine.transform.localPosition = Vector3.one;
            // With these speeds and radii, one simulated second moves the object from (1, 1, 1) to
            // (0, 1, -3).
            sine.SpeedX = sine.SpeedY = sine.SpeedZ = Mathf.PI * Mathf.PI / 2;
            sine.RadiusX = 2; sine.RadiusY = 3; sine.RadiusZ = 4;
            sine.UseCurveX = true;
            sine.animX = new AnimationCurve(new Keyframe(0, 0, .5f, .5f), new Keyframe(1, .5f, .5f, .5f));
            Rotate r = Add<Rotate>("Spin", typeof(ZeroZRotation));
            r.SpeedX = 0; r.SpeedY = 2; r.SpeedZ = 5;
            spin = r.transform;
            img = Add<RotateImage>("Img", typeof(RectTransform)).transform;
            raw = Add<RawImage>("Raw", typeof(ScrollRawImage));
            raw.uvRect = new Rect(0, 0, 2, 1);
            sea = Add<MeshRenderer>("Sea", typeof(ScrollingUVs));
            sea.sharedMaterial = new Material();
            sea.GetComponent<ScrollingUVs>().uvAnimationRate = new Vector2(1, .5f);
            SideToSideTweener s = Add<SideToSideTweener>("Cloud");
            s.duration = 2;
            (cloud = s.transform).position = V(0, 5, 6);
            (shadow = Add<TrackPlayerPos>("Shadow").transform).position = V(0, -1, 2);
            LootAt l = Add<LootAt>("Sign");
            l.target = plane;
            (sign = l.transform).position = V(0, 0, 10);
        });

        // Ten frames of .1 give one second of motion for every component below.
        Run(10, .1f);
        Near(V(0, 1, -3), sine.transform.localPosition);
        // Y ends at 20 and Z ends at 0 even though SpeedZ is 5.
        Near(V(0, 20), spin.eulerAngles);
        Assert.Equal(10, img.eulerAngles.z, 3);
        // The UV x offset has moved by .05 while the width and height are unchanged.
        Assert.Equal(new Rect(.05f, 0, 2, 1).ToString(), raw.uvRect.ToString());
        Near(new Vector2(1, .5f), sea.sharedMaterial.GetTextureOffset("_MainTex"));
        // The cloud tween of duration 2 on a 1080-wide screen is at x 720 after one second and at
        // 360 after 2.5 seconds, keeping y and z.
        Near(V(720, 5, 6), cloud.position);
        // The shadow takes the player's x of 3 but keeps its own y and z. It copies the player's
        // pitch of 10 while yaw and roll drop to 0.
        Near(V(3, -1, 2), shadow.position);
        Near(V(10, 0), shadow.eulerAngles);
        // The sign ends facing straight down -z although the player is at (3, 4, 5).
        Near(V(0, 0, -1), sign.forward);
        Run(15, .1f);
        Near(V(360, 5, 6), cloud.position);
    }

    [Fact]
    public void StruckPylonPlaysOnlyAtTheCurrentGate()
    {
        // Two gates 50 apart along z, each with a post whose sparks start inactive. Only the post
        // of the current gate should play on a strike.
        ParticleSystem[] sparks = new ParticleSystem[2];
        Transform plane = null;
        PlayerLoop.Build(() =>
        {
            GameObject logic = new GameObject("Logic", typeof(Dispatcher), typeof(Timer), typeof(TrackCollider), typeof(CheckPointProcessor));
            On(logic, logic, "goal_next>OnGoalNext");
            Transform gates = Add<Transform>("Checkpoints");
            for (int i = 0; i < 2; i++)
            {
                Transform gate = Kid<Transform>(gates, "Goalpost F");
                gate.position = V(0, 0, 50 * i);
                OnPilonHit post = Kid<OnPilonHit>(gate, "Goalpost L", typeof(BoxCollider), typeof(GoalColliders));
                post.PS = new[] { sparks[i] = Kid<ParticleSystem>(post, "Sparks") };
                Off(sparks[i].gameObject);
                On(post.gameObject, post.gameObject, "game_next_checkpoint>OnNext", "pilon_hit>OnHit");
            }
            plane = Add<Transform>("Plane", typeof(Rigidbody), typeof(BoxCollider));
            plane.tag = "Player";
            plane.position = V(0, 0, -20);
        });
        // The first frame has the plane at z -20, away from both posts; moving it to the origin
        // then strikes gate 0's post.
        Run(1);
        plane.position = Vector3.zero;
        Run(1);
        Assert.True(sparks[0].gameObject.activeSelf && sparks[0].isPlaying);
        Assert.False(sparks[1].gameObject.activeSelf);

        // Stopping gate 0's sparks and advancing the gate lets the strike at z 50 show that only
        // gate 1 reacts now.
        sparks[0].Stop();
        Dispatcher.The.dispatch("goal_next");
        plane.position = V(0, 0, 50);
        Run(1);
        Assert.True(sparks[1].isPlaying && !sparks[0].isPlaying);
    }

    [Fact]
    public void TweenToFallsOffChildrenThenPlaysNextReversesAndStops()
    {
        TweenTo row = null, next = null, back = null, keep = null;
        Transform[] kids = new Transform[3], backKids = new Transform[3];
        PlayerLoop.Build(() =>
        {
            back = Add<TweenTo>("Back");
            back.TweenChildren = back.ToCurrentPosition = true;
            back.Position = V(0, 10);
            keep = Add<TweenTo>("Keep");
            keep.transform.position = V(1, 0);
            keep.Position = V(5, 5, 5);
            keep.PreserveX = true;
            next = Add<TweenTo>("Next");
            next.transform.position = V(0, 0, -3);
            next.PlayOnStart = false;
            next.ToCurrentPosition = true;
            next.Position = V(5, 5, 5);
            row = Add<TweenTo>("Row");
            row.TweenChildren = true;
            row.Position = V(0, 10);
            row.FallOffStrength = .5f;
            row.NextTween = next;
            for (int i = 0; i < 3; i++)
            {
                (kids[i] = Kid<Transform>(row, "K" + i)).position = V(2 * i, 0);
                (backKids[i] = Kid<Transform>(back, "B" + i)).position = V(2 * i, 0);
            }
        });

        // After one second, Back's last child sits at (4, 10). Keep reaches y and z of 5 but holds
        // its x of 1. Row's children, with falloff .5, are staggered: the first has arrived, the
        // second is halfway and the third has not moved. Next has not started because PlayOnStart
        // is off.
        Run(10, .1f);
        Near(V(4, 10), backKids[2].position);
        Near(V(1, 5, 5), keep.transform.position);
        Near(V(0, 10), kids[0].position);
        Near(V(2, 5), kids[1].position);
        Near(V(4, 0), kids[2].position);
        Near(V(0, 0, -3), next.transform.position);

        // Stop jumps Row's children to their ends and starts NextTween. Next appears at (5, 5, 5)
        // at once and then tweens back to its own start, (0, 0, -3), over 1.1 seconds.
        row.Stop();
        Near(V(4, 10), kids[2].position);
        Near(V(5, 5, 5), next.transform.position);
        Run(11, .1f);
        Near(V(0, 0, -3), next.transform.position);

        // Reversed, half a second in Next is midway at (2.5, 2.5, 1). Stop jumps it to the
        // reversed end (5, 5, 5), and reversing again returns it to (0, 0, -3).
        next.Reverse();
        Run(5, .1f);
        Near(V(2.5f, 2.5f, 1), next.transform.position);
        next.Stop();
        Near(V(5, 5, 5), next.transform.position);
        next.Reverse();
        Run(11, .1f);
        Near(V(0, 0, -3), next.transform.position);
    }

    [Fact]
    public void UiTweensLoopPulseAndFreeRaycasts()
    {
        Text text = null;
        ColorTweener tint = null;
        CanvasGroup group = null;
        PurchaseItem item = null;
        PlayerLoop.Build(() =>
        {
            (text = Add<Text>("Title", typeof(AnimateText))).GetComponent<AnimateText>().ToText = "CASH";
            tint = Add<ColorTweener>("Tint", typeof(Image));
            tint.From = Color.black;
            tint.To = Color.white;
            group = Add<CanvasGroup>("Intro", typeof(CanvasGroupAlphaTweener));
            item = Add<PurchaseItem>("Tile", typeof(Outline));
        });
        Outline outline = item.GetComponent<Outline>();
        outline.effectColor = new Color(1, 0, 0, .2f);

        // After half a second the text shows CA, the tint is halfway from black to white, and the
        // intro group is fully shown and blocking raycasts.
        Run(2, .25f);
        Assert.Equal("CA", text.text);
        Assert.Equal(.5f, tint.GetComponent<Image>().color.r, 3);
        Assert.True(group.alpha == 1 && group.blocksRaycasts);

        // The first click raises the outline alpha from .2 to .8 within .75 seconds. Meanwhile the
        // text drops back to C, the tint's green reaches .75 and the group fades to .75.
        item.OnClick();
        Run(3, .25f);
        Assert.Equal("C", text.text);
        Assert.Equal(.75f, tint.GetComponent<Image>().color.g, 3);
        Assert.Equal(.75f, group.alpha, 3);
        Assert.Equal(.8f, outline.effectColor.a, 3);

        // One second after a second click the group is at 0 and no longer blocks raycasts, and the
        // outline alpha reads .4. OnClear restores the original .2.
        item.OnClick();
        Run(4, .25f);
        Assert.True(group.alpha == 0 && !group.blocksRaycasts);
        Assert.Equal(.4f, outline.effectColor.a, 3);
        item.OnClear();
        Run(2, .25f);
        Assert.Equal(new Color(1, 0, 0, .2f), outline.effectColor);
    }

    [Fact]
    public void DangerBlinksOnTheSideThatLeftTheTrack()
    {
        Image left = null, right = null;
        Transform track = null, plane = null;
        PlayerLoop.Build(() =>
        {
            GameObject logic = new GameObject("Logic", typeof(Dispatcher));
            track = Add<BoxCollider>("Track").transform;
            track.GetComponent<BoxCollider>().size = V(10, 10, 10);
            plane = Add<Rigidbody>("Plane").transform;
            plane.position = V(0, 0, -20);
            GameObject side = Kid<CollisionMessage>(plane, "Left", typeof(BoxCollider)).gameObject;
            On(side, side, "game_next_segment>OnNextSegment");
            left = Add<Image>("DangerLeft", typeof(DangerBlink));
            right = Add<Image>("DangerRight", typeof(DangerBlink));
            right.color = new Color(0, 0, 0, 0);
            foreach (Image i in new[] { left, right })
                On(logic, i.gameObject, "plane_out>OnPlaneOut", "plane_in>OnPlaneIn");
        });
        // The side collider is told which object is the current track segment before the plane
        // enters the 10-unit box at the origin.
        Dispatcher.The.dispatch("game_next_segment", new Couple { A = track.gameObject });
        plane.position = Vector3.zero;
        Run(1);

        // At x -20 the plane is outside the box. After 12 frames the left warning has blinked up
        // to alpha .8 while the right one stays fully clear.
        plane.position = V(-20, 0);
        Run(12);
        Assert.Equal(.8f, left.color.a, 3);
        Assert.Equal(new Color(0, 0, 0, 0), right.color);

        // Back inside the box, the left warning drops to alpha 0 within 3 frames.
        plane.position = Vector3.zero;
        Run(3);
        Assert.Equal(0, left.color.a);
    }

    [Fact]
    public void ImageParticlesSpawnAtTheRateUpToMaxCountAndArePooled()
    {
        GameObject star = PlayerLoop.Prefab("Star", p => p.AddComponent<Image>());
        ImageParticleEmitter em = null;
        PlayerLoop.Build(() =>
        {
            em = Add<ImageParticleEmitter>("Stars");
            em.ImageParticle = star;
            em.Sprites = new[] { new Sprite() };
            em.Direction = ImageTweenDirection.Right;
            // At most two particles, each living exactly 1 second and moving 100 units to the
            // right from a zero offset.
            em.MaxCount = 2;
            em.MinDuration = em.MaxDuration = 1;
            em.MinMovedistance = em.MaxMovedistance = 100;
            em.MinWidthBound = em.MaxWidthBound = em.MinHeightBound = em.MaxHeightBound = 0;
        });
        Transform t = em.transform;

        // No child exists through the first second, and the first one appears on the fifth
        // quarter-second step.
        Run(4, .25f);
        Assert.Equal(0, t.childCount);
        Run(1, .25f);
        Assert.Equal(1, t.childCount);
        // By 3.5 seconds both pooled children exist. The first has finished its 100-unit move and
        // been deactivated.
        Run(9, .25f);
        Assert.Equal(2, t.childCount);
        Assert.False(t.GetChild(0).gameObject.activeSelf);
        Near(V(100, 0), t.GetChild(0).localPosition);

        // Three more steps reuse the pool: the count stays 2, and the second child is active again
        // at 12.5, an eighth of its path.
        Run(3, .25f);
        Assert.Equal(2, t.childCount);
        Assert.True(t.GetChild(1).gameObject.activeSelf);
        Near(V(12.5f, 0), t.GetChild(1).localPosition);
        // A standalone particle with direction Up moves to positive y once begun.
        ImageParticle up = Add<ImageParticle>("Up", typeof(Image));
        up.MoveDistance = 100;
        up.Direction = ImageTweenDirection.Up;
        up.Begin(null, p => { });
        Run(3);
        Assert.True(up.transform.localPosition.y > 0);
    }

    [Fact]
    public void BurstImagesFlyAlongThePathAndAreDestroyed()
    {
        Canvas holder = null;
        Sprite cash = new Sprite();
        PlayerLoop.Build(() =>
        {
            ImageBatchTweener b = Add<ImageBatchTweener>("Batch");
            b.Holder = holder = Add<Canvas>("Holder");
            b.CashImg = cash;
        });
        Run(1);

        // Three images burst from the origin toward (300, 200) with linear easing. Half a second
        // in, all are strictly between the ends; after 0.6 seconds more, all have been destroyed.
        ImageBatchTweener.Instance.CashBurst(1, 1, 3, Vector3.zero, V(300, 200), Ease.Linear, .5f, .5f);
        Run(5, .1f);
        Assert.Equal(3, holder.transform.childCount);
        foreach (Transform c in holder.transform)
        {
            Assert.Same(cash, c.GetComponent<Image>().sprite);
            Assert.InRange(c.localPosition.x, 1, 299);
            Assert.InRange(c.localPosition.y, 1, 199);
        }
        Run(6, .1f);
        Assert.Equal(0, holder.transform.childCount);
    }

    [Fact]
    public void GaugesFollowTheThrottleSpeedAndTheWorld()
    {
        PlayerLoop.SetScreen(800, 600);
        // h is 10 tan 30°, half the visible height at depth 10 for the 60° default field of view.
        // On an 800x600 screen, a point at (2h/3, h/2, 10) lies a quarter width right and a
        // quarter height up from centre, matching the asserted anchored position of (200, 150).
        float h = 10 * (float)System.Math.Tan(System.Math.PI / 6);
        Text meter = null;
        SpeedDialIndicator dial = null;
        PositionFromWorldSpace marker = null;
        PlaneStats stats = null;
        PlayerLoop.Build(() =>
        {
            GameObject logic = new GameObject("Logic", typeof(Dispatcher), typeof(InputDispatcher), typeof(TrackCollider), typeof(ThrottleInput), typeof(KeyboardInput));
            logic.tag = "Logic";
            RaceLevel.Listen(logic, logic, EventListener.DispatcherName.InputDispatcher, "throttle_on>OnThrottle", "throttle_off>OnThrottleOff");
            PlaneConfig plane = Add<PlaneConfig>("Plane");
            plane.tag = "Player";
            plane.Acceleration = 10.5f;
            plane.Deacceleration = 5;
            plane.transform.position = V(h * 2 / 3, h / 2, 10);
            Add<SplineController>("SplineFollow").tag = "SplineFollow";
            Follow cam = Add<Follow>("Cam", typeof(Camera));
            cam.tag = "MainCamera";
            cam.damping = cam.rotationDamping = 0;
            Canvas hud = Add<Canvas>("HUD", typeof(RectTransform));
            ((RectTransform)hud.transform).sizeDelta = new Vector2(800, 600);
            (dial = Kid<SpeedDialIndicator>(hud, "Dial", typeof(RectTransform))).To = 180;
            meter = Kid<Text>(hud, "Speed", typeof(SpeedMeter));
            marker = Kid<PositionFromWorldSpace>(hud, "Marker", typeof(RectTransform));
            marker.WorldObject = plane.gameObject;
            marker.Root = hud;
            stats = Add<PlaneStats>("Stats");
            stats.SpeedBar = Add<Image>("S");
            stats.ControlBar = Add<Image>("C");
            stats.Acceleration = Add<Image>("A");
            stats.Health = Add<Image>("H");
        });
        stats.SetStatsBars(.5f, .9f, .2f);
        stats.SetHealth(0);

        PlayerLoop.SetButton("Throttle", true);
        // After 13 frames with the throttle held, the meter reads 136 and the dial, with To at
        // 180, shows 106.5 of 200. Two frames after release, the meter reads 126.
        Run(13);
        Assert.Equal("136", meter.text);
        Assert.Equal(360 - 180 * 106.5f / 200, dial.transform.localEulerAngles.z, 2);
        Near(V(200, 150), ((RectTransform)marker.transform).anchoredPosition, .05f);
        Assert.Equal(new[] { .74, .9, .74, .74 }, new[] { stats.SpeedBar, stats.ControlBar, stats.Acceleration, stats.Health }.Select(i => System.Math.Round(i.fillAmount, 2)));

        PlayerLoop.SetButton("Throttle", false);
        Run(2);
        Assert.Equal("126", meter.text);
    }

    [Fact]
    public void UiTogglesShowHideEnableAndDelete()
    {
        PlayerLoop.AddScene("Hub", null);
        Sprite a = new Sprite(), b = new Sprite();
        SwapSprite swap = null;
        ShowHide panel = null;
        HideOnClick close = null, tip = null;
        DeleteOnClick x = null, y = null;
        Transform list = null, icon = null;
        GameObject popup = null, card = null, hint = null, music = null, buy = null, fader = null;
        PlayerLoop.Build(() =>
        {
            swap = Add<SwapSprite>("Mute", typeof(Image));
            swap.A = a;
            swap.B = b;
            panel = Add<ShowHide>("Panel");
            (close = Add<HideOnClick>("Close")).Target = popup = new GameObject("Popup");
            tip = Add<HideOnClick>("Tip");
            (x = Add<DeleteOnClick>("X")).Target = card = new GameObject("Card");
            y = Add<DeleteOnClick>("Y");
            Add<EnableOnAwake>("Boot").target = hint = Off(new GameObject("Hint"));
            list = Add<Transform>("List", typeof(EnableChildrenOnEnable));
            icon = Kid<Transform>(Kid<Transform>(list, "Row"), "Icon");
            Off(list.gameObject);
            Off(icon.gameObject);
            Off(icon.parent.gameObject);
            music = new GameObject("Music", typeof(DontDestroyOnLoad));
            buy = Off(Add<PurchasePanel>("Buy").gameObject);
            Add<FaderControl>("Hub").Fader = fader = Off(new GameObject("Fader"));
        });
        // Building already turned on the hint through EnableOnAwake and the fader through
        // FaderControl.
        Assert.True(hint.activeSelf && fader.activeSelf);

        swap.Swap();
        Assert.Same(b, swap.GetComponent<Image>().sprite);
        swap.Swap();
        Assert.Same(a, swap.GetComponent<Image>().sprite);
        panel.Hide();
        Assert.False(panel.gameObject.activeSelf);
        close.OnPointerDown(Tap);
        tip.OnPointerDown(Tap);
        Assert.True(!popup.activeSelf && !tip.gameObject.activeSelf);
        // Enabling the list activates its direct Row child but not the Icon below it.
        list.gameObject.SetActive(true);
        Assert.True(icon.parent.gameObject.activeSelf && !icon.gameObject.activeSelf);
        buy.GetComponent<PurchasePanel>().OnShow();
        Assert.True(buy.activeSelf);

        // X destroys its target card, while Y, which has no target, destroys itself. Both take
        // effect by the next frame.
        x.OnPointerDown(Tap);
        y.OnPointerDown(Tap);
        Run(1);
        Assert.True(card == null && x != null && y == null);

        // Loading another scene keeps the DontDestroyOnLoad music object and discards the purchase
        // panel.
        Application.LoadLevel("Hub");
        Assert.True(music != null && buy == null);
    }

    [Fact]
    public void ClosingAMessageShowsTheNextQueuedOne()
    {
        Message popup = null;
        HideMessageOnClick ok = null;
        PlayerLoop.Build(() =>
        {
            GameObject logic = new GameObject("Logic", typeof(Dispatcher));
            MessageQueue queue = Add<MessageQueue>("Messages");
            On(logic, queue.gameObject, "on_message_close>OnMessageClosed");
            queue.MessagePopUp = popup = Add<Message>("Popup");
            popup.Announcement = Kid<Text>(popup, "Title");
            popup.SubText = Kid<Text>(popup, "Sub");
            (ok = Kid<HideMessageOnClick>(popup, "Ok")).Target = popup.gameObject;
            Off(popup.gameObject);
        });
        bool closed = false;
        // Both messages are queued and then shown together. The first appears at once and scales
        // to full size; closing it runs its callback and shows the second, and closing that hides
        // the popup.
        MessageQueue.Instance.Add(new MessageContent { Announcement = "Fuel low", OnCloseCallBack = () => closed = true })
            .Add(new MessageContent { Announcement = "Reward", SubText = "+100" }).ShowAll();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Fuel low", popup.Announcement.text);
        Run(12);
        Assert.Equal(Vector3.one, popup.transform.localScale);

        ok.OnPointerDown(Tap);
        Assert.True(popup.gameObject.activeSelf && closed);
        Assert.Equal("Reward +100", popup.Announcement.text + " " + popup.SubText.text);

        ok.OnPointerDown(Tap);
        Assert.False(popup.gameObject.activeSelf);
    }
}
