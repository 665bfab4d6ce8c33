using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// Data of "game_next_segment": A is the current segment's track collider and B the next one's
/// (null with a single segment); SplineA and SplineB are their trajectories.
/// </summary>
public class Couple
{
    public GameObject A;
    public GameObject B;
    public CurvySpline SplineA;
    public CurvySpline SplineB;
}
