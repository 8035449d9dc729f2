using System;
using UnityEngine;
using LanleTix;

/// <summary>
/// Starts a game: new, empty, sandbox or loaded from a save.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public static bool DuringGame;

	public static bool Paused;

	public void NewGame(int level)
	{
		PlayerStats.Me.fameLevel = level;
		StartGame(null);
	}

	public void EmptyGame(Action onStart)
	{
		StartGame(onStart);
	}

	/// <summary>
	/// The menu's sandbox button does not check DuringGame, so it is checked here.
	/// </summary>
	public void StartSandbox(Action onStart)
	{
		if (DuringGame)
			return;

		SandboxManager.Me.IsSandBox = true;
		StartGame(onStart);
	}

	/// <summary>
	/// A file save changed after saving is refused. The stands' start state is refreshed before
	/// the entries load (their arrays must exist) and again after, so the loaded state applies.
	/// </summary>
	public void LoadGame(string name, bool fromResources)
	{
		CookingSave cs = SaveLoadManager.Me.Load(name, fromResources);
		if (!fromResources && !SaveLoadManager.Me.CheckMD5(cs))
		{
			Debug.LogError("LOAD: Save " + name + " was changed after saving");
			return;
		}

		StandsStartStateManager.Me.RefreshState();
		foreach (ISaveable saveable in cs.toSave)
			saveable.AfterLoad();
		StandsStartStateManager.Me.RefreshState();
		Begin(null);
	}

	void StartGame(Action onStart)
	{
		StandsStartStateManager.Me.RefreshState();
		if (SandboxManager.Me.IsSandBox)
			StandsStartStateManager.Me.InstantRepairAllOfStand();
		Begin(onStart);
	}

	void Begin(Action onStart)
	{
		DuringGame = true;
		MainMenu.GameObject.SetActive(false);
		FpsCamera.Me.SetCameraActive(true);
		// A stand reached in a game before this one is left the way Cancel leaves it.
		if (Stand.LockedStand != null && Stand.LockedStand != Player.Me)
			KitchenInput.LockOn(Player.Me);
		else
			Stand.LockedStand = Player.Me;
		if (onStart != null)
			onStart();
	}
}
