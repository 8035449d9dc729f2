/*
 * Daily quests singleton whose save is always an EmptySave holding nothing.
 */
using LanleTix;

namespace CS.DailyQuests
{
	public class DailyQuestsManager : Singleton<DailyQuestsManager>
	{
		public ISaveable SaveYourself()
		{
			return new EmptySave();
		}
	}
}
