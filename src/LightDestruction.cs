/*
 * Lights re-filters DestructibleBases by type each time it is enumerated.
 */
using System.Collections.Generic;
using System.Linq;

public class LightDestruction : DestructibleBase
{
	public static IEnumerable<LightDestruction> Lights => DestructibleBases.OfType<LightDestruction>();
}
