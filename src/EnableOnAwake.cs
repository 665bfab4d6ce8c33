/*
 * Activates the assigned target GameObject on Awake, and does nothing when none is assigned.
 */
using UnityEngine;

public class EnableOnAwake : MonoBehaviour {

    public GameObject target;

    void Awake()
    {
        if (target)
        {
            target.SetActive(true);
        }
    }
}
