// Stand-in for the gaming platform's achievement service, which cannot be had here.
using System.Collections.Generic;
using UnityEngine;

namespace TelteVel
{
	/// <summary>
	/// The platform service cannot be had here: progress is kept in memory and unlocks are logged.
	/// </summary>
	public static class GamingPlatformManager
	{
		public static class Achievements
		{
			static Dictionary<string, int> progress = new Dictionary<string, int>();

			static HashSet<string> unlocked = new HashSet<string>();

			public static void IncrementAchievement(string id, int amount, int max)
			{
				int value;
				progress.TryGetValue(id, out value);
				progress[id] = value + amount;
			}

			public static void UnlockAchievement(string id)
			{
				if (unlocked.Add(id))
					Debug.Log("Achievement unlocked: " + id);
			}
		}
	}
}
