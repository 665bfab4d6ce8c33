using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part for one single-lap race. It lists the scenes, loads the boot scene
/// and the level, and runs frames while a player holds the throttle and steers along the circle.
/// Saves go to AIRRACE_DATA (default: AirRace under the user's local data).
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameObject plane = RaceLevel.PlanePrefab(), panel = RaceLevel.FinishPanelPrefab();
        PlayerLoop.AddScene("Boot", () => RaceLevel.Boot(plane));
        PlayerLoop.AddScene(RaceLevel.Name, () => RaceLevel.Build(panel));
        Application.LoadLevel("Boot");
        Console.WriteLine("Cash before the race: " + GlobalGameManager.Profile.Cash);

        GlobalGameManager.mode = RaceModes.SingleLap;
        Application.LoadLevel(RaceLevel.Name);
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        Text lap = GameObject.Find("HUD/Lap").GetComponent<Text>(), time = GameObject.Find("HUD/Time").GetComponent<Text>();
        PlayerLoop.SetButton("Throttle", true);
        string lastLap = "";
        FinishStats stats = null;
        for (int frame = 0; frame < 20000 && stats == null; frame++)
        {
            PlayerLoop.SetAxis("Horizontal", RaceLevel.Steer(player));
            PlayerLoop.Frame(0.02f);
            if (lap.text != lastLap)
                Console.WriteLine((lastLap = lap.text) + " at " + time.text);
            stats = GameObject.Find("HUD").GetComponentInChildren<FinishStats>();
        }
        PlayerLoop.SetButton("Throttle", false);
        PlayerLoop.Frames(250, 0.02f);

        Console.WriteLine("Finished in " + stats.CurrentTime.text);
        Console.WriteLine(stats.Bonus.text);
        Console.WriteLine("Cash saved in the profile: " + Data.LoadProgress().Cash);
        LD saved = Data.LoadLevelData(RaceLevel.Name);
        Console.WriteLine("Single lap records of " + RaceLevel.Name + ": " + string.Join(", ", saved.SingleLapRecords) + " (rank " + saved.SingleLapRank + ")");
    }
}
