/*
 * Tracks which track probes (Left, Right, Center) the player is inside. Track-in and track-out
 * events set or clear the flag whose name matches the event data's string form.
 */
using UnityEngine;

public class TrackCollider : MonoBehaviour
{
	public bool LeftIn = true;
	public bool RightIn = true;
	/// <summary>
	/// Read by ThrottleInput: player throttle only counts while this is true.
	/// </summary>
	public bool Center = true;

	void OnTrackIn(CEvent e)
    {
        if(e.data.ToString() == "Left")
            LeftIn = true;
        if(e.data.ToString() == "Right")
            RightIn = true;
        if(e.data.ToString() == "Center")
            Center = true;
    }

    void OnTrackOut(CEvent e)
    {
        if(e.data.ToString() == "Left")
            LeftIn = false;
        if(e.data.ToString() == "Right")
            RightIn = false;
        if(e.data.ToString() == "Center")
            Center = false;
        
    }
}
