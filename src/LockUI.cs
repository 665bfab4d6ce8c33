/*
 * Turns the CanvasGroup's interactivity and raycast blocking on or off together, from the boolean
 * in a lock event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockUI : MonoBehaviour {
    private CanvasGroup c;
    private Button b;

    void Awake() {
        c = GetComponent<CanvasGroup>();
    }

    void OnLock(CEvent e) {
        bool v = (bool)e.data;
        c.interactable = v;
        c.blocksRaycasts = v;
    }
}
