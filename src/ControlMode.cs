/// <summary>
/// The touch controls a ControlChanger trigger switches to.
/// </summary>
public enum ControlMode
{
    Horizontal,
    Vertical,
    Both,
    PullUp,
    PullDown,
    PullLeft,
    PullRight
}
