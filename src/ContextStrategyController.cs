using LanleTix;

public class ContextStrategyController : Singleton<ContextStrategyController>
{
	public bool IsContextControllMode;

	/// <summary>
	/// The player holds a movable with context data.
	/// </summary>
	public bool IsAvailableContext()
	{
		return Player.Me.ActiveMovable != null && Player.Me.ActiveMovable.gameObject.GetComponent<ContextObjectData>() != null;
	}

	/// <summary>
	/// Both sides need context data: the held movable goes on the destination stand's free spawn point.
	/// </summary>
	public void Execute(ContextObjectData objectToExecute, ContextObjectData destination)
	{
		if (objectToExecute == null || destination == null)
			return;

		SpawnPoint sp = destination.GetComponent<WorkStand>().GetFreeSpawnPoint();
		if (sp != null)
		{
			sp.RegisterMovable(Player.Me.ActiveMovable, false, false);
			Player.Me.ActiveMovable = null;
		}
	}
}
