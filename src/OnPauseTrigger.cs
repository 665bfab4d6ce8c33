using UnityEngine;

/// <summary>
/// Abstract class for pausing
/// </summary>
public abstract class OnPauseTrigger : MonoBehaviour {
    protected virtual void Start() {

    }

    /// <summary>
    /// Listener that is registered in the editor
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnPause(CEvent e) {
         
    }
}
