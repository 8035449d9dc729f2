/*
 * Fills the title and two text lines, then shows the panel; calling Show without line2 passes null
 * to the second line.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUINowPlaying : MonoBehaviour
{
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text line1;
	[SerializeField]
	private Text line2;

	public void Show(string title, string line1, string line2 = null)
	{
		this.title.text = title;
		this.line1.text = line1;
		this.line2.text = line2;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
