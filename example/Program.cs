// The start: Unity's part and no more. Builds the kitchen scene, runs the engine loop at a fixed
// frame time and reads the player's input as typed commands, one a line (see README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static int Main()
	{
		KitchenScene.Build();
		// Five frames run so that Start and the first updates happen before the first command.
		EngineHost.RunFrames(5);
		Console.WriteLine("Kitchen ready. Type 'help' for the commands.");
		string line;
		// The loop ends on a quit request, on "quit" or at the end of input.
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Splits only at the first space: "type SaveName my save" gives "type" and "SaveName
			// my save".
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			if (words[0] == "quit")
				break;
			// Blank lines and lines starting with # run no frame.
			if (words[0].Length == 0 || words[0].StartsWith("#"))
				continue;
			string error = Run(words[0], arg);
			if (error != null)
				Console.WriteLine("? " + error);
			// One frame runs after every command, a failed one included, so its effects show
			// before the next command.
			EngineHost.RunFrame();
		}
		Console.WriteLine("Bye.");
		return 0;
	}

	static string Run(string command, string arg)
	{
		GameObject target;
		switch (command)
		{
			case "help":
				Console.WriteLine("frames N | click NAME | type NAME TEXT|VALUE | press BUTTON | key KEYCODE | axis NAME VALUE | aim NAME|none | enter NAME | up | down | submit | show | quit");
				return null;
			case "frames":
				int n;
				// Zero is accepted and runs no frames.
				if (!int.TryParse(arg, out n) || n < 0) return "frames needs a number";
				EngineHost.RunFrames(n);
				return null;
			case "click":
				if ((target = Find(arg)) == null) return "no active object " + arg;
				return EngineHost.Click(target) ? null : arg + " is not an interactable button";
			case "type":
				string[] nameText = arg.Split(new[] { ' ' }, 2);
				target = Find(nameText[0]);
				InputField field = target ? target.GetComponent<InputField>() : null;
				float number;
				// A slider is set when the text parses as a number, as in "type MusicVolume 0.5";
				// otherwise the object needs an InputField, which is cleared first.
				if (target && target.GetComponent<Slider>() && float.TryParse(nameText.Length > 1 ? nameText[1] : "", out number))
					target.GetComponent<Slider>().value = number;
				else if (field == null) return "no active input field or slider " + nameText[0];
				else field.text = "";
				// The text goes in one character at a time, so the field's change listeners see
				// each step as with real typing; after a slider the loop runs over an empty
				// string.
				foreach (char c in field ? (nameText.Length > 1 ? nameText[1] : "") : "")
					field.text += c;
				return null;
			case "press":
				EngineHost.PressButton(arg);
				return null;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key)) return "no key " + arg;
				EngineHost.PressKey(key);
				return null;
			case "axis":
				string[] nameValue = arg.Split(' ');
				float value;
				// Needs exactly two words, a name and a value.
				if (nameValue.Length != 2 || !float.TryParse(nameValue[1], out value)) return "axis needs a name and a value";
				EngineHost.SetAxis(nameValue[0], value);
				return null;
			case "aim":
				if (arg == "none") { EngineHost.Aim(null); return null; }
				if ((target = Find(arg)) == null) return "no active object " + arg;
				EngineHost.Aim(target);
				return null;
			case "enter":
				if ((target = Find(arg)) == null) return "no active object " + arg;
				EngineHost.PointerEnter(target);
				return null;
			case "up":
				EngineHost.Move(MoveDirection.Up);
				return null;
			case "down":
				EngineHost.Move(MoveDirection.Down);
				return null;
			case "submit":
				EngineHost.Submit();
				return null;
			case "show":
				Show();
				return null;
		}
		return "unknown command " + command + " (type 'help')";
	}

	static GameObject Find(string name)
	{
		var active = KitchenScene.AllObjects.Where(o => o.activeInHierarchy).ToList();
		// A name match among active objects wins; otherwise the first active Button with a child
		// Text equal to the name, so "click Save game" finds the SaveGame button by its caption.
		return active.FirstOrDefault(o => o.name == name) ?? active.FirstOrDefault(o => o.GetComponent<Button>() != null && o.GetComponentsInChildren<Text>().Any(t => t.text == name));
	}

	static void Show()
	{
		foreach (GameObject o in KitchenScene.AllObjects.Where(o => o.activeInHierarchy && o.GetComponent<RectTransform>() != null))
		{
			Text text = o.GetComponent<Text>();
			Button button = o.GetComponent<Button>();
			InputField input = o.GetComponent<InputField>();
			if (button != null)
				Console.WriteLine("  [" + o.name + "] " + string.Join(" ", o.GetComponentsInChildren<Text>().Select(t => t.text)) + (button.interactable ? "" : " (off)"));
			else if (input != null || o.GetComponent<Slider>() != null)
				Console.WriteLine("  <" + o.name + "> " + (input != null ? input.text : o.GetComponent<Slider>().value.ToString()));
			else if (text != null && !string.IsNullOrEmpty(text.text) && o.transform.parent.GetComponent<Button>() == null && o.transform.parent.GetComponent<InputField>() == null)
				Console.WriteLine("  " + o.name + ": " + text.text.Replace("\n", " / "));
		}
		EventSystem es = EventSystem.current;
		Console.WriteLine("selected: " + (es && es.currentSelectedGameObject ? es.currentSelectedGameObject.name : "none"));
		Radio radio = UnityEngine.Object.FindObjectOfType<Radio>();
		if (radio)
			Console.WriteLine("radio: " + (radio.TurnedOn ? "on, " + radio.ActualMode : "off") + ", dial " + radio.pointer.rotation.eulerAngles.y.ToString("0.0") + " deg, volume " + radio.Volume.ToString("0.00"));
		Console.WriteLine("camera at: " + (Stand.LockedStand ? Stand.LockedStand.name : "menu") + ", game " + (GameManager.DuringGame ? "running" : "not started") + (GameManager.Paused ? " (paused)" : ""));
		// Stand HP is listed only while a game runs.
		if (GameManager.DuringGame)
			foreach (WorkStand w in StandsManager.Me.workStands)
			{
				DestructibleBase d = w.GetComponent<DestructibleBase>();
				if (d != null)
					Console.WriteLine("stand " + w.name + ": HP " + d.CurrentHP + " of " + d.MaxHP + ", " + (StandsManager.Me.BrokenStands.Contains(w.gameObject) ? "broken" : "working"));
			}
		Console.WriteLine("cash: " + PlayerStats.Me.Cash + ", day " + PlayerStats.Me.DayNum + ", day time " + TimeManager.Me.dayTime.ToString("0.00"));
	}
}
