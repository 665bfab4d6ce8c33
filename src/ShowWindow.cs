/*
 * Spawns a copy of UIObject under Parent each time Show runs, keeping its local layout; the prefab
 * needs a RectTransform.
 */
using UnityEngine;

public class ShowWindow : MonoBehaviour {

    public GameObject UIObject;
    public Transform Parent;

    public void Show()
    {
        GameObject rateUI = Instantiate(UIObject);
        rateUI.GetComponent<RectTransform>().SetParent(this.Parent, false);
    }

}
