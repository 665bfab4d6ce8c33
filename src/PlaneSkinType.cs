/// <summary>
/// The part types of an aircraft; Trail is the particle system (AirCraftParticleSkinner).
/// </summary>
public enum PlaneSkinType
{
    Body,
    Wing,
    Tail,
    Trail
}
