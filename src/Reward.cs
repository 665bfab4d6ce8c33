/// <summary>
/// What a watched rewarded video gives; ShowRewardAd.Show takes it as an int.
/// </summary>
public enum Reward
{
    FUEL,
    REPAIR = 2
}
