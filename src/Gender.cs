/// <summary>
/// The player's sex kept in the profile.
/// </summary>
public enum Gender
{
    UNKNOWN
}
