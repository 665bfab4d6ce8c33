/*
 * Maps the mouse position to steering of about -0.5 to 0.5 per axis, measured from screen centre.
 * The left button holds throttle.
 */
using UnityEngine;

public class MouseInput : IInput
{
    public void GetInput(ref Vector3 direction, ref bool throttle)
    {
        direction.x = Input.mousePosition.x / Screen.width - 0.5f;
        direction.y = Input.mousePosition.y / Screen.height - 0.5f;
        direction.z = 0.0f;
        throttle = Input.GetMouseButton(0);
    }


}
