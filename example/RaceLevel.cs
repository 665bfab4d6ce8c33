/*
 * Builds in code the objects of one air race: a plane prefab, a finish panel prefab, a boot object
 * holding the vehicles, and a level laid on a circle of radius R centred at (R, 0, 0). At gives
 * every position on that circle by angle, so the segment splines, track boxes, gates and follow
 * spline all line up from it. Listen turns "event>Method" strings into EventListener entries,
 * which ties every object here to the Logic object's dispatchers. Steer reads the player's
 * transform each frame and returns a Horizontal axis value that holds it on the circle.
 */
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the editor holds for one race: the boot objects, the vehicle and finish panel prefabs and
/// a level, a circle of radius R around (R, 0, 0) flown clockwise from the origin in four
/// quarter-circle segments, with the finish gate first and a gate at each quarter.
/// </summary>
public static class RaceLevel
{
    /// <summary>
    /// Serves both as the scene name Program loads and as LevelName of the seeded level data, so
    /// Data.LoadLevelData with this name reads this level's records.
    /// </summary>
    public const string Name = "Level1";
    public const float R = 150f;

    /// The point of the circle at angle a (degrees): the origin at 0, heading +z.
    public static Vector3 At(float a)
    {
        float r = a * Mathf.Deg2Rad;
        // Worked: a = 90 gives (150, 0, 150), a = 180 gives (300, 0, 0), a = 270 gives (150, 0,
        // -150); near 0 the z term grows first, so travel starts along +z.
        return new Vector3(R - R * Mathf.Cos(r), 0, R * Mathf.Sin(r));
    }

    /// The steering a player gives (the Horizontal axis): toward the circle's tangent, pulled back
    /// onto the circle.
    public static float Steer(Transform player)
    {
        // r is the offset from the circle's centre; its length minus R is how far the player is
        // off the circle.
        Vector3 r = player.position - new Vector3(R, 0, 0);
        // (r.z, 0, -r.x) is the direction of travel: at the origin r = (-150, 0, 0) gives (0, 0,
        // 150), which is +z. The radial term pulls inward when outside the circle and outward when
        // inside, one full unit for every 20 units off.
        Vector3 want = new Vector3(r.z, 0, -r.x).normalized - r.normalized * ((r.magnitude - R) / 20f);
        // Signed angle in degrees from forward to want about y; positive when want lies to the +x
        // side of a plane facing +z.
        float angle = Mathf.Rad2Deg * (float)System.Math.Atan2(Vector3.Cross(player.forward, want).y, Vector3.Dot(player.forward, want));
        // Every 20 degrees of error is a full axis step: 10 degrees gives 0.5, and 30 degrees
        // clamps to 1.
        return Mathf.Clamp(angle / 20f, -1, 1);
    }

    /// Adds a listener, as the inspector's event entries, of "event>Method" pairs on the target.
    public static EventListener Listen(GameObject host, GameObject target, EventListener.DispatcherName dispatcher, params string[] wiring)
    {
        EventListener l = host.AddComponent<EventListener>();
        l.Dispatcher = dispatcher;
        foreach (string w in wiring)
        {
            // "game_start>OnRaceStart" splits into event "game_start" and method "OnRaceStart"; a
            // string with no '>' has no p[1], and the indexing throws.
            string[] p = w.Split('>');
            l.Entries.Add(new EventListener.Entry { Event = p[0], Target = target, Method = p[1] });
        }
        return l;
    }

    public static GameObject Child(GameObject parent, string name, Vector3 position, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // The parent is set without keeping the world position, and then the world position is
        // assigned, so position is always in world space whatever the parent's placement.
        go.transform.SetParent(parent.transform, false);
        go.transform.position = position;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.size = size;
        return b;
    }

    /// A pylon: a white post that reports a hit.
    static void Post(GameObject go)
    {
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        go.AddComponent<GoalColliders>();
        // The post's collider is 2 wide, 20 tall and 2 deep.
        Box(go, new Vector3(2, 20, 2));
    }

    static CurvySpline Spline(GameObject parent, float from, float to, int points)
    {
        GameObject t = Child(parent, "Trajectory", Vector3.zero);
        for (int i = 0; i < points; i++)
            Child(t, "CP" + i, At(from + (to - from) * i / (points - 1)));
        return t.AddComponent<CurvySpline>();
    }

