/*
 * Holds the per-save summary, a dictionary from save name to a Thumbnail of day, fame, fame level,
 * money and day time, with an indexer that returns null for unknown names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SaveSheet
{
	[Serializable]
	public class Thumbnail
	{
		[SerializeField]
		public int day;

		[SerializeField]
		public int fame;

		[SerializeField]
		public int fameLevel;

		[SerializeField]
		public float money;

		[SerializeField]
		public float dayTime;

		public Thumbnail()
		{
		}

		/// <summary>
		/// The parameter order (day, money, dayTime, fame, fameLevel) differs from the field order,
		/// so callers must pass arguments in this order.
		/// </summary>
		public Thumbnail(int day, float money, float dayTime, int fame, int fameLevel)
		{
			this.day = day;
			this.money = money;
			this.dayTime = dayTime;
			this.fame = fame;
			this.fameLevel = fameLevel;
		}
	}

	[SerializeField]
	public Dictionary<string, Thumbnail> thumbnails = new Dictionary<string, Thumbnail>();

	public Thumbnail this[string key]
	{
		get
		{
			if (this.thumbnails.TryGetValue(key, out Thumbnail value))
			{
				return value;
			}
			return null;
		}
	}
}
