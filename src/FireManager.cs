/*
 * Fire singleton; SaveYourself always returns an EmptySave with no data.
 */
using LanleTix;

public class FireManager : Singleton<FireManager>
{
	public ISaveable SaveYourself()
	{
		return new EmptySave();
	}
}
