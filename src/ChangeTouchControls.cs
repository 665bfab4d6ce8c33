/*
 * Switches which on-screen touch control panel is visible. Each handler turns one of seven
 * assigned panels on and the other six off, so only one panel shows at a time. Only the three
 * steering handlers (360, vertical, horizontal) also dispatch throttle and speed unlock events.
 * The four pull handlers leave any throttle or speed lock as it was. Every field is null-checked
 * first, so a panel left unassigned in the inspector is skipped rather than causing an error.
 */
using UnityEngine;

public class ChangeTouchControls : MonoBehaviour
{
    /// <summary>
    /// Panels for the three steering modes. On360, OnVertical and OnHorizontal each show exactly
    /// one of these and hide all four pull panels.
    /// </summary>
    public GameObject Horizontal;
    public GameObject Vertical;
    public GameObject ThreeSixty;

    /// <summary>
    /// Panels for the forced pull manoeuvres. Each pull handler shows its own panel and hides every
    /// other panel, including the steering ones.
    /// </summary>
    public GameObject PullUp;
    public GameObject PullDown;
    public GameObject PullLeft;
    public GameObject PullRight;

    /// <summary>
    /// Sends the throttle and speed unlock events before swapping panels, then leaves only the 360
    /// panel active.
    /// </summary>
    void On360()
    {
        Dispatcher.The.dispatch("plane_throttle_unlock");
        Dispatcher.The.dispatch("plane_speed_unlock");
        if(Horizontal)
            Horizontal.SetActive(false);
        if(Vertical)
            Vertical.SetActive(false);
        if(ThreeSixty)
            ThreeSixty.SetActive(true);

        if(PullUp)
            PullUp.SetActive(false);
        if(PullDown)
            PullDown.SetActive(false);
        if(PullRight)
            PullRight.SetActive(false);
        if(PullLeft)
            PullLeft.SetActive(false);
    }

    /// <summary>
    /// Sends the same unlock events as On360, but leaves only the vertical panel active.
    /// </summary>
    void OnVertical()
    {
        Dispatcher.The.dispatch("plane_throttle_unlock");
        Dispatcher.The.dispatch("plane_speed_unlock");
        if (Horizontal)
            Horizontal.SetActive(false);
        if (Vertical)
            Vertical.SetActive(true);
        if (ThreeSixty)
            ThreeSixty.SetActive(false);

        if (PullUp)
            PullUp.SetActive(false);
        if (PullDown)
            PullDown.SetActive(false);
        if (PullRight)
            PullRight.SetActive(false);
        if (PullLeft)
            PullLeft.SetActive(false);
    }

    /// <summary>
    /// Sends the same unlock events as On360, but leaves only the horizontal panel active.
    /// </summary>
    void OnHorizontal()
    {
        Dispatcher.The.dispatch("plane_throttle_unlock");
        Dispatcher.The.dispatch("plane_speed_unlock");
        if (Horizontal)
            Horizontal.SetActive(true);
        if (Vertical)
            Vertical.SetActive(false);
        if (ThreeSixty)
            ThreeSixty.SetActive(false);

        if (PullUp)
            PullUp.SetActive(false);
        if (PullDown)
            PullDown.SetActive(false);
        if (PullRight)
            PullRight.SetActive(false);
        if (PullLeft)
            PullLeft.SetActive(false);
    }

    /// <summary>
    /// Shows only the pull-up panel. No unlock events are sent, so a lock set before this call
    /// stays in force.
    /// </summary>
    void OnPullUp()
    {
        if (Horizontal)
            Horizontal.SetActive(false);
        if (Vertical)
            Vertical.SetActive(false);
        if (ThreeSixty)
            ThreeSixty.SetActive(false);

        if (PullUp)
            PullUp.SetActive(true);
        if (PullDown)
            PullDown.SetActive(false);
        if (PullRight)
            PullRight.SetActive(false);
        if (PullLeft)
            PullLeft.SetActive(false);
    }
    /// <summary>
    /// Like OnPullUp, but with only the pull-down panel active.
    /// </summary>
    void OnPullDown()
    {
        if (Horizontal)
            Horizontal.SetActive(false);
        if (Vertical)
            Vertical.SetActive(false);
        if (ThreeSixty)
            ThreeSixty.SetActive(false);

        if (PullUp)
            PullUp.SetActive(false);
        if (PullDown)
            PullDown.SetActive(true);
        if (PullRight)
            PullRight.SetActive(false);
        if (PullLeft)
            PullLeft.SetActive(false);
    }
    /// <summary>
    /// Like OnPullUp, but with only the pull-left panel active.
    /// </summary>
    void OnPullLeft()
    {
        if (Horizontal)
            Horizontal.SetActive(false);
        if (Vertical)
            Vertical.SetActive(false);
        if (ThreeSixty)
            ThreeSixty.SetActive(false);

        if (PullUp)
            PullUp.SetActive(false);
        if (PullDown)
            PullDown.SetActive(false);
        if (PullRight)
            PullRight.SetActive(false);
        if (PullLeft)
            PullLeft.SetActive(true);
    }
    /// <summary>
    /// Like OnPullUp, but with only the pull-right panel active.
    /// </summary>
    void OnPullRight()
    {
        if (Horizontal)
            Horizontal.SetActive(false);
        if (Vertical)
            Vertical.SetActive(false);
        if (ThreeSixty)
            ThreeSixty.SetActive(false);

        if (PullUp)
            PullUp.SetActive(false);
        if (PullDown)
            PullDown.SetActive(false);
        if (PullRight)
            PullRight.SetActive(true);
        if (PullLeft)
            PullLeft.SetActive(false);
    }
}
