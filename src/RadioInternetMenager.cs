/*
 * Plays internet radio streams from a list kept in a text file under the common documents folder,
 * one "link;name" per line. The file is created from the default arrays when it is missing. Setup
 * waits until the end of the first frame, by which time Radio's Start has assigned the shared
 * uAudio streamer, and then subscribes Stop to the radio's mode-change and turn-off events. Play
 * stops both uAudio objects, resolves the selected link, starts the streamer and shows the
 * stream's name. NextStation and PrevStation wrap the index around the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RadioInternetMenager : MonoBehaviour
{
    public GameObject[] StreamList;
    public string[] StreamsPath;
    public string[] StreamsNames;
    public string[] DefaultLinkStreams;
    public string[] DefaultStreamNames;
    private Radio radio;
    public char separator = ';';

    private int ActualStream;
    private float FrequencyStep;

    private void Awake()
    {
        StartCoroutine(DelayToSetInternetRadio());
    }

    IEnumerator DelayToSetInternetRadio()
    {
        yield return new WaitForEndOfFrame();

        radio = GetComponent<Radio>();
        radio.OnTurnOff += Stop;

        LoadFile();

        ActualStream = 0;
        FrequencyStep = radio.FrequencyRange / StreamsPath.Length;
        
        radio.OnModeChange += Stop;
        radio.uAudioStream.maxBufferTime = 30;
        radio.uAudioStream.ForceBuffering = true;
        radio.uAudioStream.sendPlaybackState += Play;
    }

    private void LoadFile()
    {
        string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\DorvoNor\CookingSim\RadioStreamsPaths.txt";
        string dirPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\DorvoNor\CookingSim";

        // Jezalei katalogu nie ma to go tworzymy
        if(!Directory.Exists(dirPath))
        {
            Directory.CreateDirectory(dirPath);
        }

        //Jezeli nie ma pliku to tworzymy go i wpisujemy do niego defaultowe radia
        if (!File.Exists(path))
        {
            // Defaults are written in pairs, so DefaultStreamNames needs at least as many entries
            // as DefaultLinkStreams.
            using (StreamWriter sw = File.CreateText(path))
            {
                for(int i = 0; i < DefaultLinkStreams.Length; i++)
                {
                    sw.WriteLine(DefaultLinkStreams[i] + separator + DefaultStreamNames[i]);
                }
            }
        }

        // Each line is split on separator: "link;Name" gives the path "link" and the name "Name".
        string[] lines = File.ReadAllLines(path);
        StreamsPath = new string[lines.Length];
        StreamsNames = new string[lines.Length];
        int x = 0;
        foreach (var s in lines)
        {
            var xs = s.Split(separator);
            
            // A line with an empty link, such as a blank line, clears both arrays and stops
            // reading, so no stream is kept at all.
            if (string.IsNullOrEmpty(xs[0]))
            {
                StreamsPath = new string[0];
                StreamsNames = new string[0];
                return;
            }
            StreamsPath[x] = xs[0];
            // A line without a separator is named by its link.
            StreamsNames[x] = xs.Length > 1 ? xs[1] : xs[0];
            x++;
        }
    }

    /// <summary>
    /// Writes the current arrays back in the same format that LoadFile reads.
    /// </summary>
    public void SaveStreamsToFile()
    {
        string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\DorvoNor\CookingSim\RadioStreamsPaths.txt";
        string[] lines = new string[StreamsPath.Length];
        for (int i = 0; i < StreamsPath.Length; i++)
        {
            lines[i] = StreamsPath[i] + separator + StreamsNames[i];
        }
        File.WriteAllLines(path, lines);
    }

    public void Play(uAudio.uAudio_backend.PlayBackState v)
    {
    }

    public void Play()
    {
        try
        {
            // This read throws when the list is empty, which lands in the catch and shows the
            // no-streams message instead of playing.
            string streamPath = StreamsPath[0];

            if (radio.uAudio.PlaybackState != uAudio.uAudio_backend.PlayBackState.Stopped)
            {
                radio.uAudio.Stop();
            }

            if (radio.uAudioStream.PlaybackState != uAudio.uAudio_backend.PlayBackState.Stopped)
            {
                radio.uAudioStream.Stop();
            }

            if (radio.uAudioStream.PlaybackState != uAudio.uAudio_backend.PlayBackState.Playing)
            {
                // jesli stream nie jest podlaczony do radia to robimy to
                loadLinkFile(StreamsPath[ActualStream]);

                // a nastepnie gramy
                radio.uAudioStream.Play();
            }

            GUIKitchen.Me.nowPlaying.Show(Localization.Get("internet_radio"), StreamsNames[ActualStream]);
        }
        catch
        {
            // Any exception in the block ends here, including an invalid URL read from a link
            // file.
            GUIKitchen.Me.nowPlaying.Show(Localization.Get("internet_radio"), Localization.Get("internet_radio_without_streams"));
        }
    }

    /// <summary>
    /// Wraps past the end: with three streams, index 2 goes to 0.
    /// </summary>
    public void NextStation()
    {
        Stop();
        ActualStream++;
        if (ActualStream >= StreamsPath.Length)
        {
            ActualStream = 0;
        }

        Play();
    }

    /// <summary>
    /// Going below 0 wraps to the last stream. With an empty list the index becomes -1, and Play
    /// falls into its catch.
    /// </summary>
    public void PrevStation()
    {
        Stop();
        ActualStream--;
        if (ActualStream < 0)
        {
            ActualStream = StreamsPath.Length - 1;
        }
        Play();
    }

    public void Stop()
    {
        radio.uAudioStream.Stop();
    }

    private void OnDestroy()
    {
        Stop();
    }

    void OnApplicationQuit()
    {
        Stop();
    }

    /// <summary>
    /// If the path names an existing local file, its first line is taken as the URL and normalized
    /// through Uri; an empty file yields an empty string. Any other path goes to the streamer
    /// unchanged. The resolved value is also returned.
    /// </summary>
    string loadLinkFile(string fileIN)
    {
        if (File.Exists(fileIN))
        {
            string[] lines  = File.ReadAllLines(fileIN);

            if (lines.Length > 0)
            {
                string url = lines[0];
                Uri uri = new Uri(url);
                fileIN = uri.ToString();
            }
            else
                fileIN = string.Empty;
        }

        LoadFile(fileIN);

        return fileIN;
    }

    public void LoadFile(string targetFile)
    {
        radio.uAudioStream.SetFile(targetFile);
    }
}
