/*
 * Restores a saved tool by recreating it from its asset id at the saved position and rotation, and
 * logs when creation fails.
 */
using UnityEngine;

public class ToolSave : MovableSave
{
	public override IMovable AfterLoadMovable()
	{
		Tool tool = ToolsManager.Me.CreateTool(assetId, this.position, this.rotation, false);
		if (tool == null)
		{
			Debug.LogError("LOAD: Missing Tool " + movableId + " " + assetId);
		}
		return tool;
	}
}
