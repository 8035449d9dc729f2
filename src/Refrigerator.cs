/*
 * SaveYourself gives the save system a new EmptySave on each call.
 */
using UnityEngine;

public class Refrigerator : MonoBehaviour
{
	public ISaveable SaveYourself()
	{
		return new EmptySave();
	}
}
