/// <summary>
/// A parameterless delegate type whose handlers return no value.
/// </summary>
public delegate void RadioOnTuringOff();
