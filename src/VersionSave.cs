/*
 * Records the game version at save time and logs it once the save is loaded. It carries no binary
 * data, since BinaryData always returns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VersionSave : ISaveable
{
	[SerializeField]
	public string version;

	public virtual void AfterLoad()
	{
		Debug.Log("Save loaded. Saved on version: " + this.version);
	}

	public ISaveable SaveYourself()
	{
		return new VersionSave
		{
			version = VersionCheck.Version
		};
	}

	public void BeforeSave()
	{
	}

	public bool BinaryData(out int id, out byte[] data)
	{
		id = int.MinValue;
		data = null;
		return false;
	}

	public void DeserializeBinary(Dictionary<int, byte[]> data)
	{
	}
}
