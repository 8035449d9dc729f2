/*
 * Decoration singleton whose save is always an empty EmptySave.
 */
using LanleTix;

public class DecorationManager : Singleton<DecorationManager>
{
	public ISaveable SaveYourself()
	{
		return new EmptySave();
	}
}
