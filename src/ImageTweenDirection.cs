/// <summary>
/// The way an image particle moves.
/// </summary>
public enum ImageTweenDirection
{
    Left,
    Right,
    Up,
    Down
}
