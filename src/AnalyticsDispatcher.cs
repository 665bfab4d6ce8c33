/*
 * Keeps the newest instance in The, clearing the events held by the one it replaces.
 */
using UnityEngine;

public class AnalyticsDispatcher : EventDispatcher
{
	public static AnalyticsDispatcher The;

	public AnalyticsDispatcher()
	{
	}

	void Awake()
	{
		if (The != null)
		{
			The.clearEvents();
		}
		
		The = this;
	}
}
