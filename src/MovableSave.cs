using UnityEngine;

/// <summary>
/// A movable made at run time: remade from its asset on load.
/// </summary>
public class MovableSave : EmptySave
{
	public int assetId;

	public int movableId;

	public Vector3 position;

	public Quaternion rotation;

	public virtual IMovable AfterLoadMovable()
	{
		return null;
	}

	public override void AfterLoad()
	{
		AfterLoadMovable();
	}
}
