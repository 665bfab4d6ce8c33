using UnityEngine;
using ElnoNix;
public class LoadMain : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// First play, or an unset flag, loads the tutorial as a single lap; otherwise the main hub
		// with ReturnScreen 1.
		if (PlayerPrefs.GetInt("IsFirstPlay",1) == 1) {
            GlobalGameManager.mode = RaceModes.SingleLap;
            LoadingScreen.Instance.Load("Tutorial");
	
		}
        else{
            GlobalGameManager.ReturnScreen = 1;
            LoadingScreen.Instance.Load("MainHub");
        }
	}
}
