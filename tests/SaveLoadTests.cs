/*
 * Drives the save and load windows of the kitchen scene and the SaveLoadManager API in this test's
 * save folder: naming and writing saves, the sandbox prefix, overwrite and delete prompts by mouse
 * and by pad, list order, refusal of a save edited after writing, quicksave and tutorial phase
 * copies, and plain files, thumbnails and global ids. A game save is a .cssave zip with a .jpg
 * beside it and its name recorded in sheet_v1.json. OpenWindow pauses the game before clicking, as
 * the windows are reached from the pause panel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveLoadTests : KitchenTest
{
	string In(string name) => Path.Combine(SaveDir, name);

	/// <summary>
	/// The field is cleared and filled one character per change, so any filtering done on a text
	/// change sees each character.
	/// </summary>
	static void Type(string text)
	{
		var input = Find<InputField>("SaveName");
		input.text = "";
		foreach (char c in text)
			input.text += c;
		Frames(1);
	}

	/// <summary>
	/// Returns save row names and phase titles in the order GetComponentsInChildren yields them,
	/// which the tests compare with the list order.
	/// </summary>
	static string[] Rows(string content) => Find(content).GetComponentsInChildren<Text>().Where(t => t.name == "SaveRowName" || t.name == "PhaseTitle").Select(t => t.text).ToArray();

	static void OpenWindow(string button)
	{
		Press("Pause");
		Click(button);
	}

	/// <summary>
	/// Reads the cash stored in the PlayerStats entry of the save's toSave list.
	/// </summary>
	static float SavedCash(string name) => SaveLoadManager.Me.Load(name, false).toSave.OfType<PlayerStats>().First().Cash;

	[Fact]
	public void NewSaveRowAsksForAValidNameAndWritesZipSheetAndPicture()
	{
		StartEmptyGame();
		OpenWindow("SaveGame");
		Click("New save");
		Assert.StartsWith("Save." + DateTime.Now.ToString("yyyy-MM-dd"), Find<InputField>("SaveName").text);
		// An empty name and .x leave ProceedSave disabled, and \ / : * ? " < > | are dropped,
		// leaving lunch.
		Type("");
		Assert.False(Find<Button>("ProceedSave").interactable);
		Type(".x");
		Assert.False(Find<Button>("ProceedSave").interactable);
		Type("l\\u/n:c*h?\"<>|");
		Assert.Equal("lunch", Find<InputField>("SaveName").text);
		Click("ProceedSave");

		Assert.True(ZipFile.IsZipFile(In("lunch.cssave")));
		Assert.True(SaveLoadManager.Me.CheckMD5(SaveLoadManager.Me.Load("lunch", false)));
		Assert.True(File.Exists(In("lunch.jpg")));
		Assert.Contains("\"lunch\"", File.ReadAllText(In("sheet_v1.json")));
		Assert.False(Find("SaveLoadWindow").activeSelf);
		Assert.True(Find("PausePanel").activeSelf);

		// Cancel closes the open prompt first, then the window.
		Click("SaveGame");
		Click("New save");
		Press("Cancel");
		Assert.False(Find("NewSaveName").activeSelf);
		Assert.True(Find("SaveLoadWindow").activeSelf);
		Press("Cancel");
		Assert.False(Find("SaveLoadWindow").activeSelf);
		Assert.True(Find("PausePanel").activeSelf);
	}

	[Fact]
	public void SandboxSavesGetThePrefixAndLoseItOutsideSandbox()
	{
		// Sandbox saves are written under a [Sandbox] prefix.
		Click("Sandbox");
		Frames(2);
		OpenWindow("SaveGame");
		Click("New save");
		Type("s1");
		Click("ProceedSave");
		Assert.True(File.Exists(In("[Sandbox] s1.cssave")));

		// Outside sandbox, overwriting that save writes it under the bare name and removes the
		// prefixed file.
		SandboxManager.Me.IsSandBox = false;
		Click("SaveGame");
		Click("[Sandbox] s1");
		Click("SaveLoadAction");
		Click("OverwriteSave");
		Assert.True(File.Exists(In("s1.cssave")));
		Assert.False(File.Exists(In("[Sandbox] s1.cssave")));
		// Stands repaired by the sandbox stay repaired through a load.
		GameManager.Me.LoadGame("s1", false);
		Assert.All(StandsStartStateManager.Me.Stands, c => Assert.Equal(c.actionDestructable.MaxHP, c.actionDestructable.CurrentHP));
	}

	[Fact]
	public void ExistingNameAsksBeforeOverwriting()
	{
		StartEmptyGame();
		SaveLoadManager.Me.Save("a");
		// Cash changes to 7 after saving a at 1000, so each check shows whether a was written
		// again.
		PlayerStats.Me.Cash = 7f;
		OpenWindow("SaveGame");
		Click("New save");
		Type("a");
		Click("ProceedSave");
		Assert.True(Find("OverwritePrompt").activeSelf);
		Click("CancelOverwrite");
		Assert.Equal(1000f, SavedCash("a"));

		// Choosing the existing row and pressing SaveLoadAction asks too, and confirming stores 7.
		Click("a");
		Click("SaveLoadAction");
		Click("OverwriteSave");
		Assert.False(Find("OverwritePrompt").activeSelf);
		Assert.Equal(7f, SavedCash("a"));

		// With a pad the confirm that opens the prompt does not also answer it.
		PlayerStats.Me.Cash = 8f;
		Click("Resume");
		Press("JoyPause");
		Click("SaveGame");
		Frames(25);
		Click("a");
		Press("JoyLeftClick");
		Assert.True(Find("OverwritePrompt").activeSelf);
		Assert.Equal(7f, SavedCash("a"));
		Press("JoyLeftClick");
		Assert.Equal(8f, SavedCash("a"));
	}

	[Fact]
	public void LoadWindowListsNewestFirstAndRestoresTheChosenSave()
	{
		StartEmptyGame();
		PlayerStats.Me.DayNum = 3;
		PlayerStats.Me.Cash = 555f;
		PlayerStats.Me.fame = 7;
		var radio = Find<Radio>("Radio");
		Press("LeftClick", radio.gameObject);
		Press("AltClick", radio.gameObject);
		Press("LeftClick", Find("LightSwitch"));
		var knife = ToolsManager.Me.CreateTool(5, new Vector3(1, 2, 3), Quaternion.identity, false);
		SaveLoadManager.Me.Save("old");
		// The old save is set a minute back, so the list shows new above old, each row with its
		// picture.
		File.SetLastWriteTime(In("old.cssave"), DateTime.Now.AddMinutes(-1));
		SaveLoadManager.Me.Save("new");

		// Stats, radio, light, the knife, stand locks and the camera's stand are all changed
		// before old is loaded back.
		PlayerStats.Me = new PlayerStats { Cash = 1f };
		Press("AltClick", radio.gameObject);
		Press("RightClick", radio.gameObject);
		Press("LeftClick", Find("LightSwitch"));
		UnityEngine.Object.Destroy(knife.gameObject);
		StandsStartStateManager.Me.UnlockAll();
		var stove = Find("Stove");
		Press("LeftClick", stove);
		Frames(40);
		OpenWindow("LoadGame");
		Assert.Equal(new[] { "new", "old" }, Rows("SaveRows"));
		Assert.All(Find("SaveRows").GetComponentsInChildren<RawImage>(), m => Assert.NotNull(m.texture));
		Click("old");
		Click("SaveLoadAction");
		Frames(2);

		// Loading closes the window, unpauses, and brings back stats, radio on station 1, light
		// mode 1, the knife at (1, 2, 3) and the stove repair lock.
		Assert.False(Find("SaveLoadWindow").activeSelf);
		Assert.False(GameManager.Paused);
		Assert.Equal(new object[] { 3, 555f, 7 }, new object[] { PlayerStats.Me.DayNum, PlayerStats.Me.Cash, PlayerStats.Me.fame });
		Assert.True(radio.TurnedOn);
		Assert.Equal(1, radio.GetComponent<RadioLocalStationsMenager>().CurrentStationID);
		Assert.Equal(1, Find<Switch>("LightSwitch").Mode);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Tool>(), t => t.assetId == 5 && t.transform.position == new Vector3(1, 2, 3));
		Assert.True(Find<Repairable>("StoveRepair").LockedByStandStartState);
		Frames(40);
		Press("LeftClick", stove); // loading left the stand the camera was at
		Assert.Same(stove.GetComponent<Stand>(), Stand.LockedStand);
	}

	[Fact]
	public void SaveChangedAfterSavingIsRefused()
	{
		StartEmptyGame();
		PlayerStats.Me.Cash = 555f;
		SaveLoadManager.Me.Save("t");
		// The cash inside the zip's JSON entry is changed after writing, and loading that save
		// must leave the current cash of 1.
		using (var zip = ZipFile.Read(In("t.cssave")))
		{
			string json = new StreamReader(zip["JSON"].OpenReader()).ReadToEnd();
			Assert.Contains("555.0", json);
			zip.UpdateEntry("JSON", json.Replace("555.0", "99999.0"));
			zip.Save();
		}
		PlayerStats.Me.Cash = 1f;
		OpenWindow("LoadGame");
		Click("t");
		Click("SaveLoadAction");
		Assert.Equal(1f, PlayerStats.Me.Cash);
	}

	[Fact]
	public void DeleteRemovesTheFileAndRebuildsTheList()
	{
		StartEmptyGame();
		SaveLoadManager.Me.Save("a");
		SaveLoadManager.Me.Save("b");
		OpenWindow("SaveGame");
		Click("a");
		Click("DeleteSave");
		Assert.True(Find("DeletePrompt").activeSelf);
		Click("ApplyDelete");
		Assert.False(File.Exists(In("a.cssave")));
		// Deleting rebuilds the list with the New save row first and only b after it.
		Assert.Equal(new[] { "New save", "b" }, Rows("SaveRows"));

		// A pad confirm of the delete prompt in the load window deletes without loading.
		PlayerStats.Me.Cash = 3f;
		Press("JoyCancel");
		Click("LoadGame");
		Frames(25);
		Click("b");
		Press("JoyAltClick");
		Press("JoyLeftClick");
		Assert.False(File.Exists(In("b.cssave")));
		Assert.Equal(3f, PlayerStats.Me.Cash);
	}

	[Fact]
	public void QuickSaveAndTutorialCopies()
	{
		StartEmptyGame();
		OpenWindow("QuickSave");
		Assert.True(SaveLoadManager.Me.SaveExists("quicksave"));

		// Two saves go to the FD subfolder with t_0_1 aged a minute; while the tutorial is active,
		// quicksave and a new named save both hold 42, not the current cash of 1, and both still
		// get pictures.
		SaveLoadManager.Me.Save("t_0_1", "/FD");
		File.SetLastWriteTime(In("FD/t_0_1.cssave"), DateTime.Now.AddMinutes(-1));
		PlayerStats.Me.Cash = 42f;
		SaveLoadManager.Me.Save("t_0_2", "/FD");
		FirstPlayTutorial.Active = true;
		PlayerStats.Me.Cash = 1f;
		Click("QuickSave");
		Click("SaveGame");
		Click("New save");
		Type("mine");
		Click("ProceedSave");

		Assert.Equal(42f, SavedCash("quicksave"));
		Assert.Equal(42f, SavedCash("mine"));
		Assert.True(File.Exists(In("quicksave.jpg")) && File.Exists(In("mine.jpg")));
	}

	[Fact]
	public void TutorialPhaseWindowListsThisPlayCountsPhasesAndLoadsTheChosenOne()
	{
		StartEmptyGame();
		FirstPlayTutorial.Me.CurrentPlayCount = 2;
		// The cash stored is the name's digits, so t_2_1 holds 21, t_2_3 holds 23, t_1_5 holds 15
		// and t_2_2 holds 22; only play count 2 saves are listed, highest phase first.
		foreach (var name in new[] { "t_2_1", "t_2_3", "t_1_5", "t_2_2" })
		{
			PlayerStats.Me.Cash = int.Parse(name.Substring(2).Replace("_", ""));
			SaveLoadManager.Me.Save(name, "/FD");
		}
		PlayerStats.Me.Cash = 1f;
		Press("JoyPause");
		Click("TutorialPhases");
		Assert.Equal(new[] { "Phase 3", "Phase 2", "Phase 1" }, Rows("PhaseRows"));
		Assert.Contains("The first dish", Find("PhaseRows").GetComponentsInChildren<Text>().Select(t => t.text));

		// A pad confirm with no phase chosen loads nothing; after choosing Phase 2 it loads 22.
		Press("JoyLeftClick");
		Assert.Equal(1f, PlayerStats.Me.Cash);
		Click("Phase 2");
		Frames(15);
		Press("JoyLeftClick");
		Assert.Equal(22f, PlayerStats.Me.Cash);
		Press("Pause");
		Click("TutorialPhases");
		// The LoadPhase button loads Phase 1, giving 21, and closes the window.
		Click("Phase 1");
		Click("LoadPhase");
		Assert.Equal(21f, PlayerStats.Me.Cash);
		Assert.False(Find("TutorialPhaseWindow").activeSelf);

		// With no phase save of this play count the window opens empty.
		FirstPlayTutorial.Me.CurrentPlayCount = 3;
		Press("JoyPause");
		Click("TutorialPhases");
		Assert.True(Find("TutorialPhaseWindow").activeSelf);
		Assert.Empty(Rows("PhaseRows"));
		Assert.False(Find<Button>("LoadPhase").interactable);
	}

	[Fact]
	public void PlainSaveFilesThumbnailsAndGlobalIds()
	{
		StartEmptyGame();
		var m = SaveLoadManager.Me;
		// SaveObjects writes the given JSON, which Load reads back as a List of int; a name with
		// no file gives null.
		m.SaveObjects("plain", "[1,2,3]");
		Assert.Equal(new List<int> { 1, 2, 3 }, m.Load<List<int>>("plain"));
		Assert.Null(m.Load<List<int>>("missing"));

		PlayerStats.Me.DayNum = 4;
		PlayerStats.Me.Cash = 12f;
		m.Save("a");
		PlayerStats.Me.DayNum = 9;
		// LoadSheet reads the day and cash stored at save time, 4 and 12, not the current day 9,
		// and b has no thumbnail.
		m.LoadSheet();
		var thumb = m.GetThumbnail("a");
		Assert.Equal(new object[] { 4, 12f }, new object[] { thumb.day, thumb.money });
		Assert.Null(m.GetThumbnail("b"));
		Assert.Equal(new[] { "a", "plain" }, m.GetSavesFileName().OrderBy(n => n));

		// Each GetGlobalId call returns a new id, added to the end of globalIds in call order.
		int id1 = m.GetGlobalId(), id2 = m.GetGlobalId();
		Assert.NotEqual(id1, id2);
		Assert.Equal(new[] { id1, id2 }, m.globalIds.Skip(m.globalIds.Count - 2));
	}
}
