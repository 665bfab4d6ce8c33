/*
 * Makes sure the Fader object is active when this component wakes.
 */
using UnityEngine;

public class FaderControl : MonoBehaviour {
    public GameObject Fader;
    void Awake()
    {
        if (!Fader.activeSelf)
        {
            Fader.SetActive(true);
        }
    }
}
