using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button with a localized label drawn in TextBaseColor.
/// </summary>
public class TextButton : Button
{
	public Color TextBaseColor = Color.white;

	[SerializeField]
	private Text text;

	public void SetText(string locKey)
	{
		text.text = Localization.Get(locKey);
	}

	public void Refresh()
	{
		text.color = TextBaseColor;
	}
}
