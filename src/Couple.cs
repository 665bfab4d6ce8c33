using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// Data of "game_next_segment": A is the current segment's track collider and B the next one's
/// (null with a single segment); SplineA is the next segment's trajectory, or the current one's
/// with a single segment.
/// </summary>
public class Couple
{
    public GameObject A;
    public GameObject B;
    public CurvySpline SplineA;
}
