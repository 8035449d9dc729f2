using UnityEngine;

/// <summary>
/// Keyboard and mouse read the input's own name, the pad the same name with the "Joy" prefix; the
/// library last used becomes the current one.
/// </summary>
public static class JoyfulInput
{
	const string JoystickPrefix = "Joy";

	public static InputLibrary Library { get; private set; }

	public static bool IsJoystickControl
	{
		get { return Library == InputLibrary.JOYSTICK; }
	}

	public static bool GetButtonDown(string name, InputLibraryType type)
	{
		if (type != InputLibraryType.JOYSTICK && Input.GetButtonDown(name))
		{
			Library = InputLibrary.KEYBOARD;
			return true;
		}
		if (type != InputLibraryType.KEYBOARD && Input.GetButtonDown(JoystickPrefix + name))
		{
			Library = InputLibrary.JOYSTICK;
			return true;
		}
		return false;
	}

	public static float GetAxis(string name, InputLibraryType type)
	{
		float value = 0f;
		if (type != InputLibraryType.JOYSTICK)
		{
			value = Input.GetAxis(name);
			if (value != 0f)
			{
				Library = InputLibrary.KEYBOARD;
				return value;
			}
		}
		if (type != InputLibraryType.KEYBOARD)
		{
			value = Input.GetAxis(JoystickPrefix + name);
			if (value != 0f)
				Library = InputLibrary.JOYSTICK;
		}
		return value;
	}
}
