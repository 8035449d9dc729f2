using UnityEngine;
using LanleTix;

/// <summary>
/// Holds the radio's speakers and plays the menu music at the "musicVol" volume.
/// </summary>
public class MusicMenager : Singleton<MusicMenager>
{
	public enum MusicMode { MainMenu }

	public AudioSource RadioLocal;
	public AudioSource RadiouAudio;

	[SerializeField]
	private AudioSource menuSource;
	[SerializeField]
	private AudioClip menuMusic;

	public void StartVolume()
	{
		menuSource.volume = PlayerPrefs.GetFloat("musicVol", 1.0f);
	}

	/// <summary>
	/// The menu music starts unless it is already playing and restart is false; stopRadio also
	/// silences the radio's speakers.
	/// </summary>
	public void ChangeMusicSource(MusicMode mode, bool restart, bool stopRadio)
	{
		if (stopRadio)
		{
			RadioLocal.Stop();
			RadiouAudio.Stop();
		}

		if (restart || !menuSource.isPlaying)
		{
			menuSource.clip = menuMusic;
			menuSource.Play();
		}
	}
}
