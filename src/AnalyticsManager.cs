/*
 * Singleton whose save is always a new EmptySave, so it keeps nothing.
 */
using LanleTix;

public class AnalyticsManager : Singleton<AnalyticsManager>
{
	public ISaveable Save()
	{
		return new EmptySave();
	}
}
