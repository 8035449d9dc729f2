/*
 * Save entry keyed by a work stand's id. Set records only the id, and AfterLoad only checks that
 * StandsManager still has a stand with that id, logging an error if it does not.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorkStandSave : ISaveable
{
	public int id;

	public float condition;

	public bool duringRepairSelf;

	public bool broken;

	public virtual WorkStandSave Set(WorkStand stand)
	{
		this.id = stand.id;
		return this;
	}

	public virtual void AfterLoad()
	{
		WorkStand workStand = StandsManager.Me.GetWorkStand(this.id);
		if (workStand == null)
		{
			Debug.LogError("LOAD: Missing WorkStand " + this.id);
		}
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
