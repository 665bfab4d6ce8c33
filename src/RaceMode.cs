/*
 * Counts laps as CheckLap is called and dispatches game_finish when the race is over. In
 * single-lap mode, the first call counts lap 1 as usual and any later call finishes.
 */
using UnityEngine;

public class RaceMode : MonoBehaviour
{
    public bool single = false;
    public int Laps;
    public int CurrentLap;


    void Start()
    {
        single = GlobalGameManager.mode == RaceModes.SingleLap;
        OnValidate();
    }

    void OnReset()
    {
        CurrentLap = 0;
    }

    void CheckLap()
    {

        if (single && CurrentLap != 0)
            Dispatcher.The.dispatch("game_finish");
        else
        {
            CurrentLap++;
            // Example: with Laps 3, calls raise CurrentLap to 1, 2 and 3, sending lap-change
            // events. The fourth call finishes the race.
            if (CurrentLap > Laps)
            {
                Dispatcher.The.dispatch("game_finish");

                if (AnalyticsDispatcher.The != null)
                    AnalyticsDispatcher.The.dispatch("reace_complete_event");
            }
            else Dispatcher.The.dispatch("game_lap_change", CurrentLap);
        }
    }


    /// <summary>
    /// Reports 1 lap in single mode, otherwise Laps. The null check lets it run when Dispatcher.The
    /// is absent, as can happen in the editor.
    /// </summary>
    void OnValidate()
    {
        if (Dispatcher.The != null)
            Dispatcher.The.dispatch("game_set_laps", single?1:Laps);
    }
}
