using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class InterfaceHelper
{
	/// <summary>
	/// The scene's components that implement T.
	/// </summary>
	public static List<T> FindObjects<T>(bool includeInactive)
	{
		return Object.FindObjectsOfType<MonoBehaviour>(includeInactive).OfType<T>().ToList();
	}
}
