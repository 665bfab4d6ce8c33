using UnityEngine;

public class PauseButton : MonoBehaviour {
    /// <summary>
    /// Static, so the toggle state is shared by all instances; each scene's buttons start it unpaused.
    /// </summary>
    static bool IsPaused = false;

    void Awake() {
        IsPaused = false;
    }

    public void Pause() {
        IsPaused = !IsPaused;
        Dispatcher.The.dispatchEvent("game_pause", IsPaused);
    }
}
