/*
 * Drives the main menu of the built kitchen scene with simulated pointer, pad, axis and click
 * input, then checks which button is selected, which panels and hints are active, which settings
 * are stored and applied, and what each start button does to the game state. Each test begins from
 * the fresh scene, PlayerStats and home that the base constructor sets up, so cash and fame start
 * from their defaults unless a test sets them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MainMenuTests : KitchenTest
{
	static GameObject Selected => EventSystem.current.currentSelectedGameObject;

	static bool Active(string name) => Find(name).activeInHierarchy;

	[Fact]
	public void MenuSelectsNavigatesPanelsAndQuits()
	{
		// After the three setup frames NewGame is selected and the fader still shows; 80 more
		// frames let it finish and bring the menu movables in.
		Assert.Equal("NewGame", Selected.name);
		Assert.True(Active("Fader"));
		Frames(80);
		Assert.False(Active("Fader"));
		Assert.True(Active("MenuMovables"));

		// A pad press comes first, and hovering Settings afterwards must still move the selection
		// there and swap the NewGame hint for the Settings one.
		EngineHost.PressButton("JoyLeftClick");
		Frames(1);
		EngineHost.PointerEnter(Find("Settings"));
		Assert.Equal("Settings", Selected.name);
		Assert.True(Active("SettingsHint"));
		Assert.False(Active("NewGameHint"));

		// Console output is captured so the audio line printed by menu clicks can be checked; the
		// finally puts stdout back even when an assertion fails.
		var log = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(log);
		try
		{
			foreach (var panel in new[] { "Settings", "Credits", "CookSchool" })
			{
				EngineHost.PointerEnter(Find(panel));
				Click(panel);
				Assert.True(Active(panel + "Panel"));
				Assert.False(Active("Main"));
				Click(panel + "Back");
				Assert.True(Active("Main"));
				Assert.Equal(panel, Selected.name);
			}
		}
		finally { Console.SetOut(stdout); }
		Assert.Contains("MasterAudio: play MenuClick", log.ToString());
		Click("LoadMenu");
		Assert.False(Active("MenuMovables"));
		Click("CloseSaveLoad");
		Assert.True(Active("MenuMovables"));

		// With nothing selected, one frame of the Vertical axis at -1 must select CookSchool.
		EventSystem.current.SetSelectedGameObject(null);
		EngineHost.SetAxis("Vertical", -1f);
		Frames(1);
		EngineHost.SetAxis("Vertical", 0f);
		Assert.Equal("CookSchool", Selected.name);

		// Exit only raises the quit request, so the menu keeps working and ShowLevels can still be
		// clicked.
		Assert.False(EngineHost.QuitRequested);
		Click("Exit");
		Assert.True(EngineHost.QuitRequested);

		Click("ShowLevels");
		Assert.True(Active("Levels"));
		Assert.False(Active("MainButtons"));
		Assert.Equal("Level1", Selected.name);
	}

	[Fact]
	public void SettingsAreStoredAndApplied()
	{
		string music = Path.Combine(Home, "music");
		Directory.CreateDirectory(music);
		// The .txt file is there so that only a.mp3 is expected in MusicPaths.
		File.WriteAllText(Path.Combine(music, "a.mp3"), "");
		File.WriteAllText(Path.Combine(music, "b.txt"), "");
		Frames(60); // the radio's fade-in after loading is over

		Click("Settings");
		Find<UnityEngine.UI.Slider>("MusicVolume").value = 0.3f;
		Find<UnityEngine.UI.InputField>("OwnMusicPath").text = music;
		Click("SettingsBack");

		Assert.Equal(0.3f, PlayerPrefs.GetFloat("musicVol"));
		Assert.Equal(music, PlayerPrefs.GetString("OwnMusicPath"));
		Assert.Equal(0.3f, Find<Radio>("Radio").Volume);
		Assert.Equal(0.3f, Find<AudioSource>("MenuMusic").volume);
		var own = Find<RadioOwnMusicMenager>("Radio");
		Assert.Equal(music, own.path);
		Assert.Equal(new[] { Path.Combine(music, "a.mp3") }, own.MusicPaths);

		Click("Settings");
		Assert.Equal(0.3f, Find<UnityEngine.UI.Slider>("MusicVolume").value);
		Assert.Equal(music, Find<UnityEngine.UI.InputField>("OwnMusicPath").text);
	}

	/// <summary>
	/// A stand counts as broken once its HP is at or below zero.
	/// </summary>
	static bool Broken(string stand) => Find<ActionDestructable>(stand).CurrentHP <= 0f;

	[Fact]
	public void LevelGameStartsAndMenuRefusesAnotherWhileItRuns()
	{
		Click("ShowLevels");
		Click("Level2");
		Assert.True(GameManager.DuringGame);
		Assert.Equal(2, PlayerStats.Me.fameLevel);
		Assert.False(Active("MainMenu"));
		Assert.Same(Player.Me, Stand.LockedStand);
		Assert.True(Broken("Stove"));

		// Each start call below must be ignored while the level game runs, so fame, sandbox flag,
		// stove state and the cash of 5 all stay as they were.
		PlayerStats.Me.Cash = 5f;
		MainMenu.Me.NewGame(3);
		MainMenu.Me.NewGame();
		MainMenu.Me.SandboxGame();
		MainMenu.Me.Wydawka();
		MainMenu.Me.EmptyGame();
		Frames(2);
		Assert.Equal(2, PlayerStats.Me.fameLevel);
		Assert.False(SandboxManager.Me.IsSandBox);
		Assert.True(Broken("Stove"));
		Assert.Equal(5f, PlayerStats.Me.Cash);
	}

	/// <summary>
	/// Cash 7 and fame 4 are set before the click: NewGame keeps the cash but sets fame to 0,
	/// EmptyGame and Sandbox keep both, Wydawka sets cash to 1000 and fame to 0, and only Sandbox
	/// leaves Stove and Counter unbroken.
	/// </summary>
	[Theory]
	[InlineData("NewGame", false, 7f, 0)]
	[InlineData("EmptyGame", false, 7f, 4)]
	[InlineData("Sandbox", true, 7f, 4)]
	[InlineData("Wydawka", false, 1000f, 0)]
	public void EachStartButtonBeginsItsGame(string start, bool sandbox, float cash, int level)
	{
		PlayerStats.Me.Cash = 7f;
		PlayerStats.Me.fameLevel = 4;
		Click(start);
		Assert.True(GameManager.DuringGame);
		Assert.True(FpsCamera.Me.normalCamera.enabled);
		Assert.Equal(sandbox, SandboxManager.Me.IsSandBox);
		Assert.Equal(!sandbox, Broken("Stove") && Broken("Counter"));
		Assert.Equal(cash, PlayerStats.Me.Cash);
		Assert.Equal(level, PlayerStats.Me.fameLevel);
	}
}
