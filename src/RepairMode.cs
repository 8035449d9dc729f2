/*
 * Runs each repair as a coroutine on this singleton: it waits the time StandsStartStateManager
 * gives for the repairable, then calls its InstantRepair.
 */
using System.Collections;
using UnityEngine;
using LanleTix;

public class RepairMode : Singleton<RepairMode>
{
	/// <summary>
	/// Repairs after the stand's repair time.
	/// </summary>
	public void StartRepair(Repairable repairable, bool onUnlock)
	{
		StartCoroutine(Repair(repairable));
	}

	IEnumerator Repair(Repairable repairable)
	{
		yield return new WaitForSeconds(StandsStartStateManager.Me.GetTime(repairable));
		repairable.InstantRepair();
	}
}
