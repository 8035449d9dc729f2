/*
 * SaveYourselves is static and returns a new EmptySave each call.
 */
using UnityEngine;

public class GUITrickNote : MonoBehaviour
{
	public static ISaveable SaveYourselves()
	{
		return new EmptySave();
	}
}
