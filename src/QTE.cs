/// <summary>
/// The move a quick-time event waits for: up for Loop, down for PullDown, sideways for
/// CorrectAngle.
/// </summary>
public enum QTE
{
    Loop,
    PullDown,
    CorrectAngle
}
