using UnityEngine;
using UnityEngine.EventSystems;
using LanleTix;

/// <summary>
/// The kitchen's screen: the event system, the now-playing panel and the pause panel, whose
/// buttons call the public methods.
/// </summary>
public class GUIKitchen : Singleton<GUIKitchen>
{
	public EventSystem eventSystem;

	public GUINowPlaying nowPlaying;

	[SerializeField]
	private GameObject pausePanel;

	void Update()
	{
		if (GameManager.DuringGame && JoyfulInput.GetButtonDown("Pause", InputLibraryType.BOTH))
		{
			if (!GameManager.Paused)
			{
				GameManager.Paused = true;
				Time.timeScale = 0f;
				pausePanel.SetActive(true);
			}
			else if (pausePanel.activeSelf)
			{
				Resume();
			}
		}
	}

	public void Resume()
	{
		GameManager.Paused = false;
		Time.timeScale = 1f;
		pausePanel.SetActive(false);
	}

	/// <summary>
	/// The windows opened from the pause panel bring it back when closed; loading a game resumes.
	/// </summary>
	public void Save()
	{
		pausePanel.SetActive(false);
		GUISaveLoad.Me.Show(false, ShowPausePanel);
	}

	public void Load()
	{
		pausePanel.SetActive(false);
		GUISaveLoad.Me.Show(true, ShowPausePanel, Resume);
	}

	public void TutorialPhases()
	{
		pausePanel.SetActive(false);
		GUILoadTutorialPhase.Me.Show(ShowPausePanel, Resume);
	}

	public void QuickSave()
	{
		SaveLoadManager.Me.QuickSave();
	}

	private void ShowPausePanel()
	{
		pausePanel.SetActive(true);
	}
}
