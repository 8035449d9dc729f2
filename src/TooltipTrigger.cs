using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shows localizationId's text in the tooltip while pointed at; a disabled trigger gets no pointer
/// events, as in Unity.
/// </summary>
public class TooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public string localizationId;

	[SerializeField]
	private Text tooltip;

	public void OnPointerEnter(PointerEventData eventData)
	{
		tooltip.text = Localization.Get(localizationId);
		tooltip.gameObject.SetActive(true);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		tooltip.gameObject.SetActive(false);
	}
}
