using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LanleTix;

public class ToolsManager : Singleton<ToolsManager>
{
	/// <summary>
	/// The tools that can be made at run time, found by their assetId.
	/// </summary>
	public List<Tool> templates;

	public Tool GetNonZeroTool(int id)
	{
		return FindObjectsOfType<Tool>().FirstOrDefault(t => t.id == id);
	}

	public Tool CreateTool(int assetId, Vector3 position, Quaternion rotation, bool pay)
	{
		Tool template = templates.Find(t => t.assetId == assetId);
		if (template == null)
			return null;
		Tool tool = Instantiate(template, position, rotation);
		tool.gameObject.SetActive(true);
		return tool;
	}
}
