/*
 * Turns held direction buttons into a smoothed two-axis value. Move and Stop only set the held
 * flags. Update eases each axis toward ±1 while a direction is held, dispatches the value through
 * InputDispatcher, and after release eases the axis back to 0.
 */
using UnityEngine;

public class TouchDirectionPad : MonoBehaviour {

    public float InterpolateSpeed = 1f;
    public float RetractSpeed = 1f;

    /// <summary>
    /// False while an axis is away from rest; Move clears it and Update sets it again once the axis
    /// has returned to zero.
    /// </summary>
    bool centerX = true, centerY = true;

    Vector2 direction;

    bool leftDown, rightDown, upDown, downDown;

    public void Move(DirectionInput d)
    {
        switch (d)
        {
            case DirectionInput.LEFT:
                leftDown = true;
                centerX = false;
                break;
            case DirectionInput.RIGHT:
                rightDown = true;
                centerX = false;
                break;
            case DirectionInput.UP:
                upDown = true;
                centerY = false;
                break;
            case DirectionInput.DOWN:
                downDown = true;
                centerY = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Leaves centerX and centerY false, so Update keeps retracting the axis to zero.
    /// </summary>
    public void Stop(DirectionInput d)
    {
        switch (d)
        {
            case DirectionInput.LEFT:
                leftDown = false;
                break;
            case DirectionInput.RIGHT:
                rightDown = false;
                break;
            case DirectionInput.UP:
                upDown = false;
                break;
            case DirectionInput.DOWN:
                downDown = false;
                break;
            default:
                break;
        }
    }

    void Update()
    {
        // Left wins over right when both are held; with InterpolateSpeed 1 the axis moves from 0
        // to −1 in one second.
        if (leftDown)
        {
            direction.x = Mathf.MoveTowards(direction.x, -1, InterpolateSpeed * Time.deltaTime);
            InputDispatcher.The.dispatchEvent("move_left", direction.x);
        }
        else if (rightDown)
        {
            direction.x = Mathf.MoveTowards(direction.x, 1, InterpolateSpeed * Time.deltaTime);
            InputDispatcher.The.dispatchEvent("move_right", direction.x);
        }
        else if (!centerX)
        {
            // While returning, the value is sent on the move_left channel for either side;
            // MoveTowards lands exactly on 0, so the Approximately check ends the retraction.
            direction.x = Mathf.MoveTowards(direction.x, 0, RetractSpeed * Time.deltaTime);
            InputDispatcher.The.dispatch("move_left", direction.x);
            if (Mathf.Approximately(direction.x, 0))
            {
                centerX = true;
            }
        }

        if (upDown)
        {
            // Up drives y toward −1 and down drives it toward +1; up wins when both are held.
            direction.y = Mathf.MoveTowards(direction.y, -1, InterpolateSpeed * Time.deltaTime);
            InputDispatcher.The.dispatchEvent("move_UP", direction.y);
        }
        else if (downDown)
        {
            direction.y = Mathf.MoveTowards(direction.y, 1, InterpolateSpeed * Time.deltaTime);
            InputDispatcher.The.dispatchEvent("move_down", direction.y);
        }
        else if (!centerY)
        {
            // The same retraction for y, reported on the move_UP channel.
            direction.y = Mathf.MoveTowards(direction.y, 0, RetractSpeed * Time.deltaTime);
            InputDispatcher.The.dispatch("move_UP", direction.y);
            if (Mathf.Approximately(direction.y, 0))
            {
                centerY = true;
            }
        }
    }
}
