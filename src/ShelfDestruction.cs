/*
 * ShelfList re-filters DestructibleBases for shelves whenever it is enumerated.
 */
using System.Collections.Generic;
using System.Linq;

public class ShelfDestruction : DestructibleBase
{
	public static IEnumerable<ShelfDestruction> ShelfList => DestructibleBases.OfType<ShelfDestruction>();
}
