using UnityEngine;

public class TrackSize : MonoBehaviour 
{
	public float Width = 5f;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	//Called when values are changed in the editor...
	void OnValidate()
	{
		// Needs at least two children, placed at -Width and +Width on x.
		transform.GetChild(0).localPosition = new Vector3(-Width, 0f, 0f);
		
		transform.GetChild(1).localPosition = new Vector3(Width, 0f, 0f);
	}
}
