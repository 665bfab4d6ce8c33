using UnityEngine;

/// <summary>
/// Diables specified MonoBehaviours and
/// Gameobjects
/// </summary>
public class GenericPauseController : OnPauseTrigger {
    /// <summary>
    /// Disables specified MonoBehaviours
    /// </summary>
    public MonoBehaviour[] Components;
    /// <summary>
    /// Disables specified gameobjects
    /// </summary>
    public GameObject[] GameObjs;
    /// <summary>
    /// Disables the components and gameobjects on pause
    /// and enables them again on resume
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPause(CEvent e) {
        // Event data must be a bool, true to pause and false to resume; anything else throws.
        var pause =(bool)e.data;
         if (pause) {
             // Resume turns every listed item back on regardless of its state before the pause.
             for (int i = 0; i < Components.Length; i++) {
                 Components[i].enabled = false;
             }
             // An unassigned array entry throws and stops the rest of the list.
             for (int i = 0; i < GameObjs.Length; i++) { 
                 GameObjs[i].SetActive(false);
             }

         }
        else {

            for (int i = 0; i < Components.Length; i++) {
                 Components[i].enabled = true;
            }
            for (int i = 0; i < GameObjs.Length; i++) {
                GameObjs[i].SetActive(true);
            }
         }
    }
}
