/// <summary>
/// Delegate type taking no arguments and returning nothing.
/// </summary>
public delegate void RadioModeChangeAction();
