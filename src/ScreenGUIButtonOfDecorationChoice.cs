/*
 * Drives one decoration-level choice button. SetData binds a decoration and its label,
 * SetInteractable locks the button behind a level with a lock icon and tooltip, SetSelected and
 * SetHighlight switch its visuals, and ClickAction forwards clicks to the callback given to
 * SetClickAction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LanleTix;

public class ScreenGUIButtonOfDecorationChoice : MonoBehaviour
{
	public TooltipTrigger Tooltip => tooltip;
	public KitchenSceneDecoration.DecorationLevel Decoration { get; private set; }
	public bool IsSelected { get; private set; }
	public bool IsHighlighted { get; private set; }
	public bool IsInteractable => textButton.interactable;

	[SerializeField]
	private TextButton textButton;
	[SerializeField]
	private ButtonSpriteSet sBtnSelection;
	[SerializeField]
	private ButtonColorSet cBtnSelection;
	[SerializeField]
	private Text txtLevelLockValue;
	[SerializeField]
	private GameObject highlight;
	[SerializeField]
	private GameObject goHammer;
	[SerializeField]
	private GameObject goLock;
	[SerializeField]
	private TooltipTrigger tooltip;

	private Action<ScreenGUIButtonOfDecorationChoice> onClick;

	public void SetData(KitchenSceneDecoration.DecorationLevel decorationLevel)
	{
		Decoration = decorationLevel;
		textButton.SetText(decorationLevel.LocKey);
	}

	/// <summary>
	/// lockLevel is used only when disabled, where it fills the lock label and the formatted perk
	/// tooltip. The tooltip is enabled only while the button is locked.
	/// </summary>
	public void SetInteractable(bool enabled, int lockLevel = 0)
	{
		textButton.interactable = enabled;
		goLock.SetActive(!enabled);
		tooltip.enabled = !enabled;

		if (!enabled)
		{
			txtLevelLockValue.text = lockLevel.ToString();
			tooltip.localizationId = string.Format(Localization.Get("ui_tip_perk"), lockLevel);
		}
	}

	public void SetClickAction(Action<ScreenGUIButtonOfDecorationChoice> action)
	{
		onClick = action;
	}
		
	/// <summary>
	/// IsSelected is always recorded, but the sprite and text color change only while the button is
	/// interactable, so a locked button keeps its look.
	/// </summary>
	public void SetSelected(bool selected)
	{
		IsSelected = selected;

		if (textButton.interactable)
		{
			textButton.image.sprite = selected ? sBtnSelection.Selected : sBtnSelection.Deselected;
			textButton.TextBaseColor = selected ? cBtnSelection.selectedColor : cBtnSelection.normalColor;
			textButton.Refresh();
		}
	}

	public void SetHighlight(bool on)
	{
		IsHighlighted = on;
		highlight.SetActive(on);
	}

	public void SetDecorationActive(bool active)
	{
		goHammer.SetActive(active);
	}

	public void ClickAction()
	{
		// Does nothing until SetClickAction has supplied a callback.
		onClick?.Invoke(this);
	}
}
