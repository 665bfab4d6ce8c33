/// <summary>
/// A confirm dialogue's answer handler.
/// </summary>
public delegate void Confirm();
