using UnityEngine;

public class TrackPositionChecker : MonoBehaviour 
{
	GameObject player;
	TrackSize size;

	// Use this for initialization
	void Start () 
	{
		player = GameObject.FindGameObjectWithTag("Player");
		size = GameObject.FindGameObjectWithTag("TrackWidth").GetComponent<TrackSize>();
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// Logs 1 left of -Width, 2 right of +Width and 3 inside, using the player's local x.
		if(player.transform.localPosition.x < -size.Width)
			Debug.Log("1");
		else if(player.transform.localPosition.x > size.Width)
			Debug.Log("2");
		else
			Debug.Log("3");
	}
}
