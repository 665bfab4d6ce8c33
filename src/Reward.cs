/// <summary>
/// What a watched rewarded video gives; ShowRewardAd.Show(2) asks for a repair.
/// </summary>
public enum Reward
{
    FUEL,
    REPAIR = 2
}
