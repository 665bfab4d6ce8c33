using UnityEngine;
using ElnoNix;
public class LoadMain : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// First play, or an unset flag, loads the tutorial as a single lap; otherwise the main hub
		// with the hangar as ReturnScreen.
		if (PlayerPrefs.GetInt("IsFirstPlay",1) == 1) {
            GlobalGameManager.mode = RaceModes.SingleLap;
            LoadingScreen.Instance.Load("Tutorial");
	
		}
        else{
            GlobalGameManager.ReturnScreen = MainScreenController.ID_Hangar;
            LoadingScreen.Instance.Load("MainHub");
        }
	}
}
