using UnityEngine;

/// <summary>
/// Penalties time for certain actions
/// </summary>
public class PenaltyProcessor : MonoBehaviour {
    private Timer t;

    void Awake() {
        t = GetComponent<Timer>();
    }

    /// <summary>
    /// Adds a two-second time penalty per pilon hit.
    /// </summary>
    private void OnPilonHit() {
        t.CurrentTime += 2;
    }
}
