/*
 * Index can be set only by subclasses, as GUISaveLoadElement does in SetData.
 */
using UnityEngine;

public class IndexedGameObject : MonoBehaviour
{
	public int Index { get; protected set; }
}
