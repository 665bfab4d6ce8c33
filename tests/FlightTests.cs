/*
 * Drives race scenes and single gameplay components frame by frame and checks their results:
 * flight, throttle, track hand-over, finish scoring, menu moves and plane skins. Level registers a
 * boot scene that receives the vehicle prefabs and a race scene built with the finish panel plus
 * any extra setup. It then loads the two in that order, in single-lap mode with the last vehicle
 * selected, and returns the object tagged Player. Finish dispatches pylon hits and game_finish
 * around fixed 0.02 s frames and returns the finish panel. Saves go to a new folder for each test,
 * so stored health, cash and skins start empty each time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlightTests : EngineTest
{
    /// <summary>
    /// Listener target that records each event's data, or its type when the data is null, in
    /// arrival order.
    /// </summary>
    class Rec : MonoBehaviour
    {
        public List<object> Got = new List<object>();
        void On(CEvent e) { Got.Add(e.data ?? e.type); }
    }

    static Transform Level(Action extra = null, params GameObject[] vehicles)
    {
        GameObject panel = RaceLevel.FinishPanelPrefab();
        // With no vehicles given, the single plane prefab is used.
        if (vehicles.Length == 0) vehicles = new[] { RaceLevel.PlanePrefab() };
        PlayerLoop.AddScene("Boot", () => RaceLevel.Boot(vehicles));
        PlayerLoop.AddScene(RaceLevel.Name, () => { RaceLevel.Build(panel); extra?.Invoke(); });
        // Boot loads first, and the mode and vehicle choice are set before the race scene loads.
        Application.LoadLevel("Boot");
        GlobalGameManager.mode = RaceModes.SingleLap;
        // Selects the last vehicle passed in, so callers put the plane last.
        GlobalGameManager.LastSelectedVehicle = vehicles.Length - 1;
        Application.LoadLevel(RaceLevel.Name);
        return GameObject.FindGameObjectWithTag("Player").transform;
    }

    static FinishStats Finish(int pylons)
    {
        PlayerLoop.Frame(0.02f);
        for (int i = 0; i < pylons; i++) Dispatcher.The.dispatch("pilon_hit");
        Dispatcher.The.dispatch("game_finish");
        // The frame after game_finish gives the finish panel a chance to appear before it is
        // looked up under HUD.
        PlayerLoop.Frame(0.02f);
        return GameObject.Find("HUD").GetComponentInChildren<FinishStats>();
    }

    /// <summary>
    /// Distance from p to the nearest point on the spline, found through its TF parameter; it
    /// measures how far the plane strays from a path.
    /// </summary>
    static float Off(CurvySpline s, Vector3 p) { return (p - s.GetExtrusionPoint(s.GetNearestPointTF(p), 0, 0)).magnitude; }

    static CurvySpline Path(string name) { return GameObject.Find(name + "/Trajectory").GetComponent<CurvySpline>(); }

    [Fact]
    public void SelectedPlaneFliesTheLapThenTheFinishPath()
    {
        // Saved before the level loads, so the spawned plane's Health reads 70.
        Data.SaveObject(new HealthData { Current = 70 }, "FalconHealth");
        // Two prefabs are passed and the plane comes last, so it is the one selected.
        Transform p = Level(null, PlayerLoop.Prefab("Other"), RaceLevel.PlanePrefab());
        Assert.Equal("Falcon", p.name);
        Assert.Equal(new Vector3(0, 0, -40), p.position);
        Assert.Equal(70, p.GetComponent<Health>().Data.Current);
        Assert.Same(p.gameObject, GameObject.Find("SplineFollow").GetComponent<LimitRadius>().target);

        PlayerLoop.SetButton("Throttle", true);
        // Steers along the lap for at most 1100 frames, stopping as soon as the finish panel
        // exists.
        for (int f = 0; f < 1100 && !GameObject.Find("HUD").GetComponentInChildren<FinishStats>(); f++)
        {
            PlayerLoop.SetAxis("Horizontal", RaceLevel.Steer(p));
            PlayerLoop.Frame(0.02f);
        }
        Assert.True(GameObject.Find("HUD").GetComponentInChildren<FinishStats>());
        // After the finish, a full right input must not pull the plane off the finish path.
        PlayerLoop.SetAxis("Horizontal", 1);
        PlayerLoop.Frames(150, 0.02f);
        Assert.True(Off(Path("FinishPath"), p.position) < 1);
        Transform cam = Camera.main.transform;
        // The camera trails the plane, which must lie more than 10 units ahead of it along the
        // plane's forward.
        Assert.True(Vector3.Dot(p.position - cam.position, p.forward) > 10);
        Assert.Equal(5, cam.position.y, 1);
    }

    [Fact]
    public void PlaneHoldsTheCentreUntilTheStartThenSteers()
    {
        Transform p = Level();
        PlayerLoop.Frames(2, 0.02f);
        // Puts the plane 9 units off the lap point at 30 while steering right. Before game_start,
        // the plane is still expected back within 0.5 of Segment0.
        p.position = RaceLevel.At(30) * 1.06f - new Vector3(9, 0, 0);
        PlayerLoop.SetAxis("Horizontal", 1);
        PlayerLoop.Frames(100, 0.02f);
        float y = p.eulerAngles.y;
        Assert.True(Off(Path("Segments/Segment0"), p.position) < 0.5f);
        Dispatcher.The.dispatch("game_start");
        PlayerLoop.Frames(25, 0.02f);
        // After the start, the same input turns the plane by over 10 degrees of yaw, and reversing
        // it turns the plane back by over 10.
        Assert.True(p.eulerAngles.y > y + 10);
        y = p.eulerAngles.y;
        PlayerLoop.SetAxis("Horizontal", -1);
        PlayerLoop.Frames(50, 0.02f);
        Assert.True(p.eulerAngles.y < y - 10);
    }

    [Fact]
    public void ThrottleSpeedsUpOnTheTrackOnlyAndTheCameraFollowsWithinTheRadius()
    {
        // Wires the track, lock and unlock events to the Logic object's own methods.
        GameObject logic = Logic(new[] { typeof(ThrottleInput), typeof(TrackCollider), typeof(KeyboardInput) },
            "plane_in>OnTrackIn", "plane_out>OnTrackOut", "plane_throttle_lock>OnThrottleLock", "plane_throttle_unlock>OnThrottleUnLock");
        PlaneConfig cfg = null;
        Transform cam = null;
        PlayerLoop.Build(() =>
        {
            // Throttle button events come through the InputDispatcher, not the game dispatcher.
            RaceLevel.Listen(logic, logic, EventListener.DispatcherName.InputDispatcher, "throttle_on>OnThrottle", "throttle_off>OnThrottleOff");
            cfg = new GameObject("Plane", typeof(PlaneConfig)).GetComponent<PlaneConfig>();
            cfg.tag = "Player";
            cfg.MaxSpeed = 100; cfg.MinSpeed = 20; cfg.Acceleration = 10; cfg.Deacceleration = 5;
            GameObject follow = new GameObject("SplineFollow", typeof(SplineController), typeof(LimitRadius));
            follow.tag = "SplineFollow";
            follow.transform.position = new Vector3(0, 0, 150);
            cam = new GameObject("Cam", typeof(Camera), typeof(Follow)).transform;
            cam.tag = "MainCamera";
        });
        ThrottleInput t = logic.GetComponent<ThrottleInput>();
        // Runs n frames of 0.02 s and returns the current speed.
        Func<int, float> run = n => { PlayerLoop.Frames(n, 0.02f); return t.CurrentSpeed; };
        PlayerLoop.SetButton("Throttle", true);
        // Twelve frames with the throttle held reach MaxSpeed 100.
        Assert.Equal(100, run(12));
        Assert.Equal(25, GameObject.Find("SplineFollow").GetComponent<SplineController>().Speed);
        Assert.Equal(4.2f, cam.GetComponent<Follow>().height, 3);
        // Leaving the track drops speed to 50 after 10 frames and to MinSpeed 20 after 10 more.
        Dispatcher.The.dispatch("plane_out", "Center");
        Assert.Equal(50, run(10));
        Assert.Equal(20, run(10));
        Dispatcher.The.dispatch("plane_in", "Center");
        Assert.Equal(100, run(8));
        // A throttle lock forces speed down to MinSpeed despite the held button, and unlock lets
        // it climb back.
        Dispatcher.The.dispatch("plane_throttle_lock");
        Assert.Equal(20, run(16));
        Dispatcher.The.dispatch("plane_throttle_unlock");
        Assert.Equal(100, run(8));
        PlayerLoop.SetButton("Throttle", false);
        // Releasing the throttle also settles at MinSpeed 20.
        Assert.Equal(20, run(150));
        // The plane is expected at z 50, with the camera near (0,4,40).
        Assert.Equal(new Vector3(0, 0, 50), cfg.transform.position);
        Assert.True((cam.position - new Vector3(0, 4, 40)).magnitude < 0.01f);
    }

    [Fact]
    public void TrackHandsOnSegmentsInTurnKeepsThePlaneNearAndEndsOnTheFinishPath()
    {
        Rec rec = null, seg = null;
        Transform p = Level(() =>
        {
            RaceLevel.Listen((rec = new GameObject("Rec").AddComponent<Rec>()).gameObject, null,
                EventListener.DispatcherName.Dispatcher, "game_on_next_path>On", "plane_out_bound>On");
            RaceLevel.Listen((seg = new GameObject("Seg").AddComponent<Rec>()).gameObject, null, EventListener.DispatcherName.Dispatcher, "game_next_segment>On");
        });
        // A 1000 radius keeps the radius limit from acting while the plane is moved around the
        // track.
        GameObject.Find("SplineFollow").GetComponent<LimitRadius>().Radius = 1000;
        PlayerLoop.Frames(2, 0.02f);
        // Checkpoints are switched off, so only the segment hand-over reacts to the moves.
        GameObject.Find("Checkpoints").SetActive(false);
        Assert.InRange(p.position.z, -20.5f, -19.5f);
        // The first game_next_segment event carries a Couple pairing Segment0 with Segment1.
        Couple first = (Couple)seg.Got[0];
        Assert.Equal((Path("Segments/Segment0"), Path("Segments/Segment1")), (first.SplineA, first.SplineB));
        // Each move lands a further 90 degrees round the lap, one frame apiece, handing the plane
        // to each segment in turn and back to Segment0.
        foreach (float a in new float[] { 95, 185, 275, 365 })
        {
            p.position = RaceLevel.At(a);
            PlayerLoop.Frame(0.02f);
        }
        // Scaling and shifting the point puts the plane about 20 units off Segment0, which raises
        // plane_out_bound.
        p.position = RaceLevel.At(45) * 1.2f - new Vector3(30, 0, 0);
        PlayerLoop.Frame(0.02f);
        Assert.InRange(Off(Path("Segments/Segment0"), p.position), 19.5f, 20.5f);
        Dispatcher.The.dispatch("game_finish");
        // After game_finish, the next segment point hands the plane to FinishPath instead.
        p.position = RaceLevel.At(95);
        PlayerLoop.Frames(2, 0.02f);
        // Splines come from the game_on_next_path data. plane_out_bound is recorded as its type
        // name because it carries no data.
        Assert.Equal(new object[] { Path("Segments/Segment0"), "plane_out_bound", Path("Segments/Segment1"), Path("Segments/Segment2"),
            Path("Segments/Segment3"), Path("Segments/Segment0"), "plane_out_bound", Path("FinishPath") }, rec.Got);
    }

    [Fact]
    public void FinishPaysTheScoreDamagesThePlaneRevealsTheBonusAndClearsTheControls()
    {
        RectTransform header = null;
        GameObject pad = null;
        Level(() =>
        {
            // The pad holds the touch controls that the finish should hide and reset.
            pad = new GameObject("Pad", typeof(RectTransform), typeof(TouchInput), typeof(HideControls), typeof(ResetOnFinish));
            pad.GetComponent<TouchInput>().ControlKnobImage = RaceLevel.Child(pad, "Knob", Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            header = new GameObject("Header", typeof(RectTransform)).GetComponent<RectTransform>();
            header.localPosition = new Vector3(0, 100, 0);
            // The tween records its own start position and moves to (0,300,0) on finish.
            TweenUIPositionOnFinish tween = header.gameObject.AddComponent<TweenUIPositionOnFinish>();
            tween.AutoSetStartingPosition = true;
            tween.TweenTo = new Vector3(0, 300, 0);
            foreach (GameObject g in new[] { pad, header.gameObject })
                RaceLevel.Listen(g, g, EventListener.DispatcherName.Dispatcher, "game_finish>OnFinish");
        });
        // A move is held before the finish, and afterwards PlayerInput's direction must be zero.
        InputDispatcher.The.dispatch("move_right", 0.8f);
        // Two pylon hits cost 15 each: a 30 penalty against the 150 record bonus pays $120.
        FinishStats f = Finish(2);
        Assert.Equal(0, GameObject.Find("Logic").GetComponent<PlayerInput>().Direction.x);
        Assert.False(pad.activeSelf);
        Assert.Equal(new Vector3(0, 100, 0), header.GetComponent<TweenUIPositionOnFinish>().From);
        PlayerLoop.Frames(35, 0.02f);
        // The bonus text builds up over frames: the record line comes first, then the penalty and
        // total.
        Assert.Equal("<color=#68C8E8FF>New Record:    150</color>\n", f.Bonus.text);
        PlayerLoop.Frames(70, 0.02f);
        Assert.EndsWith("<color=red>Penalty: 2x = -30</color>\n-------------------------\n$120", f.Bonus.text);
        Assert.Equal(new Vector3(0, 300, 0), header.localPosition);
        Assert.Equal(620, Data.LoadProgress().Cash);
        // Health falls from a fresh 100 to 70 after the two hits.
        Assert.Equal(70, Data.LoadObject<HealthData>("FalconHealth").Current);
        Assert.True(f.RetryButton.interactable && f.ContinueButton.interactable);
    }

    [Fact]
    public void WreckedPlaneOrEmptyTankBlocksRetryAndContinue()
    {
        Level();
        // Seven hits bring health to 0, which blocks both buttons.
        FinishStats f = Finish(7);
        Assert.Equal(0, Data.LoadObject<HealthData>("FalconHealth").Current);
        Assert.False(f.RetryButton.interactable || f.ContinueButton.interactable);
        // A fresh HealthData restores full health, so the second time only the zero fuel blocks
        // the buttons.
        Data.SaveObject(new HealthData(), "FalconHealth");
        GlobalGameManager.Profile.Fuel = 0;
        Application.LoadLevel(RaceLevel.Name);
        f = Finish(0);
        Assert.Equal(100, Data.LoadObject<HealthData>("FalconHealth").Current);
        Assert.False(f.RetryButton.interactable || f.ContinueButton.interactable);
    }

    [Fact]
    public void ContinueRunsThreeLapsThenTheNextLevelThenTheHubRetryReloadsExitOpensTheHangar()
    {
        int built = 0;
        foreach (string n in new[] { "Boot", "MainHub", "Level1", "Level2" })
            PlayerLoop.AddScene(n, () => built++);
        FinishStats f = Make("Panel", typeof(FinishStats)).GetComponent<FinishStats>();
        GlobalGameManager.mode = RaceModes.SingleLap;
        Application.LoadLevel("Level1");
        // Retry reloads the current level, giving a second build after the first load.
        f.Retry();
        Assert.Equal(2, built);
        // LevelSelect moves from single lap to three laps on the same level, then to the next
        // level in single lap, and after the last level to the hub.
        f.LevelSelect();
        Assert.Equal(("Level1", RaceModes.ThreeLap), (Application.loadedLevelName, GlobalGameManager.mode));
        f.LevelSelect();
        Assert.Equal(("Level2", RaceModes.SingleLap), (Application.loadedLevelName, GlobalGameManager.mode));
        f.LevelSelect();
        f.LevelSelect();
        Assert.Equal("MainHub", Application.loadedLevelName);
        GlobalGameManager.ReturnScreen = 0;
        Application.LoadLevel("Level2");
        f.ExitToHanger();
        // Exit goes to the hub and sets ReturnScreen to 1.
        Assert.Equal(("MainHub", 1), (Application.loadedLevelName, GlobalGameManager.ReturnScreen));
    }

    [Fact]
    public void SpawnedPlaneWearsTheSavedLook()
    {
        GameObject plane = RaceLevel.PlanePrefab();
        // Hook run on the plane prefab: it adds the skin loader and four renderer parts, and Trail
        // also gets a particle system.
        PlayerLoop.Prefab("Parts", _ =>
        {
            plane.AddComponent<SkinConfigLoader>();
            foreach (string n in new[] { "Body", "Wings", "Tail", "Trail" })
                RaceLevel.Child(plane, n, Vector3.zero, typeof(MeshRenderer)).GetComponent<Renderer>().sharedMaterial = new Material();
            plane.transform.Find("Trail").gameObject.AddComponent<ParticleSystem>();
        });
        // Bundle Jet has two colour sets: set 0 holds red and green, and set 1 is empty.
        ScriptableObject.CreateInstance<SkinDataBase>().database = new Dictionary<string, SkinBundleData> { ["Jet"] = new SkinBundleData
            { Colors = new[] { new ColorCollection { Colors = new[] { Color.red, Color.green } }, new ColorCollection { Colors = new Color[0] } } } };
        Directory.CreateDirectory(DataFolder + "/Resources/Skins");
        // An empty file under the data folder's Resources acts as the Skins/Red texture once
        // AssetsPath points there.
        File.WriteAllText(DataFolder + "/Resources/Skins/Red.png", "");
        PlayerLoop.AssetsPath = DataFolder;
        // AssetsPath is reset in finally, so it is cleared even when an assertion fails.
        try
        {
            GlobalGameManager.CurrentVehicleConfig = null;
            Func<string, Material> mat = n => GameObject.Find("Falcon/" + n).GetComponent<Renderer>().material;
            Level(null, plane);
            PlayerLoop.Frame(0.02f);
            // With no saved config, the body keeps its default colour.
            Assert.Equal(default(Color), mat("Body").GetColor("_Color"));
            // The entries cover a colour index of -1 (texture only), a colour index of 1 (green),
            // a null entry, a texture path with no file plus an empty colour set, and a trail of
            // part category 3.
            GlobalGameManager.CurrentVehicleConfig = new SkinConfigCollection { Configs = new[] {
                new SkinConfig { TexturePath = "Skins/Red", BundleName = "Jet", MeshIndex = 0, ColorIndex = -1, Targets = new[] { "Wings" } },
                new SkinConfig { TexturePath = "Skins/Red", BundleName = "Jet", MeshIndex = 0, ColorIndex = 1, Targets = new[] { "Body" } },
                null,
                new SkinConfig { TexturePath = "Skins/None", BundleName = "Jet", MeshIndex = 1, ColorIndex = 0, Targets = new[] { "Tail" } },
                new SkinConfig { TexturePath = "", BundleName = "Jet", MeshIndex = 0, ColorIndex = 0, PartCategory = 3, Targets = new[] { "Trail" } } } };
            Application.LoadLevel(RaceLevel.Name);
            PlayerLoop.Frame(0.02f);
            Assert.Equal(("Red", Color.green), (mat("Body").GetTexture("_MainTex").name, mat("Body").GetColor("_Color")));
            Assert.Equal(("Red", default(Color)), (mat("Wings").GetTexture("_MainTex").name, mat("Wings").GetColor("_Color")));
            // A texture path with no file leaves no texture, and the empty colour set leaves the
            // colour white.
            Assert.Equal((null, Color.white), (mat("Tail").GetTexture("_MainTex"), mat("Tail").GetColor("_Color")));
            // For part category 3 the colour goes to the particle start colour, leaving the
            // material colour unset.
            Assert.Equal(Color.red, GameObject.Find("Falcon/Trail").GetComponent<ParticleSystem>().startColor);
            Assert.Equal(default(Color), mat("Trail").GetColor("_Color"));
        }
        finally { PlayerLoop.AssetsPath = null; }
    }
}
