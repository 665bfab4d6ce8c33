/*
 * Polls the Horizontal and Vertical axes every physics step and turns them into move events on
 * InputDispatcher, plus edge-triggered throttle on/off events. hcheck and vcheck remember that an
 * axis was non-zero. When that axis returns to exactly zero, one move_left or move_UP event
 * carrying 0 is sent and the flag clears.
 */
using UnityEngine;

public class KeyboardInput : MonoBehaviour
{
    bool throttle;
    bool hcheck;
    bool vcheck;

    float horizontal;
    float vertical;

    void FixedUpdate()
    {
        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");

        if (horizontal < 0)
        {
            InputDispatcher.The.dispatch("move_left", horizontal);
            hcheck = true;
        }
        else if (horizontal > 0)
        {
            InputDispatcher.The.dispatch("move_right", horizontal);
            hcheck = true;
        }

        // The sign is inverted here: a negative vertical axis sends move_UP and a positive one
        // sends move_down.
        if (vertical < 0)
        {
            InputDispatcher.The.dispatch("move_UP", vertical);
            vcheck = true;
        }
        else if (vertical > 0)
        {
            InputDispatcher.The.dispatch("move_down", vertical);
            vcheck = true;
        }

        if (vcheck && vertical == 0)
        {
            InputDispatcher.The.dispatch("move_UP", vertical);
            vcheck = false;
        }
        if (hcheck && horizontal == 0)
        {
            InputDispatcher.The.dispatch("move_left", horizontal);
            hcheck = false;
        }

        // throttle holds the last state sent. Each press or release therefore produces one event,
        // not one per step.
        if (Input.GetButton("Throttle") && !throttle)
        {
            InputDispatcher.The.dispatch("throttle_on");
            throttle = true;
        }
        else if (!Input.GetButton("Throttle") && throttle)
        {
            InputDispatcher.The.dispatch("throttle_off");
            throttle = false;
        }
    }
}
