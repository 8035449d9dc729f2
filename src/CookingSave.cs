/*
 * Collects the saveables of one save; BeforeSave calls BeforeSave on each, in list order.
 */
using System.Collections.Generic;

public class CookingSave
{
	public List<ISaveable> toSave = new List<ISaveable>();

	public byte[] md5;

	public void BeforeSave()
	{
		foreach (ISaveable saveable in toSave)
			saveable.BeforeSave();
	}
}
