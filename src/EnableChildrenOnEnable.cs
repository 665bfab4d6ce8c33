/*
 * Each time this object is enabled, activates every direct child; deeper descendants are not
 * touched.
 */
using UnityEngine;

public class EnableChildrenOnEnable : MonoBehaviour {

    void OnEnable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
