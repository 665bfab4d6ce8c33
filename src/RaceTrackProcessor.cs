/*
 * Moves the player through the children of the Segments object one spline at a time, in child
 * order, looping back to the first. Each frame it keeps the player within Width of the nearest
 * point on the current spline. When that nearest point reaches the spline's end, it advances to
 * the next segment. On advancing, it broadcasts the new path and a Couple that pairs this segment
 * with the following one. OnFinish switches to the FinishPath spline, and segment changes stop
 * from then on.
 */
using FluffyUnderware.Curvy;

using UnityEngine;

public class RaceTrackProcessor : MonoBehaviour
{
    public float Width = 20f;
    GameObject[] Segments;
    /// <summary>
    /// Makes the first Update after Start do nothing; the clamp begins on the frame after.
    /// </summary>
    bool skipOne = true;
    bool finished = false;
    Transform target;

    int currentSegment = -1;
    CurvySpline currentSpline;
    float LastTF;

    void Start()
    {
        Transform s = GameObject.Find("Segments").transform;
        Segments = new GameObject[s.childCount];
        for (int i = 0; i < s.childCount; i++)
            Segments[i] = s.GetChild(i).gameObject;
        target = GameObject.FindGameObjectWithTag("Player").transform;
        NextSegment();
    }

    void OnFinish()
    {
        finished = true;
        currentSpline = GameObject.Find("FinishPath").transform.Find("Trajectory").GetComponent<CurvySpline>();
        Dispatcher.The.dispatch("game_on_next_path", currentSpline);
    }

    void NextSegment()
    {
        if (finished)
            return;

        currentSegment++;
        if (currentSegment > Segments.Length - 1)
            currentSegment = 0;

        CurvySpline Spline = Segments[currentSegment].transform.Find("Trajectory").GetComponent<CurvySpline>();
        currentSpline = Spline;

        Dispatcher.The.dispatch("game_on_next_path", Spline);
        Couple C = new Couple();
        // Child index 2 of each segment is used as its paired object, so every segment needs at
        // least three children.
        C.A = Segments[currentSegment].transform.GetChild(2).gameObject;
        C.SplineA = Spline;
        // With a single segment, B and SplineB are left unset.
        if (Segments.Length > 1)
        {
            // Example: with 4 segments and current index 3, the partner wraps to index 0.
            int index = currentSegment + 1 < Segments.Length ? currentSegment+1 : 0;
            C.B = Segments[index].transform.GetChild(2).gameObject;
            C.SplineB = Segments[index].transform.Find("Trajectory").GetComponent<CurvySpline>();
        }
        LastTF = currentSpline.GetNearestPointTF(target.transform.position);        
        Dispatcher.The.dispatch("game_next_segment", C);
    }

    void Update()
    {
        if (currentSpline == null)
            return;
        
        if (skipOne)
        {
            skipOne = false;
            return;
        }

        float approxTF = currentSpline.GetNearestPointTF(target.transform.position);

        Vector3 closest = currentSpline.GetExtrusionPoint(approxTF, .0f, .0f);

        Vector3 diff = target.position - (closest);

        // Example: with Width 20 and the player 25 units from the spline point, the offset is
        // rescaled to 20. The player is placed on that boundary and plane_out_bound is sent.
        if (diff.sqrMagnitude > Width * Width)
        {
            diff.Normalize();
            diff = diff * Width;
            target.position = closest + diff;
            Dispatcher.The.dispatch("plane_out_bound");
        }

        // Approximately also accepts a TF a float epsilon below 1. After OnFinish, NextSegment
        // returns at once, so the player stays clamped to the finish path.
        if (approxTF == 1 || Mathf.Approximately(approxTF, 1))
        {
            NextSegment();
        }
    }
}
