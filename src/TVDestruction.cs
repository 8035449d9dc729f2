/*
 * TVList yields the DestructibleBases that are TVDestruction, checked on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;

public class TVDestruction : DestructibleBase
{
	public static IEnumerable<TVDestruction> TVList => DestructibleBases.OfType<TVDestruction>();
}
