/*
 * Holds the current stick direction, set by dispatcher listeners, plus a throttle flag. Each axis
 * keeps the raw event value in Direction and a curve-shaped value in CurvedDirection for other
 * scripts to read.
 */
using UnityEngine;


public class PlayerInput : MonoBehaviour {
    enum CONTROLS{
        KB,T,M
    }

    private IInput[] inputs;
    [HideInInspector]
    public Vector3 Direction;
    [HideInInspector]
    public Vector3 CurvedDirection;

    public AnimationCurve XCurve;
    public AnimationCurve YCurve;

    [HideInInspector]
    public bool throttle;

    void OnThrottleOff(CEvent e){
        throttle=false;
    }
    void OnThrottle( ) {
        throttle=true;
    }

    void OnRight(CEvent e) {
         float xVal = (float) e.data;
         Direction.x = xVal;
        // The curve is evaluated on the magnitude and the sign put back, e.g. -0.5 gives
        // -XCurve.Evaluate(0.5), so only the curve's non-negative side is used.
        CurvedDirection.x = xVal<0 ? -XCurve.Evaluate(Mathf.Abs(xVal)) : XCurve.Evaluate(xVal);
    }
    void OnLeft(CEvent e) {
         float xVal = (float) e.data;
         Direction.x = xVal;
        // OnLeft writes the same fields as OnRight; only the sign of the event data tells the
        // direction.
        CurvedDirection.x = xVal<0 ? -XCurve.Evaluate(Mathf.Abs(xVal)) : XCurve.Evaluate(xVal);
    }
    void OnUp(CEvent e) {
         float yVal = (float) e.data;
         Direction.y=yVal;
        CurvedDirection.y = yVal<0 ? -YCurve.Evaluate(Mathf.Abs(yVal)) : YCurve.Evaluate(yVal);
    }
    void OnDown(CEvent e) {
        float yVal = (float)e.data;
        Direction.y = yVal;
        // Up and down share the Y axis the same way, shaped by YCurve.
        CurvedDirection.y = yVal<0 ? -YCurve.Evaluate(Mathf.Abs(yVal)) : YCurve.Evaluate(yVal);
    }

   
   
	
}
