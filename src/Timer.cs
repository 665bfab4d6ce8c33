/*
 * A stopwatch driven by Update. While not paused, it adds frame time to CurrentTime and derives
 * minutes, seconds and hundredths. GetTimeStamp formats these as two-digit fields joined by
 * Delimiter. CompareTime reads two such stamps field by field to rank a new time against an old
 * one.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    public int Minutes;
    public int Seconds = 55;
    public int Mil;
    public float CurrentTime = 0;
    public string BestTime = "00:00:00";
    public string Delimiter = ":";
    public bool RunOnStart = true;

    bool paused = false;

    void Start()
    {
        paused = !RunOnStart;
    }

    /// <summary>
    /// Stop zeroes every field and pauses. Pause keeps the current time.
    /// </summary>
    public void Stop()
    {
        Reset();
        paused = true;
    }

    public void Pause()
    {
        paused = true;
    }

    public void Run()
    {
        paused = false;
    }

    void Update()
    {
        if (paused)
            return;

		CurrentTime += Time.deltaTime;
		// Example: CurrentTime 125.47 gives Seconds 5, Minutes 2, and Mil of about 47, subject to
		// float rounding.
		Seconds = (int)CurrentTime % 60;//Use the euclidean division for the seconds.
		
		Mil = (int)((CurrentTime - (int)CurrentTime) * 100);//Convert it to int.
        
        Minutes = (int)Mathf.Floor(CurrentTime / 60);//Convert the divider into an int.        
         
    }

    public void Reset()
    {
        CurrentTime = 0;
        Seconds = 0;
        Minutes = 0;
        Mil = 0;
    }

    public string GetTimeStamp()
    {
        // A field is padded only below 10, so 100 or more minutes prints three digits.
        return (Minutes < 10 ? "0" + Minutes : Minutes.ToString()) + Delimiter + 
               (Seconds < 10 ? "0" + Seconds : Seconds.ToString()) + Delimiter +
               (Mil < 10 ? "0" + Mil : Mil.ToString());
    }

    public TimeRecordStat CompareTime(string newTime, string oldTime)
    {
        int oldM, newM;
        // Splitting on runs of non-digits works with any Delimiter that contains no digits. Each
        // stamp needs at least three numeric fields, or the indexing below throws.
        string[] oldTimes = System.Text.RegularExpressions.Regex.Split(oldTime, "\\D+");
        string[] newTimes = System.Text.RegularExpressions.Regex.Split(newTime, "\\D+");

        // Fields are compared from most to least significant. The first differing field decides
        // the result, and a smaller new value means FASTER.
        for(int i = 0; i < 3; i++)
        {
            oldM = int.Parse(oldTimes[i]);
            newM = int.Parse(newTimes[i]);
            if(newM == oldM)
                continue;
            if(newM < oldM)
                return TimeRecordStat.FASTER;
            return TimeRecordStat.SLOWER;
        }
        
        return TimeRecordStat.TIED;
    }
}
