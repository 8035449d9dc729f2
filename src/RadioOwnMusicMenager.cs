/*
 * Plays audio files through the radio's uAudio player, taken from the folder saved under
 * OwnMusicPath or from a default folder under common documents. Start loads the folder's matching
 * files and picks the starting song, ignoring the stored index when the folder is new or changed.
 * Play loads the selected file from its start and sets Working. While Working is set, Update
 * counts unscaled time and moves to the next song one second before the reported length. The
 * radio's mode-change and turn-off events call Stop, and a track list is shown while this object
 * is hovered in own-music mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[RequireComponent(typeof(uAudio.uAudioPlayer))]
public class RadioOwnMusicMenager : MonoBehaviour
{
    public string defaultPath
    {
        get
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\DorvoNor\CookingSim\Music";
        }
    }
    public RadioMP3Player mp3List;
    public string path;
    public List<string> MusicPaths; 
    /// <summary>
    /// True when the folder is the default or has just been changed, which makes
    /// GetLastOwnSelectedMusic return 0.
    /// </summary>
    private bool pathChangedLastTime;

    public string[] AllowedMusicFileExtenstion;
    public bool Working = false;

    private float SongTime;
    private Radio radio;

    public int ActualSong;
    public float FrequencyStep;

    /// <summary>
    /// Needs Start to have run first, since Start creates MusicPaths and looks up radio. The new
    /// folder is not written to PlayerPrefs here.
    /// </summary>
    public void ChangeFolder(string _path)
    {
        path = _path;
        pathChangedLastTime = true;
        LoadAllMusic();
        ActualSong = GetLastOwnSelectedMusic();
    }

    /// <summary>
    /// Creates the default folder so that it exists whenever Start falls back to it.
    /// </summary>
    private void Awake()
    {
        if (!Directory.Exists(defaultPath))
        {
            Directory.CreateDirectory(defaultPath);
        }
    }

    void Start ()
    {
        MusicPaths = new List<string>();
        radio = GetComponent<Radio>();
        radio.OnModeChange += Stop;
        radio.OnTurnOff += Stop;
        SongTime = 0;

        if (PlayerPrefs.HasKey("OwnMusicPath"))
        {
            path = PlayerPrefs.GetString("OwnMusicPath");
            pathChangedLastTime = false;
        }
        else
        {
            pathChangedLastTime = true;
            path = defaultPath;
        }

        LoadAllMusic();
        ActualSong = GetLastOwnSelectedMusic();


    }
	
	// Update is called once per frame
	void Update ()
    {

        // Sluchanie piosenki
        if (Working)
        {
            SongTime += Time.unscaledDeltaTime;
            // For example, a 180-second song advances once SongTime reaches 179.
            if (SongTime >= radio.uAudio.SongLength - 1)
            {
                NextSong();
            }
        }

        // With nothing hovered, the list keeps whatever visibility it already had.
        if (LanleTix.Singleton<KitchenInput>.Me.CurrentHovered == null)
        {
            return;
        }

        // Pokazywanie listy utworow w radiu
        if (LanleTix.Singleton<KitchenInput>.Me.CurrentHovered.gameObject == this.gameObject && radio.ActualMode == Radio.Mode.OwnMusic && MusicPaths.Count > 0 && radio.TurnedOn)
        {
            mp3List.gameObject.SetActive(true);
        }
        else
        {
            mp3List.gameObject.SetActive(false);
        }
    }

    private void LoadAllMusic()
    {
        MusicPaths.Clear();
        
        if(!Directory.Exists(path))
        {
            return;
        }

        // Only the folder's top level is listed, and each file is kept only if IsMusic accepts it.
        var songs = Directory.GetFiles(path);


        foreach(string song in songs)
        {
            if(IsMusic(song))
            {
                MusicPaths.Add(song);
            }
        }

        FrequencyStep = radio.FrequencyRange / MusicPaths.Count;

    }

    private bool IsMusic(string file)
    {
        // Only the last three characters are compared, exactly and case-sensitively, so entries
        // must look like "mp3" without a dot; "song.MP3" does not match "mp3".
        var fileEnding = file.Substring(file.Length - 3);
        foreach(string extension in AllowedMusicFileExtenstion)
        {
            if (extension == fileEnding)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// With no songs it only shows a message. Otherwise it restarts the selected file at zero;
    /// passing true skips moving the list to that song.
    /// </summary>
    public void Play(bool ActivateMovingInMP3player = false)
    {
        if(MusicPaths.Count == 0)
        {
            GUIKitchen.Me.nowPlaying.Show(Localization.Get("mp3_player"), Localization.Get("mp3_radio_without_music"));
            return;
        }
        radio.uAudio.Stop();

        radio.uAudio.LoadFile(MusicPaths[ActualSong]);
        radio.uAudio.Play(TimeSpan.FromSeconds(0));

        Working = true;

        //muzyki wlasne i zwykle radio nie mozna zapuszczac jednoczesnie
        //wiec wyciszamy wszystko z radia
        radio.LocalSpeaker.Stop();

        mp3List.LoadText(MusicPaths.ToArray());
        if (!ActivateMovingInMP3player)
        {
            mp3List.SetSong(ActualSong);
        }
        GUIKitchen.Me.nowPlaying.Hide();
    }

    /// <summary>
    /// Also resets SongTime so the next Play counts from zero.
    /// </summary>
    public void Stop()
    {
        radio.uAudio.Stop();
        mp3List.gameObject.SetActive(false);
        Working = false;
        SongTime = 0;
    }

    private int GetLastOwnSelectedMusic()
    {
        // A stored index past the folder's songs (some removed since) also falls back to 0.
        if(pathChangedLastTime || !PlayerPrefs.HasKey("OwnMusicLastSelectedSong") || PlayerPrefs.GetInt("OwnMusicLastSelectedSong") >= MusicPaths.Count)
        {
            return 0;
        }
        return PlayerPrefs.GetInt("OwnMusicLastSelectedSong");
    }

    /// <summary>
    /// Ignored while the list is moving. Wraps from the last song to 0 and restarts playback.
    /// </summary>
    public void NextSong()
    {
        if(mp3List.IsMoving)
        {
            return;
        }

        ActualSong++;
        if (ActualSong >= MusicPaths.Count)
        {
            ActualSong = 0;
        }
        SongTime = 0;
        Play();
    }

    /// <summary>
    /// Ignored while the list is moving. Wraps from 0 to the last song.
    /// </summary>
    public void PrevSong()
    {
        if (mp3List.IsMoving)
        {
            return;
        }

        ActualSong--;
        if (ActualSong <= -1)
        {
            ActualSong = MusicPaths.Count -1 ;
        }
        SongTime = 0;
        Play();
    }
}
