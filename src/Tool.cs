using UnityEngine;

/// <summary>
/// A tool placed in the scene has a nonzero id and keeps its own saves; one made at run time from
/// the template assetId is saved as a ToolSave.
/// </summary>
public class Tool : Clickable, IMovable
{
	public int id;

	public int assetId;

	public WorkStand Owner { get; set; }

	public void Activate(WorkStand stand)
	{
		Owner = stand;
	}

	public void Deactivate(WorkStand stand)
	{
		Owner = null;
	}

	public MovableSave SaveYourself()
	{
		if (id != 0)
			return null;
		return new ToolSave { assetId = assetId, movableId = SaveLoadManager.Me.GetGlobalId(), position = transform.position, rotation = transform.rotation };
	}
}
