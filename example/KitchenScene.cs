// The kitchen scene, built in code: the GameObjects, components and field wiring a scene file would
// hold, with blank placeholder clips and sprites. It creates the project's classes and no logic.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RecipeDescriptions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class KitchenScene
{
	/// <summary>Builds the scene under one root, wires it while inactive, then activates it as a loaded scene.</summary>
	public static GameObject Build()
	{
		// The root starts inactive so that components added below do not run Awake or OnEnable
		// until the root is switched on at the end, by which time their fields are already filled.
		var root = new GameObject("Kitchen");
		root.SetActive(false);
		Transform r = root.transform;
		// Templates stays inactive even after the root turns on, because its own active flag is
		// off; the objects under it, such as the knife, the pot and the list rows, are only
		// copied.
		Transform templates = Go("Templates", r).transform;
		templates.gameObject.SetActive(false);

		// Cameras and the player's place
		var fps = Go("FpsCamera", r);
		// The "MainCamera" tag is what Camera.main looks for.
		var normalCamera = Add<Camera>(Go("MainCamera", fps.transform));
		normalCamera.gameObject.tag = "MainCamera";
		normalCamera.fieldOfView = 60f;
		// FpsCamera gets both cameras as name/value pairs; the UI camera is created inline as the
		// second value.
		Add<FpsCamera>(fps, "normalCamera", normalCamera, "uiCamera", Add<Camera>(Go("UICamera", fps.transform)));
		Add<UnityStandardAssets.CinematicEffects.DepthOfField>(fps);
		Stand(Add<Player>(Go("Player", r)));

		// Work stands, their repair state and tools
		var sss = Add<StandsStartStateManager>(Go("StandsStartState", r));
		// The ladle lives in the scene, not under Templates, and the stove below takes it as a
		// built-in tool.
		var ladle = Add<Tool>(Go("Ladle", r), "id", 11);
		Add<Collider>(ladle.gameObject);
		// After the manager come id 1, a first repair cost of 100, a 2-second repair and repair on
		// unlock that is not instant; the whetstone instead uses 150, 3 seconds and an instant
		// repair.
		WorkStand(r, "Stove", Add<WorkStand>(Go("Stove", r)), 1, sss, 100, 2, true, false, ladle);
		WorkStand(r, "Whetstone", Add<WhetstoneStand>(Go("Whetstone", r)), 2, sss, 150, 3, true, true);
		WorkStand(r, "Counter", Add<WorkStand>(Go("Counter", r)), 3, sss, 200, 2, false, false);
		Add<Collider>(Add<Switch>(Go("LightSwitch", r), "id", 21).gameObject);
		var knife = Add<Tool>(Go("Knife", templates), "assetId", 5);
		Add<ToolsManager>(Go("ToolsManager", r), "templates", new List<Tool> { knife });
		// The pot is a template container costing 50 that can take part in context actions, with
		// its lid as its one spawn point.
		var pot = Add<Container>(Go("Pot", templates), "Cost", 50f);
		Add<ContextObjectData>(pot.gameObject);
		Add<SpawnPoint>(Go("PotLid", pot.transform), "id", 1);
		// includeInactive is needed because the pot lies under the inactive Templates; without it
		// the lid would not be found and null would be added.
		pot.spawnPoints.Add(pot.GetComponentInChildren<SpawnPoint>(true));
		// Registered as CONTAINERS under the name "1", so LoadAsset with that pair returns the pot
		// template.
		Add<AssetBundleManager>(Go("AssetBundleManager", r), "assets", new List<AssetBundleManager.Asset> { new AssetBundleManager.Asset { type = AssetBundleType.CONTAINERS, name = "1", asset = pot.gameObject } });
		var products = new[] { Go("Tomatoes", r), Go("Potatoes", r) };
		// Granary gets the products first; they are hidden afterwards, so they start inactive.
		Add<Granary>(Go("Granary", r), "products", products);
		foreach (var p in products) p.SetActive(false);
		Add<ContextStrategyController>(Go("ContextStrategy", r));
		// Two separate material instances, so changing one outline leaves the other alone;
		// Clickable adds the green one before a click and the yellow one after.
		Add<StandsManager>(Go("StandsManager", r), "outlineMaterialTemplateGreen", new Material(Shader.Find("Outline")), "outlineMaterialTemplateYellow", new Material(Shader.Find("Outline")));
		Add<KitchenInput>(Go("KitchenInput", r));

		// The radio, its speakers and the stream player
		Add<uAudio.uAudioStreamer>(Go("Streamer", r));
		var radioGo = Go("Radio", r);
		Add<Collider>(radioGo);
		var local = Add<AudioSource>(Go("LocalSpeaker", radioGo.transform));
		var stream = Add<AudioSource>(Go("StreamSpeaker", radioGo.transform));
		var light = Add<Light>(Go("RadioLight", radioGo.transform));
		// The radio light starts switched off.
		light.gameObject.SetActive(false);
		var radio = Add<Radio>(radioGo, "FrequencyRange", 20f, "pointer", Go("Pointer", radioGo.transform).transform, "tunerSellector", Go("Tuner", radioGo.transform).transform, "lighting", light, "ActualMode", Radio.Mode.NormalStations);
		// Each info string becomes one track: "Kitchen FM" gets "Kitchen FM 0" of 40 seconds and
		// "Kitchen FM 1" of 60 seconds, with the info strings kept in the same order.
		Station(radioGo, 0, "Kitchen FM", 89.5f, "Morning Soup|The Cooks", "Pan Beat|");
		Station(radioGo, 1, "Chef Radio", 96.1f, "Knife Song|Blade", "Slow Boil|Steam", "|");
		Station(radioGo, 2, "Night Grill", 104.3f, "Embers|Coal");
		Set(radioGo.GetComponent<RadioInternetMenager>(), "DefaultLinkStreams", new[] { "http://127.0.0.1:8000/jazz", "http://127.0.0.1:8000/rock" }, "DefaultStreamNames", new[] { "Jazz Kitchen", "Rock Kitchen" });
		Add<RadioVolumeWhileLoading>(radioGo);
		var menuMusic = Add<AudioSource>(Go("MenuMusic", r));
		// The menu theme is 120 seconds long: 960000 samples at 8000 Hz.
		Add<MusicMenager>(Go("MusicMenager", r), "RadioLocal", local, "RadiouAudio", stream, "menuSource", menuMusic, "menuMusic", Clip("Menu theme", 120));

		// The screen
		Transform ui = Go("UI", r, true).transform;
		var es = Add<EventSystem>(Go("EventSystem", ui, true));
		var kitchenGui = Go("KitchenGUI", ui, true);
		var nowPlaying = Panel("NowPlaying", kitchenGui.transform, false);
		Add<GUINowPlaying>(nowPlaying, "title", Label("NowPlayingTitle", nowPlaying.transform, ""), "line1", Label("NowPlayingLine1", nowPlaying.transform, ""), "line2", Label("NowPlayingLine2", nowPlaying.transform, ""));
		// GUIKitchen is made before the pause buttons because they bind its methods as listeners;
		// the pause panel, made afterwards, is set on it separately.
		var gk = Add<GUIKitchen>(kitchenGui, "eventSystem", es, "nowPlaying", nowPlaying.GetComponent<GUINowPlaying>());
		var pause = Panel("PausePanel", kitchenGui.transform, false);
		Set(gk, "pausePanel", pause);
		Btn("Resume", pause.transform, "Resume", gk.Resume);
		Btn("SaveGame", pause.transform, "Save game", gk.Save);
		Btn("LoadGame", pause.transform, "Load game", gk.Load);
		Btn("TutorialPhases", pause.transform, "Tutorial phases", gk.TutorialPhases);
		Btn("QuickSave", pause.transform, "Quick save", gk.QuickSave);
		Mp3List(kitchenGui.transform, radioGo.GetComponent<RadioOwnMusicMenager>());
		Recipe(kitchenGui.transform);
		// The windows go straight under UI, while their row templates go under Templates.
		SaveLoadWindow(ui, templates);
		TutorialPhaseWindow(ui, templates);
		MainMenu(ui, r);

		// Activation runs the deferred Awake and OnEnable of every component with its fields
		// already wired; Start comes on the engine's first frame.
		root.SetActive(true);
		return root;
	}

	/// <summary>
	/// Builds the menu's button column and a hidden level column, then the settings, credits and
	/// cook-school panels as siblings under UI, and finally wires all of them into MainMenu.
	/// </summary>
	static void MainMenu(Transform ui, Transform r)
	{
		var menuGo = Go("MainMenu", ui, true);
		var menu = Add<MainMenu>(menuGo);
		var main = Panel("Main", menuGo.transform, true);
		var buttons = Panel("MainButtons", main.transform, true);
		var levels = Panel("Levels", main.transform, false);
		// The first button becomes the column's default selection, as Level 1 does for the levels
		// column.
		var first = MenuButton("NewGame", buttons.transform, "New game", () => menu.NewGame());
		MenuButton("ShowLevels", buttons.transform, "Levels", menu.ShowLevels);
		MenuButton("EmptyGame", buttons.transform, "Empty game", menu.EmptyGame);
		MenuButton("Sandbox", buttons.transform, "Sandbox", menu.SandboxGame);
		MenuButton("CookSchool", buttons.transform, "Cook school", menu.CookSchool);
		MenuButton("Wydawka", buttons.transform, "Wydawka", menu.Wydawka);
		MenuButton("LoadMenu", buttons.transform, "Load game", menu.LoadGame);
		MenuButton("Settings", buttons.transform, "Settings", menu.Settings);
		MenuButton("Credits", buttons.transform, "Credits", menu.Credits);
		MenuButton("Exit", buttons.transform, "Exit", menu.ExitGame);
		var level1 = MenuButton("Level1", levels.transform, "Level 1", () => menu.NewGame(1));
		MenuButton("Level2", levels.transform, "Level 2", () => menu.NewGame(2));
		MenuButton("Level3", levels.transform, "Level 3", () => menu.NewGame(3));
		// Each column gets its own up/down chain; the two columns are not linked to each other.
		Link(buttons.GetComponentsInChildren<Selectable>(true));
		Link(levels.GetComponentsInChildren<Selectable>(true));

		// The settings panel sits under UI, outside the menu, and starts hidden, like credits and
		// cook school.
		var settingsGo = Panel("SettingsPanel", ui, false);
		Label("SettingsTitle", settingsGo.transform, "Settings: music volume (0-1) and own music folder");
		var volume = Add<Slider>(Go("MusicVolume", settingsGo.transform, true));
		var path = Add<InputField>(Go("OwnMusicPath", settingsGo.transform, true));
		var settings = Add<GUISettings>(settingsGo, "musicVolume", volume, "ownMusicPath", path);
		Btn("SettingsBack", settingsGo.transform, "Back", settings.Close);
		var creditsGo = Panel("CreditsPanel", ui, false);
		Label("CreditsText", creditsGo.transform, "Made by the kitchen team");
		var credits = Add<GUICredits>(creditsGo);
		Btn("CreditsBack", creditsGo.transform, "Back", credits.Hide);
		var schoolGo = Panel("CookSchoolPanel", ui, false);
		Label("CookSchoolText", schoolGo.transform, "Cook school: choose a course");
		var school = Add<GUICookSchoolChoice>(schoolGo);
		Btn("CookSchoolBack", schoolGo.transform, "Back", school.Hide);
		var fader = Add<GUIFader>(Add<Image>(Go("Fader", menuGo.transform, true)).gameObject);
		// The movables object starts inactive and is only handed to the menu.
		var movables = Go("MenuMovables", r);
		movables.SetActive(false);
		Set(menu, "main", main, "mainButtons", buttons, "levels", levels, "settings", settings, "credits", credits, "cookSchool", school,
			"mainDefautlGameObject", first, "levelsDefaultGameObject", level1, "backgroundFader", fader, "movablesObject", movables);
	}

	/// <summary>
	/// Each menu button plays the menu click sound after its own action, because listeners run in
	/// the order they were added; its "(A) select" hint reaches GUIButtonInMainMenu through a
	/// GUITutorialLabel and starts hidden.
	/// </summary>
	static GameObject MenuButton(string name, Transform parent, string label, UnityAction action)
	{
		var b = Btn(name, parent, label, action);
		// global:: is needed because inside this class MainMenu names the builder method above,
		// not the type.
		b.onClick.AddListener(() => global::MainMenu.Me.PlayMenuClickSound());
		var hint = Label(name + "Hint", b.transform, "(A) select");
		Add<GUIButtonInMainMenu>(b.gameObject, "_tutorialLabel", Add<GUITutorialLabel>(hint.gameObject));
		hint.gameObject.SetActive(false);
		return b.gameObject;
	}

	/// <summary>
	/// Builds the save row template under Templates, then the window with its naming, overwrite and
	/// delete prompts, each prompt's buttons calling GUISaveLoad.
	/// </summary>
	static void SaveLoadWindow(Transform ui, Transform templates)
	{
		var row = Add<Button>(Go("SaveRow", templates, true));
		Add<Image>(row.gameObject);
		var element = Add<GUISaveLoadElement>(row.gameObject, "nameText", Label("SaveRowName", row.transform, ""), "dateText", Label("SaveRowDate", row.transform, ""),
			"miniature", Add<RawImage>(Go("SaveRowMiniature", row.transform, true)), "switcher", Add<SelectedDeselectedSpriteSwitcher>(row.gameObject, "selectedSprite", Sprite(), "deselectedSprite", Sprite()));
		row.onClick.AddListener(element.Click);

		var window = Panel("SaveLoadWindow", ui, false);
		var saveLoad = Add<GUISaveLoad>(window);
		var header = Add<AutoLocalizedText>(Label("SaveLoadHeader", window.transform, "").gameObject);
		var content = Go("SaveRows", window.transform, true).transform;
		var scroll = Add<Scrollbar>(Go("SaveScroll", window.transform, true));
		var action = Btn("SaveLoadAction", window.transform, "", saveLoad.DoAction);
		var delete = Btn("DeleteSave", window.transform, "Delete", saveLoad.RemoveSave);
		Btn("CloseSaveLoad", window.transform, "Close", saveLoad.Hide);

		var nameWindow = Panel("NewSaveName", window.transform, false);
		Label("NewSaveNamePrompt", nameWindow.transform, "Name of the new save:");
		var input = Add<InputField>(Go("SaveName", nameWindow.transform, true));
		// The field itself is passed on each change; the listener's string argument is dropped.
		input.onValueChanged.AddListener(_ => saveLoad.OnSaveNameChanged(input));
		var nameComponent = Add<GUINewSaveNameWindow>(nameWindow, "input", input);
		// The proceed button binds nameComponent.Proceed, so it can only be made once that
		// component exists, and is set on it afterwards.
		Set(nameComponent, "proceedButton", Btn("ProceedSave", nameWindow.transform, "Save", nameComponent.Proceed));
		var overwrite = Panel("OverwritePrompt", window.transform, false);
		Label("OverwriteQuestion", overwrite.transform, "A save with this name exists. Overwrite it?");
		Btn("OverwriteSave", overwrite.transform, "Overwrite", saveLoad.Overwrite);
		Btn("CancelOverwrite", overwrite.transform, "Cancel", saveLoad.CancelOverwrite);
		var deletePrompt = Panel("DeletePrompt", window.transform, false);
		Label("DeleteQuestion", deletePrompt.transform, "Delete this save?");
		Btn("ApplyDelete", deletePrompt.transform, "Delete", saveLoad.ApplyRemovingSave);
		Btn("CancelDelete", deletePrompt.transform, "Cancel", saveLoad.CancelRemovingSave);

		// The action button's caption gets an AutoLocalizedText on the Text that Btn made, so it
		// can be relabelled by string ID.
		Set(saveLoad, "elementTemplate", element, "content", content, "newNameWindow", nameWindow, "oversaveWindow", overwrite, "deleteWindow", deletePrompt,
			"actionButton", action, "deleteButton", delete, "actionButtonText", Add<AutoLocalizedText>(action.GetComponentInChildren<Text>(true).gameObject), "headerText", header, "scroll", scroll);
	}

	/// <summary>
	/// Follows the save window's pattern: a row template with a title and a description under
	/// Templates, and a window whose load and close buttons call GUILoadTutorialPhase.
	/// </summary>
	static void TutorialPhaseWindow(Transform ui, Transform templates)
	{
		var row = Add<Button>(Go("PhaseRow", templates, true));
		Add<Image>(row.gameObject);
		var element = Add<GUILoadTutorialElement>(row.gameObject, "title", Add<AutoLocalizedText>(Label("PhaseTitle", row.transform, "").gameObject),
			"description", Add<AutoLocalizedText>(Label("PhaseDescription", row.transform, "").gameObject), "switcher", Add<SelectedDeselectedSpriteSwitcher>(row.gameObject, "selectedSprite", Sprite(), "deselectedSprite", Sprite()));
		row.onClick.AddListener(element.Click);
		var window = Panel("TutorialPhaseWindow", ui, false);
		var phases = Add<GUILoadTutorialPhase>(window);
		Label("TutorialPhaseHeader", window.transform, "Tutorial phases");
		Set(phases, "elementTemplate", element, "content", Go("PhaseRows", window.transform, true).transform, "scroll", Add<Scrollbar>(Go("PhaseScroll", window.transform, true)),
			"actionButton", Btn("LoadPhase", window.transform, "Load", phases.LoadSelected));
		Btn("ClosePhases", window.transform, "Close", phases.Hide);
	}

	static void Mp3List(Transform parent, RadioOwnMusicMenager ownMusic)
	{
		var list = Panel("Mp3List", parent, false);
		var cells = new RectTransform[5];
		for (int i = 0; i < 5; i++)
		{
			cells[i] = (RectTransform)Label("Song" + i, list.transform, "").transform;
			// Five song cells are stacked 30 units apart from the top: y is 60, 30, 0, -30 and
			// -60.
			cells[i].localPosition = new Vector3(0f, 60f - 30f * i, 0f);
		}
		// The pivot step of 30 matches that spacing; the auxiliary cell is one more label beside
		// the five.
		var player = Add<RadioMP3Player>(list, "SongNameCells", cells, "AuxiliarySongNameCells", (RectTransform)Label("SongAux", list.transform, "").transform, "PivotBetweenSongNames", 30f);
		// The extension is given without a leading dot.
		Set(ownMusic, "mp3List", player, "AllowedMusicFileExtenstion", new[] { "mp3" });
	}

	static void Recipe(Transform parent)
	{
		var recipe = ScriptableObject.CreateInstance<RecipeDescription>();
		var colors = new[] { TextColor.Orange, TextColor.Green };
		// One tomato soup component with a single instruction; its two XValues pair with the two
		// colours by position, and it has no suffixes.
		var component = new RecipeComponent { ComponentNameId = "recipe_tomato_soup", Instructions = new List<InstructionPart> {
			new InstructionPart { LocId = "recipe_boil", ColorType = TextColor.Normal, XValues = new[] { "ingredient_tomatoes", "ingredient_salted ingredient_water" }, XValuesColors = colors, Suffixes = new string[0], SuffixesColors = new TextColor[0] } } };
		// Reload runs once Instructions is filled, before the component goes into the recipe.
		component.Reload();
		recipe.RecipeComponents = new List<RecipeComponent> { component };
		Add<DisplayDescription>(Label("RecipeBook", parent, "").gameObject, "recipeDescription", recipe);
	}

	/// <summary>
	/// Makes the stand clickable with its own view point, gives it spawn points 1 and 2 named
	/// NameSpot1 and NameSpot2, adds its tools, a destructible and a repair child, then records
	/// these with the repair terms in the start-state list.
	/// </summary>
	static void WorkStand(Transform r, string name, WorkStand stand, int id, StandsStartStateManager sss, int cost, int seconds, bool repairOnUnlock, bool instant, params Tool[] tools)
	{
		Stand(stand);
		stand.id = id;
		for (int i = 1; i <= 2; i++)
			stand.spawnPoints.Add(Add<SpawnPoint>(Go(name + "Spot" + i, stand.transform), "id", i));
		stand.builtInTools.AddRange(tools);
		Add<ContextObjectData>(stand.gameObject);
		var destructible = Add<ActionDestructable>(stand.gameObject);
		var repairGo = Go(name + "Repair", stand.transform);
		Add<Collider>(repairGo);
		// Repairable sits on its own child with its own collider and points back at the stand's
		// destructible.
		var repairable = Add<Repairable>(repairGo, "destructibleBase", destructible);
		sss.Stands.Add(new SSSDataCell { Name = name, actionDestructable = destructible, repairable = repairable, FirstRepairCost = cost, RepairTimeInSeconds = seconds, RepairOnUnlock = repairOnUnlock, InstantRepairOnUnlock = instant });
	}

	static void Stand(Stand stand)
	{
		Add<Collider>(stand.gameObject);
		var point = Go(stand.name + "View", stand.transform).transform;
		// The view point is 1.6 up and 1 back in world space; stands are never moved here, so each
		// stands at the origin with its view point at (0, 1.6, -1).
		point.position = stand.transform.position + new Vector3(0f, 1.6f, -1f);
		stand.cameraPoint = point;
	}

	static void Station(GameObject radio, int id, string title, float frequency, params string[] infos)
	{
		// Each call adds one more RadioStation component to the same radio object, so the stations
		// share it.
		Add<RadioStation>(radio, "id", id, "Title", title, "Frequency", frequency, "trackInfoStrings", infos.ToList(),
			"tracks", infos.Select((info, i) => Clip(title + " " + i, 40 + 20 * i)).ToList());
	}

	/// <summary>
	/// Length is samples over frequency: 40 seconds gives 320000 mono samples at 8000 Hz.
	/// </summary>
	static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 8000, 1, 8000, false);

	/// <summary>
	/// A 2x2 texture covered in full, with the pivot at the bottom-left corner.
	/// </summary>
	static Sprite Sprite() => UnityEngine.Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0f, 0f));

	static void Link(Selectable[] column)
	{
		for (int i = 0; i < column.Length; i++)
		{
			// Navigation is a struct, so it is copied, changed and assigned back; changing the
			// copy alone would do nothing.
			var nav = column[i].navigation;
			nav.mode = Navigation.Mode.Explicit;
			// The ends do not wrap: the first has no up target and the last no down target; an
			// empty array does nothing.
			nav.selectOnUp = i > 0 ? column[i - 1] : null;
			nav.selectOnDown = i < column.Length - 1 ? column[i + 1] : null;
			column[i].navigation = nav;
		}
	}

	public static GameObject Go(string name, Transform parent, bool ui = false)
	{
		// UI objects get a RectTransform from the start; others keep a plain Transform.
		var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// worldPositionStays false keeps the zero local position, so the child sits at its
		// parent's origin.
		go.transform.SetParent(parent, false);
		return go;
	}

	static GameObject Panel(string name, Transform parent, bool active)
	{
		var go = Go(name, parent, true);
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, Transform parent, string text)
	{
		var label = Add<Text>(Go(name, parent, true));
		label.text = text;
		return label;
	}

	static Button Btn(string name, Transform parent, string label, UnityAction action)
	{
		var button = Add<Button>(Go(name, parent, true));
		// The caption is a child named name + "Label", which Program's Find can match by its text.
		Label(name + "Label", button.transform, label);
		button.onClick.AddListener(action);
		return button;
	}

	static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		// Fields are set straight after AddComponent; under the inactive root this happens before
		// the component's Awake.
		T component = go.AddComponent<T>();
		Set(component, fields);
		return component;
	}

	/// <summary>Sets serialized fields by name, as a scene file does, private ones included.</summary>
	static void Set(object target, params object[] fields)
	{
		// Values come as name/value pairs; an odd count reads past the end of the array.
		for (int i = 0; i < fields.Length; i += 2)
		{
			FieldInfo field = null;
			// Each base class is searched in turn, because GetField does not return private fields
			// declared on a base type.
			for (var type = target.GetType(); field == null && type != null; type = type.BaseType)
				field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A misspelt name stops the build with a MissingFieldException that names the type and
			// the field.
			if (field == null)
				throw new MissingFieldException(target.GetType().Name, (string)fields[i]);
			// SetValue throws if the value does not fit the field's type.
			field.SetValue(target, fields[i + 1]);
		}
	}

	/// <summary>Every object of the scene, active or not, in hierarchy order.</summary>
	public static IEnumerable<GameObject> AllObjects => EngineHost.AllObjects.SelectMany(o => o.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject);
}
