using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using L = EventListener.DispatcherName;

public class ControlTests : EngineTest
{
    class Heard : MonoBehaviour
    {
        public List<string> All = new List<string>();
        void On(CEvent e) { All.Add(e.type); }
    }

    static readonly PointerEventData P = new PointerEventData();

    static PointerEventData At(float x, float y) { return new PointerEventData { position = new Vector2(x, y) }; }

    static PlayerInput Steer(params Type[] types)
    {
        GameObject l = Logic(types.Append(typeof(PlayerInput)).ToArray());
        PlayerInput pi = l.GetComponent<PlayerInput>();
        pi.XCurve = pi.YCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 2, 2));
        PlayerLoop.Build(() => RaceLevel.Listen(l, l, L.InputDispatcher, "move_left>OnLeft", "move_right>OnRight",
            "move_UP>OnUp", "move_down>OnDown", "throttle_on>OnThrottle", "throttle_off>OnThrottleOff"));
        return pi;
    }

    static GameObject Box(string name, float z, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
        go.transform.position = new Vector3(0, 0, z);
        return go;
    }

    static GameObject Player()
    {
        GameObject p = Box("Plane", -500, typeof(Rigidbody));
        p.tag = "Player";
        return p;
    }

    static void Fly(GameObject p, float z, int frames = 1)
    {
        p.transform.position = new Vector3(0, 0, z);
        PlayerLoop.Frames(frames);
    }

    [Fact]
    public void KeyboardAxesAndThrottleReachPlayerInputCurved()
    {
        PlayerInput pi = Steer(typeof(KeyboardInput));
        PlayerLoop.SetAxis("Horizontal", -0.5f);
        PlayerLoop.SetAxis("Vertical", 0.5f);
        PlayerLoop.SetButton("Throttle", true);
        PlayerLoop.Frame();
        Assert.Equal(new Vector3(-0.5f, 0.5f, 0), pi.Direction);
        Assert.Equal(new Vector3(-0.25f, 0.25f, 0), pi.CurvedDirection);
        Assert.True(pi.throttle);

        PlayerLoop.SetAxis("Horizontal", 0.8f);
        PlayerLoop.SetAxis("Vertical", -0.4f);
        PlayerLoop.Frame();
        Assert.Equal(0.64f, pi.CurvedDirection.x, 4);
        Assert.Equal(-0.16f, pi.CurvedDirection.y, 4);

        PlayerLoop.SetAxis("Horizontal", 0);
        PlayerLoop.SetAxis("Vertical", 0);
        PlayerLoop.SetButton("Throttle", false);
        PlayerLoop.Frame();
        Assert.Equal(Vector3.zero, pi.Direction);
        Assert.Equal(Vector3.zero, pi.CurvedDirection);
        Assert.False(pi.throttle);
    }

    static TouchInput Knob(bool vertical)
    {
        TouchInput k = null;
        PlayerLoop.Build(() =>
        {
            GameObject pad = new GameObject("Pad", typeof(RectTransform));
            pad.transform.position = new Vector3(200, 100, 0);
            k = pad.AddComponent<TouchInput>();
            k.ControlKnobImage = RaceLevel.Child(pad, "Knob", pad.transform.position, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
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
        PlayerLoop.Frame();

        h.OnPointerDown(At(250, 100));
        PlayerLoop.Frame();
        Assert.Equal(0.5f, pi.Direction.x, 4);
        h.OnDrag(At(600, 140));
        PlayerLoop.Frame();
        Assert.Equal(1f, pi.Direction.x, 4);
        Assert.Equal(new Vector3(300, 100, 0), knob.position);

        h.OnPointerUp(P);
        PlayerLoop.Frame();
        Assert.Equal(0f, pi.Direction.x);
        Assert.Equal(280f, knob.position.x, 3);
        PlayerLoop.Frames(5);
        Assert.Equal(200f, knob.position.x, 3);

        h.Pull = true;
        h.OnPointerDown(At(150, 100));
        Assert.Equal(200f, knob.position.x, 3);
        h.OnDrag(At(260, 100));
        PlayerLoop.Frame();
        Assert.Equal(0.6f, pi.Direction.x, 4);

        v.Pull = true;
        v.OnPointerDown(At(200, 150));
        Assert.Equal(100f, v.ControlKnobImage.transform.position.y, 3);
        v.OnDrag(At(200, 50));
        PlayerLoop.Frame();
        Assert.Equal(-0.5f, pi.Direction.y, 4);
    }

    [Fact]
    public void PadRampsWhileHeldAndBackAndThrottleButtonHoldsAndDims()
    {
        PlayerInput pi = Steer();
        TouchDirectionInput[] arrows = new TouchDirectionInput[3];
        ThrottleTouch th = null;
        PlayerLoop.Build(() =>
        {
            GameObject g = new GameObject("Pad");
            TouchDirectionPad pad = g.AddComponent<TouchDirectionPad>();
            pad.InterpolateSpeed = 2.5f;
            pad.RetractSpeed = 5f;
            for (int i = 0; i < 3; i++)
            {
                arrows[i] = RaceLevel.Child(g, "Arrow", Vector3.zero, typeof(TouchDirectionInput)).GetComponent<TouchDirectionInput>();
                arrows[i].parent = pad;
                arrows[i].Direction = (DirectionInput)i;
            }
            th = new GameObject("Throttle", typeof(Image), typeof(ThrottleTouch)).GetComponent<ThrottleTouch>();
        });
        Image img = th.GetComponent<Image>();
        arrows[1].OnPointerDown(P);
        arrows[2].OnPointerDown(P);
        th.OnPointerDown(P);
        PlayerLoop.Frames(10);
        Assert.Equal(0.5f, pi.Direction.x, 4);
        Assert.Equal(-0.5f, pi.Direction.y, 4);
        Assert.True(pi.throttle);
        PlayerLoop.Frames(30);
        Assert.Equal(new Vector3(1, -1, 0), pi.Direction);
        Assert.Equal(0.1f, img.color.a, 4);

        arrows[0].OnPointerDown(P);
        PlayerLoop.Frames(10);
        Assert.Equal(0.5f, pi.Direction.x, 4);

        foreach (TouchDirectionInput a in arrows)
            a.OnPointerUp(P);
        th.OnPointerUp(P);
        PlayerLoop.Frames(5);
        Assert.Equal(0f, pi.Direction.x, 4);
        Assert.Equal(-0.5f, pi.Direction.y, 4);
        Assert.False(pi.throttle);
        PlayerLoop.Frames(5);
        Assert.Equal(0f, pi.Direction.y, 4);
        Assert.Equal(1f, img.color.a, 4);
    }

    [Fact]
    public void AccelerometerAndMouseGiveDirectionAndThrottle()
    {
        Vector3 d = Vector3.zero;
        bool t = false;
        PlayerLoop.SetAcceleration(new Vector3(0.5f, -0.005f, 0.3f));
        PlayerLoop.SetTouchCount(1);
        IInput acc = new AccInput();
        acc.GetInput(ref d, ref t);
        Assert.Equal(new Vector3(0.01f, -0.005f, 0), d);
        Assert.True(t);
        PlayerLoop.SetTouchCount(0);
        acc.GetInput(ref d, ref t);
        Assert.Equal(0.02f, d.x, 5);
        Assert.False(t);

        PlayerLoop.SetScreen(1280, 720);
        PlayerLoop.SetMouse(new Vector3(960, 180, 0), true);
        new MouseInput().GetInput(ref d, ref t);
        Assert.Equal(new Vector3(0.25f, -0.25f, 0), d);
        Assert.True(t);
    }

    [Fact]
    public void ControlChangerTriggersSwitchTouchLayout()
    {
        GameObject logic = Logic(new Type[0]);
        ChangeTouchControls c = null;
        GameObject player = null, crate = null;
        Heard heard = null;
        PlayerLoop.Build(() =>
        {
            c = new GameObject("Controls").AddComponent<ChangeTouchControls>();
            c.Horizontal = new GameObject("H");
            c.Vertical = new GameObject("V");
            c.PullLeft = new GameObject("PL");
            RaceLevel.Listen(logic, c.gameObject, L.InputDispatcher, "controls_change_horizontal>OnHorizontal",
                "controls_change_vertical>OnVertical", "controls_change_pull_left>OnPullLeft");
            heard = logic.AddComponent<Heard>();
            RaceLevel.Listen(logic, logic, L.Dispatcher, "plane_throttle_unlock>On", "plane_speed_unlock>On");
            Box("ToV", 100, typeof(ControlChanger)).GetComponent<ControlChanger>().mode = ControlMode.Vertical;
            Box("ToPL", 200, typeof(ControlChanger)).GetComponent<ControlChanger>().mode = ControlMode.PullLeft;
            Box("ToH", 300, typeof(ControlChanger)).GetComponent<ControlChanger>().mode = ControlMode.Horizontal;
            player = Player();
            crate = Box("Crate", -500, typeof(Rigidbody));
        });
        Fly(player, 100);
        Assert.Equal(new[] { false, true, false }, new[] { c.Horizontal.activeSelf, c.Vertical.activeSelf, c.PullLeft.activeSelf });
        Assert.Equal(new[] { "plane_throttle_unlock", "plane_speed_unlock" }, heard.All);
        Fly(player, 200);
        Assert.Equal(new[] { false, false, true }, new[] { c.Horizontal.activeSelf, c.Vertical.activeSelf, c.PullLeft.activeSelf });
        Assert.Equal(2, heard.All.Count);
        Fly(crate, 300);
        Assert.False(c.Horizontal.activeSelf);
    }

    [Fact]
    public void PauseButtonPausesAndResumesWhatIsWired()
    {
        typeof(PauseButton).GetField("IsPaused", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GameObject logic = Logic(new Type[0]);
        PauseButton button = null;
        Rotate spin = null;
        GameObject hud = null, menu = null;
        ParticleSystem smoke = null;
        AudioSource music = null;
        PlayerLoop.Build(() =>
        {
            button = new GameObject("Pause", typeof(PauseButton)).GetComponent<PauseButton>();
            spin = new GameObject("Spin", typeof(Rotate)).GetComponent<Rotate>();
            hud = new GameObject("HUD");
            smoke = new GameObject("Smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            GameObject g = new GameObject("Pausers", typeof(GenericPauseController), typeof(ParticlePauseController), typeof(AudioSource), typeof(SoundController));
            g.GetComponent<GenericPauseController>().Components = new MonoBehaviour[] { spin };
            g.GetComponent<GenericPauseController>().GameObjs = new[] { hud };
            g.GetComponent<ParticlePauseController>().Particles = new[] { smoke };
            music = g.GetComponent<AudioSource>();
            menu = new GameObject("Menu", typeof(RectTransform), typeof(CanvasGroup), typeof(LockUI), typeof(TweenUIPositionOnPause));
            menu.transform.localPosition = new Vector3(0, -500, 0);
            menu.GetComponent<TweenUIPositionOnPause>().AutoSetStartingPosition = true;
            menu.GetComponent<TweenUIPositionOnPause>().Duration = 0.5f;
            RaceLevel.Listen(logic, g, L.Dispatcher, "game_pause>OnPause");
            RaceLevel.Listen(logic, menu, L.Dispatcher, "game_pause>OnPause", "game_pause>OnLock");
        });
        CanvasGroup group = menu.GetComponent<CanvasGroup>();
        group.interactable = group.blocksRaycasts = false;
        PlayerLoop.Frame();
        smoke.Play();
        music.Play();

        button.Pause();
        PlayerLoop.Frames(26);
        Assert.False(spin.enabled);
        Assert.False(hud.activeSelf);
        Assert.True(smoke.isPaused);
        Assert.False(music.isPlaying);
        Assert.Equal(0f, menu.transform.localPosition.y, 3);
        Assert.True(group.interactable && group.blocksRaycasts);

        button.Pause();
        PlayerLoop.Frames(26);
        Assert.True(spin.enabled);
        Assert.True(hud.activeSelf);
        Assert.True(smoke.isPlaying);
        Assert.True(music.isPlaying);
        Assert.Equal(-500f, menu.transform.localPosition.y, 3);
        Assert.False(group.interactable || group.blocksRaycasts);
    }

    [Fact]
    public void TutorialPageTriggerPausesAndOkShowsTheNextPage()
    {
        GameObject logic = Logic(new Type[0]);
        TutPage[] pages = new TutPage[2];
        GameObject[] hints = new GameObject[2], triggers = new GameObject[2];
        GameObject world = null, player = null;
        OkPanel ok = null;
        PlayerLoop.Build(() =>
        {
            GameObject book = new GameObject("Pages"), trig = new GameObject("Triggers");
            for (int i = 0; i < 2; i++)
            {
                hints[i] = new GameObject("Hint");
                pages[i] = RaceLevel.Child(book, "Page", Vector3.zero, typeof(TutPage)).GetComponent<TutPage>();
                pages[i].ToActivate = pages[i].ToHideOnDone = new[] { hints[i] };
                triggers[i] = Box("Trigger", 100 * i + 100, typeof(TutPageTrigger));
                triggers[i].transform.SetParent(trig.transform, true);
                triggers[i].GetComponent<TutPageTrigger>().tutPage = pages[i];
            }
            pages[0].OneShot = true;
            pages[1].gameObject.SetActive(false);
            triggers[1].SetActive(false);
            PageControl pc = new GameObject("PageControl").AddComponent<PageControl>();
            pc.currentPage = pages[0];
            pc.Triggers = trig;
            RaceLevel.Listen(logic, pc.gameObject, L.Dispatcher, "on_page_done>OnPageDone");
            world = new GameObject("World");
            GameObject pauser = new GameObject("Pauser", typeof(GenericPauseController));
            pauser.GetComponent<GenericPauseController>().Components = new MonoBehaviour[0];
            pauser.GetComponent<GenericPauseController>().GameObjs = new[] { world };
            RaceLevel.Listen(logic, pauser, L.Dispatcher, "game_pause>OnPause");
            ok = new GameObject("Ok", typeof(OkPanel)).GetComponent<OkPanel>();
            player = Player();
        });
        PlayerLoop.Frame();
        Assert.False(hints[0].activeSelf);

        Fly(player, 100);
        Assert.True(hints[0].activeSelf);
        Assert.False(world.activeSelf);
        Assert.False(triggers[0].activeSelf);
        ok.OnDone();
        Assert.True(pages[0].gameObject.activeSelf);

        PlayerLoop.Frames(75);
        ok.OnDone();
        Assert.False(hints[0].activeSelf || pages[0].gameObject.activeSelf);
        Assert.True(world.activeSelf);
        Assert.True(pages[1].gameObject.activeSelf && triggers[1].activeSelf);

        Fly(player, 200);
        Assert.True(hints[1].activeSelf);
        Assert.False(world.activeSelf);
        ok.OnDone();
        Assert.False(pages[1].gameObject.activeSelf || triggers[1].activeSelf);
        Assert.True(world.activeSelf);
    }

    [Fact]
    public void ResetTriggerOnSecondPassEndsTutorialAndResetsRace()
    {
        GameObject logic = Logic(new[] { typeof(RaceMode) }, "race_reset>OnReset");
        RaceMode race = logic.GetComponent<RaceMode>();
        GameObject player = null, pylon = null, gate = null;
        Rotate held = null;
        PlayerLoop.Build(() =>
        {
            held = new GameObject("Held", typeof(Rotate)).GetComponent<Rotate>();
            held.enabled = false;
            pylon = new GameObject("Pylon");
            pylon.SetActive(false);
            TutorialControl tc = new GameObject("Tutorial").AddComponent<TutorialControl>();
            tc.TempDisabledComponents = new MonoBehaviour[] { held };
            tc.PilonEnable = new[] { pylon };
            RaceLevel.Listen(logic, tc.gameObject, L.Dispatcher, "on_tutorial_done>OnDone");
            gate = Box("Reset", 100, typeof(ResetTrigger));
            player = Player();
        });
        race.CurrentLap = 2;
        Fly(player, 100);
        Fly(player, 0);
        Assert.False(held.enabled || pylon.activeSelf);
        Assert.Equal(2, race.CurrentLap);

        Fly(player, 100);
        Assert.True(held.enabled && pylon.activeSelf);
        Assert.Equal(0, race.CurrentLap);
        Assert.False(gate.activeSelf);
    }

    [Fact]
    public void LoopEventsCompleteOnlyOnTheirInputAfterTheTrigger()
    {
        PlayerInput pi = Steer();
        GameObject logic = pi.gameObject, player = null;
        LoopEvent[] qte = new LoopEvent[3];
        Heard heard = null;
        PlayerLoop.Build(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                qte[i] = Box("QTE", 100 * i + 100, typeof(LoopEvent)).GetComponent<LoopEvent>();
                qte[i].type = (QTE)i;
            }
            heard = logic.AddComponent<Heard>();
            RaceLevel.Listen(logic, logic, L.Dispatcher, "qte_initiated>On", "qte_complete>On",
                "plane_throttle_lock>On", "plane_speed_lock>On", "plane_correct_angle>On");
            player = Player();
        });
        pi.Direction = new Vector3(0, -0.5f, 0);
        PlayerLoop.Frame();
        Fly(player, 100);
        Assert.True(qte[0].IsInitiated && !qte[0].IsFinished && !qte[1].IsFinished);
        pi.Direction = new Vector3(0, 0.5f, 0);
        PlayerLoop.Frame();
        Assert.True(qte[0].IsFinished);

        Fly(player, 200);
        Assert.False(qte[1].IsFinished);
        pi.Direction = new Vector3(0, -0.5f, 0);
        PlayerLoop.Frame();
        Assert.True(qte[1].IsFinished);

        Fly(player, 300);
        Assert.False(qte[2].IsFinished);
        pi.Direction = new Vector3(-0.2f, 0, 0);
        PlayerLoop.Frame();
        string[] start = { "qte_initiated", "plane_throttle_lock" };
        Assert.Equal(start.Concat(new[] { "qte_complete", "plane_speed_lock" }).Concat(start).Concat(new[] { "qte_complete", "plane_speed_lock" })
            .Concat(start).Concat(new[] { "qte_complete", "plane_correct_angle" }), heard.All);
    }

    [Fact]
    public void ShowHideOnFirstRunActsOnlyOnFirstPlay()
    {
        GameObject[] show = new GameObject[2], hide = new GameObject[2];
        for (int run = 0; run < 2; run++)
        {
            PlayerLoop.Build(() =>
            {
                new GameObject("GlobalGameManager", typeof(GlobalGameManager));
                show[run] = new GameObject("Welcome");
                show[run].SetActive(false);
                hide[run] = new GameObject("Menu");
                ShowHideOnFirstRun s = new GameObject("FirstRun").AddComponent<ShowHideOnFirstRun>();
                s.ToShow = show[run];
                s.ToHide = hide[run];
            });
            PlayerLoop.Frame();
            PlayerPrefs.SetInt("IsFirstPlay", 0);
        }
        Assert.Equal(new[] { true, false, false, true }, new[] { show[0].activeSelf, hide[0].activeSelf, show[1].activeSelf, hide[1].activeSelf });
    }

    [Fact]
    public void AudioButtonsShowSavedStateAndToggleSavedMute()
    {
        PlayerPrefs.SetInt("AudioConfig_Sound", 0);
        GameObject logic = Logic(new[] { typeof(AudioConfig) }, "mute_sound>OnMute", "unmute_sound>OnUnMute",
            "mute_music>OnMuteMusic", "unmute_music>OnUnMuteMUsic");
        AudioUIControl sound = null, music = null;
        AudioSource sfx = null, bgm = null;
        MuteSound mute = null;
        Sprite b = new Sprite();
        PlayerLoop.Build(() =>
        {
            AudioUIControl Toggle()
            {
                AudioUIControl a = new GameObject("Toggle", typeof(Image), typeof(SwapSprite), typeof(AudioUIControl)).GetComponent<AudioUIControl>();
                a.SpriteSwap = a.GetComponent<SwapSprite>();
                a.SpriteSwap.B = b;
                return a;
            }
            sound = Toggle();
            sound.IsSound = true;
            music = Toggle();
            music.IsMusic = true;
            sfx = new GameObject("Sfx", typeof(AudioSource), typeof(SoundController)).GetComponent<AudioSource>();
            bgm = new GameObject("Music", typeof(AudioSource), typeof(SoundController)).GetComponent<AudioSource>();
            RaceLevel.Listen(logic, sfx.gameObject, L.Dispatcher, "mute_sound>OnSoundMute", "unmute_sound>OnSoundUnMute");
            RaceLevel.Listen(logic, bgm.gameObject, L.Dispatcher, "mute_music>OnMusicMute", "unmute_music>OnMusicUnMute");
            mute = new GameObject("Mute", typeof(MuteSound)).GetComponent<MuteSound>();
        });
        sfx.mute = true;
        PlayerLoop.Frame();
        Assert.True(sound.SoundIsMuted);
        Assert.Same(b, sound.GetComponent<Image>().sprite);
        Assert.False(music.MusicIsMuted);
        Assert.Null(music.GetComponent<Image>().sprite);

        sound.SwitchSound();
        music.SwitchMusic();
        Assert.Equal(1, PlayerPrefs.GetInt("AudioConfig_Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("AudioConfig_Music"));
        Assert.False(sfx.mute);
        Assert.True(bgm.mute);

        music.SwitchMusic();
        Assert.Equal(1, PlayerPrefs.GetInt("AudioConfig_Music"));
        Assert.True(bgm.isPlaying && !bgm.mute);

        mute.Mute();
        Assert.True(sfx.mute);
        Assert.Equal(0, PlayerPrefs.GetInt("AudioConfig_Sound"));
        mute.Mute();
        Assert.False(sfx.mute);
    }

    [Fact]
    public void GlobalSoundPlayerPlaysTheClipOfEachCue()
    {
        GameObject logic = Logic(new Type[0]);
        GlobalSoundPlayer gsp = null;
        GameObject btn = null, buy = null;
        PlayerLoop.Build(() =>
        {
            gsp = new GameObject("Sound", typeof(AudioSource), typeof(GlobalSoundPlayer)).GetComponent<GlobalSoundPlayer>();
            gsp.ButtonClick = new AudioClip();
            gsp.Notification = new AudioClip();
            gsp.Purchase = new AudioClip();
            gsp.GoalHit = new AudioClip();
            gsp.PilonHit = new AudioClip();
            btn = new GameObject("Button", typeof(Button), typeof(OnButtonClickSound));
            buy = new GameObject("Buy", typeof(OnButtonPurchaseSound));
            GameObject cam = new GameObject("Camera", typeof(OnGoalHitSound), typeof(ShakeCam));
            RaceLevel.Listen(logic, cam, L.Dispatcher, "goal_hit>OnGoalHit", "pilon_hit>OnHit");
        });
        btn.GetComponent<OnButtonClickSound>().OnPointerDown(P);
        btn.GetComponent<Button>().interactable = false;
        btn.GetComponent<OnButtonClickSound>().OnPointerDown(P);
        buy.GetComponent<OnButtonPurchaseSound>().OnPointerDown(P);
        Dispatcher.The.dispatch("goal_hit");
        Dispatcher.The.dispatch("pilon_hit");
        Assert.Equal(new[] { gsp.ButtonClick, gsp.Notification, gsp.Purchase, gsp.GoalHit, gsp.PilonHit },
            gsp.GetComponent<AudioSource>().PlayedOneShots);
    }
}
