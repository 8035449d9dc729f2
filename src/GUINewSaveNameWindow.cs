/*
 * Prompts for a new save name, prefilled with a localized prefix plus a timestamp, and hands the
 * name to GUISaveLoad. Proceed is blocked for an empty name or one starting with a dot, and the
 * static Saving flag is true while the prompt is enabled.
 */
using Game.XInput;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class GUINewSaveNameWindow : MonoBehaviour
{
	[SerializeField] InputField input;
	[SerializeField] Button proceedButton;

	public void Proceed()
	{
		gameObject.SetActive(false);
		GUISaveLoad.Me.SetNewFileNameAndDoAction(input.text);
		// The field is cleared after the hand-off, and OnEnable refills it on the next opening.
		this.input.text = string.Empty;
	}

	void OnEnable()
	{
		GUIKitchen.Me.eventSystem.SetSelectedGameObject(input.gameObject);
		input.text = GenerateSaveName();
		Saving = true;
	}

	void OnDisable()
	{
		Saving = false;
	}

	void Update()
	{

		bool findDot = (input.text.Length > 0 && input.text[0] == '.');
		proceedButton.interactable = !((input.text.Length == 0) || findDot);
		if (proceedButton.interactable && JoyfulInput.GetButtonDown("LeftClick", InputLibraryType.JOYSTICK))
		{
			Proceed();
		}
	}

	public string GenerateSaveName()
	{

		// The format gives date, then time down to tenths of a second, with dots between the parts
		// and hyphens inside them.
		return Localization.Get("savegame_defaultFilePrefix") + "." +
			   DateTime.Now.ToString("yyyy-MM-dd.HH-mm-ss.f", CultureInfo.CurrentCulture);

	}

	public static bool Saving = false;

}
