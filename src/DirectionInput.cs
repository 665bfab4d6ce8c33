/// <summary>
/// The arrow of a touch direction pad.
/// </summary>
public enum DirectionInput
{
    LEFT,
    RIGHT,
    UP,
    DOWN
}
