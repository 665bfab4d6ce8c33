/// <summary>
/// The race score as the finish panel and the streak display read it.
/// </summary>
public interface IScoreProcessor
{
    int GetScore();
    int GetBaseScore();
    int GetCombo();
    int GetMaxCombo();
    int GetPenalty();
}
