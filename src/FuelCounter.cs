/*
 * Colours the child Images as a fuel gauge: the first fuel children are green and the rest grey.
 */
using UnityEngine;

public class FuelCounter : MonoBehaviour {
    private int fuel;

    void UpdateBar() {
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++) {
            if (i < fuel)
                t.GetChild(i).GetComponent<UnityEngine.UI.Image>().color = Color.green;
            else
                t.GetChild(i).GetComponent<UnityEngine.UI.Image>().color = Color.grey;
        }
    }

    void OnFuelChange(CEvent e) {
        // The value is clamped to 0–10, so 13 lights ten children and -2 lights none.
        fuel = Mathf.Clamp((int)e.data, 0, 10);
        UpdateBar();
    }
}
