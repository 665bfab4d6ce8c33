/*
 * Shows the ThrottleInput speed from the Logic-tagged object each frame as a whole number rounded
 * down, so 87.9 shows as 87.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedMeter : MonoBehaviour {

    private ThrottleInput Input;
    private Text text;
	void Start () {
        Input = GameObject.FindGameObjectWithTag("Logic").GetComponent<ThrottleInput>();
        text = GetComponent<Text>();
	}
	
	
	void Update () {
        text.text = Mathf.Floor(Input.CurrentSpeed).ToString();
	}
}
