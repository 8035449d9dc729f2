/*
 * Swaps the Image on the same GameObject between two inspector-set sprites, according to the
 * selection state passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedDeselectedSpriteSwitcher : MonoBehaviour
{
	[SerializeField]
	private Sprite selectedSprite;
	[SerializeField]
	private Sprite deselectedSprite;

	public void SetSelected(bool selected)
	{
		GetComponent<Image>().sprite = selected ? selectedSprite : deselectedSprite;
	}
}
