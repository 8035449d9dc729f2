/*
 * Fans picks the fan destructibles out of DestructibleBases, filtered by type on each read.
 */
using System.Collections.Generic;
using System.Linq;

public class FanDestruction : DestructibleBase
{
	public static IEnumerable<FanDestruction> Fans => DestructibleBases.OfType<FanDestruction>();
}
