/*
 * Saves a Switch's mode and local rotation under its id. On load it finds the switch through the
 * tools manager and restores both, or logs an error when no Switch has that id.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchSave : ISaveable
{
	public int mode;

	public int switchId;

	public Quaternion localRotation;

	public virtual SwitchSave Set(Switch sw)
	{
		mode = sw.Mode;
		switchId = sw.id;
		localRotation = sw.transform.localRotation;
		return this;
	}

	public virtual void AfterLoad()
	{
		Tool nonZeroTool = ToolsManager.Me.GetNonZeroTool(switchId);
		if (nonZeroTool != null && nonZeroTool is Switch @switch)
		{
			@switch.Mode = mode;
			@switch.transform.localRotation = localRotation;
			AfterLoadSwitch(@switch);
		}
		else
		{
			Debug.LogError("LOAD: Missing Switch " + switchId);
		}
	}

	/// <summary>
	/// Hook for subclasses, called after mode and rotation are restored.
	/// </summary>
	protected virtual void AfterLoadSwitch(Switch sw)
	{
	}

	public void BeforeSave()
	{
	}

	public bool BinaryData(out int id, out byte[] data)
	{
		// Returning int.MinValue with false tells WriteZip there is no binary entry.
		id = int.MinValue;
		data = null;
		return false;
	}

	public void DeserializeBinary(Dictionary<int, byte[]> data)
	{
	}
}