    public static GameObject PlanePrefab()
    {
        return PlayerLoop.Prefab("Falcon", p =>
        {
            // Program looks up this "Player" tag to find the plane it steers.
            p.tag = "Player";
            PlaneConfig config = p.AddComponent<PlaneConfig>();
            config.BankingRotationSpeed = 400f;
            PlaneMeta meta = p.AddComponent<PlaneMeta>();
            meta.VehicleName = "Falcon";
            meta.Unlocked = true;
            p.AddComponent<Health>();
            p.AddComponent<PlaneXYController>();
            p.AddComponent<Rigidbody>();
            p.AddComponent<AudioSource>();
            Box(p, new Vector3(2, 1, 3));
            Listen(p, p, EventListener.DispatcherName.Dispatcher, "game_start>OnRaceStart", "game_finish>OnFinish", "game_on_next_path>OnNextSegment", "plane_correct_angle>CorrectAngle");
            foreach (string side in new[] { "Left", "Right", "Center" })
            {
                // Left and Right sit 1.5 units to either side and Center in the middle; each gets
                // a 0.5 cube collider and its own game_next_segment listener.
                GameObject s = Child(p, side, new Vector3(side == "Left" ? -1.5f : side == "Right" ? 1.5f : 0, 0, 0), typeof(CollisionMessage));
                Box(s, new Vector3(0.5f, 0.5f, 0.5f));
                Listen(s, s, EventListener.DispatcherName.Dispatcher, "game_next_segment>OnNextSegment");
            }
        });
    }

    public static GameObject FinishPanelPrefab()
    {
        return PlayerLoop.Prefab("FinishPanel", p =>
        {
            p.AddComponent<RectTransform>();
            FinishStats f = p.AddComponent<FinishStats>();
            f.FinishBanner = Child(p, "Banner", Vector3.zero);
            f.FinishStatsContainer = Child(p, "Stats", Vector3.zero);
            f.NewRecord = Child(p, "NewRecord", Vector3.zero);
            f.PerfectBonus = Child(p, "PerfectBonus", Vector3.zero);
            f.CurrentTime = Child(p, "CurrentTime", Vector3.zero, typeof(Text)).GetComponent<Text>();
            f.PreviousBest = Child(p, "PreviousBest", Vector3.zero, typeof(Text)).GetComponent<Text>();
            f.Bonus = Child(p, "Bonus", Vector3.zero, typeof(Text)).GetComponent<Text>();
            f.ExitButton = Child(p, "Exit", Vector3.zero, typeof(Button)).GetComponent<Button>();
            f.ContinueButton = Child(p, "Continue", Vector3.zero, typeof(Button)).GetComponent<Button>();
            f.RetryButton = Child(p, "Retry", Vector3.zero, typeof(Button)).GetComponent<Button>();
            Listen(p, p, EventListener.DispatcherName.Dispatcher, "game_new_record>OnNewRecord");
        });
    }

    /// The boot scene's manager, holding the vehicles; it survives the scene loads.
    public static void Boot(params GameObject[] vehicles)
    {
        new GameObject("GlobalGameManager").AddComponent<GlobalGameManager>().Vehicles = vehicles;
    }

