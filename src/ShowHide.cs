/*
 * Shows or hides its own GameObject by switching its active state.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour {
    
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
