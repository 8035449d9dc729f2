/*
 * SaveYourself hands the save system a new EmptySave on each call.
 */
using UnityEngine;

public class FrierHeater : MonoBehaviour
{
	public ISaveable SaveYourself()
	{
		return new EmptySave();
	}
}
