using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row in the save and load list; the implicit conversion lets rows be assigned directly to
/// Unity navigation links.
/// </summary>
[RequireComponent(typeof(Selectable))]
public class GUISaveLoadElement : IndexedGameObject
{
	public static implicit operator Selectable(GUISaveLoadElement element) => element.GetComponent<Selectable>();

	public string FileName { get; private set; }

	/// <summary>
	/// Shows the save's name, date and miniature; the "new save" row comes with DateTime.MinValue
	/// and shows no date.
	/// </summary>
	public void SetData(string fileName, DateTime date, Texture2D pic, int index, Action<GUISaveLoadElement> onClick)
	{
		this.FileName = fileName;
		this.onClick = onClick;
		this.Index = index;

		nameText.text = fileName;
		dateText.text = date == DateTime.MinValue ? string.Empty : date.ToString();
		miniature.texture = pic;
	}

	public void SetSelected(bool selected)
	{
		switcher.SetSelected(selected);
	}

	public void Click()
	{
		if (onClick != null)
			onClick(this);
	}

	GUISaveLoadElement _prev;
	public GUISaveLoadElement Previous
	{
		get { return _prev; }
		set
		{
			_prev = value;
			var nav = GetComponent<Selectable>().navigation;
			nav.selectOnUp = value;
			GetComponent<Selectable>().navigation = nav;
		}
	}

	GUISaveLoadElement _next;
	public GUISaveLoadElement Next
	{
		get { return _next; }
		set
		{
			_next = value;
			var nav = GetComponent<Selectable>().navigation;
			nav.selectOnDown = value;
			GetComponent<Selectable>().navigation = nav;
		}
	}

	#region Helpers

	[SerializeField] Text nameText;
	[SerializeField] Text dateText;
	[SerializeField] RawImage miniature;
	[SerializeField] SelectedDeselectedSpriteSwitcher switcher = null;

	Action<GUISaveLoadElement> onClick;
	#endregion
}
