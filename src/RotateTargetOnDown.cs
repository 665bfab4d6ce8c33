/*
 * Lets pointer input move another object: dragging rotates Target, scrolling moves it along world
 * Z, and press and release set IsDown, which nothing in this file reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateTargetOnDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IScrollHandler {

    public GameObject Target;
    public bool IsDown;

    void Start()
    {

    }
    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsDown = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Horizontal drag turns Target about Y and vertical drag about Z, one degree per unit of
        // pointer delta.
        Target.transform.eulerAngles += new Vector3(0, eventData.delta.x, eventData.delta.y);
    }

    public void OnScroll(PointerEventData eventData)
    {
        Target.transform.position += new Vector3(0, 0, eventData.scrollDelta.y * 2);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        IsDown = false;
    }
}
