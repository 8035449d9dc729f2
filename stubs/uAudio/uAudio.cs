// Stand-in for uAudio (uAudio): the MP3 player reads a file's length with NLayer; the streamer keeps its address and state (no network).
using System;
using System.IO;
using UnityEngine;
using uAudio.uAudio_backend;

namespace uAudio.uAudio_backend
{
    public enum PlayBackState { Stopped, Playing }
}

namespace uAudio
{
    public class uAudioPlayer : MonoBehaviour
    {
        public AudioSource myAudioSource;
        string file;
        int sampleRate = 44100, channels = 2;
        public float SongLength { get; private set; }
        public PlayBackState PlaybackState { get; private set; }

        public void LoadFile(string targetFile)
        {
            file = targetFile;
            SongLength = 0f;
            try
            {
                using (var mp3 = new NLayer.MpegFile(targetFile))
                {
                    SongLength = (float)mp3.Duration.TotalSeconds;
                    sampleRate = mp3.SampleRate;
                    channels = mp3.Channels;
                }
            }
            catch (Exception e) { Debug.LogError("uAudioPlayer: cannot read " + targetFile + ": " + e.Message); }
        }

        // The clip stands for the song on the speaker: same name and length, no samples.
        public void Play(TimeSpan startTime)
        {
            PlaybackState = PlayBackState.Playing;
            if (myAudioSource == null) return;
            myAudioSource.clip = AudioClip.Create(Path.GetFileName(file ?? ""), (int)(SongLength * sampleRate), channels, sampleRate, true);
            myAudioSource.time = (float)startTime.TotalSeconds;
            myAudioSource.Play();
        }

        public void Stop()
        {
            PlaybackState = PlayBackState.Stopped;
            if (myAudioSource != null) myAudioSource.Stop();
        }
    }

    public class uAudioStreamer : MonoBehaviour
    {
        public uAudioPlayer my_uAudioPlayer;
        public int maxBufferTime;
        public bool ForceBuffering;
        public Action<PlayBackState> sendPlaybackState;
        public string targetFile { get; private set; }
        public PlayBackState PlaybackState { get; private set; }

        void Awake()
        {
            if (my_uAudioPlayer == null) my_uAudioPlayer = GetComponent<uAudioPlayer>();
            if (my_uAudioPlayer == null) my_uAudioPlayer = gameObject.AddComponent<uAudioPlayer>();
        }

        public void SetFile(string targetFile) => this.targetFile = targetFile;
        public void Play() => SetState(PlayBackState.Playing);
        public void Stop() => SetState(PlayBackState.Stopped);

        void SetState(PlayBackState state)
        {
            if (PlaybackState == state) return;
            PlaybackState = state;
            sendPlaybackState?.Invoke(state);
        }
    }
}
