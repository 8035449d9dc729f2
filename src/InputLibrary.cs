/// <summary>
/// The device last used, as JoyfulInput.Library records it.
/// </summary>
public enum InputLibrary { KEYBOARD, JOYSTICK }
