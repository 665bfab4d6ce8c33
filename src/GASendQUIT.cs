/*
 * Dispatches QUIT_RACE_EVENT on the analytics dispatcher and does nothing when no instance exists.
 */
using UnityEngine;

public class GASendQUIT : MonoBehaviour {

	public GASendQUIT()
	{
	}

	public void SendData()
	{
		if (AnalyticsDispatcher.The != null)
		{
			AnalyticsDispatcher.The.dispatch(AnalyticEvents.QUIT_RACE_EVENT);
		}
	}
}
