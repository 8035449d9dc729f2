/*
 * One window serves both saving and loading, chosen by the flag passed to Show. ReloadElements
 * lists the save files newest first, and in save mode puts a "new save" row with index -1 at the
 * top; each row reports clicks to Select. DoAction loads in load mode; in save mode it opens the
 * name prompt for the new row, the overwrite prompt for an existing file, or saves at once. The
 * name prompt returns through SetNewFileNameAndDoAction. Update hands pad and cancel input to
 * whichever prompt is open before the window's own handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.XInput;
using WIUtils;
using System.IO;
using System.Linq;

public class GUISaveLoad : MonoBehaviour
{
    public class SaveLoadTracker : GUIScrollSelectionTracker<GUISaveLoadElement> { }

    /// <summary>
    /// Data for one listed save; miniature stays null when no picture is given.
    /// </summary>
    public class BasicSavegameData
    {
        public string name;
        public DateTime date;
        public Texture2D miniature;

        public BasicSavegameData(string name, DateTime date, Texture2D miniature = null)
        {
            this.name = name;
            this.date = date;
            this.miniature = miniature;
        }
    }

    public static GUISaveLoad Me { get; private set; }

    [SerializeField] GUISaveLoadElement elementTemplate;
    [SerializeField] Transform content;
    [SerializeField] GameObject newNameWindow;
    [SerializeField] GameObject oversaveWindow;
    [SerializeField] GameObject deleteWindow;
    [SerializeField] Button actionButton;
    [SerializeField] Button deleteButton;
    [SerializeField] AutoLocalizedText actionButtonText;
    [SerializeField] AutoLocalizedText headerText;
    [SerializeField] Scrollbar scroll;

    bool padControls;
    /// <summary>
    /// Frame in which the overwrite prompt opened; Update takes no confirm for that prompt in this
    /// frame.
    /// </summary>
    int oversaveOpenedFrame = -1;
    SaveLoadTracker tracker;

    Action onClose;
    Action onLoad;
    List<GUISaveLoadElement> spawnedElements = new List<GUISaveLoadElement>();
    /// <summary>
    /// -1 stands both for no selection after Show and for the new-save row;
    /// SetNewFileNameAndDoAction sets int.MaxValue for a name from the prompt.
    /// </summary>
    int selectedIndex = -1;
    string selectedFilename = string.Empty;
    bool canDoAction = true;

    public bool LoadWindow { get; private set; }

    public bool SaveWindow { get { return !LoadWindow; } }

    [UnityEngine.HideInInspector]
    public List<BasicSavegameData> displayedSaves = new List<BasicSavegameData>();

    /// <summary>
    /// Whichever instance was constructed last becomes Me.
    /// </summary>
    public GUISaveLoad()
    {
        Me = this;
    }

    public void Show(bool load, Action onClose = null, Action onLoad = null)
    {
        padControls = false;
        selectedIndex = -1;
        this.LoadWindow = load;
        gameObject.SetActive(true);
        this.onClose = onClose;
        this.onLoad = onLoad;
        // Save mode is the negation of load, so only the save window gets the new-save row.
        ReloadElements(!load);

		if (load)
        {
            actionButtonText.StringID = "save_load";
            headerText.StringID = "save_loadheader";
        }
        else
        {
            actionButtonText.StringID = "save_save";
            headerText.StringID = "save_saveheader";
        }


		if (JoyfulInput.IsJoystickControl)
		{
			// Pad confirm and delete unlock 0.4 s of real time after opening, so the wait is
			// unaffected by time scale.
			StartCoroutine(UnlockPadControlsAfterTime());
		}
	}

	IEnumerator UnlockPadControlsAfterTime()
	{
		yield return new WaitForSecondsRealtime(0.4f);
		UnlockPadControls();
	}

	void ReloadElements(bool save)
    {
        SaveLoadManager.Me.LoadSheet();

        foreach (var elem in this.spawnedElements)
        {
            Destroy(elem.gameObject);
        }
        this.spawnedElements.Clear();
        selectedFilename = string.Empty;

        if (save)
        {
            // Added before any file row, so it is always first, with index -1, the minimum date
            // and no picture.
            InstantiateElement(Localization.Get("save_newLabel"), DateTime.MinValue, null, -1);
        }

        var allSaves = SaveLoadManager.Me.GetSaveFiles(string.Empty);
        displayedSaves.Clear();
        for (int i = 0; i < allSaves.Length; i++)
        {
			var nameWithoutPath = Path.GetFileName(allSaves[i]);
			string[] split = nameWithoutPath.Split('.');
			var saveName = string.Join(".", split.Take(split.Length - 1).ToArray());


			// Files without a dot are skipped; the rest lose only their last extension, take the
			// file's last write time as their date, and get their picture from LoadSavesPic.
			if (split.Length > 1)
            {
                displayedSaves.Add(new BasicSavegameData(saveName, File.GetLastWriteTime(allSaves[i]),SaveLoadManager.Me.LoadSavesPic(saveName)));
            }
        }
        // Newest first; the index i given to each row matches its position in displayedSaves.
        displayedSaves = displayedSaves.OrderByDescending(x => x.date).ToList();
        for (int i = 0; i < displayedSaves.Count; i++)
        {
            InstantiateElement(displayedSaves[i].name, displayedSaves[i].date, displayedSaves[i].miniature, i);
        }
    }

    GUISaveLoadElement InstantiateElement(string fileName, DateTime date, Texture2D pic, int index)
    {
        var newElement = GameObject.Instantiate(elementTemplate);
        newElement.SetData(fileName, date, pic, index, this.Select);
        newElement.transform.SetParent(content, false);
        // Links are set before Add, so the current last row is the new row's predecessor.
        if (this.spawnedElements.Count > 0)
        {
            newElement.Previous = this.spawnedElements[this.spawnedElements.Count - 1];
            this.spawnedElements[this.spawnedElements.Count - 1].Next = newElement;
        }
        this.spawnedElements.Add(newElement);
        return newElement;
    }

    void Select(GUISaveLoadElement element)
    {
        selectedIndex = element.Index;
        foreach (var lelem in this.spawnedElements)
        {
            lelem.SetSelected(lelem.Index == selectedIndex);
        }
        selectedFilename = element.FileName;

        // A click on the new-save row in save mode goes straight to DoAction; the tracker clears
        // canDoAction around its call, so pad navigation onto that row does not open the name
        // prompt.
        if (canDoAction && SaveWindow && selectedIndex < 0)
        {
            DoAction();
        }
    }

    public void Hide()
    {
        if (onClose != null)
            onClose();
        gameObject.SetActive(false);
    }

    void Start()
    {
        tracker = gameObject.AddComponent<SaveLoadTracker>();
        tracker.RetakeControl = true;
        tracker.RetakeControlCondition = () =>
        {
            // The tracker does not take focus back while the name or overwrite prompt is open.
            return !newNameWindow.activeSelf && !oversaveWindow.activeSelf;
        };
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

    public void SetNewFileNameAndDoAction(string filename)
    {
        this.selectedFilename = filename;
        // Any non-negative index takes DoAction past the new-name branch, on to the exists check
        // or a direct save.
        this.selectedIndex = int.MaxValue;
        this.newNameWindow.SetActive(false);
        DoAction();
    }

    public void DoAction()
    {
        // Nothing happens while no file name is selected.
        if (this.selectedFilename != string.Empty)
        {
            if (LoadWindow)
            {
                Hide();
                if (onLoad != null)
                    onLoad();
                // The load path is the bare save name, with no folder prefix.
                GameManager.Me.LoadGame(selectedFilename, false);
            }
            else // save window
            {
                if (selectedIndex < 0)
                {
                    newNameWindow.SetActive(true);
                }
                else if (SaveLoadManager.Me.SaveExists(selectedFilename))
                {
                    oversaveWindow.SetActive(true);
                    // Records the opening frame so the confirm press that led here does not also
                    // confirm the overwrite.
                    oversaveOpenedFrame = Time.frameCount;
                }
                else
                {
                    Save();
                }
            }
        }
    }

    public void Save()
    {
        // Hides first, so onClose runs before the files are written.
        Hide();

        if (FirstPlayTutorial.Active)
		{
			var tutorialSave = SaveLoadManager.Me.GetFirstSave(GUILoadTutorialPhase.tutorialSavePath,true);
			// The screenshot sits beside the save under the same name.
			var tutorialScreenshot = Path.ChangeExtension(tutorialSave, ".jpg");

			// While the tutorial is active, the first tutorial save and its .jpg are copied into
			// the save folder under the chosen name, replacing files already there, instead of
			// saving the current game.
			File.Copy(tutorialSave, SaveLoadManager.Me.SavePath + "\\" + selectedFilename + SaveLoadManager.Me.SaveFileExtension, true);
			File.Copy(tutorialScreenshot, SaveLoadManager.Me.SavePath + "\\" + selectedFilename + ".jpg", true);
		}
		else 
			SaveLoadManager.Me.Save(selectedFilename, string.Empty);
            
    }

    public void Overwrite()
    {
        // Save hides the window before the prompt is closed.
        Save();
        oversaveWindow.SetActive(false);
    }
    public void CancelOverwrite()
    {
        oversaveWindow.SetActive(false);
    }

    public void RemoveSave()
    {
        deleteWindow.SetActive(true);
    }
    public void ApplyRemovingSave()
    {
        deleteWindow.SetActive(false);
        SaveLoadManager.Me.RemoveSaveFile(selectedFilename);
        // Rebuilds the list in the same mode, so the new-save row returns when saving.
        ReloadElements(SaveWindow);
    }
    public void CancelRemovingSave()
    {
        deleteWindow.SetActive(false);
    }

    private void UnlockPadControls()
    {
        padControls = true;
    }

    void Update()
    {
        // Pad confirm and delete need a selected row, the post-open delay to have passed and no
        // prompt open, as the prompts take the same buttons.
        if (JoyfulInput.IsJoystickControl && padControls && selectedIndex >= 0 && !oversaveWindow.activeSelf && !deleteWindow.activeSelf)
        {
            if (JoyfulInput.GetButtonDown("LeftClick", InputLibraryType.JOYSTICK))
            {
                DoAction();
            }
            if (JoyfulInput.GetButtonDown("AltClick", InputLibraryType.JOYSTICK))
            {
                RemoveSave();
            }
        }
        // Both buttons stay off while nothing is selected or the new-save row is selected, since
        // both cases leave the index at -1.
        actionButton.interactable = selectedIndex >= 0;
        deleteButton.interactable = selectedIndex >= 0;

        // Confirm counts only from the pad; cancel is taken from either input.
        var submit = JoyfulInput.GetButtonDown("LeftClick", InputLibraryType.JOYSTICK);
        var cancel = JoyfulInput.GetButtonDown("RightClick", InputLibraryType.BOTH) ||
            JoyfulInput.GetButtonDown("Cancel", InputLibraryType.BOTH);
        // Open prompts take cancel and confirm first; cancel closes the window only when no prompt
        // is open. The overwrite prompt takes no confirm in the frame whose confirm opened it.
        if (newNameWindow.activeSelf)
        {
            if (cancel)
            {
                newNameWindow.SetActive(false);
            }
        }
        else if (oversaveWindow.activeSelf)
        {
            if (cancel)
            {
                this.CancelOverwrite();
            }
            else if(submit && Time.frameCount != oversaveOpenedFrame)
            {
                this.Overwrite();
            }
        }
        else if (deleteWindow.activeSelf)
        {
            if (cancel)
            {
                this.CancelRemovingSave();
            }
            else if (submit)
            {
                this.ApplyRemovingSave();
            }
        }
        else if (cancel)
        {
            Hide();
        }
    }

    string notSupportedChars = "\\/:*?\"<>|";

    public void OnSaveNameChanged(InputField inputField)
    {
        // Drops every unsupported character, typed or pasted.
        if (inputField.text.Any(c => notSupportedChars.Contains(c)))
        {
            // Filters the text only when a forbidden character is present, so clean input is left
            // as it is.
            inputField.text = new string(inputField.text.Where(c => !notSupportedChars.Contains(c)).ToArray());
        }
    }
}
