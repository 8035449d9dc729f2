/*
 * Singleton whose SaveYourself returns a new EmptySave on each call.
 */
using LanleTix;

public class WindowController : Singleton<WindowController>
{
	public ISaveable SaveYourself()
	{
		return new EmptySave();
	}
}
