/// <summary>
/// The part types of an aircraft; 3 is the particle trail (AirCraftParticleSkinner).
/// </summary>
public enum PlaneSkinType
{
    Body,
    Wing,
    Tail,
    Trail
}
