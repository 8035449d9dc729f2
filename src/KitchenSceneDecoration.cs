/*
 * Declares DecorationLevel, serializable so the inspector can edit its LocKey string.
 */
using System;
using UnityEngine;

public class KitchenSceneDecoration : MonoBehaviour
{
	[Serializable]
	public class DecorationLevel
	{
		public string LocKey;
	}
}
