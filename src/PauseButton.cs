using UnityEngine;

public class PauseButton : MonoBehaviour {
    /// <summary>
    /// Static, so the toggle state is shared by all instances and across scenes.
    /// </summary>
    static bool IsPaused = false;

    public void Pause() {
        IsPaused = !IsPaused;
        Dispatcher.The.dispatchEvent("game_pause", IsPaused);
    }
}
