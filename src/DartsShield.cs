/*
 * Darts shield singleton; SaveYourself always returns an EmptySave, so nothing is stored.
 */
using LanleTix;

public class DartsShield : Singleton<DartsShield>
{
	public ISaveable SaveYourself()
	{
		return new EmptySave();
	}
}
