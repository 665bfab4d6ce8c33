/*
 * Eases steering x and y toward the device tilt reading by at most 0.01 per call, and holds
 * throttle while any touch is down.
 */
using UnityEngine;

public class AccInput : IInput
{
    public void GetInput(ref Vector3 direction, ref bool throttle)
    {
        direction.x = Mathf.MoveTowards(direction.x, Input.acceleration.x, 0.01f);
        direction.y = Mathf.MoveTowards(direction.y, Input.acceleration.y, 0.01f);
        direction.z = 0.0f;        
        throttle = Input.touchCount > 0;
    }


}
