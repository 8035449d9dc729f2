/*
 * fans searches for every active FanController on each read; their saves keep nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class FanController : MonoBehaviour
{
	public static IEnumerable<FanController> fans => FindObjectsOfType<FanController>();

	public ISaveable SaveYourself()
	{
		return new EmptySave();
	}
}
