/// <summary>
/// Counts the gates passed.
/// </summary>
public interface IGoalCounter
{
    int GetCount();
}
