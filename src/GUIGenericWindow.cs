/*
 * Lets window subclasses ask whether the event system's selection sits on or under a component of
 * type T.
 */
using UnityEngine;

public class GUIGenericWindow : MonoBehaviour
{
	protected bool SelectedObjectIsAChildOf<T>() where T : Component
	{
		GameObject selected = GUIKitchen.Me.eventSystem.currentSelectedGameObject;
		return selected != null && selected.GetComponentInParent<T>() != null;
	}
}
