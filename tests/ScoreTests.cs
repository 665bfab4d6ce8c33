/*
 * Drives an AirRaceScoreProcessor only through dispatched events and then reads its counters back.
 */
using UnityEngine;
using Xunit;

public class ScoreTests : EngineTest
{
    [Fact]
    public void CleanGateThenGateAfterPylonStrike()
    {
        GameObject logic = Logic(new[] { typeof(AirRaceScoreProcessor) },
            "goal_hit>OnGoalHit", "goal_next>OnGoalNext", "goal_miss>OnMiss", "pilon_hit>OnPilonHit");
        AirRaceScoreProcessor score = logic.GetComponent<AirRaceScoreProcessor>();

        Dispatcher.The.dispatch("goal_hit");
        Dispatcher.The.dispatch("goal_next");
        Assert.Equal(1, score.GetCombo());

        Dispatcher.The.dispatch("pilon_hit");
        Dispatcher.The.dispatch("goal_hit");
        Dispatcher.The.dispatch("goal_next");

        // The pylon strike before the second gate resets the combo to 0. The max combo keeps the 1
        // reached earlier, and the count stays at 1.
        Assert.Equal(1, score.GetCount());
        Assert.Equal(0, score.GetCombo());
        Assert.Equal(1, score.GetMaxCombo());
        Assert.Equal(1, score.GetPenalty());
        Assert.Equal(15 + 15 - 15, score.GetScore());
    }
}
