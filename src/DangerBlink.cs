/*
 * Blinks a left or right danger image while the plane is out on that side. OnPlaneOut starts the
 * pulse, OnPlaneIn stops it and hides the image, and Update pulses the alpha between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class DangerBlink : MonoBehaviour
{
    private Image image;
    private bool show;

    private float direction = 1.0f;

    /// <summary>
    /// Static, so every DangerBlink shares it: once one side starts blinking, any further
    /// OnPlaneOut is ignored until a matching OnPlaneIn on either object clears it.
    /// </summary>
    private static bool check = false;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void OnPlaneOut(CEvent e)
    {
        string h = e.data.ToString();
        if (name == "DangerLeft" && h == "Left" && check == false)
        {
            show = true;
            image.color = new Color(1.0f,1.0f,1.0f,0.0f);
            direction = 1.0f;
            check = true;
        }
        else if (name == "DangerRight" && h == "Right" && check == false)
        {
            show = true;
            image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            direction = 1.0f;
            check = true;
        }
    }

    void OnPlaneIn(CEvent e)
    {
        string h = e.data.ToString();
        if (name == "DangerLeft" && h == "Left")
        {
            show = false;
            image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            check = false;
        }
        else if (name == "DangerRight" && h == "Right")
        {
            show = false;
            image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            check = false;
        }
    }

    void Update()
    {
        if (show)
        {
            // Alpha steps 0.1 per frame toward direction, so a full fade in or out takes ten
            // frames and its speed depends on the frame rate.
            image.color = new Color(1.0f,1.0f,1.0f,Mathf.MoveTowards(image.color.a, direction, 0.1f));
            if (image.color.a >= 1.0f)
            {
                direction = 0.0f;
            }
            else if (image.color.a <= 0.0f)
            {
                direction = 1.0f;
            }
        }
    }

}
