/*
 * Ignores the Player's first pass. On the next entry it sends tutorial-done and race-reset events,
 * then deactivates itself.
 */
using UnityEngine;

public class ResetTrigger : MonoBehaviour
{
    public bool firstRun = true;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag != "Player")
            return;

        if (firstRun)
        {
            firstRun = false;
            return;
        }
        Dispatcher.The.dispatch("on_tutorial_done");
        Dispatcher.The.dispatch("race_reset");
        gameObject.SetActive(false);
    }

}
