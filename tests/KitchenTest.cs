using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts clean: its own $HOME (saves and PlayerPrefs), the radio's folder cleared, the
/// engine's objects dropped, then the one kitchen scene built by example/ and a few frames run.
/// </summary>
public abstract class KitchenTest : IDisposable
{
	protected readonly string Home = Path.Combine(Path.GetTempPath(), "kitchen-test-" + Guid.NewGuid().ToString("N"));

	protected KitchenTest(bool scene = true)
	{
		EngineHost.Reset();
		Directory.CreateDirectory(Home);
		Environment.SetEnvironmentVariable("HOME", Home);
		if (Directory.Exists("/DorvoNor/CookingSim"))
			Directory.Delete("/DorvoNor/CookingSim", true);
		GameManager.DuringGame = GameManager.Paused = FirstPlayTutorial.Active = false;
		Stand.LockedStand = null;
		PlayerStats.Me = new PlayerStats();
		DestructibleBase.DestructibleBases.Clear();
		if (scene)
		{
			KitchenScene.Build();
			// Mono reads $HOME once per process, so the save folder is pointed at this test's home.
			typeof(SaveLoadManager).GetField("savePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SaveLoadManager.Me, SaveDir);
			Frames(3);
		}
	}

	protected string SaveDir => Path.Combine(Home, "DorvoNor", "CookingSim", "Saves");

	protected static GameObject Find(string name) => KitchenScene.AllObjects.First(o => o.name == name);

	protected static T Find<T>(string name) where T : Component => Find(name).GetComponent<T>();

	protected static void Frames(int n) => EngineHost.RunFrames(n);

	/// <summary>Clicks the active button of that name, or the one showing that text, then runs a frame.</summary>
	protected static void Click(string name)
	{
		var button = KitchenScene.AllObjects.First(o => o.activeInHierarchy && o.GetComponent<UnityEngine.UI.Button>() != null
			&& (o.name == name || o.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == name)));
		Assert.True(EngineHost.Click(button), name + " did not click");
		Frames(1);
	}

	/// <summary>Presses an input button for one frame, with the crosshair on target (null: nothing).</summary>
	protected static void Press(string button, GameObject target = null)
	{
		EngineHost.Aim(target);
		Frames(1);
		EngineHost.PressButton(button);
		Frames(1);
	}

	protected static void StartEmptyGame()
	{
		Click("EmptyGame");
		Frames(2);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(Home, true);
	}
}
