/*
 * Show and Hide only toggle this label's own GameObject.
 */
using UnityEngine;

public class GUITutorialLabel : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
