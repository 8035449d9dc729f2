using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the localized text of StringID in the Text beside it.
/// </summary>
public class AutoLocalizedText : MonoBehaviour
{
	[SerializeField]
	private string stringID;

	public string StringID
	{
		get { return stringID; }
		set
		{
			stringID = value;
			Reload(string.Empty);
		}
	}

	void Start()
	{
		Reload(string.Empty);
	}

	/// <summary>
	/// Shows the text again, followed by suffix.
	/// </summary>
	public void Reload(string suffix)
	{
		GetComponent<Text>().text = Localization.Get(stringID) + suffix;
	}
}
