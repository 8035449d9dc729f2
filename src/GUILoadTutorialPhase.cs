/*
 * Lists the tutorial-phase saves whose play count matches the current one, highest phase first, as
 * selectable rows, and loads the chosen one. Show resets the selection, rebuilds the rows through
 * ReloadElements, selects the first active row and, under pad control, turns on pad confirm after
 * a short real-time delay. A row click and the scroll tracker added in Start both go through
 * Select, which records the index and file name that LoadSelected uses. Update keeps pad focus
 * inside the window, takes pad confirm and cancel, and enables the action button only while a row
 * is selected.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.XInput;
using System;
using UnityEngine;
using UnityEngine.UI;
using WIUtils;

public class GUILoadTutorialPhase : GUIGenericWindow
{
	public class TutorialPhasesTracker : GUIScrollSelectionTracker<GUILoadTutorialElement>
	{
	}

	public static GUILoadTutorialPhase Me { get; private set; }
	/// <summary>
	/// Folder given to SaveLoadManager when listing phase saves; LoadSelected builds its load path
	/// from its own "FD/" literal, not from this field.
	/// </summary>
	public static readonly string tutorialSavePath = "/FD";

	[SerializeField] GUILoadTutorialElement elementTemplate;
	[SerializeField] Transform content;
	[SerializeField] Scrollbar scroll;
	[SerializeField] Button actionButton;

	TutorialPhasesTracker tracker;

	Action onClose;
	System.Action onLoad;
	bool padControls;
	List<GUILoadTutorialElement> spawnedElements = new List<GUILoadTutorialElement>();
	/// <summary>
	/// -1 means no row is selected; Update then disables the action button and pad confirm.
	/// </summary>
	int selectedIndex = -1;
	string selectedFilename = string.Empty;
	bool canDoAction = true;

	List<TutorialPhaseData> displayedSaves = new List<TutorialPhaseData>();

	/// <summary>
	/// Whichever instance was constructed last becomes Me.
	/// </summary>
	public GUILoadTutorialPhase()
	{
		Me = this;
	}

	public void Show(Action onClose = null, Action onLoad = null)
	{
		// Pad confirm stays off until the delayed callback below sets it, 0.3 s of real time after
		// the window opens.
		padControls = false;
		selectedIndex = -1;
		gameObject.SetActive(true);
		this.onClose = onClose;
		this.onLoad = onLoad;
		ReloadElements();

		// No row is active when no phase save matches the current play count; nothing is selected then.
		var first = spawnedElements.FirstOrDefault( x => x.gameObject.activeSelf );
		if (first)
			Select(first);

		if (JoyfulInput.IsJoystickControl)
		{
			Singleton<CoroutineManager>.Me.StartWaitForSecondsRealtime(() => {
				padControls = true;
			},0.3f);
		}
	}

	public void Hide()
	{
		if (onClose != null)
			onClose();
		gameObject.SetActive(false);
	}

	void ReloadElements()
	{
		SaveLoadManager.Me.LoadSheet();
		// Every old row is destroyed and the list is cleared, so GetNewElement finds nothing to
		// reuse and instantiates each row anew.
		foreach (var elem in this.spawnedElements)
		{
			Destroy(elem.gameObject);
		}
		this.spawnedElements.Clear();

		this.displayedSaves.Clear();
		selectedFilename = string.Empty;

		var allSaves = SaveLoadManager.Me.GetSaveFiles(tutorialSavePath);
		for (int i = 0; i < allSaves.Length; i++)
		{
			// Only the last dot segment is dropped; for example "a_3_12.sav" gives "a_3_12", then
			// play count 3 and phase 12. A name with fewer than three underscore parts or
			// non-numeric parts makes int.Parse or the indexing throw.
			var nameWithoutPath = Path.GetFileName(allSaves[i]);
			string[] split = nameWithoutPath.Split('.');
			var saveName = string.Join(".", split.Take(split.Length - 1).ToArray());

			var splitWithoutExtension = saveName.Split('_');
			int loadPlayCount = int.Parse(splitWithoutExtension[1]);
			int tutorialPhaseID = int.Parse(splitWithoutExtension[2]);

			if (loadPlayCount == FirstPlayTutorial.Me.CurrentPlayCount)
			{
				displayedSaves.Add(new TutorialPhaseData() { name = saveName, ID = tutorialPhaseID });
			}
		}

		// Highest phase ID first; the row index i then matches the position in displayedSaves.
		displayedSaves = displayedSaves.OrderByDescending(x => x.ID).ToList();
		for (int i = 0; i < displayedSaves.Count(); i++)
		{
			PrepareElement(displayedSaves[i].name, displayedSaves[i].ID, i);
		}
	}

	public class TutorialPhaseData
	{
		public int ID;
		public string name;
	}

	/// <summary>
	/// Marks only the row whose Index matches and keeps its file name for LoadSelected.
	/// </summary>
	void Select(GUILoadTutorialElement element)
	{
		selectedIndex = element.Index;
		foreach (var lelem in this.spawnedElements)
		{
			lelem.SetSelected(lelem.Index == selectedIndex);
		}
		selectedFilename = element.FileName;
	}

	public void LoadSelected()
	{
		// onClose runs through Hide before onLoad, and both run before the load starts.
		Hide();
		if (onLoad != null)
			onLoad();
		GameManager.Me.LoadGame("FD/" + selectedFilename, false);
	}

	#region elements management methods

	GUILoadTutorialElement PrepareElement(string saveName, int id, int index)
	{
		var elem = GetNewElement();
		elem.gameObject.SetActive(true);
		elem.SetData(saveName, id, index, Select);
		// GetNewElement has already appended the new row, so it sits at Count - 1 and its
		// predecessor at Count - 2; the up/down links need at least two rows.
		if (this.spawnedElements.Count > 1)
		{
			elem.Previous = this.spawnedElements[this.spawnedElements.Count - 2];
			this.spawnedElements[this.spawnedElements.Count - 2].Next = elem;
		}
		return elem;
	}

	GUILoadTutorialElement GetNewElement()
	{
		// Reuses an inactive row when one exists; otherwise a copy of the template is created
		// under content and added to the list.
		var newEl = this.spawnedElements.FirstOrDefault(x => !x.gameObject.activeSelf);
		if (!newEl)
		{
			newEl = Instantiate(this.elementTemplate, this.content);
			this.spawnedElements.Add(newEl);
		}
		return newEl;
	}

	#endregion

	#region Helpers

	void Awake()
	{
		// Collects the rows already under the window, inactive ones included, so the first
		// ReloadElements destroys them as well.
		spawnedElements = GetComponentsInChildren<GUILoadTutorialElement>(true).ToList();
	}

	void Start()
	{
		tracker = gameObject.AddComponent<TutorialPhasesTracker>();
		tracker.RetakeControl = true;
		tracker.RetakeControlCondition = () =>
		{
			return true;
		};
		// The tracker reads the list through a lambda, so it sees the rows rebuilt by each
		// ReloadElements.
		tracker.Init(
			() => spawnedElements,
			lelem =>
			{
				canDoAction = false;
				Select(lelem);
				canDoAction = true;
			},
			scroll);
	}

	void Update()
	{
		if (JoyfulInput.IsJoystickControl)
		{
			// When pad focus has left this window, it is put back on the first row.
			if (spawnedElements.Count > 0 && !SelectedObjectIsAChildOf<GUILoadTutorialPhase>()) {
				GUIKitchen.Me.eventSystem.SetSelectedGameObject(spawnedElements[0].gameObject);
			}



			if (padControls && selectedIndex >= 0)
			{
				if (JoyfulInput.GetButtonDown("LeftClick", InputLibraryType.JOYSTICK))
				{
					LoadSelected();
				}
			}
		}
		actionButton.interactable = selectedIndex >= 0;

		var cancel = JoyfulInput.GetButtonDown("RightClick", InputLibraryType.BOTH) ||
			JoyfulInput.GetButtonDown("Cancel", InputLibraryType.BOTH);
		if (cancel)
		{
			Hide();
		}
	}

	#endregion
}
