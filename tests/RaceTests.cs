/*
 * Tests the race logic by building small scenes from components, dispatching events through
 * Dispatcher.The and recording what the components broadcast in return. Probe listens to chosen
 * event names and logs each one as its type, or as type:name when the payload is a GameObject, so
 * tests can compare exact event order. Gates builds checkpoint posts whose material colours show
 * track state, and Pass dispatches events followed by goal_next to move past one gate. RecordLevel
 * and Race seed a level's records and finish it at a set time; one test flies the full level built
 * by RaceLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using D = EventListener.DispatcherName;

public class RaceTests : EngineTest
{
    /// <summary>
    /// Got keeps received events in arrival order; On is the handler named by every Listen entry
    /// that Hear creates.
    /// </summary>
    class Probe : MonoBehaviour
    {
        public List<string> Got = new List<string>();
        void On(CEvent e) { Got.Add(e.data is GameObject g ? e.type + ":" + g.name : e.type); }
    }

    /// <summary>
    /// Creates a separate Probe object inside PlayerLoop.Build and returns it once the build has
    /// run.
    /// </summary>
    static Probe Hear(params string[] events)
    {
        Probe p = null;
        PlayerLoop.Build(() => Hear(new GameObject("Probe"), events, out p));
        return p;
    }

    /// <summary>
    /// Attaches a Probe to an existing object and binds each event name to its On method;
    /// RecordLevel uses this to put the Probe on Logic.
    /// </summary>
    static void Hear(GameObject go, string[] events, out Probe p)
    {
        p = go.AddComponent<Probe>();
        RaceLevel.Listen(go, go, D.Dispatcher, events.Select(e => e + ">On").ToArray());
    }

    /// <summary>
    /// Creates a Checkpoints parent with one child per name. A Goalpost F gate gets L and R
    /// sub-posts that carry the renderers; any other gate is itself the renderer.
    /// </summary>
    static void Gates(params string[] names)
    {
        PlayerLoop.Build(() =>
        {
            GameObject p = new GameObject("Checkpoints");
            foreach (string n in names)
            {
                GameObject g = RaceLevel.Child(p, n, Vector3.zero);
                foreach (GameObject post in n == "Goalpost F" ? new[] { RaceLevel.Child(g, "Goalpost L", Vector3.zero), RaceLevel.Child(g, "Goalpost R", Vector3.zero) } : new[] { g })
                    post.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            }
        });
    }

    /// <summary>
    /// Colour of the post at the given path under Checkpoints.
    /// </summary>
    static Color Post(string path) { return GameObject.Find("Checkpoints/" + path).GetComponent<Renderer>().material.GetColor("_Color"); }

    /// <summary>
    /// Always ends with goal_next, so every call moves to the next gate; Pass() with no arguments
    /// flies past a gate without hitting it.
    /// </summary>
    static void Pass(params string[] events)
    {
        foreach (string e in events.Append("goal_next"))
            Dispatcher.The.dispatch(e);
    }

    [Fact]
    public void SingleLapFlownOnTheRealLevel()
    {
        // Boot loads first with the plane prefab; the race level then loads in single-lap mode
        // with vehicle 0.
        GameObject plane = RaceLevel.PlanePrefab(), panel = RaceLevel.FinishPanelPrefab();
        PlayerLoop.AddScene("Boot", () => RaceLevel.Boot(plane));
        PlayerLoop.AddScene(RaceLevel.Name, () => RaceLevel.Build(panel));
        Application.LoadLevel("Boot");
        GlobalGameManager.mode = RaceModes.SingleLap;
        GlobalGameManager.LastSelectedVehicle = 0;
        Application.LoadLevel(RaceLevel.Name);
        Probe probe = Hear("game_start", "game_lap_change", "goal_success", "goal_miss", "game_finish", "game_new_record");
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        GameObject logic = GameObject.Find("Logic");
        Timer timer = logic.GetComponent<Timer>();
        // Throttle is held, yet 5 frames in the timer is still 0 because timing starts at the
        // first gate.
        PlayerLoop.SetButton("Throttle", true);
        PlayerLoop.Frames(5);
        Assert.Equal(0, timer.CurrentTime);

        FinishStats stats = null;
        // Steers with RaceLevel.Steer at fixed 0.02 s steps until a FinishStats appears under HUD,
        // giving up after 3000 frames.
        for (int frame = 0; frame < 3000 && stats == null; frame++)
        {
            PlayerLoop.SetAxis("Horizontal", RaceLevel.Steer(player));
            PlayerLoop.Frame(0.02f);
            stats = GameObject.Find("HUD").GetComponentInChildren<FinishStats>();
        }

        Assert.NotNull(stats);
        // The first gate's success comes before game_start, the new record is announced before
        // game_finish, and the finishing gate's success comes last.
        Assert.Equal(new[] { "game_lap_change", "goal_success", "game_start", "goal_success", "goal_success", "goal_success",
            "game_new_record", "game_finish", "goal_success" }, probe.Got);
        Assert.Equal("Lap 1/1", GameObject.Find("HUD/Lap").GetComponent<Text>().text);
        string time = timer.GetTimeStamp();
        // The timestamp is unchanged 5 frames later, so the timer stops at the finish.
        PlayerLoop.Frames(5);
        Assert.Equal(time, timer.GetTimeStamp());
        Assert.True(timer.CurrentTime > 10);
        AirRaceScoreProcessor score = logic.GetComponent<AirRaceScoreProcessor>();
        // Five gates in a row: count 5, max combo 5, no penalty.
        Assert.Equal((5, 5, 0), (score.GetCount(), score.GetMaxCombo(), score.GetPenalty()));
        LD saved = Data.LoadLevelData(RaceLevel.Name);
        // The run time is ranked first, ahead of the three seeded single-lap records; the
        // three-lap rank stays 99 with its three records.
        Assert.Equal(new[] { time, "00:40:00", "00:50:00", "01:00:00" }, saved.SingleLapRecords);
        Assert.Equal((1, 99, 3), (saved.SingleLapRank, saved.ThreeLapRank, saved.ThreeLapRecords.Count));
    }

    [Fact]
    public void FinishGateStartsTheRaceAndEachGateSucceedsOrMisses()
    {
        GameObject logic = Logic(new[] { typeof(Timer), typeof(CheckPointProcessor), typeof(TrackCollider) },
            "goal_hit>OnGoalHit", "goal_next>OnGoalNext", "pilon_hit>OnPHit");
        Timer timer = logic.GetComponent<Timer>();
        // RunOnStart is off, so the timer waits for game_start.
        timer.RunOnStart = false;
        Gates("Goalpost F", "Goalpost L");
        Probe probe = Hear("game_start", "game_finish_post", "goal_success", "goal_miss", "game_next_checkpoint");
        PlayerLoop.Frames(5);
        Assert.Equal(0, timer.CurrentTime);
        // On start the processor announces Goalpost F as the first gate.
        Assert.Equal(new[] { "game_next_checkpoint:Goalpost F" }, probe.Got);

        // Hitting F starts the race: game_finish_post, goal_success, then game_start.
        Pass("goal_hit");
        PlayerLoop.Frames(5);
        Assert.True(timer.CurrentTime > 0.09f);
        // Passing L without a hit is a miss. The pilon hit at F turns that gate's hit into a miss,
        // and hitting L again succeeds.
        Pass();
        Pass("pilon_hit", "goal_hit");
        Pass("goal_hit");
        Assert.Equal(new[] { "game_next_checkpoint:Goalpost F", "game_finish_post", "goal_success", "game_start", "game_next_checkpoint:Goalpost L",
            "goal_miss", "game_next_checkpoint:Goalpost F",
            "game_finish_post", "goal_miss", "game_next_checkpoint:Goalpost L",
            "goal_success", "game_next_checkpoint:Goalpost F" }, probe.Got);
    }

    [Fact]
    public void LeavingTheTrackOnASideReddensThatPostUntilTheReturn()
    {
        GameObject logic = Logic(new[] { typeof(Timer), typeof(CheckPointProcessor), typeof(TrackCollider) },
            "goal_next>OnGoalNext", "game_next_segment>OnNextSegment", "plane_in>OnTrackIn", "plane_out>OnTrackOut",
            "plane_in_left>OnPlaneInLeft", "plane_in_right>OnPlaneInRight", "plane_out_left>OnPlaneOutLeft",
            "plane_out_right>OnPlaneOutRight", "plane_out_center>OnPlaneOutCenter");
        TrackCollider track = logic.GetComponent<TrackCollider>();
        Gates("Goalpost L", "Goalpost R", "Goalpost F");
        GameObject plane = null, segment = null;
        PlayerLoop.Build(() =>
        {
            // A 10-unit box track centred at the origin, and side probes 1.5 units either side of
            // the plane.
            segment = new GameObject("Track", typeof(BoxCollider));
            segment.GetComponent<BoxCollider>().size = new Vector3(10, 10, 10);
            plane = new GameObject("Plane", typeof(Rigidbody));
            foreach (string side in new[] { "Left", "Right" })
            {
                GameObject s = RaceLevel.Child(plane, side, new Vector3(side == "Left" ? -1.5f : 1.5f, 0, 0), typeof(CollisionMessage), typeof(BoxCollider));
                s.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
                RaceLevel.Listen(s, s, D.Dispatcher, "game_next_segment>OnNextSegment");
            }
        });
        Action<float> fly = x => { plane.transform.position = new Vector3(x, 0, 0); PlayerLoop.Frame(); };
        fly(0);
        // The segment reaches TrackCollider and the side probes as field A of the
        // game_next_segment payload.
        Dispatcher.The.dispatch("game_next_segment", new Couple { A = segment });
        // At x -5 the left probe sits near -6.5, past the box edge at -5, so Goalpost L turns red
        // and LeftIn is false.
        fly(-5);
        Assert.Equal(Color.red, Post("Goalpost L"));
        Assert.False(track.LeftIn);
        // Going far out and back to the centre restores white and LeftIn.
        fly(-20);
        fly(0);
        Assert.Equal(Color.white, Post("Goalpost L"));
        Assert.True(track.LeftIn);
        // At x 5 the right probe leaves the box. L stays white; the red shows on Goalpost R once
        // it is the current gate, then on F's right sub-post only, and returning to the centre
        // clears it.
        fly(5);
        Assert.Equal(Color.white, Post("Goalpost L"));
        Pass();
        Assert.Equal(Color.red, Post("Goalpost R"));
        Pass();
        Assert.Equal(Color.white, Post("Goalpost R"));
        Assert.Equal(Color.red, Post("Goalpost F/Goalpost R"));
        Assert.NotEqual(Color.red, Post("Goalpost F/Goalpost L"));
        fly(0);
        Assert.Equal(Color.white, Post("Goalpost F/Goalpost R"));
    }

    [Theory]
    [InlineData(RaceModes.SingleLap, "Lap 1/1", 3)]
    [InlineData(RaceModes.ThreeLap, "Lap 1/3,Lap 2/3,Lap 3/3", 7)]
    public void LapsCountAtTheFinishPostUntilTheFinish(RaceModes mode, string laps, int gates)
    {
        // RaceMode has 3 laps, but the mode decides. Single lap finishes on the 3rd Pass (F, L,
        // F); three laps finish on the 7th.
        GlobalGameManager.mode = mode;
        GameObject logic = Logic(new[] { typeof(Timer), typeof(RaceMode), typeof(CheckPointProcessor), typeof(TrackCollider) },
            "goal_next>OnGoalNext", "game_finish_post>CheckLap");
        logic.GetComponent<RaceMode>().Laps = 3;
        Gates("Goalpost F", "Goalpost L");
        Text lap = Make("Lap", typeof(Text), typeof(LapCounter)).GetComponent<Text>();
        PlayerLoop.Build(() => RaceLevel.Listen(lap.gameObject, lap.gameObject, D.Dispatcher, "game_set_laps>OnInit", "game_lap_change>OnChange"));
        Probe probe = Hear("game_finish");
        PlayerLoop.Frame();

        List<string> seen = new List<string> { lap.text };
        int n = 0;
        // Passes gates until game_finish arrives or 20 passes, recording each new lap text in
        // order.
        for (; probe.Got.Count == 0 && n < 20; n++)
        {
            Pass();
            if (!seen.Contains(lap.text))
                seen.Add(lap.text);
        }
        Assert.Equal(laps.Split(','), seen);
        Assert.Equal(gates, n);
    }

    [Fact]
    public void ScoreCountsHitsComboAndPenaltiesAndShowsTheStreak()
    {
        GameObject logic = Logic(new[] { typeof(Timer), typeof(AirRaceScoreProcessor), typeof(CheckPointProcessor), typeof(PenaltyProcessor), typeof(TrackCollider) },
            "goal_next>OnGoalNext", "goal_hit>OnGoalHit", "goal_miss>OnMiss", "pilon_hit>OnPilonHit", "pilon_hit>OnPHit", "game_new_record>OnNewRecord");
        logic.GetComponent<Timer>().RunOnStart = false;
        Gates("Goalpost F", "Goalpost L", "Goalpost R");
        GameObject streak = null, prefix = null, penalty = null;
        PlayerLoop.Build(() =>
        {
            penalty = new GameObject("Penalty", typeof(RectTransform), typeof(Text), typeof(PenaltyCounter));
            streak = new GameObject("Streak", typeof(Text), typeof(DisplayStreak));
            prefix = RaceLevel.Child(streak, "Prefix", new Vector3(-30, 50, 0), typeof(Text));
            streak.transform.localPosition = new Vector3(0, 50, 0);
            streak.GetComponent<DisplayStreak>().Prefix = prefix;
            RaceLevel.Listen(penalty, penalty, D.Dispatcher, "pilon_hit>OnPenalty");
            RaceLevel.Listen(streak, streak, D.Dispatcher, "goal_success>UpdateStreak", "goal_miss>OnReset");
        });
        Vector3 prefixAt = prefix.transform.localPosition;
        PlayerLoop.Frame();

        // Four hits in a row, a miss, then hits with one pilon hit give count 6, max combo 4,
        // penalty 1 and score 135.
        Pass("goal_hit");
        Pass("goal_hit");
        Assert.Equal("x2", streak.GetComponent<Text>().text);
        Pass("goal_hit");
        Assert.Equal("x3", streak.GetComponent<Text>().text);
        Pass("goal_hit");
        Pass();
        Pass("goal_hit");
        Pass("pilon_hit", "goal_hit");
        Pass("goal_hit");
        AirRaceScoreProcessor score = logic.GetComponent<AirRaceScoreProcessor>();
        Assert.Equal((6, 4, 1, 135), (score.GetCount(), score.GetMaxCombo(), score.GetPenalty(), score.GetScore()));
        // No frames run between these events, so the 2 s on the timer comes from event handling;
        // the penalty counter also shows 2.
        Assert.Equal(2f, logic.GetComponent<Timer>().CurrentTime, 3);
        Assert.Equal("2", penalty.GetComponent<Text>().text);
        // A new record adds 150 to the score.
        Dispatcher.The.dispatch("game_new_record");
        Assert.Equal(135 + 150, score.GetScore());

        // After 150 frames the streak and its prefix are back at their starting positions and the
        // streak is scaled to zero.
        PlayerLoop.Frames(150);
        Assert.Equal(new Vector3(0, 50, 0), streak.transform.localPosition);
        Assert.Equal(prefixAt, prefix.transform.localPosition);
        Assert.Equal(Vector3.zero, streak.transform.localScale);
    }

    /// <summary>
    /// Builds the Canyon scene: Logic holds the timer, race mode and level data seeded with three
    /// records per mode, LevelDataManager handles game_finish, and Probe logs game_new_record. A
    /// Best text and an EventSign are the displays that Race reads.
    /// </summary>
    static void RecordLevel()
    {
        GameObject logic = new GameObject("Logic", typeof(Dispatcher), typeof(Timer), typeof(RaceMode), typeof(LevelData));
        logic.tag = "Logic";
        logic.GetComponent<LevelData>().data = new LD
        {
            LevelName = "Canyon",
            SingleLapRecords = new List<string> { "00:40:00", "00:50:00", "01:00:00" },
            ThreeLapRecords = new List<string> { "02:00:00", "02:30:00", "03:00:00" }
        };
        logic.AddComponent<LevelDataManager>();
        RaceLevel.Listen(logic, logic, D.Dispatcher, "game_finish>OnFinish");
        new GameObject("Best", typeof(Text), typeof(DisplayPreviousBest));
        EventSign sign = new GameObject("Sign").AddComponent<EventSign>();
        sign.Title = RaceLevel.Child(sign.gameObject, "Title", Vector3.zero, typeof(Text)).GetComponent<Text>();
        sign.EventName = RaceLevel.Child(sign.gameObject, "Event", Vector3.zero, typeof(Text)).GetComponent<Text>();
        Hear(logic, new[] { "game_new_record" }, out _);
    }

    /// Loads the level in the mode, finishes it in m:s and tells whether game_new_record came,
    /// what DisplayPreviousBest and EventSign showed and what was saved.
    static (bool, string, string, LD) Race(RaceModes mode, int m, int s)
    {
        GlobalGameManager.mode = mode;
        Application.LoadLevel("Canyon");
        PlayerLoop.Frame();
        GameObject logic = GameObject.Find("Logic");
        Timer t = logic.GetComponent<Timer>();
        // Pausing first stops later frames from changing the time that is set for the finish.
        t.Pause();
        (t.Minutes, t.Seconds, t.Mil) = (m, s, 0);
        Dispatcher.The.dispatch("game_finish");
        return (logic.GetComponent<Probe>().Got.Count == 1, GameObject.Find("Best").GetComponent<Text>().text,
            GameObject.Find("Sign/Title").GetComponent<Text>().text + " " + GameObject.Find("Sign/Event").GetComponent<Text>().text,
            Data.LoadLevelData("Canyon"));
    }

    [Fact]
    public void FinishRanksTheTimeAmongTheModesRecordsAndSavesIt()
    {
        PlayerLoop.AddScene("Canyon", RecordLevel);

        // A 0:45 single lap raises game_new_record and is saved second of four.
        var (record, best, sign, saved) = Race(RaceModes.SingleLap, 0, 45);
        Assert.True(record);
        Assert.Equal(("01:00:00", "Canyon <color=blue>1</color> Lap Event"), (best, sign));
        Assert.Equal(new[] { "00:40:00", "00:45:00", "00:50:00", "01:00:00" }, saved.SingleLapRecords);
        Assert.Equal((2, 99, 3), (saved.SingleLapRank, saved.ThreeLapRank, saved.ThreeLapRecords.Count));

        (record, best, _, saved) = Race(RaceModes.SingleLap, 0, 42);
        Assert.False(record);
        Assert.Equal("00:45:00", best);
        Assert.Equal((5, 2), (saved.SingleLapRecords.Count, saved.SingleLapRank));

        (record, best, sign, saved) = Race(RaceModes.ThreeLap, 3, 30);
        Assert.False(record);
        Assert.Equal(("03:00:00", "Canyon <color=blue>3</color> Lap Event"), (best, sign));
        Assert.Equal((3, 99), (saved.ThreeLapRecords.Count, saved.ThreeLapRank));

        // 1:50 raises a record; 1:40 then raises one too and ranks first, while the single-lap
        // list keeps its five entries.
        Assert.True(Race(RaceModes.ThreeLap, 1, 50).Item1);
        (record, best, _, saved) = Race(RaceModes.ThreeLap, 1, 40);
        Assert.True(record);
        Assert.Equal("01:50:00", best);
        Assert.Equal(new[] { "01:40:00", "01:50:00", "02:00:00", "02:30:00", "03:00:00" }, saved.ThreeLapRecords);
        Assert.Equal((1, 5), (saved.ThreeLapRank, saved.SingleLapRecords.Count));
    }
}
