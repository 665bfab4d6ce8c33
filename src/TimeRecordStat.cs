/// <summary>
/// How a new time compares with a recorded one.
/// </summary>
public enum TimeRecordStat
{
    FASTER,
    SLOWER,
    TIED
}
