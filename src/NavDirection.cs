/// <summary>
/// Which way the customisation menu last moved.
/// </summary>
public enum NavDirection
{
    Next,
    Back
}
