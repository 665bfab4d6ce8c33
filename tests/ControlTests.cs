/*
 * Exercises the flight controls and the in-race UI: keyboard, touch knob, touch pad, accelerometer
 * and mouse input feeding PlayerInput, plus trigger boxes that switch controls or run the
 * tutorial, pause, audio toggles and sound cues. Objects are built inside PlayerLoop.Build, and
 * events are wired through RaceLevel.Listen in the event>Handler form. Frame or Frames advances
 * the loop before each check. Triggers are boxes placed along z, and moving the Player-tagged body
 * onto a box for one frame is how they fire. Heard records each dispatcher event it gets, so event
 * order can be asserted as one string.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.PlayerLoop;
using L = EventListener.DispatcherName;

public class ControlTests : EngineTest
{
    class Heard : MonoBehaviour
    {
        public string All = "";
        /// <summary>
        /// Appends each event's type, followed by = and its data when there is data, and ends each
        /// entry with a space.
        /// </summary>
        void On(CEvent e) { All += e.type + (e.data == null ? " " : "=" + e.data + " "); }
    }

    static readonly Type[] None = new Type[0];
    /// <summary>
    /// One shared pointer event for presses where position does not matter.
    /// </summary>
    static readonly PointerEventData P = new PointerEventData();

    static PointerEventData At(float x, float y) { return new PointerEventData { position = new Vector2(x, y) }; }

    static T Add<T>(params Type[] more) where T : Component { return new GameObject(typeof(T).Name, more).AddComponent<T>(); }

    static PlayerInput Steer()
    {
        GameObject l = Logic(new[] { typeof(PlayerInput), typeof(KeyboardInput) });
        PlayerInput pi = l.GetComponent<PlayerInput>();
        // Keys (0, 0) and (1, 1) with tangents 0 and 2 make the curve t squared. The checks expect
        // the sign kept, so -0.5 curves to -0.25, 0.8 to 0.64 and -0.4 to -0.16.
        pi.XCurve = pi.YCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 2, 2));
        Build(() => RaceLevel.Listen(l, l, L.InputDispatcher, "move_left>OnLeft", "move_right>OnRight",
            "move_UP>OnUp", "move_down>OnDown", "throttle_on>OnThrottle", "throttle_off>OnThrottleOff"));
        return pi;
    }

    static Heard Hear(GameObject logic, params string[] events)
    {
        // Every listed event is sent to Heard's On method.
        RaceLevel.Listen(logic, logic, L.Dispatcher, events.Select(e => e + ">On").ToArray());
        return logic.AddComponent<Heard>();
    }

    static T Box<T>(float z, params Type[] more) where T : Component
    {
        // Each box gets a 10-unit cube collider centred on its z, so boxes placed 100 apart never
        // overlap.
        T c = Add<T>(more.Append(typeof(BoxCollider)).ToArray());
        c.GetComponent<BoxCollider>().size = new Vector3(10, 10, 10);
        c.transform.position = new Vector3(0, 0, z);
        return c;
    }

    static GameObject Player()
    {
        // The player starts at z -500, far from the triggers at 100 and beyond, so nothing fires
        // before it is moved.
        GameObject p = Box<Rigidbody>(-500).gameObject;
        p.tag = "Player";
        return p;
    }

    /// <summary>
    /// Sets both axes and the throttle button, then runs one frame so the keyboard reader sees
    /// them.
    /// </summary>
    static void Keys(float h, float v, bool throttle)
    {
        SetAxis("Horizontal", h);
        SetAxis("Vertical", v);
        SetButton("Throttle", throttle);
        Frame();
    }

    /// <summary>
    /// Moves a body straight onto a box and lets one frame detect the overlap.
    /// </summary>
    static void Fly(GameObject p, float z)
    {
        p.transform.position = new Vector3(0, 0, z);
        Frame();
    }

    [Fact]
    public void KeyboardAxesAndThrottleReachPlayerInputCurved()
    {
        PlayerInput pi = Steer();
        Keys(-0.5f, 0.5f, true);
        Assert.True(pi.Direction == new Vector3(-0.5f, 0.5f, 0) && pi.CurvedDirection == new Vector3(-0.25f, 0.25f, 0) && pi.throttle);
        Keys(0.8f, -0.4f, true);
        Assert.True(new Vector3(0.64f, -0.16f, 0) == pi.CurvedDirection);
        Keys(0, 0, false);
        Assert.True(pi.Direction == Vector3.zero && pi.CurvedDirection == Vector3.zero && !pi.throttle);
    }

    static TouchInput Knob(bool vertical)
    {
        TouchInput k = null;
        Build(() =>
        {
            k = Add<TouchInput>(typeof(RectTransform));
            // The knob's centre is (200, 100), and the offsets below are measured from there.
            k.transform.position = new Vector3(200, 100, 0);
            k.ControlKnobImage = RaceLevel.Child(k.gameObject, "Knob", k.transform.position, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            k.Vertical = vertical;
            k.Interpolation = 50;
            k.RetractSpeed = 1000;
        });
        return k;
    }

    [Fact]
    public void TouchKnobReportsOffsetOverLimitRetractsAndPullKeepsOneSide()
    {
        PlayerInput pi = Steer();
        TouchInput h = Knob(false), v = Knob(true);
        Transform knob = h.ControlKnobImage.transform;
        Frame();

        h.OnPointerDown(At(250, 100));
        Frame();
        // An offset of 50 reports 0.5. The drag to x 600 is clamped to 1, with the knob held 100
        // from the centre, and a horizontal knob ignores the change in y.
        Assert.True(pi.Direction.x == 0.5f);
        h.OnDrag(At(600, 140));
        Frame();
        Assert.True(pi.Direction.x == 1 && knob.position == new Vector3(300, 100, 0));

        h.OnPointerUp(P);
        Frame();
        // On release the input drops to 0 at once while the knob slides back: 280 after one frame,
        // and home at 200 within five more.
        Assert.True(pi.Direction.x == 0 && knob.position.x == 280);
        Frames(5);
        Assert.True(knob.position.x == 200);

        // With Pull set, a press does not move either knob off its centre. The later drags report
        // 60 to the right as 0.6 and 50 downward as -0.5.
        h.Pull = v.Pull = true;
        h.OnPointerDown(At(150, 100));
        v.OnPointerDown(At(200, 150));
        Assert.True(knob.position.x == 200 && v.ControlKnobImage.transform.position.y == 100);
        h.OnDrag(At(260, 100));
        v.OnDrag(At(200, 50));
        Frame();
        Assert.True(new Vector3(0.6f, -0.5f, 0) == pi.Direction);
    }

    [Fact]
    public void PadRampsWhileHeldAndBackAndThrottleButtonHoldsAndDims()
    {
        PlayerInput pi = Steer();
        TouchDirectionInput[] arrows = new TouchDirectionInput[2];
        ThrottleTouch th = null;
        Build(() =>
        {
            TouchDirectionPad pad = Add<TouchDirectionPad>();
            pad.InterpolateSpeed = 2.5f;
            pad.RetractSpeed = 5f;
            for (int i = 0; i < 2; i++)
            {
                arrows[i] = Add<TouchDirectionInput>();
                arrows[i].parent = pad;
                // The cast binds before the addition, so the arrows get enum values 1 and 2. The
                // test expects them to push x up and y down.
                arrows[i].Direction = (DirectionInput)i + 1;
            }
            th = Add<ThrottleTouch>(typeof(Image));
        });
        Image img = th.GetComponent<Image>();
        arrows[0].OnPointerDown(P);
        arrows[1].OnPointerDown(P);
        th.OnPointerDown(P);
        // Held arrows ramp both axes to 0.5 after 10 frames and 1 after 40, while the held
        // throttle button fades its image alpha to 0.1.
        Frames(10);
        Assert.True(pi.Direction == new Vector3(0.5f, -0.5f, 0) && pi.throttle);
        Frames(30);
        Assert.True(new Vector3(1, -1, 0) == pi.Direction && Mathf.Approximately(img.color.a, 0.1f));

        foreach (TouchDirectionInput a in arrows)
            a.OnPointerUp(P);
        th.OnPointerUp(P);
        // Released arrows fall back twice as fast as they rose, reaching 0.5 after 5 frames and 0
        // after 10, and the throttle button's alpha returns to 1.
        Frames(5);
        Assert.True(pi.Direction == new Vector3(0.5f, -0.5f, 0) && !pi.throttle);
        Frames(5);
        Assert.True(pi.Direction == Vector3.zero && img.color.a == 1);
    }

    [Fact]
    public void AccelerometerAndMouseGiveDirectionAndThrottle()
    {
        Vector3 d = Vector3.zero, m = d;
        bool t = false, u = true;
        SetAcceleration(new Vector3(0.5f, -0.005f, 0.3f));
        SetScreen(1280, 720);
        SetMouse(new Vector3(960, 180, 0), true);
        // An acceleration of (0.5, -0.005, 0.3) is expected to give direction (0.01, -0.005, 0)
        // and no throttle. The mouse at (960, 180) sits (320, -180) from the centre of a 1280 by
        // 720 screen, which is a quarter of the screen size on each axis, giving (0.25, -0.25).
        // The held button counts as throttle.
        new AccInput().GetInput(ref d, ref u);
        new MouseInput().GetInput(ref m, ref t);
        Assert.True(d == new Vector3(0.01f, -0.005f, 0) && !u && m == new Vector3(0.25f, -0.25f, 0) && t);
    }

    [Fact]
    public void ControlChangerTriggersSwitchTouchLayout()
    {
        GameObject logic = Logic(None), player = null, crate = null;
        ChangeTouchControls c = null;
        Heard heard = null;
        Build(() =>
        {
            c = Add<ChangeTouchControls>();
            c.Horizontal = new GameObject("H");
            c.Vertical = new GameObject("V");
            c.PullLeft = new GameObject("PL");
            RaceLevel.Listen(logic, c.gameObject, L.InputDispatcher, "controls_change_horizontal>OnHorizontal",
                "controls_change_vertical>OnVertical", "controls_change_pull_left>OnPullLeft");
            heard = Hear(logic, "plane_throttle_unlock", "plane_speed_unlock");
            // The boxes at z 100, 200 and 300 carry Vertical, PullLeft and Horizontal, in that
            // order.
            ControlMode[] modes = { ControlMode.Vertical, ControlMode.PullLeft, ControlMode.Horizontal };
            for (int i = 0; i < 3; i++)
                Box<ControlChanger>(100 * i + 100).mode = modes[i];
            player = Player();
            // A second body without the Player tag, used to check that only the player trips a
            // changer.
            crate = Box<Rigidbody>(-500).gameObject;
        });
        Fly(player, 100);
        Assert.True(!c.Horizontal.activeSelf && c.Vertical.activeSelf && !c.PullLeft.activeSelf);
        // Entering the first changer also unlocks throttle and speed.
        Assert.Equal("plane_throttle_unlock plane_speed_unlock ", heard.All);
        heard.All = "";
        Fly(player, 200);
        // The crate reaching the Horizontal box changes nothing and sends no event.
        Fly(crate, 300);
        Assert.True(!c.Horizontal.activeSelf && !c.Vertical.activeSelf && c.PullLeft.activeSelf && heard.All == "");
    }

    [Fact]
    public void PauseButtonPausesAndResumesWhatIsWired()
    {
        GameObject logic = Logic(None);
        PauseButton button = null;
        Rotate spin = null;
        TweenUIPositionOnPause menu = null;
        Build(() =>
        {
            button = Add<PauseButton>();
            spin = Add<Rotate>();
            menu = Add<TweenUIPositionOnPause>(typeof(RectTransform), typeof(CanvasGroup), typeof(LockUI), typeof(GenericPauseController),
                typeof(ParticlePauseController), typeof(ParticleSystem), typeof(AudioSource), typeof(SoundController));
            menu.TweenTo = new Vector3(0, 500, 0);
            menu.Duration = 0.5f;
            GenericPauseController g = menu.GetComponent<GenericPauseController>();
            g.Components = new MonoBehaviour[] { spin };
            g.GameObjs = new[] { spin.gameObject };
            g.GetComponent<ParticlePauseController>().Particles = new[] { g.GetComponent<ParticleSystem>() };
            RaceLevel.Listen(logic, menu.gameObject, L.Dispatcher, "game_pause>OnPause", "game_pause>OnLock");
        });
        CanvasGroup group = menu.GetComponent<CanvasGroup>();
        ParticleSystem smoke = menu.GetComponent<ParticleSystem>();
        AudioSource music = menu.GetComponent<AudioSource>();
        // The group starts closed so the pause can be seen opening it.
        group.interactable = group.blocksRaycasts = false;
        Frame();
        smoke.Play();
        music.Play();

        button.Pause();
        // 26 frames cover the 0.5 tween. Pausing stops the wired component and object, the music
        // and the particles, opens the group and moves the menu up by 500.
        Frames(26);
        Assert.False(spin.enabled || spin.gameObject.activeSelf || music.isPlaying);
        Assert.True(smoke.isPaused && group.interactable && group.blocksRaycasts);
        Assert.Equal(500f, menu.transform.localPosition.y, 3);

        // A second press resumes everything and returns the menu to 0.
        button.Pause();
        Frames(26);
        Assert.True(spin.enabled && spin.gameObject.activeSelf && music.isPlaying && smoke.isPlaying && !group.interactable && !group.blocksRaycasts);
        Assert.Equal(0f, menu.transform.localPosition.y, 3);

        button.Pause();
        // After the button is replaced mid-pause, a press on the new button is expected to leave
        // the spin disabled.
        UnityEngine.Object.Destroy(button.gameObject);
        Build(() => button = Add<PauseButton>());
        button.Pause();
        Assert.False(spin.enabled);
    }

    [Fact]
    public void TutorialPageTriggerPausesAndOkShowsTheNextPage()
    {
        GameObject logic = Logic(None), player = null;
        Heard heard = null;
        TutPage[] pages = new TutPage[2];
        GameObject[] hints = new GameObject[2], triggers = new GameObject[2];
        OkPanel ok = null;
        Build(() =>
        {
            GameObject book = new GameObject("Pages"), trig = new GameObject("Triggers");
            for (int i = 0; i < 2; i++)
            {
                hints[i] = new GameObject("Hint");
                pages[i] = Add<TutPage>();
                pages[i].transform.SetParent(book.transform);
                // ToActivate and ToHideOnDone share one array, so a page's hint is shown on entry
                // and hidden when the page is done.
                pages[i].ToActivate = pages[i].ToHideOnDone = new[] { hints[i] };
                TutPageTrigger t = Box<TutPageTrigger>(100 * i + 100);
                t.transform.SetParent(trig.transform);
                t.tutPage = pages[i];
                triggers[i] = t.gameObject;
            }
            // The second page and its trigger start off and are expected to be switched on when
            // the first page is done.
            pages[0].OneShot = true;
            pages[1].gameObject.SetActive(false);
            triggers[1].SetActive(false);
            PageControl pc = Add<PageControl>();
            pc.currentPage = pages[0];
            pc.Triggers = trig;
            RaceLevel.Listen(logic, pc.gameObject, L.Dispatcher, "on_page_done>OnPageDone");
            heard = Hear(logic, "game_pause");
            ok = Add<OkPanel>();
            player = Player();
        });
        // Touching the first trigger shows its hint and turns the trigger off.
        Fly(player, 100);
        Assert.True(hints[0].activeSelf && !triggers[0].activeSelf);
        // OK pressed straight away leaves the page open. After 75 frames, OK closes it and moves
        // on to the next page.
        ok.OnDone();
        Assert.True(pages[0].gameObject.activeSelf);

        Frames(75);
        ok.OnDone();
        Assert.True(!hints[0].activeSelf && !pages[0].gameObject.activeSelf && pages[1].gameObject.activeSelf && triggers[1].activeSelf);

        Fly(player, 200);
        Assert.True(hints[1].activeSelf);
        ok.OnDone();
        Assert.False(pages[1].gameObject.activeSelf || triggers[1].activeSelf);
        // Each page pauses on entry and resumes on OK, giving game_pause True then False, twice.
        Assert.Equal("game_pause=True game_pause=False game_pause=True game_pause=False ", heard.All);
    }

    [Fact]
    public void ResetTriggerOnSecondPassEndsTutorialAndResetsRace()
    {
        // RaceMode starts disabled, and its lap is set to 2, so the reset can be seen enabling it
        // and zeroing the lap.
        GameObject logic = Logic(new[] { typeof(RaceMode) }, "race_reset>OnReset"), player = null, pylon = null;
        RaceMode race = logic.GetComponent<RaceMode>();
        race.enabled = false;
        ResetTrigger gate = null;
        Build(() =>
        {
            pylon = new GameObject("Pylon");
            pylon.SetActive(false);
            TutorialControl tc = Add<TutorialControl>();
            tc.TempDisabledComponents = new MonoBehaviour[] { race };
            tc.PilonEnable = new[] { pylon };
            RaceLevel.Listen(logic, tc.gameObject, L.Dispatcher, "on_tutorial_done>OnDone");
            gate = Box<ResetTrigger>(100);
            player = Player();
        });
        race.CurrentLap = 2;
        Fly(player, 100);
        // The first pass through the gate and back changes nothing.
        Fly(player, 0);
        Assert.True(!race.enabled && !pylon.activeSelf && race.CurrentLap == 2);

        // The second pass ends the tutorial: the race is re-enabled, the pylon shown, the lap
        // reset to 0 and the gate turned off.
        Fly(player, 100);
        Assert.True(race.enabled && pylon.activeSelf && race.CurrentLap == 0 && !gate.gameObject.activeSelf);
    }

    [Fact]
    public void LoopEventsCompleteOnlyOnTheirInputAfterTheTrigger()
    {
        PlayerInput pi = Steer();
        GameObject player = null;
        LoopEvent[] qte = new LoopEvent[3];
        Heard heard = null;
        Build(() =>
        {
            for (int i = 0; i < 3; i++)
                (qte[i] = Box<LoopEvent>(100 * i + 100)).type = (QTE)i;
            heard = Hear(pi.gameObject, "qte_initiated", "qte_complete", "plane_throttle_lock", "plane_speed_lock", "plane_correct_angle");
            player = Player();
        });
        // Each event is entered with the wrong direction, which starts it without finishing it. It
        // then completes once the right direction, up, down or left in turn, is held for a frame.
        Vector3[] wrong = { Vector3.down, Vector3.up, Vector3.up }, right = { Vector3.up, Vector3.down, Vector3.left };
        for (int i = 0; i < 3; i++)
        {
            pi.Direction = wrong[i];
            Fly(player, 100 * i + 100);
            Assert.True(qte[i].IsInitiated && !qte[i].IsFinished);
            pi.Direction = right[i];
            Frame();
            Assert.True(qte[i].IsFinished);
        }
        // The first two events lock throttle on start and speed on completion; the third corrects
        // the angle instead.
        string loop = "qte_initiated plane_throttle_lock qte_complete plane_speed_lock ";
        Assert.Equal(loop + loop + "qte_initiated plane_throttle_lock qte_complete plane_correct_angle ", heard.All);
    }

    [Fact]
    public void ShowHideOnFirstRunActsOnlyOnFirstPlay()
    {
        GameObject[] show = new GameObject[2], hide = new GameObject[2];
        // The second run comes after IsFirstPlay is set to 0, so only the first run shows Welcome
        // and hides Menu.
        for (int run = 0; run < 2; run++)
        {
            Build(() =>
            {
                Add<GlobalGameManager>();
                show[run] = new GameObject("Welcome");
                show[run].SetActive(false);
                hide[run] = new GameObject("Menu");
                ShowHideOnFirstRun s = Add<ShowHideOnFirstRun>();
                s.ToShow = show[run];
                s.ToHide = hide[run];
            });
            Frame();
            PlayerPrefs.SetInt("IsFirstPlay", 0);
        }
        Assert.True(show[0].activeSelf && !hide[0].activeSelf && !show[1].activeSelf && hide[1].activeSelf);
    }

    [Fact]
    public void AudioButtonsShowSavedStateAndToggleSavedMute()
    {
        // Sound saved as 0 means muted. The first frame mutes the effects source and shows sprite
        // B on the sound button, while music, with no saved value, stays on with no sprite.
        PlayerPrefs.SetInt("AudioConfig_Sound", 0);
        GameObject logic = Logic(new[] { typeof(AudioConfig) }, "mute_sound>OnMute", "unmute_sound>OnUnMute",
            "mute_music>OnMuteMusic", "unmute_music>OnUnMuteMUsic");
        AudioUIControl sound = null, music = null;
        AudioSource sfx = null, bgm = null;
        MuteSound mute = null;
        Sprite b = new Sprite();
        Build(() =>
        {
            Func<AudioUIControl> toggle = () =>
            {
                AudioUIControl a = Add<AudioUIControl>(typeof(Image), typeof(SwapSprite));
                (a.SpriteSwap = a.GetComponent<SwapSprite>()).B = b;
                return a;
            };
            (sound = toggle()).IsSound = true;
            (music = toggle()).IsMusic = true;
            sfx = Add<SoundController>(typeof(AudioSource)).GetComponent<AudioSource>();
            bgm = Add<SoundController>(typeof(AudioSource)).GetComponent<AudioSource>();
            bgm.GetComponent<SoundController>().IsMusic = true;
            RaceLevel.Listen(logic, sfx.gameObject, L.Dispatcher, "mute_sound>OnSoundMute", "unmute_sound>OnSoundUnMute");
            RaceLevel.Listen(logic, bgm.gameObject, L.Dispatcher, "mute_music>OnMusicMute", "unmute_music>OnMusicUnMute");
            mute = Add<MuteSound>();
        });
        Frame();
        Assert.True(sfx.mute && !bgm.mute && sound.SoundIsMuted && !music.MusicIsMuted && sound.GetComponent<Image>().sprite == b && music.GetComponent<Image>().sprite == null);

        // Each toggle flips and saves its setting: sound becomes 1 and unmuted, music becomes 0
        // and muted.
        sound.SwitchSound();
        music.SwitchMusic();
        Assert.True(PlayerPrefs.GetInt("AudioConfig_Sound") == 1 && PlayerPrefs.GetInt("AudioConfig_Music") == 0 && !sfx.mute && bgm.mute);
        // Unmuting music saves 1 and starts it playing.
        music.SwitchMusic();
        Assert.True(PlayerPrefs.GetInt("AudioConfig_Music") == 1 && bgm.isPlaying && !bgm.mute);

        // MuteSound toggles sound, saving 0 when it mutes.
        mute.Mute();
        Assert.True(sfx.mute && PlayerPrefs.GetInt("AudioConfig_Sound") == 0);
        mute.Mute();
        Assert.False(sfx.mute);
    }

    [Fact]
    public void GlobalSoundPlayerPlaysTheClipOfEachCue()
    {
        GameObject logic = Logic(None);
        GlobalSoundPlayer gsp = null;
        OnButtonClickSound click = null;
        OnButtonPurchaseSound buy = null;
        Build(() =>
        {
            gsp = Add<GlobalSoundPlayer>(typeof(AudioSource));
            // Every AudioClip field gets its own clip, so the played list tells each cue apart.
            foreach (FieldInfo f in typeof(GlobalSoundPlayer).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
                f.SetValue(gsp, new AudioClip());
            click = Add<OnButtonClickSound>(typeof(Button));
            buy = Add<OnButtonPurchaseSound>();
            RaceLevel.Listen(logic, Add<ShakeCam>(typeof(OnGoalHitSound)).gameObject, L.Dispatcher, "goal_hit>OnGoalHit", "pilon_hit>OnHit");
        });
        click.OnPointerDown(P);
        click.GetComponent<Button>().interactable = false;
        // A press on a non-interactable button plays Notification rather than ButtonClick.
        click.OnPointerDown(P);
        buy.OnPointerDown(P);
        Dispatcher.The.dispatch("goal_hit");
        Dispatcher.The.dispatch("pilon_hit");
        // The order matters: click, blocked click, purchase, goal hit, pylon hit.
        Assert.Equal(new[] { gsp.ButtonClick, gsp.Notification, gsp.Purchase, gsp.GoalHit, gsp.PilonHit },
            gsp.GetComponent<AudioSource>().PlayedOneShots);
    }
}
