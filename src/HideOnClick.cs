/*
 * On a pointer press, hides Target, or this object itself when Target is unassigned; unlike the
 * message version, it sends no event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HideOnClick : MonoBehaviour, IPointerDownHandler {
    public GameObject Target;

    public void OnPointerDown(PointerEventData eventData) {
        if (Target) {
            Target.SetActive(false);
        } else {
            gameObject.SetActive(false);
        }
    }
}
