/*
 * Virtual joystick: pointer down and drag place the knob at the touch, clamped within Limit along
 * one axis, and derive a target deflection newDelta, which is the knob's offset divided by Limit.
 * While the knob is held, Update eases delta toward that target; after release it eases delta back
 * to zero while the knob slides home. Values go out through InputDispatcher on move_UP/move_down
 * or on move_right/move_left, with one final zero when the axis settles, and Reset forces
 * everything back to rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchInput : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IDragHandler
{

    public Image ControlKnobImage;
    RectTransform knobTrans;
    RectTransform Trans;

    public float Limit = 100f;
    public Vector2 Constraint = new Vector2(1, 1);
    public float Interpolation = 0.1f;
    /// <summary>
    /// Below this size of delta the step is 1, so the value jumps straight to its target instead of
    /// easing.
    /// </summary>
    [Range(0f, 1f)]
    public float  InterpolationDeadzone;
    public float DeadZoneX = 0.1f;
    public float DeadZoneY = 0.1f;
    public float RetractSpeed = 5f;

    /// <summary>
    /// Set false whenever a value is dispatched while held, and true after the single zero is sent
    /// on settling, so that zero is sent only once per release.
    /// </summary>
    bool  CenterY = true, CenterX = true;
    public bool Vertical;
    public bool Pull;
    /// <summary>
    /// With Pull on, PullDir picks the single side of centre the knob may travel to; see SetPos.
    /// </summary>
    public PullDirection PullDir;
    bool isDown;

    Vector2 initialPosition;
    Vector2 delta;
    Vector2 pos;
    float newDeltaX, newDeltaY;
    void Start()
    {
        knobTrans = ControlKnobImage.GetComponent<RectTransform>();
        Trans = GetComponent<RectTransform>();
        initialPosition = Trans.position;
    }

    void Update()
    {
        // Re-read every frame so the joystick follows its RectTransform if it moves; SetPos and
        // CalcDelta measure from this value.
        initialPosition = Trans.position;

        if (isDown)
        {
            // If the target has crossed to the other side, delta restarts from 0 instead of easing
            // back through the centre.
            if ((delta.x < 0 && newDeltaX > 0) || (delta.x > 0 && newDeltaX < 0))
            {
                delta.x = 0;
            }

            if ((delta.y < 0 && newDeltaY > 0) || (delta.y > 0 && newDeltaY < 0))
            {
                delta.y = 0;
            }
            // While held, easing runs at Interpolation per second above the deadzone; below it a
            // step of 1 jumps to the target, so with deadzone 0.2, delta 0.1 and target 0.8, delta
            // becomes 0.8 at once.
            delta.x = Mathf.MoveTowards(delta.x, newDeltaX, Mathf.Abs(delta.x) >= InterpolationDeadzone ?  Interpolation * Time.deltaTime : 1);
            delta.y = Mathf.MoveTowards(delta.y, newDeltaY, Mathf.Abs(delta.y) >= InterpolationDeadzone ?  Interpolation * Time.deltaTime : 1);

            // Only the configured axis is dispatched, and a delta of exactly 0 sends nothing.
            if (Vertical)
            {
                if (delta.y > 0)
                {
                    InputDispatcher.The.dispatch("move_UP", delta.y);
                    CenterY = false;
                }
                else if (delta.y < 0)
                {
                    InputDispatcher.The.dispatch("move_down", delta.y);
                    CenterY = false;
                }
                
            }
            else
            {
                if (delta.x > 0)
                {
                    InputDispatcher.The.dispatch("move_right", delta.x);
                    CenterX = false;
                }
                else if (delta.x < 0)
                {
                    InputDispatcher.The.dispatch("move_left", delta.x);
                    CenterX = false;
                }
            }
        }
        else
        {
            // After release the easing step has no deltaTime, so delta moves by Interpolation per
            // frame.
            delta.x = Mathf.MoveTowards(delta.x, 0, Mathf.Abs(delta.x) >= InterpolationDeadzone ? Interpolation : 1);
            delta.y = Mathf.MoveTowards(delta.y, 0, Mathf.Abs(delta.y) >= InterpolationDeadzone ? Interpolation : 1);

            if (Vertical)
            {
                // The knob slides home at RetractSpeed per second; SetPos also recalculates
                // newDelta from the new knob position.
                SetPos(initialPosition.x, Mathf.MoveTowards(knobTrans.position.y, initialPosition.y, RetractSpeed * Time.deltaTime));

                if (delta.y > 0)
                {
                    InputDispatcher.The.dispatch("move_UP", delta.y);
                }
                else if (delta.y < 0)
                {
                    InputDispatcher.The.dispatch("move_down", delta.y);
                }
                else if (!CenterY && Mathf.Approximately(delta.y, 0))
                {
                    // Once delta is back at 0 a single zero is sent, and CenterY then stops any
                    // repeats.
                    InputDispatcher.The.dispatch("move_UP", 0f);
                    CenterY = true;
                }
            }
            else
            {
                SetPos(Mathf.MoveTowards(knobTrans.position.x, initialPosition.x, RetractSpeed * Time.deltaTime), initialPosition.y);

                if (delta.x > 0)
                {
                    InputDispatcher.The.dispatch("move_right", delta.x);
                }
                else if (delta.x < 0)
                {
                    InputDispatcher.The.dispatch("move_left", delta.x);
                }
                else if (!CenterX && Mathf.Approximately(delta.x, 0))
                {
                    InputDispatcher.The.dispatch("move_left", 0f);
                    CenterX = true;
                }
            }
        }
    }

    void CalcDelta(Vector2 relativePos)
    {
        // Offset divided by Limit: with Limit 100, a knob 50 units right of centre gives 0.5.
        newDeltaX = (relativePos.x - initialPosition.x) / Limit;
        newDeltaY = (relativePos.y - initialPosition.y) / Limit;
    }

    void SetPos(float x, float y)
    {
        // The inactive axis is pinned to the centre, and the active one is clamped to Limit on
        // either side, or to one side only when Pull is on.
        if (Vertical)
        {
            pos.x = initialPosition.x;
            if (Pull)
            {
                // Vertical with PullDir UP allows only the span below centre; any other PullDir
                // allows only the span above.
                if (PullDir == PullDirection.UP)
                {
                    pos.y = Mathf.Clamp(y, initialPosition.y - Limit, initialPosition.y);
                }
                else
                {
                    pos.y = Mathf.Clamp(y, initialPosition.y, initialPosition.y + Limit);
                }

            }
            else
            {
                pos.y = Mathf.Clamp(y, initialPosition.y - Limit, initialPosition.y + Limit);
            }
        }
        else
        {
            if (Pull)
            {
                // Horizontal with PullDir UP allows only the span right of centre; any other
                // PullDir allows only the span left.
                if (PullDir == PullDirection.UP)
                {
                    pos.x = Mathf.Clamp(x, initialPosition.x, initialPosition.x + Limit);
                }
                else
                {
                    pos.x = Mathf.Clamp(x, initialPosition.x - Limit, initialPosition.x);
                }
            }
            else
            {
                pos.x = Mathf.Clamp(x, initialPosition.x - Limit, initialPosition.x + Limit);
            }
            
            pos.y = initialPosition.y;
        }

        knobTrans.position = pos;
        CalcDelta(pos);
    }

    #region IPointerDownHandler implementation
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The knob is placed before isDown is set, so the first Update already has a target.
        InputDispatcher.The.dispatch("on_move_active");
        SetPos(eventData.position.x, eventData.position.y);
        isDown = true;
    }
    #endregion

    #region IPointerUpHandler implementation
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        InputDispatcher.The.dispatch("on_move_inactive");
        // The knob is not moved here; Update retracts it and eases delta back to zero.
        isDown = false;
    }
    #endregion

    #region IDragHandler implementation
    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        SetPos(eventData.position.x, eventData.position.y);
    }
    #endregion

    public void Reset()
    {
        isDown = false;
        // SetPos clamps (0, 0) into the knob's allowed range and refreshes newDelta; delta is then
        // zeroed and a zero is sent on both channels.
        SetPos(0, 0);
        delta = Vector2.zero;
        InputDispatcher.The.dispatch("move_left", 0f);
        InputDispatcher.The.dispatch("move_UP", 0f);
    }
}
