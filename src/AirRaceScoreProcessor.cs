/*
 * Tallies a race's goal results from handler methods and turns them into a score. OnGoalHit adds
 * to the hit count and combo. OnMiss and OnPilonHit break the combo, and OnGoalNext clears the
 * per-goal pilon flag. GetScore multiplies each tally by ScoreBase.
 */
using UnityEngine;

public class AirRaceScoreProcessor : MonoBehaviour, IGoalCounter, IScoreProcessor {

	public int ScoreBase = 15;

	private int combo;
	private int maxCombo;
	private int missedCount;
	private int penalty;

	private int hit;

	public AirRaceScoreProcessor()
    {
    }

	void OnNewRecord()
	{
        newRecord = true;
	}

	void OnMiss()
	{
		combo = 0;
		missedCount ++;
	}

	private bool PilonHit = false;

	void OnGoalNext()
	{
		PilonHit = false;
	}

	void OnGoalHit()
	{
		// A pilon hit earlier in the same goal voids this hit until OnGoalNext clears the flag.
		if (PilonHit)
		{
			return;
		}

		hit ++;
		combo ++;

		if (combo > maxCombo)
		{
			maxCombo = combo;
		}
	}

	void OnPilonHit()
	{
		PilonHit = true;
		combo = 0;
		penalty ++;
	}

	public int GetPenalty()
	{
		return penalty;
	}

	public int GetCombo()
	{
		return combo;
	}

	public int GetScore()
	{
		// Example with ScoreBase 15, maxCombo 4, hit 6, a new record and penalty 2: 60 + 90 + 150
		// - 30 = 270. Enough penalties can make the result negative.
		int hitResult = CalcScore(maxCombo) + CalcScore(hit) + (newRecord ? CalcScore(10) : 0) - CalcScore(penalty);
		
		return hitResult;
	}

	private bool newRecord = false;

	private int CalcScore(int s)
	{
		return ScoreBase * s;
	}

	public void Reset()
	{
		combo = 0;
		maxCombo = 0;
		missedCount = 0;
		penalty = 0;
		hit = 0;
        PilonHit = false;
        newRecord = false;
	}

	public int GetMaxCombo()
	{
		return maxCombo;
	}
	#region IScoreProcessor implementation
	public int GetBaseScore ()
	{
		return ScoreBase;
	}
	#endregion
	#region IGoalCounter implementation
	public int GetCount ()
	{
		return hit;
	}
	#endregion
}
