/*
 * Runs an action once after a delay in real time, so a zero time scale does not hold it back; the
 * coroutine runs on this singleton.
 */
using System;
using System.Collections;
using UnityEngine;
using LanleTix;

public class CoroutineManager : Singleton<CoroutineManager>
{
	public void StartWaitForSecondsRealtime(Action action, float seconds)
	{
		StartCoroutine(WaitForSecondsRealtime(action, seconds));
	}

	IEnumerator WaitForSecondsRealtime(Action action, float seconds)
	{
		yield return new WaitForSecondsRealtime(seconds);
		action();
	}
}
