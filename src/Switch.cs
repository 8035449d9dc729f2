/// <summary>
/// A click flips the mode between 0 and 1.
/// </summary>
public class Switch : Tool
{
	public int Mode;

	public override void OnLeftClick()
	{
		Mode = Mode == 0 ? 1 : 0;
	}

	public new SwitchSave SaveYourself()
	{
		return new SwitchSave().Set(this);
	}
}
