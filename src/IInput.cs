using UnityEngine;

/// <summary>
/// A source of steering: fills the direction and the throttle from its device.
/// </summary>
public interface IInput
{
    void GetInput(ref Vector3 direction, ref bool throttle);
}
