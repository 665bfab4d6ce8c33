/*
 * On-screen throttle button: press and release dispatch throttle_on and throttle_off through
 * InputDispatcher. While the button is held its image fades toward 10% alpha, and it returns to
 * opaque on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThrottleTouch : MonoBehaviour, UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IPointerDownHandler
{

    bool isDown;
    Image img;

    void Start()
    {
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isDown)
        {
            // The step is 0.1 alpha per frame, not per second, so the fade from 1 to 0.1 takes
            // nine frames; RGB is forced to white.
            img.color = new Color(1,1,1, Mathf.MoveTowards(img.color.a, 0.1f, 0.1f));
        }
        else
        {
            img.color = new Color(1, 1, 1, Mathf.MoveTowards(img.color.a, 1f, 0.1f));
        }
    }

    #region IPointerDownHandler implementation
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        InputDispatcher.The.dispatch("throttle_on");
        isDown = true;
    }
    #endregion

    #region IPointerUpHandler implementation
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        InputDispatcher.The.dispatch("throttle_off");
        isDown = false;
    }
    #endregion

}
