/*
 * Same single-instance pattern: Awake clears the prior instance's events, then takes The.
 */
using UnityEngine;

public class AudioDispatcher : EventDispatcher 
{
	public static AudioDispatcher The;

	public AudioDispatcher()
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
