/// <summary>
/// The player's figures; saved as they are, and copied back into Me on load.
/// </summary>
public class PlayerStats : EmptySave
{
	public enum CashType { CONTAINERS, REPAIR }

	public static PlayerStats Me = new PlayerStats();

	public int DayNum = 1;

	public float Cash = 1000f;

	public int fame;

	public int fameLevel;

	public void ChangeCash(float amount, CashType type)
	{
		Cash += amount;
	}

	public override void AfterLoad()
	{
		Me.DayNum = DayNum;
		Me.Cash = Cash;
		Me.fame = fame;
		Me.fameLevel = fameLevel;
	}
}
