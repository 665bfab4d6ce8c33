/*
 * When the tutorial is done, re-enables every listed component and activates every listed object.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour
{
    public MonoBehaviour[] TempDisabledComponents;
    public GameObject[] PilonEnable;

    void OnDone()
    {
        for(int i=0; i < TempDisabledComponents.Length; i++)
        {
            TempDisabledComponents[i].enabled = true;
        }
        for(int i=0; i < PilonEnable.Length; i++)
        {
            PilonEnable[i].SetActive(true);
        }
    }
}
