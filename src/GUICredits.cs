/*
 * Show stores a close callback; Hide deactivates the panel, then invokes it.
 */
using System;
using UnityEngine;

public class GUICredits : MonoBehaviour
{
	private Action onClose;

	public void Show(Action onClose)
	{
		this.onClose = onClose;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		onClose();
	}
}
