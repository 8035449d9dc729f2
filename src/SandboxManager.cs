/*
 * Saves the sandbox flag in a SandboxSave, whose AfterLoad writes it back into the singleton's
 * IsSandBox.
 */
using LanleTix;

public class SandboxManager : Singleton<SandboxManager>
{
	public bool IsSandBox;

	public ISaveable SaveYourself()
	{
		return new SandboxSave { isSandBox = IsSandBox };
	}

	public class SandboxSave : EmptySave
	{
		public bool isSandBox;

		public override void AfterLoad()
		{
			Me.IsSandBox = isSandBox;
		}
	}
}
