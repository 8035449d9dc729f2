/*
 * Any Component meets gameObject with Unity's own property, so implementers add only SaveYourself.
 */
using UnityEngine;

public interface IMovable
{
	GameObject gameObject { get; }

	MovableSave SaveYourself();
}