    /// Builds the level's objects (a scene's builder).
    public static void Build(GameObject finishPanel)
    {
        GameObject logic = new GameObject("Logic", typeof(Dispatcher), typeof(InputDispatcher));
        logic.tag = "Logic";
        Timer timer = logic.AddComponent<Timer>();
        // The timer starts idle and counts from zero.
        timer.RunOnStart = false;
        timer.Seconds = 0;
        logic.AddComponent<RaceMode>().Laps = 3;
        // Seeds three single-lap and three three-lap record times as strings.
        logic.AddComponent<LevelData>().data = new LD
        {
            LevelName = Name,
            IsUnlocked = true,
            SingleLapRecords = new List<string> { "00:40:00", "00:50:00", "01:00:00" },
            ThreeLapRecords = new List<string> { "02:00:00", "02:30:00", "03:00:00" }
        };
        logic.AddComponent<LevelDataManager>();
        logic.AddComponent<AirRaceScoreProcessor>();
        logic.AddComponent<CheckPointProcessor>();
        logic.AddComponent<PenaltyProcessor>();
        PlayerInput input = logic.AddComponent<PlayerInput>();
        // Each curve is a straight line from (0, 0) to (1, 1) with slope 1 at both keys, so input
        // passes through unchanged: 0.5 stays 0.5.
        input.XCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
        input.YCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
        logic.AddComponent<ThrottleInput>();
        logic.AddComponent<TrackCollider>();
        logic.AddComponent<RaceTrackProcessor>();
        logic.AddComponent<PlayerSetup>();
        logic.AddComponent<KeyboardInput>();

        GameObject start = new GameObject("StartingPath");
        start.tag = "StartingPath";
        // The spawn point is 40 units behind the origin along -z, so the plane reaches the first
        // gate heading +z.
        Child(start, "Spawn", new Vector3(0, 0, -40));

        GameObject segments = new GameObject("Segments");
        for (int i = 0; i < 4; i++)
        {
            GameObject seg = Child(segments, "Segment" + i, Vector3.zero);
            Spline(seg, i * 90, i * 90 + 90, 5);
            Child(seg, "Road", Vector3.zero);
            Vector3 a = At(i * 90), b = At(i * 90 + 90);
            GameObject box = Child(seg, "Track", (a + b) * 0.5f);
            // The box spans the quarter's end points plus 40: segment 0 runs from (0, 0, 0) to
            // (150, 0, 150), so it is centred at (75, 0, 75) with size 190 by 40 by 190. Each
            // quarter arc stays inside its end points' bounds.
            Box(box, new Vector3(Mathf.Abs(a.x - b.x) + 40, 40, Mathf.Abs(a.z - b.z) + 40));
        }

        GameObject gates = new GameObject("Checkpoints");
        for (int i = 0; i < 4; i++)
        {
            // The finish gate sits 2 degrees past the origin; the other gates sit at 90, 180 and
            // 270.
            float angle = i == 0 ? 2 : i * 90;
            Vector3 centre = At(angle);
            // side is 12 units along the outward radius: at 90 degrees it is (0, 0, 12).
            Vector3 side = (centre - new Vector3(R, 0, 0)).normalized * 12;
            // Gate 0 is an empty parent at the centre holding two posts 24 apart. Gates 1 and 3
            // are a single post 12 outward, and gate 2 is a single post 12 inward.
            GameObject gate = Child(gates, i == 0 ? "Goalpost F" : i % 2 == 1 ? "Goalpost L" : "Goalpost R", i == 0 ? centre : centre + side * (i % 2 == 1 ? 1 : -1));
            if (i == 0)
            {
                Post(Child(gate, "Goalpost L", centre + side));
                Post(Child(gate, "Goalpost R", centre - side));
            }
            else
                Post(gate);
            Box(Child(gate, "GoalCollider", centre, typeof(GoalColliders)), new Vector3(10, 10, 10));
            // The NextCollider is a 50 cube placed 8 degrees further along; for the gate at 90 it
            // sits at At(98).
            Box(Child(gate, "NextCollider", At(angle + 8), typeof(GoalColliders)), new Vector3(50, 50, 50));
        }

        GameObject finish = new GameObject("FinishPath");
        Spline(finish, 0, 90, 5);

        GameObject track = new GameObject("Track");
        SplineController follow = new GameObject("SplineFollow", typeof(LimitRadius)).AddComponent<SplineController>();
        follow.tag = "SplineFollow";
        // 17 points over 360 degrees are 22.5 apart, and the last lands on At(360), at the origin
        // up to rounding, so the open spline closes its loop in shape.
        follow.Spline = Spline(track, 0, 360, 17);

        GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(Follow));
        cam.tag = "MainCamera";

        GameObject hud = new GameObject("HUD", typeof(RectTransform), typeof(Canvas));
        hud.AddComponent<ShowFinishStats>().FinishUI = finishPanel;
        // "Lap" and "Time" are the child names Program finds as "HUD/Lap" and "HUD/Time".
        GameObject lap = Child(hud, "Lap", Vector3.zero, typeof(RectTransform), typeof(Text), typeof(LapCounter));
        Child(hud, "Time", Vector3.zero, typeof(RectTransform), typeof(Text), typeof(DisplayTime));

        // The inspector's event entries, in the order they were added there.
        Listen(logic, hud, EventListener.DispatcherName.Dispatcher, "game_finish>ShowStats");
        // Within one Listen call, entries register in the order given, and dispatch calls
        // listeners in registration order, so on game_finish Pause runs before OnFinish. Each
        // method is sought on every script of Logic, so pilon_hit reaches both OnPilonHit and
        // OnPHit.
        Listen(logic, logic, EventListener.DispatcherName.Dispatcher,
            "game_finish>Pause", "game_finish>OnFinish", "game_finish_post>CheckLap", "game_new_record>OnNewRecord",
            "goal_next>OnGoalNext", "goal_hit>OnGoalHit", "goal_miss>OnMiss", "pilon_hit>OnPilonHit", "pilon_hit>OnPHit",
            "game_next_segment>OnNextSegment", "race_reset>OnReset", "plane_in>OnTrackIn", "plane_out>OnTrackOut",
            "plane_in_left>OnPlaneInLeft", "plane_in_right>OnPlaneInRight", "plane_in_center>OnPlaneInCenter",
            "plane_out_left>OnPlaneOutLeft", "plane_out_right>OnPlaneOutRight", "plane_out_center>OnPlaneOutCenter",
            "plane_throttle_lock>OnThrottleLock", "plane_throttle_unlock>OnThrottleUnLock",
            "plane_speed_lock>OnSpeedLock", "plane_speed_unlock>OnSpeedUnLock");
        // These steering and throttle events come through InputDispatcher, not Dispatcher.
        Listen(logic, logic, EventListener.DispatcherName.InputDispatcher,
            "move_left>OnLeft", "move_right>OnRight", "move_UP>OnUp", "move_down>OnDown",
            "throttle_on>OnThrottle", "throttle_off>OnThrottleOff");
        Listen(logic, lap, EventListener.DispatcherName.Dispatcher, "game_set_laps>OnInit", "game_lap_change>OnChange");
    }
}
