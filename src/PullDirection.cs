/// <summary>
/// Which way a pull-only touch knob is pulled; the knob travels to one side of its rest only.
/// </summary>
public enum PullDirection
{
    UP,
    DOWN
}
