/*
 * Holds the game-event dispatcher used by the race scripts in The; Awake clears the previous
 * instance's events first.
 */
using UnityEngine;

public class Dispatcher : EventDispatcher {

    public static Dispatcher The;

    public Dispatcher()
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
