/// <summary>
/// A delegate type with no parameters and no return value.
/// </summary>
public delegate void OnMoveEndCallback();
