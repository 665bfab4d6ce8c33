/*
 * Spawns the FinishUI prefab as a child of this object when ShowStats runs, keeping its local
 * layout.
 */
using UnityEngine;

public class ShowFinishStats : MonoBehaviour {

    public GameObject FinishUI;

    void ShowStats()
    {
        GameObject stats = Instantiate(FinishUI);
        stats.transform.SetParent(this.transform, false);
    }

}
