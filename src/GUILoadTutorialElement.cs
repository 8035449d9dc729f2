using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row in the tutorial-phase list; the implicit conversion lets rows be assigned directly to
/// Unity navigation links.
/// </summary>
[RequireComponent(typeof(Selectable))]
public class GUILoadTutorialElement : IndexedGameObject
{
	public static implicit operator Selectable(GUILoadTutorialElement element) => element.GetComponent<Selectable>();

	public string FileName { get; private set; }

	/// <summary>
	/// Sets own window data.
	/// </summary>
	/// <param name="saveName">Save file name.</param>
	/// <param name="phaseID">Tutorial phase identifier.</param>
	/// <param name="index">Index of element. Need to track which item is selected.</param>
	/// <param name="onClick">Action that will be executed per one click. Core element of double click tracking.</param>
	public void SetData(string saveName, int phaseID, int index, Action<GUILoadTutorialElement> onClick)
	{
		this.FileName = saveName;
		this.phaseID = phaseID;
		this.onClick = onClick;
		this.Index = index;

		// Title and description keys are built from the phase ID.
		title.StringID = Localization.Get("intercom_fdt_" + phaseID);
		title.Reload(string.Empty);

		description.StringID = Localization.Get("intercom_fdt_" + phaseID + "_desc");
		description.Reload(string.Empty);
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

	/// <summary>
	/// Setting a neighbour also rewrites the Selectable's explicit up link; navigation is a struct,
	/// so it must be copied, edited and assigned back.
	/// </summary>
	GUILoadTutorialElement _prev;
	public GUILoadTutorialElement Previous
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

	/// <summary>
	/// Same as Previous, for the down link.
	/// </summary>
	GUILoadTutorialElement _next;
	public GUILoadTutorialElement Next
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

	[SerializeField] AutoLocalizedText title;
	[SerializeField] AutoLocalizedText description;
	[SerializeField] SelectedDeselectedSpriteSwitcher switcher = null;

	Action<GUILoadTutorialElement> onClick;
	int phaseID;
	#endregion
}
