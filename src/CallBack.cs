/// <summary>
/// Called by TweenTo each time a tween completes.
/// </summary>
public delegate void CallBack();
