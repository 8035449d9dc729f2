using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Follows the event system's selection over a window's rows: a newly selected row is chosen and
/// scrolled to; with RetakeControl a selection outside the rows returns to the last row chosen.
/// </summary>
public class GUIScrollSelectionTracker<T> : MonoBehaviour where T : Component
{
	public bool RetakeControl;
	public Func<bool> RetakeControlCondition;

	Func<List<T>> getRows;
	Action<T> onChoose;
	Scrollbar scroll;
	T lastChosen;

	public void Init(Func<List<T>> getRows, Action<T> onChoose, Scrollbar scroll)
	{
		this.getRows = getRows;
		this.onChoose = onChoose;
		this.scroll = scroll;
	}

	void Update()
	{
		GameObject selected = GUIKitchen.Me.eventSystem.currentSelectedGameObject;
		if (lastChosen != null && selected == lastChosen.gameObject)
			return;

		List<T> rows = getRows();
		T row = rows.Find(r => r != null && r.gameObject == selected);
		if (row != null)
		{
			lastChosen = row;
			onChoose(row);
			// The first row is at the top, where a vertical scrollbar's value is 1.
			scroll.value = 1f - (float)rows.IndexOf(row) / Mathf.Max(1, rows.Count - 1);
		}
		else if (RetakeControl && lastChosen != null && RetakeControlCondition())
		{
			GUIKitchen.Me.eventSystem.SetSelectedGameObject(lastChosen.gameObject);
		}
	}
}
