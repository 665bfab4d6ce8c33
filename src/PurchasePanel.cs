/*
 * Activates the panel's own GameObject when OnShow is called; nothing here hides it again.
 */
using UnityEngine;

public class PurchasePanel : MonoBehaviour {

    public void OnShow()
    {
        gameObject.SetActive(true);
    }
}
