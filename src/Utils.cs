public static class Utils
{
	public static uint[] crcTable;

	/// <summary>
	/// CRC-32 (polynomial 0xEDB88320) lookup table.
	/// </summary>
	public static void InitCrcTable()
	{
		crcTable = new uint[256];
		for (uint n = 0; n < 256; n++)
		{
			uint c = n;
			for (int k = 0; k < 8; k++)
				c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			crcTable[n] = c;
		}
	}
}
