/*
 * Drives the main menu. One instance publishes itself as Me, starts the menu music, loads settings
 * and reveals the scene in timed steps. It also offers button handlers that start, load or sandbox
 * a game, or open sub-panels. Selection is remembered per view: LastSelectedGameObject, fed by
 * GUIButtonInMainMenu.OnSelect, is filed under the main-button view or the level view depending on
 * which is active, and SelectButton restores the right one when the view changes. Sub-panels get
 * ShowMain as their close callback, which reactivates the menu and reselects a button.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainMenu: MonoBehaviour
{
    public static GameObject GameObject { get; private set; }
    public static MainMenu Me { get; private set; }

    [SerializeField]
    private GameObject main;

    [SerializeField]
    private GameObject mainButtons;

    [SerializeField]
    private GUISettings settings;

    [SerializeField]
    private GameObject levels;

    [SerializeField]
    private GUICredits credits;

    [SerializeField]
    private GUICookSchoolChoice cookSchool;

    [SerializeField]
    private GameObject mainDefautlGameObject;
    [SerializeField]
    private GameObject levelsDefaultGameObject;

    [SerializeField]
    private GUIFader backgroundFader;


    public GameObject movablesObject;

    private GameObject _lastSelectedObject;

    /// <summary>
    /// The setter files the value by view: while mainButtons is active it becomes the main-menu
    /// memory, otherwise it becomes the level memory.
    /// </summary>
    public GameObject LastSelectedGameObject
    {
        get { return _lastSelectedObject; }
        set
        {
            _lastSelectedObject = value;
            if (mainButtons.activeSelf)
            {
                _lastMainMenuObjectSelected = _lastSelectedObject;
            }
            else
            {
                _lastLevelSelected = _lastSelectedObject;
            }
        }
    }

    private GameObject _lastMainMenuObjectSelected;
    private GameObject _lastLevelSelected;

    /// <summary>
    /// Static, so it survives scene reloads. Only the first MainMenu runs the music volume
    /// start-up; later ones just reset the master volume to 1.
    /// </summary>
    private static bool StartVolumeExecuted = false;

    private void Awake()
    {
        Me = this;
        GameObject = gameObject;

        if (!StartVolumeExecuted)
        {
            MusicMenager.Me.StartVolume();
            StartVolumeExecuted = true;
        }
        else
        {
            MasterAudio.MasterVolumeLevel = 1.0F;
        }
    }

    /// <summary>
    /// Does nothing unless the main panel is active. If the current selection belongs to the view
    /// being left, it swaps to the other view's memory, or to that view's default when the memory
    /// is empty. Example: Play was selected among the main buttons, then ShowLevels hides them.
    /// Play equals the main memory and the level memory is null, so levelsDefaultGameObject is
    /// selected and stored as the level memory.
    /// </summary>
    private void SelectButton()
    {
        if (main.activeSelf)
        {
            if (levels.activeSelf)
            {
                if (LastSelectedGameObject == _lastMainMenuObjectSelected)
                {
                    LastSelectedGameObject = _lastLevelSelected == null ? levelsDefaultGameObject : _lastLevelSelected;
                }
            }
            else
            {
                if (LastSelectedGameObject == _lastLevelSelected)
                {
                    LastSelectedGameObject = _lastMainMenuObjectSelected == null ? mainDefautlGameObject : _lastMainMenuObjectSelected;
                }
            }

            GUIKitchen.Me.eventSystem.SetSelectedGameObject(LastSelectedGameObject);
        }
    }

    void Start()
    {
        SelectButton();
        StartCoroutine(StartMatters());
    }

    /// <summary>
    /// Each wait is followed by a DuringGame check. A game started in the meantime therefore stops
    /// the movables from showing and the background from fading.
    /// </summary>
    IEnumerator StartMatters()
    {

        if (settings != null)
        {
            settings.LoadAndApplySettings();
        }

        yield return new WaitForSeconds(0.4f);
        yield return new WaitForEndOfFrame();

        if (GameManager.DuringGame)
        {
            yield break;
        }

        SetMovablesObjectActive(true);

        yield return new WaitForSeconds(0.5f);
        yield return new WaitForEndOfFrame();

        if (GameManager.DuringGame)
        {
            yield break;
        }

        backgroundFader.FadeOut();
    }

    private void Update()
    {
        // Any vertical or D-pad input reselects the remembered button, bringing one back after the
        // selection was cleared or moved elsewhere.
        if (JoyfulInput.GetAxis("Vertical", InputLibraryType.BOTH) != 0 || JoyfulInput.GetAxis("DPadY", InputLibraryType.JOYSTICK) != 0)
        {
            SelectButton();
        }

    }

    public void NewGame(int level)
    {
        if (GameManager.DuringGame)
        {
            return;
        }

        // Clears the selection and hides the movables before the game manager takes over.
        GUIKitchen.Me.eventSystem.SetSelectedGameObject(null);
        SetMovablesObjectActive(false);
        LanleTix.Singleton<GameManager>.Me.NewGame(level);
    }

    public void NewGame()
    {
        if (GameManager.DuringGame)
        {
            return;
        }

        GUIKitchen.Me.eventSystem.SetSelectedGameObject(null);
        SetMovablesObjectActive(false);
        LanleTix.Singleton<GameManager>.Me.NewGame(0);
    }

    public void EmptyGame()
    {
        if (GameManager.DuringGame)
        {
            return;
        }

        // The passed callback turns on the first-person camera.
        LanleTix.Singleton<GameManager>.Me.EmptyGame(()=> {
            FpsCamera.Me.SetCameraActive(true);
        });
    }

    public void SandboxGame()
    {
        LanleTix.Singleton<GameManager>.Me.StartSandbox(() =>
        {
            FpsCamera.Me.SetCameraActive(true);
        });
    }

    public void CookSchool()
    {
        GUIKitchen.Me.eventSystem.SetSelectedGameObject(null);
        HideMain();
        cookSchool.Show(ShowMain);
    }

    public void Wydawka()
    {
        if (GameManager.DuringGame)
        {
            return;
        }

        LanleTix.Singleton<GameManager>.Me.LoadGame("wydawkaSave", true);
    }

    public void Settings()
    {
        GUIKitchen.Me.eventSystem.SetSelectedGameObject(null);
        HideMain();
        settings.Show(ShowMain);
    }

    public void LoadGame()
    {
        SetMovablesObjectActive(false);
        GUIKitchen.Me.eventSystem.SetSelectedGameObject(null);
        HideMain();
        // The first callback brings back the movables and the main panel; the second hides the
        // movables again.
        GUISaveLoad.Me.Show(true, () => { SetMovablesObjectActive(true); ShowMain(); }, () => SetMovablesObjectActive(false));
    }

    public void Credits()
    {
        if (credits)
        {
            GUIKitchen.Me.eventSystem.SetSelectedGameObject(null);
            HideMain();
            credits.Show(ShowMain);
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void SetMovablesObjectActive(bool active)
    {
        if (movablesObject)
        {
            movablesObject.SetActive(active);
        }

        // Products are shown again on both activation and deactivation whenever a Granary exists.
        if (Granary.Me)
        {
            Granary.Me.ShowAllProducts();
        }
    }

    private void ShowMain()
    {
        main.SetActive(true);
        SelectButton();
    }

    private void HideMain()
    {
        main.SetActive(false);
    }

    public void ShowLevels()
    {
        mainButtons.SetActive(false);
        levels.SetActive(true);

        SelectButton();
    }

    private void OnEnable()
    {
        // Runs before Start on the first enable and again on every re-enable, switching the music
        // to menu mode and restoring the selection.
        MusicMenager.Me.ChangeMusicSource(MusicMenager.MusicMode.MainMenu, false, false);
        SelectButton();
    }

    public void PlayMenuClickSound()
    {
        MasterAudio.PlaySound("MenuClick");
    }
}
