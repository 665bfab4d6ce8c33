/*
 * Quicktime event that, once initiated, waits for stick input matching its QTE type, then
 * completes itself and dispatches a follow-up plane event.
 */
using UnityEngine;

public class LoopEvent : QuicktimeEvent {
    private PlayerInput pi;

    public QTE type;

    void Start() {
        // Input comes from the PlayerInput on the object tagged Logic, which must exist when Start
        // runs.
        pi = GameObject.FindGameObjectWithTag("Logic").GetComponent<PlayerInput>();
    }

    protected override void Initiate() {
      base.Initiate();
        // Starting the event locks the throttle until the player answers.
        Dispatcher.The.dispatch("plane_throttle_lock");
    }

    void Update() {
        if (type == QTE.Loop ) { 
            if (IsInitiated&& !IsFinished) {
                // Loop completes on any upward input, PullDown on any downward input.
                if (pi.Direction.y > 0 ) {
                    Complete();
                    Dispatcher.The.dispatch("plane_speed_lock");
                }
            }
        }
        else if(type == QTE.PullDown) {
            if (IsInitiated && !IsFinished) {
                if (pi.Direction.y < 0) {
                    Complete();
                    Dispatcher.The.dispatch("plane_speed_lock");
                }
            }
        }
        else {
        // Every other type completes on any non-zero horizontal input and asks for an angle
        // correction instead of a speed lock.
        if (IsInitiated && !IsFinished) {
                if (pi.Direction.x < 0 || pi.Direction.x>0) {
                    Complete();
		      Dispatcher.The.dispatch("plane_correct_angle");
                }
            }
        }
    }
}
