using LanleTix;

/// <summary>
/// The first-play tutorial's state; the tutorial itself is not part of this program.
/// </summary>
public class FirstPlayTutorial : Singleton<FirstPlayTutorial>
{
	public static bool Active;

	public int CurrentPlayCount;

	public FameTutorial fameTutorial = new FameTutorial();

	public ISaveable SaveYourself()
	{
		return new FirstPlayTutorialSave { active = Active, currentPlayCount = CurrentPlayCount };
	}

	public class FirstPlayTutorialSave : EmptySave
	{
		public bool active;
		public int currentPlayCount;

		public override void AfterLoad()
		{
			Active = active;
			Me.CurrentPlayCount = currentPlayCount;
		}
	}

	public class FameTutorial
	{
		public ISaveable SaveYourself()
		{
			return new EmptySave();
		}
	}
}
