using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Music volume ("musicVol") and own-music folder ("OwnMusicPath"); the panel's values are stored
/// and applied when it is closed.
/// </summary>
public class GUISettings : MonoBehaviour
{
	[SerializeField]
	private Slider musicVolume;
	[SerializeField]
	private InputField ownMusicPath;

	private Action onClose;

	/// <summary>
	/// The radio and its own-music player read the stored settings themselves when they start.
	/// </summary>
	public void LoadAndApplySettings()
	{
		MusicMenager.Me.StartVolume();
	}

	public void Show(Action onClose)
	{
		this.onClose = onClose;
		musicVolume.value = PlayerPrefs.GetFloat("musicVol", 1.0f);
		ownMusicPath.text = FindObjectOfType<RadioOwnMusicMenager>().path;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		PlayerPrefs.SetFloat("musicVol", musicVolume.value);
		LoadAndApplySettings();
		FindObjectOfType<Radio>().UpdateVolume(true);

		RadioOwnMusicMenager ownMusic = FindObjectOfType<RadioOwnMusicMenager>();
		if (ownMusicPath.text != ownMusic.path)
		{
			PlayerPrefs.SetString("OwnMusicPath", ownMusicPath.text);
			ownMusic.ChangeFolder(ownMusicPath.text);
		}

		gameObject.SetActive(false);
		onClose();
	}
}
