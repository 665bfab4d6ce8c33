/*
 * Unlike the other dispatchers, Awake only takes over The and does not clear a previous instance's
 * events.
 */
using UnityEngine;

public class InputDispatcher : EventDispatcher 
{    
	public static InputDispatcher The;

    void Awake()
    {
        The = this;
    }
}
