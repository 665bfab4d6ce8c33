using UnityEngine;
using UnityEngine.UI;

public class DisplayTime : MonoBehaviour
{
    Timer timer;
    Text t;

	//our timer time displaying at the top left
    void Start()
    {
        timer = GameObject.FindGameObjectWithTag("Logic").GetComponent<Timer>();
        t = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilds the timestamp string every frame from the Timer on the Logic-tagged object.
        t.text = timer.GetTimeStamp();
    }
}
