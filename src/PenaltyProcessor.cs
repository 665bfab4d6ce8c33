using UnityEngine;

/// <summary>
/// Penalties time for certain actions
/// </summary>
public class PenaltyProcessor : MonoBehaviour {
    private Timer t;
    /// <summary>
    /// Adds a two-second time penalty per pilon hit.
    /// </summary>
    private void OnPilonHit() {
        // t is never assigned here, so it must be set before this runs or it throws.
        t.CurrentTime += 2;
    }
}
