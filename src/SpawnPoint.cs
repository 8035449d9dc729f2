using UnityEngine;

/// <summary>
/// A place on a work stand that holds one movable.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
	public int id;

	public WorkStand Owner { get; set; }

	public IMovable spawn;

	public void RegisterMovable(IMovable movable, bool copy, bool pay)
	{
		spawn = movable;
		movable.gameObject.transform.position = transform.position;
	}
}
