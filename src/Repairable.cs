/// <summary>
/// Clicked while broken: the first repair goes through the stands' start state (paid), later ones
/// through RepairMode.
/// </summary>
public class Repairable : Clickable
{
	public DestructibleBase destructibleBase;

	public bool LockedByStandStartState;

	public bool NeverRepaired;

	public override void OnLeftClick()
	{
		if (destructibleBase.CurrentHP > 0f)
			return;

		if (NeverRepaired)
		{
			// Accepted when unlocked and paid for; later repairs then go through RepairMode, unpaid.
			bool accepted = !LockedByStandStartState && PlayerStats.Me.Cash >= StandsStartStateManager.Me.GetCost(this);
			StandsStartStateManager.Me.TryRepairWithFirstRepairCondition(this);
			NeverRepaired = !accepted;
			// An instant first repair sets the HP without reporting it.
			destructibleBase.UpdateState();
		}
		else
		{
			RepairMode.Me.StartRepair(this, false);
		}
	}

	public void InstantRepair()
	{
		destructibleBase.CurrentHP = destructibleBase.MaxHP;
		destructibleBase.UpdateState();
	}

	public ISaveable SaveYourself()
	{
		return new EmptySave();
	}
}
