/*
 * Adds each amount UpdateDayTime receives to dayTime; TimeSave stores that total, and its
 * AfterLoad writes it back to the singleton.
 */
using LanleTix;

public class TimeManager : Singleton<TimeManager>
{
	/// <summary>
	/// Seconds of the current day.
	/// </summary>
	public float dayTime;

	public void UpdateDayTime(float time)
	{
		dayTime += time;
	}

	public ISaveable SaveYourself()
	{
		return new TimeSave { dayTime = dayTime };
	}

	public class TimeSave : EmptySave
	{
		public float dayTime;

		public override void AfterLoad()
		{
			Me.dayTime = dayTime;
		}
	}
}
