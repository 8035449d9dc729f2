/// <summary>
/// Which devices JoyfulInput reads; BOTH tries the keyboard name before the "Joy" one.
/// </summary>
public enum InputLibraryType { KEYBOARD, JOYSTICK, BOTH }
