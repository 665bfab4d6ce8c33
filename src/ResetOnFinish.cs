/*
 * When OnFinish arrives, resets the TouchInput on this same object.
 */
using UnityEngine;

public class ResetOnFinish : MonoBehaviour {

    void OnFinish()
    {
        GetComponent<TouchInput>().Reset();
    }
}
