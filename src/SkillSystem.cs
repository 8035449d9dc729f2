/*
 * The singleton's SaveYourself yields a fresh EmptySave on each call.
 */
using LanleTix;

public class SkillSystem : Singleton<SkillSystem>
{
	public ISaveable SaveYourself()
	{
		return new EmptySave();
	}
}
