/*
 * Tests the radio object of the kitchen scene: clicks on it turn it on and off and cycle its
 * modes, local stations keep time of their own, internet streams come from a text file in Dir, an
 * MP3 player plays a chosen folder, volume fades in and out, and state goes through save and load.
 * Restart rebuilds the scene in the same test home without clearing Dir, so stream files written
 * before it are what the new scene reads. Mp3 writes files of silent frames, so the frame count
 * sets how long a song plays.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RadioTests : KitchenTest
{
	const string Dir = "/DorvoNor/CookingSim/";
	Radio R => Find<Radio>("Radio");
	GameObject Go => Find("Radio");
	static string Shown(string line) => Find<Text>("NowPlaying" + line).text;

	/// <summary>
	/// Rebuilds the scene as the base constructor does but keeps the home and Dir; the new
	/// SaveLoadManager needs its save path pointed at this test's home again.
	/// </summary>
	void Restart()
	{
		EngineHost.Reset();
		DestructibleBase.DestructibleBases.Clear();
		KitchenScene.Build();
		typeof(SaveLoadManager).GetField("savePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SaveLoadManager.Me, SaveDir);
		Frames(3);
	}

	// Silent MPEG-1 Layer III frames, 128 kbps 44.1 kHz, 1152 samples each.
	static void Mp3(string path, int frames) =>
		File.WriteAllBytes(path, Enumerable.Range(0, frames * 417).Select(i => i % 417 < 4 ? new byte[] { 0xFF, 0xFB, 0x90, 0x64 }[i % 417] : (byte)0).ToArray());

	[Fact]
	public void ClicksPowerAndCycleModesAimChangesStationAndPauseFreezesIt()
	{
		StartEmptyGame();
		// While on, LeftClick steps the mode NormalStations, OwnMusic, InternetStations and back,
		// AltClick changes station, and RightClick turns the radio off.
		Press("LeftClick", Go);
		Assert.True(R.TurnedOn);
		Assert.True(Find("RadioLight").activeSelf);
		Assert.True(R.LocalSpeaker.isPlaying);
		Assert.Equal("Kitchen FM", Shown("Title"));

		Press("AltClick", Go);
		Assert.Equal("Chef Radio", Shown("Title"));
		// The expected angle is 100 + (96.1 - 88) / 20 * -165 = 100 - 66.825 = 33.175 degrees;
		// right after the change the pointer is more than a degree away and within 400 frames it
		// gets there.
		float dial = 100f + (96.1f - 88f) / 20f * -165f;
		Assert.True(System.Math.Abs(dial - Find("Pointer").transform.eulerAngles.y) > 1f);
		Frames(400);
		Assert.Equal(dial, Find("Pointer").transform.eulerAngles.y, 2);

		// While paused, clicks on the radio change neither station nor mode.
		Press("Pause");
		Press("AltClick", Go);
		Press("LeftClick", Go);
		Assert.Equal("Chef Radio", Shown("Title"));
		Assert.Equal(Radio.Mode.NormalStations, R.ActualMode);
		Click("Resume");

		Press("JoyScrollUp", Go);
		Press("AltClick", Go);
		Assert.Equal("Kitchen FM", Shown("Title"));
		Press("LeftClick", Go);
		Assert.Equal(Radio.Mode.OwnMusic, R.ActualMode);
		Press("LeftClick", Go);
		Assert.Equal(Radio.Mode.InternetStations, R.ActualMode);
		Press("LeftClick", Go);
		Assert.Equal(Radio.Mode.NormalStations, R.ActualMode);
		Assert.True(R.LocalSpeaker.isPlaying);

		Press("RightClick", Go);
		Assert.False(R.TurnedOn);
		Assert.False(Find("RadioLight").activeSelf);
		Assert.False(R.LocalSpeaker.isPlaying);
	}

	[Fact]
	public void LocalStationsRunOnLiveAndShowTrackInfo()
	{
		StartEmptyGame();
		Press("LeftClick", Go);
		// One second per frame for 45 frames moves the station clock 45 s ahead, enough for
		// station 0 to be on tracks[1]; the frame time is then set back.
		EngineHost.FrameTime = 1f;
		Frames(45);
		EngineHost.FrameTime = 0.02f;
		var stations = Go.GetComponents<RadioStation>();
		Assert.Equal(stations[0].tracks[1], R.LocalSpeaker.clip);
		Assert.True(R.LocalSpeaker.isPlaying);
		Assert.Equal(new[] { "Kitchen FM", "Pan Beat", "UNKNOWN" }, new[] { Shown("Title"), Shown("Line1"), Shown("Line2") });

		Press("AltClick", Go);
		// Switching to station 1 joins its song part way through, not from its start.
		Assert.InRange(R.LocalSpeaker.time, 4f, stations[1].TimeOnCurrentSong);
		stations[1].PlayTrackNumber(2);
		Assert.Equal(stations[1].tracks[2], R.LocalSpeaker.clip);
		Assert.Equal(new[] { "Chef Radio", "UNKNOWN", "UNKNOWN" }, new[] { Shown("Title"), Shown("Line1"), Shown("Line2") });
	}

	[Fact]
	public void InternetRadioReadsItsStreamFile()
	{
		// The default stream file has two lines, each an address and a name split by a semicolon.
		Assert.Equal(new[] { "http://127.0.0.1:8000/jazz;Jazz Kitchen", "http://127.0.0.1:8000/rock;Rock Kitchen" }, File.ReadAllLines(Dir + "RadioStreamsPaths.txt"));
		File.WriteAllText(Home + "/live.pls", "http://127.0.0.1:9000/live\n");
		// The first entry is a playlist file whose address is what the streamer gets, and the
		// third has no name, so its address is shown in its place and written back as its name on
		// save.
		File.WriteAllLines(Dir + "RadioStreamsPaths.txt", new[] { Home + "/live.pls;Live", "http://127.0.0.1:9000/b;Bee", "http://127.0.0.1:9000/c" });
		Restart();
		StartEmptyGame();
		var streamer = Find<uAudio.uAudioStreamer>("Streamer");
		// The first click turns the radio on, the next two step it through OwnMusic into
		// InternetStations.
		Press("LeftClick", Go);
		Press("LeftClick", Go);
		Press("LeftClick", Go);
		Assert.Equal("http://127.0.0.1:9000/live", streamer.targetFile);
		Assert.Equal(uAudio.uAudio_backend.PlayBackState.Playing, streamer.PlaybackState);
		Assert.Equal(new[] { "Internet radio", "Live" }, new[] { Shown("Title"), Shown("Line1") });
		Press("AltClick", Go);
		Assert.Equal("Bee", Shown("Line1"));
		// AltClick walks the streams and wraps from the last back to the first.
		Press("AltClick", Go);
		Assert.Equal("http://127.0.0.1:9000/c", Shown("Line1"));
		Press("AltClick", Go);
		Assert.Equal("Live", Shown("Line1"));

		var internet = Go.GetComponent<RadioInternetMenager>();
		internet.StreamsNames[1] = "Wasp";
		internet.SaveStreamsToFile();
		Assert.Equal(new[] { Home + "/live.pls;Live", "http://127.0.0.1:9000/b;Wasp", "http://127.0.0.1:9000/c;http://127.0.0.1:9000/c" }, File.ReadAllLines(Dir + "RadioStreamsPaths.txt"));
		// Stepping out of InternetStations stops the streamer.
		Press("LeftClick", Go);
		Assert.Equal(uAudio.uAudio_backend.PlayBackState.Stopped, streamer.PlaybackState);

		// An empty stream file leaves InternetStations showing No streams.
		File.WriteAllText(Dir + "RadioStreamsPaths.txt", "");
		Restart();
		StartEmptyGame();
		Press("LeftClick", Go);
		Press("LeftClick", Go);
		Press("LeftClick", Go);
		Assert.Equal("No streams", Shown("Line1"));
	}

	[Fact]
	public void OwnMusicPlaysMp3sAndMovesOnASecondBeforeTheirEnd()
	{
		StartEmptyGame();
		Assert.True(Directory.Exists(Dir + "Music"));
		Press("LeftClick", Go);
		Press("LeftClick", Go);
		Assert.Equal(new[] { "MP3 player", "No music" }, new[] { Shown("Title"), Shown("Line1") });
		Assert.False(Find("Mp3List").activeSelf);

		// The 96 and 192 frame songs differ in length, and notes.txt must not join the list.
		string music = Directory.CreateDirectory(Home + "/music").FullName;
		Mp3(music + "/a.mp3", 96);
		Mp3(music + "/b.mp3", 192);
		File.WriteAllText(music + "/notes.txt", "x");
		Go.GetComponent<RadioOwnMusicMenager>().ChangeFolder(music);
		// Turning the radio off and on makes the changed folder take effect, starting from a.mp3
		// with the song list shown in place of the now-playing text.
		Press("RightClick", Go);
		Press("LeftClick", Go);
		var speaker = R.uAudioSpeaker;
		Assert.Equal("a.mp3", speaker.clip.name);
		Assert.True(speaker.isPlaying);
		Assert.False(Find("NowPlaying").activeSelf);
		Assert.True(Find("Mp3List").activeSelf);
		Assert.EndsWith("a.mp3", Find<Text>("Song2").text);
		Frames(50);
		Press("RightClick", Go);
		Press("LeftClick", Go);

		// 96 frames last 2.51 s, so the next song starts after 1.51 s, timed from the restart.
		Frames(70);
		// Seventy frames fall just short of the 1.51 s point and six more pass it, so the player
		// has moved to b.mp3.
		Assert.Equal("a.mp3", speaker.clip.name);
		Frames(6);
		Assert.Equal("b.mp3", speaker.clip.name);
		Assert.EndsWith("b.mp3", Find<Text>("Song2").text);

		// ScrollUp goes back a song and ScrollDown forward.
		Press("ScrollUp", Go);
		Assert.Equal("a.mp3", speaker.clip.name);
		Press("ScrollDown", Go);
		Assert.Equal("b.mp3", speaker.clip.name);
		// A folder with fewer songs starts again from its first.
		string one = Directory.CreateDirectory(Home + "/one").FullName;
		Mp3(one + "/c.mp3", 96);
		Go.GetComponent<RadioOwnMusicMenager>().ChangeFolder(one);
		Press("RightClick", Go);
		Press("LeftClick", Go);
		Assert.Equal("c.mp3", speaker.clip.name);
		// Clicking another object hides the song list.
		Press("LeftClick", Find("Stove"));
		Assert.False(Find("Mp3List").activeSelf);
	}

	[Fact]
	public void VolumeFadesInAfterLoadingAndOutOnDecrease()
	{
		// Right after loading the volume starts between 0.01 and 0.1 and reaches 1 within 60
		// frames.
		Assert.InRange(R.Volume, 0.01f, 0.1f);
		Frames(60);
		Assert.Equal(1f, R.Volume);
		Click("Settings");
		Find<Slider>("MusicVolume").value = 0.4f;
		Click("SettingsBack");
		Assert.Equal(0.4f, R.Volume, 3);
		// From 0.4, Decrease fades the speaker to between 0.15 and 0.25 after 25 frames and to 0
		// after 55.
		RadioVolumeWhileLoading.Me.Decrease();
		Frames(25);
		Assert.InRange(R.uAudioSpeaker.volume, 0.15f, 0.25f);
		Frames(30);
		Assert.Equal(0f, R.Volume);
	}

	[Fact]
	public void RadioStateIsSavedAndRestored()
	{
		StartEmptyGame();
		Press("LeftClick", Go);
		Press("AltClick", Go);
		EngineHost.FrameTime = 1f;
		Frames(45);
		EngineHost.FrameTime = 0.02f;
		// Two more clicks leave the radio in InternetStations on station 1; each station's song
		// and time are taken just before saving.
		Press("LeftClick", Go);
		Press("LeftClick", Go);
		var saved = Go.GetComponents<RadioStation>().Select(s => (s.CurrentSongID, s.TimeOnCurrentSong)).ToArray();
		SaveLoadManager.Me.Save("radio");

		// The save is loaded through the menu of a rebuilt scene, and each station's time must
		// match to whole seconds.
		Restart();
		Click("LoadMenu");
		Click("radio");
		Click("SaveLoadAction");
		Frames(2);
		Assert.True(R.TurnedOn);
		Assert.Equal(Radio.Mode.InternetStations, R.ActualMode);
		Assert.Equal(1, Go.GetComponent<RadioLocalStationsMenager>().CurrentStationID);
		Assert.Equal("Chef Radio", Go.GetComponent<RadioLocalStationsMenager>().currentStation.Title);
		var restored = Go.GetComponents<RadioStation>();
		for (int i = 0; i < saved.Length; i++)
		{
			Assert.Equal(saved[i].CurrentSongID, restored[i].CurrentSongID);
			Assert.Equal(saved[i].TimeOnCurrentSong, restored[i].TimeOnCurrentSong, 0);
		}
	}
}
