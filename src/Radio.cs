/*
 * Runs an in-game radio with three sources: scene-local stations, the player's own music folder
 * and internet streams. Each source is handled by a sibling component that Radio calls into, and
 * the own-music and internet managers subscribe to its OnModeChange and OnTurnOff events to stop
 * their playback. A left click turns the radio on or cycles modes, a right click turns it off, and
 * the scroll inputs change station or song. Each frame the tuner pointer and selector ease toward
 * targetFrequency and are rotated between two fixed angles. Save data records power, mode and each
 * local station's track position, and AfterLoad restores them and turns the radio back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

[RequireComponent(typeof(RadioOwnMusicMenager))]
[RequireComponent(typeof(RadioInternetMenager))]
[RequireComponent(typeof(RadioLocalStationsMenager))]
public class Radio : Clickable
{
    /// <summary>
    /// Declaration order is not the cycling order; NextMode steps NormalStations to OwnMusic to
    /// InternetStations and back to NormalStations.
    /// </summary>
    public enum Mode { InternetStations, OwnMusic, NormalStations }

    /// <summary>
    /// Set true only inside DelayForTurningOn, one frame-end after TurnOn, and set false by
    /// TurnOff.
    /// </summary>
    public bool TurnedOn { get; private set; }
    /// <summary>
    /// Updated by OnHover so that Update only accepts station-change input while the radio is
    /// hovered.
    /// </summary>
    private bool hovered = false;

    public uAudio.uAudioPlayer uAudio;
    public uAudio.uAudioStreamer uAudioStream;
    public AudioSource LocalSpeaker;
    public AudioSource uAudioSpeaker;
    public Transform pointer;
    public Transform tunerSellector;

    private Quaternion pointerStartRotation;
    private Quaternion tunerSellectorStartRotation;

    public float FrequencyRange;    // przy clasycznych stacjach odleglosc miedzy stkacjami
    [SerializeField]
    private Light lighting;
        
    public Mode ActualMode;

    private RadioOwnMusicMenager OwnMusic;
    private RadioInternetMenager InternetMusic;
    private RadioLocalStationsMenager LocalStations;

    /// <summary>
    /// Dial angles at the two ends of the band; SetFrequency maps 88 to 100 degrees and 108 to -65
    /// degrees.
    /// </summary>
    private float angle88 = 100f;
    private float angle108 = -65f;

    public float MinFrequency = 88.0f;
    public float MaxFrequency = 108.0f;
    /// <summary>
    /// Frequency the dial eases toward; the local stations manager sets it from the current
    /// station's Frequency.
    /// </summary>
    public float targetFrequency = 100.0f;
    private float currentFrequency = 100.0f;

    /// <summary>
    /// Last volume read from PlayerPrefs, reapplied on each turn-on without another read.
    /// </summary>
    private float musicVolume = 1.0f;

    /// <summary>
    /// Reads only the local speaker but writes both, so setting it keeps the two speakers at the
    /// same level.
    /// </summary>
    public float Volume
    {
        get
        {
            return LocalSpeaker.volume;
        }

        set
        {
            LocalSpeaker.volume = value;
            uAudioSpeaker.volume = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Speakers come from the shared music manager and replace any inspector assignment; the
        // uAudio player is taken from the scene's streamer and routed to uAudioSpeaker.
        LocalSpeaker = MusicMenager.Me.RadioLocal;
        uAudioSpeaker = MusicMenager.Me.RadiouAudio;
        OwnMusic = GetComponent<RadioOwnMusicMenager>();
        InternetMusic = GetComponent<RadioInternetMenager>();
        LocalStations = GetComponent<RadioLocalStationsMenager>();

        uAudioStream = UnityEngine.Object.FindObjectOfType<uAudio.uAudioStreamer>();
        uAudio = uAudioStream.my_uAudioPlayer;
        uAudio.myAudioSource = uAudioSpeaker;

        // Start rotations are stored so SetFrequency can rotate from a fixed base each time
        // instead of adding to the previous rotation.
        pointerStartRotation = pointer.rotation;
        tunerSellectorStartRotation = tunerSellector.rotation;
        UpdateVolume(true);
    }

        // Update is called once per frame
        void Update()
    {
        // While the game is paused, neither input handling nor dial easing runs.
        if(GameManager.Paused)
        {
            return;
        }

        if (hovered && TurnedOn)
        {
            // Both inputs only step forward, since ChangeStation is called with its default of
            // true.
            if(JoyfulInput.GetButtonDown("ScrollUp",InputLibraryType.JOYSTICK) || JoyfulInput.GetButtonDown("AltClick", InputLibraryType.KEYBOARD))
            {
                ChangeStation();
            }
        }

        if (TurnedOn)
        {
            InterpolateFrequency();
        }
    }

    /// <summary>
    /// When off, a click turns the radio on; when on, it advances the mode. The hover call
    /// afterward re-applies the hovered state.
    /// </summary>
    public override void OnLeftClick()
    {
        base.OnLeftClick();

        MasterAudio.PlaySound3DAtTransformAndForget("RadioClick", transform);

        if (TurnedOn)
        {
            NextMode();
        }
        else
        {
            TurnOn();
        }

        OnHover(true, true, true);
    }

    public override void OnRightClick()
    {
        base.OnRightClick();

        MasterAudio.PlaySound3DAtTransformAndForget("RadioClick", transform);

        if (TurnedOn)
        {
            TurnOff();
        }
    }

    /// <summary>
    /// Only own-music mode consumes the scroll, and only while on; returning false leaves the
    /// scroll unhandled.
    /// </summary>
    public override bool OnScroll(bool next)
    {
        MasterAudio.PlaySound3DAtTransformAndForget("RadioClick", transform);
        switch (ActualMode)
        {
            case Mode.OwnMusic:
                if (TurnedOn)
                {
                    if (next)
                    {
                        OwnMusic.NextSong();
                    }
                    else
                    {
                        OwnMusic.PrevSong();
                    }
                    return true;
                }
                return false;
            default:
                return false;
        }
    }

    public void NextMode()
    {
        // The event fires before ActualMode changes, so the subscribed Stop handlers end playback
        // of the mode being left; both speakers are stopped as well.
        OnModeChange();

        LocalSpeaker.Stop();
        uAudioSpeaker.Stop();

        switch (ActualMode)
        {
            case Radio.Mode.NormalStations:
                ActualMode = Mode.OwnMusic;
                OwnMusic.Play();
                break;
            case Radio.Mode.OwnMusic:
                ActualMode = Mode.InternetStations;
                InternetMusic.Play();
                break;
            case Radio.Mode.InternetStations:
                ActualMode = Mode.NormalStations;
                LocalStations.Play();
                break;
        }
    }

    /// <summary>
    /// Sends next or previous to whichever manager owns the current mode.
    /// </summary>
    private void ChangeStation(bool next = true)
    {
        switch (ActualMode)
        {
            case Mode.NormalStations:
                if (next)
                {
                    LocalStations.NextStation();
                }
                else
                {
                    LocalStations.PrevStation();
                }
                break;
            case Mode.InternetStations:
                if (next)
                {
                    InternetMusic.NextStation();
                }
                else
                {
                    InternetMusic.PrevStation();
                }
                break;
            case Mode.OwnMusic:
                if (next)
                {
                    OwnMusic.NextSong();
                }
                else
                {
                    OwnMusic.PrevSong();
                }
                break;
        }
    }

    public override void OnHover(bool over, bool beforeClick, bool lookForRange = true)
    {
        // lookForRange is always passed to the base as true, whatever the caller gives.
        base.OnHover(over, beforeClick, true);
        hovered = over;
    }

    /// <summary>
    /// Returns false when already on. Otherwise it schedules the turn-on and returns true before
    /// TurnedOn is set, so a caller that needs the on state should pass a callback.
    /// </summary>
    public bool TurnOn(Action callback = null)
    {
        if (TurnedOn == true)
        {
            return false;
        }

        this.StartCoroutine(DelayForTurningOn(callback));
        return true;
    }

    IEnumerator DelayForTurningOn(Action callback = null)
    {
        // Power-on and playback are deferred to the end of the frame; the callback runs only after
        // the current mode's Play.
        yield return new WaitForEndOfFrame();
        UpdateVolume(false);
        TurnedOn = true;
        if (lighting != null)
        {
            lighting.gameObject.SetActive(true);
        }

        switch (ActualMode)
        {
            case Mode.OwnMusic:
                OwnMusic.Play();
                break;
            case Mode.InternetStations:
                InternetMusic.Play();
                break;
            case Mode.NormalStations:
                LocalStations.Play();
                break;
        }

        if(callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Returns false when already off. OnTurnOff lets the subscribed managers stop their own
    /// playback before both speakers are stopped.
    /// </summary>
    public bool TurnOff()
    {
        if (TurnedOn == false)
        {
            return false;
        }

        TurnedOn = false;

        if (lighting != null)
        {
            lighting.gameObject.SetActive(false);
        }

        OnTurnOff();

        LocalSpeaker.Stop();
        uAudioSpeaker.Stop();

        return true;
    }

    /// <summary>
    /// Maps the 88–108 band linearly onto the dial angles. Example: 98 gives (98-88)/20 = 0.5, then
    /// 100 + 0.5*(-165) = 17.5 degrees. Values outside the band extrapolate past the end angles.
    /// </summary>
    public void SetFrequency(float freq)
    {
        pointer.rotation = pointerStartRotation;
        tunerSellector.rotation = tunerSellectorStartRotation;

        float kat = (freq - 88.0f) / 20.0f;
        kat = angle88 + kat * (angle108 - angle88);

        pointer.Rotate(0.0f, kat, 0.0f);
        tunerSellector.Rotate(0.0f, kat, 0.0f);
    }

    /// <summary>
    /// Each frame the current frequency moves by Time.deltaTime of the remaining gap. For example,
    /// going from 100 toward 90 at deltaTime 0.02 gives 99.8. Within 0.3 of the target it snaps to
    /// it, and the dial is redrawn on every call.
    /// </summary>
    private void InterpolateFrequency()
    {
        if (Mathf.Abs(currentFrequency - targetFrequency) < 0.3f)
        {
            currentFrequency = targetFrequency;
        }
        else if (Mathf.Abs(currentFrequency - targetFrequency) < 0.01f)
        {
            return;
        }
        else
        {
            currentFrequency = Mathf.Lerp(currentFrequency, targetFrequency, Time.deltaTime);
        }
        SetFrequency(currentFrequency);
    }

    /// <summary>
    /// Updatuje glosnosc w zaleznosci od tego jaka ma PlayerPrefs oraz od tego w jakim jest stanie
    /// </summary>
    /// <param name="readPrefs">Czy aktualizowac tez prefsy</param>
    public void UpdateVolume(bool readPrefs = false)
    {
        if (readPrefs)
        {
            // The musicVol key falls back to 1 when it is absent.
            musicVolume = PlayerPrefs.GetFloat("musicVol", 1.0f);
        }

        Volume = musicVolume;
    }
    
    /// <summary>
    /// Raised by NextMode and TurnOff; the internet and own-music managers subscribe their Stop
    /// methods.
    /// </summary>
    public event RadioModeChangeAction OnModeChange;
    public event RadioOnTuringOff OnTurnOff;

    /// <summary>
    /// Captures power, mode, the selected local station, and each local station's song index and
    /// position within that song.
    /// </summary>
    public ISaveable SaveYourself()
    {
        RadioSave save = new RadioSave();
        save.on = TurnedOn;
        save.stationId = LocalStations.CurrentStationID;
        save.stations = new List<RadioSave.RadioStationSave>();
        save.mode = ActualMode;

        foreach(RadioStation rs in LocalStations.stations)
        {
            RadioSave.RadioStationSave ssave = new RadioSave.RadioStationSave();
            ssave.id = rs.id;
            ssave.currentSong = rs.CurrentSongID;
            ssave.currentSongTime = rs.TimeOnCurrentSong;
            save.stations.Add(ssave);
        }

        return save;
    }

    /// <summary>
    /// Save record for the radio. Only AfterLoad does work; the binary hooks report no data.
    /// </summary>
    public class RadioSave : ISaveable
    {
        [Header("Radio")]
        public bool on;
        public int stationId;
        public List<RadioStationSave> stations;
        public Mode mode;

        /// <summary>
        /// Finds the stations manager and the radio in the scene and restores each station that has
        /// a saved entry with a matching id. Stations without a saved entry keep their current
        /// state. If the radio was saved on, it selects the mode and station and turns on.
        /// </summary>
        public void AfterLoad()
        {
            RadioLocalStationsMenager rLoc = GameObject.FindObjectOfType<RadioLocalStationsMenager>();
            Radio rmain = GameObject.FindObjectOfType<Radio>();
            if (rLoc != null)
            {
                foreach (RadioStation s in rLoc.stations)
                {
                    RadioStationSave ssave = stations.Find((RadioStationSave sss) => { return sss.id == s.id; });
                    if (ssave != null)
                    {
                        s.PlayTrackNumber(ssave.currentSong, ssave.currentSongTime);
                    }
                }
                if (on)
                {
                    rmain.ActualMode = mode;
                    rLoc.CurrentStationID = stationId;
                    // stationId indexes the list directly, so it has to be within the station
                    // count.
                    rLoc.currentStation = rLoc.stations[stationId];
                    // The callback re-reads musicVol once the deferred turn-on has finished.
                    rmain.TurnOn(() =>
                    {
                        rmain.UpdateVolume(true);
                    });
                }
            }
            else
            {
                Debug.LogError("LOAD: Missing Radio");
            }
        }

        public void BeforeSave()
        {
        }

        /// <summary>
        /// Returns false with no data, so the radio contributes no binary part.
        /// </summary>
        public bool BinaryData(out int id, out byte[] data)
        {
            data = null;
            id = int.MinValue;
            return false;
        }

        public void DeserializeBinary(Dictionary<int, byte[]> data)
        {
        }

        /// <summary>
        /// Per-station record, matched back to a station by id on load.
        /// </summary>
        [Serializable]
        public class RadioStationSave
        {
            public int id;
            public int currentSong;
            public float currentSongTime;
        }
    }
}
