/*
 * GameManager.LoadGame calls AfterLoad on each loaded entry; BinaryData hands out an int id and
 * bytes.
 */
using System.Collections.Generic;

public interface ISaveable
{
	void AfterLoad();

	void BeforeSave();

	bool BinaryData(out int id, out byte[] data);

	void DeserializeBinary(Dictionary<int, byte[]> data);
}
