/*
 * Turns the player's entry into this trigger into a dispatcher event, picking the event by this
 * GameObject's name; colliders not tagged Player are ignored.
 */
using UnityEngine;

public class GoalColliders : MonoBehaviour {

	void OnTriggerEnter(Collider col){
            if (col.tag != "Player")
                return;
            if (this.name == "GoalCollider"){
                Dispatcher.The.dispatch("goal_hit");
            }
            else if (this.name == "NextCollider") {
                Dispatcher.The.dispatch("goal_next");
            }
            else if (this.name.Substring(0,8) == "Goalpost"){
                Dispatcher.The.dispatch("pilon_hit");
            }
            
    }
}
