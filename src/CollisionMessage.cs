/*
 * Sits on a plane part named Left, Right or Center and reports when that part enters or leaves the
 * current track segment's trigger. It dispatches PLANE_IN or PLANE_OUT plus a side-specific event,
 * with the part name as data. OnNextSegment supplies the current and next segments from a Couple.
 */
using UnityEngine;

public class CollisionMessage : MonoBehaviour {

	private GameObject trackSegment;
	private GameObject nextTrackSegment;
    
    public CollisionMessage()
    {
    }

	void OnNextSegment(CEvent e)
	{
		Couple c = e.data as  Couple;
        
        trackSegment = c.A;
		nextTrackSegment = c.B;
	}
	void OnTriggerEnter(Collider col)
	{
        // if next segment starts to trigger while still in previous segmen trigger
        if (nextTrackSegment != null && col.gameObject == nextTrackSegment)
		{
			trackSegment = nextTrackSegment;
			nextTrackSegment = null;
		}

		if (col.gameObject == trackSegment)
		{
			Dispatcher.The.dispatch(GameEvents.PLANE_IN, this.name);

			if (this.name == "Left")
			{
				Dispatcher.The.dispatch(GameEvents.PLANE_IN_LEFT, this.name);
			}
			
			if (this.name == "Right")
			{
				Dispatcher.The.dispatch(GameEvents.PLANE_IN_RIGHT, this.name);
			}

			if (this.name == "Center")
			{
				Dispatcher.The.dispatch(GameEvents.PLANE_IN_CENTER, this.name);
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
        // Exits from any other collider, including the old segment after a promotion, are ignored.
        if (col.gameObject == trackSegment)
		{
			Dispatcher.The.dispatch(GameEvents.PLANE_OUT, this.name);
			
			if (this.name == "Left")
			{
				Dispatcher.The.dispatch(GameEvents.PLANE_OUT_LEFT, this.name);
			}
			
			if (this.name == "Right")
			{
				Dispatcher.The.dispatch(GameEvents.PLANE_OUT_RIGHT, this.name);
			}
			
			if (this.name == "Center")
			{
				Dispatcher.The.dispatch(GameEvents.PLANE_OUT_CENTER, this.name);
			}
		}
	}
}
