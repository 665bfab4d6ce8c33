/// <summary>
/// The race chosen on the level select; NONE until one is chosen.
/// </summary>
public enum RaceModes
{
    SingleLap,
    ThreeLap,
    SingleRace = SingleLap,
    NONE = 2
}
