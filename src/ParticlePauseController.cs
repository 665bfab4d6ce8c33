/*
 * Pauses or resumes each listed particle system when a pause event arrives, with the event's bool
 * data choosing which.
 */
using UnityEngine;

/// <summary>
/// Pauses particles
/// </summary>
public class ParticlePauseController : OnPauseTrigger {
    public ParticleSystem[] Particles;
    protected override void OnPause(CEvent e) {
        var pause = (bool)e.data;
        for (int i = 0; i < Particles.Length; i++) { 

            if (pause) {
                // Passing true also pauses or plays child particle systems.
                Particles[i].Pause(true);
               
            }
            else {
                Particles[i].Play(true);
               
            }
        }
    }
}
