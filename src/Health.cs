/*
 * Keeps current and maximum health in a serializable HealthData so it can be loaded and swapped
 * onto the component.
 */
using UnityEngine;
using System;

public class Health : MonoBehaviour {
    public HealthData Data = new HealthData();

}


[Serializable]
public class HealthData{
	public float MaxHealth=100;
	public float Current=100;

    /// <summary>
    /// Current over MaxHealth, e.g. 50 of 100 gives 0.5.
    /// </summary>
    public float GetRatio() {
        return Current /MaxHealth;
    }
}
