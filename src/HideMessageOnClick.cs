/*
 * On a pointer press, hides Target, or this object if Target is unset, then broadcasts
 * on_message_close so a queue can move on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HideMessageOnClick : MonoBehaviour, IPointerDownHandler {
    public GameObject Target;

    public void OnPointerDown(PointerEventData eventData) {
        if (Target) {
            Target.SetActive(false);
        } else {
            gameObject.SetActive(false);
        }
        Dispatcher.The.dispatch("on_message_close");
    }
}
