using UnityEngine;

//particle system for skinning - additional trail, smoke, bells and whistles
//looks for resource prefab with the material similar to existing one, replaces it
//particle systems need unique material
public class AirCraftParticleSkinner : SkinnableParticleSystem
{
    void OnValidate()
    {
        //its particles, for different types of vehicles, the difference will stem from particle materials for now
        //so there needs to be some predefined id, in this case there's just one type for the particle system
        id = (int)PlaneSkinType.Trail;
    }

    /// <summary>
    /// Runs after base.Awake and sets the id in builds too, where OnValidate never runs; every
    /// particle skin uses the Trail id.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        //same as onvalidate
        id = (int)PlaneSkinType.Trail;
    }
}
