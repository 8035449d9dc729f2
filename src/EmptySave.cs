using System.Collections.Generic;

/// <summary>
/// A save with nothing to keep; the other saves with no binary data build on it.
/// </summary>
public class EmptySave : ISaveable
{
	public virtual void AfterLoad()
	{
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
