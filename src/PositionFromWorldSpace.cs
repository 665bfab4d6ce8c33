/*
 * Moves this UI element each frame so it sits over WorldObject, by converting the object's
 * viewport position into anchored canvas coordinates.
 */
using UnityEngine;

public class PositionFromWorldSpace : MonoBehaviour {
    public GameObject WorldObject;
    public Canvas Root;

    private RectTransform r;
    private RectTransform CanvasRect;

    void Start() {
        r = GetComponent<RectTransform>();
        CanvasRect = Root.GetComponent<RectTransform>();
    }

    void Update() {
        Vector2 v = Camera.main.WorldToViewportPoint(WorldObject.transform.position);
        // The viewport range 0–1 is mapped onto the canvas size and centred: on an 800-wide
        // canvas, v.x 0.75 gives 600 - 400 = 200, and 0.5 gives 0.
        Vector2 p = new Vector2(
            v.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f,
            v.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
        this.r.anchoredPosition = p;
    }
}
