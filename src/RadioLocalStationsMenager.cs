using System.Collections.Generic;
using UnityEngine;

public class RadioLocalStationsMenager : MonoBehaviour
{
    private Radio radio;
    public List<RadioStation> stations;
    public RadioStation currentStation;

    public int CurrentStationID { get; set; }

    /// <summary>
    /// Collects RadioStation components on the same object into the serialized list, appending to
    /// any entries set in the inspector.
    /// </summary>
    private void Awake()
    {
        radio = GetComponent<Radio>();
        RadioStation[] rs = GetComponents<RadioStation>();
        foreach(RadioStation r in rs)
        {
            stations.Add(r);
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Requires at least one station; an empty list throws here.
        currentStation = stations[0];
        foreach (RadioStation rs in stations)
        {
            rs.OnTrackChange += trackChangeHandler;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Wznawia granie gdy zmienil sie utwor na obecnie sluchanej stacji
    /// </summary>
    private void trackChangeHandler(RadioStation rs, AudioClip au)
    {
        if (radio.TurnedOn && currentStation == rs)
        {
            radio.LocalSpeaker.Stop();
            Play();
        }
    }

    /// <summary>
    /// Wysyla info o zmienionym utworze do gui kuchni
    /// </summary>
    private void SendInfoToGUI()
    {
        TrackInfo t = currentStation.GetCurrentSongInfo();
        GUIKitchen.Me.nowPlaying.Show(currentStation.Title,t.Title, t.Author);
    }

    /// <summary>
    /// Przechodzi do nastepnej stacji, obslugiwacz przysku dla obudowy
    /// </summary>
    public void NextStation()
    {
        // Wraps around: next from the last station goes to 0, previous from 0 goes to the last.
        if(CurrentStationID == stations.Count - 1)
        {
            PlayLocalStationNumber(0); 
        }
        else
        {
            PlayLocalStationNumber(CurrentStationID + 1);
        }
    }

    public void PrevStation()
    {
        if (CurrentStationID == 0)
        {
            PlayLocalStationNumber((stations.Count - 1));
        }
        else
        {
            PlayLocalStationNumber(CurrentStationID - 1);
        }
    }

    /// <summary>
    /// Wlacza dowolna stacje lokalna
    /// </summary>
    /// <param name="index">ID stacji do wlaczenia od 0 do rozmiaru listy stacji</param>
    public void PlayLocalStationNumber(int index)
    {
        if (stations.Count == 0)
        {
            CurrentStationID = -1;
            currentStation = null;
        }
        else
        {
            if(index<0)
            {
                index = 0;
            }
            else if(index >= stations.Count)
            {
                index = stations.Count - 1;
            }
            currentStation = stations[index];
            CurrentStationID = index;
            radio.LocalSpeaker.Stop();
            Play();
        }
    }


    /// <summary>
    /// Synchronizuje piosenke oraz czas kawalka z rozglosnia
    /// </summary>
    public void SyncWithStation()
    {
        // Joins the station mid-song, as if the broadcast continued while the radio was tuned
        // elsewhere.
        radio.LocalSpeaker.clip = currentStation.CurrentSong;
        radio.LocalSpeaker.time = currentStation.TimeOnCurrentSong;
        // Only the target is set; the dial glides there through InterpolateFrequency.
        radio.targetFrequency = currentStation.Frequency;
    }

    /// <summary>
    /// Gra muzyke
    /// </summary>
    public void Play()
    {
        SyncWithStation();
        radio.LocalSpeaker.Play();
        SendInfoToGUI();
    }

}
