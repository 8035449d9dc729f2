using UnityEngine;

/// <summary>
/// A work stand that is itself moved onto a spawn point; it is made from its template.
/// </summary>
public class Container : WorkStand, IMovable
{
	public float Cost;

	public Container GetInstance()
	{
		Container container = Instantiate(this);
		container.gameObject.SetActive(true);
		return container;
	}

	public Quaternion GetMoveEndRotation(SpawnPoint sp)
	{
		return sp.transform.rotation;
	}

	public void OnCreate(SpawnPoint sp)
	{
		sp.Owner.RegisterContainer(this);
	}

	/// <summary>
	/// Containers are not kept in saves.
	/// </summary>
	MovableSave IMovable.SaveYourself()
	{
		return null;
	}
}
