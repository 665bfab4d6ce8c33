/*
 * Shows lap progress as Prefix + lap + Delimiter + total, for example "Lap 2/3".
 */
using UnityEngine;

using UnityEngine.UI;

public class LapCounter : MonoBehaviour {
    public string Prefix = "Lap ";
    private string laps;
    public string Delimiter = "/";

    private int currentLap = 1;
    private Text textUI;

    void Awake() {
        textUI = GetComponent<Text>();
    }

    void OnInit(CEvent e) {
        // The total is kept as text from the init event and reused by OnChange; a change before
        // init shows no total.
        laps = e.data.ToString();
        textUI.text = Prefix + currentLap + Delimiter + laps;
    }

    void OnChange(CEvent e) {
        textUI.text = Prefix + e.data.ToString() + Delimiter + laps;
    }
}
