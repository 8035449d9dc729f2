/*
 * Simulates a broadcast station that keeps running even when nobody is listening. Each frame it
 * advances the position within its current clip and, in normal-stations mode, moves to the next
 * track when the clip ends, wrapping at the end of the list. Track changes raise OnTrackChange,
 * which the local stations manager uses to restart the speaker for the station being heard.
 * TrackInfo parses "Title|Author" strings for the now-playing display.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadioStation : MonoBehaviour
{
    public int id;
    public string Title;
    public List<AudioClip> tracks;
    public List<string> trackInfoStrings;
    public List<TrackInfo> trackInfos = new List<TrackInfo>();
    public float Frequency = 88.8f;
    private Radio radio;

    public int CurrentSongID { get; private set; }
    [SerializeField]
    private AudioClip currentSong;
    public AudioClip CurrentSong
    {
        get
        {
            return currentSong;
        }

        set
        {
            currentSong = value;
        }
    }

    [SerializeField]
    private float timeOnCurrentSong;
    public float TimeOnCurrentSong
    {
        get
        {
            return timeOnCurrentSong;
        }

        set
        {
            timeOnCurrentSong = value;
        }
    }

    private void Awake()
    {
        // This selects track 0 before the radio reference is set and before the local stations
        // manager subscribes in its Start.
        PlayTrackNumber(0);
        radio = GetComponent<Radio>();
    }

    // Use this for initialization
    void Start ()
    {
        foreach(string s in trackInfoStrings)
        {
            trackInfos.Add(new TrackInfo(s));
        }

        // Pads the list with empty entries, which TrackInfo turns into UNKNOWN, so that
        // GetCurrentSongInfo has an entry for each track. Example: 5 tracks and 3 strings add 2
        // entries.
        if(trackInfos.Count < tracks.Count)
        {
            for(int i = 0; i < tracks.Count - trackInfoStrings.Count; i++)
            {
                trackInfos.Add(new TrackInfo(string.Empty));
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        timeOnCurrentSong +=  Time.unscaledDeltaTime;
        // Tracks advance only in normal-stations mode; in other modes the time keeps growing past
        // the song length. A station with no tracks has none to advance.
        if (currentSong != null && timeOnCurrentSong > currentSong.length && radio.ActualMode == Radio.Mode.NormalStations)
        {
            PlayNextTrack();
        }
    }

    /// <summary>
    /// Zwraca info o utworze
    /// </summary>
    public TrackInfo GetCurrentSongInfo()
    {
        // CurrentSongID is -1 when the station has no tracks, so this needs at least one track.
        return trackInfos[CurrentSongID];
    }

    /// <summary>
    /// odtwarza dana piosenke i ustawia czas na dany parametr
    /// </summary>
    public void PlayTrackNumber(int index, float time = 0)
    {
        // An out-of-range index is clamped, so 7 with 5 tracks plays track 4. The position is then
        // set to time and listeners are notified.
        if (tracks.Count == 0)
        {
            CurrentSongID = -1;
            CurrentSong = null;
        }
        else
        {
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= tracks.Count)
            {
                index = tracks.Count - 1;
            }
            CurrentSong = tracks[index];
            CurrentSongID = index;
            TimeOnCurrentSong = time;

            if (OnTrackChange != null)
            {
                OnTrackChange(this, CurrentSong);
            }
        }
    }
    
    /// <summary>
    /// odtwarza nastepny track
    /// </summary>
    public void PlayNextTrack()
    {
        if(CurrentSongID == tracks.Count -1)
        {
            PlayTrackNumber(0);
        }
        else
        {
            PlayTrackNumber(CurrentSongID + 1);
        }
    }


    public event RadioTrackChangeAction OnTrackChange;
}

/// <summary>
/// Splits on '|' and trims: "Song | Band" gives Title "Song" and Author "Band". A missing or blank
/// part becomes UNKNOWN, and any parts after the second are ignored.
/// </summary>
public class TrackInfo
{
    public string Title { get; private set; }
    public string Author { get; private set; }

    public TrackInfo(string s)
    {
        var parts = s.Split('|');
        if (parts.Length < 1 || parts[0].Trim()==string.Empty)
        {
            Title = "UNKNOWN";
        }
        else
        {
            Title = parts[0].Trim();
        }

        if (parts.Length < 2 || parts[1].Trim() == string.Empty)
        {
            Author = "UNKNOWN";
        }
        else
        {
            Author = parts[1].Trim();
        }
    }



}
