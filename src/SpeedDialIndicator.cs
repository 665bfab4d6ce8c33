/*
 * Rotates this UI needle around z, from -From toward -To degrees, in proportion to where the
 * throttle's current speed sits between the player's min and max speed. Random shake is added to
 * To.
 */
using UnityEngine;

public class SpeedDialIndicator : MonoBehaviour 
{
	PlaneConfig planeConfig;
	ThrottleInput throttle;
	RectTransform r;

	// Approximate
	public float From;
	public float To;
	public float Shake;

	// Use this for initialization
	void Start () 
	{
		planeConfig = GameObject.FindGameObjectWithTag("Player").GetComponent<PlaneConfig>();
		throttle = GameObject.FindGameObjectWithTag("Logic").GetComponent<ThrottleInput>();
		r = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		float ran = Random.Range(-Shake, Shake);
		// Example: with From 0, To 180 and speed halfway, the angle is -90 before shake. The shake
		// is scaled by the same fraction, so there is none at minimum speed.
		r.localEulerAngles = new Vector3(0,0, -From - ((To+ran - From) * ((throttle.CurrentSpeed - planeConfig.MinSpeed) / (planeConfig.MaxSpeed - planeConfig.MinSpeed))));
	}

	void OnValidate()
	{
		r = GetComponent<RectTransform>();
		r.localEulerAngles = new Vector3(0,0, -From);
	}
}
