using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Something the player can aim at and click; KitchenInput calls the handlers. The outline is the
/// StandsManager's green (before a click) or yellow material added to its Renderer's own.
/// </summary>
public class Clickable : MonoBehaviour
{
	public bool ClickAllowed { get; set; } = true;

	protected bool shouldDisplayOnHover;

	Renderer outlined;
	Material[] ownMaterials;

	public virtual void Awake()
	{
		outlined = GetComponent<Renderer>();
		if (outlined != null)
			ownMaterials = outlined.sharedMaterials;
	}

	public virtual void OnLeftClick()
	{
	}

	public virtual void OnRightClick()
	{
	}

	public virtual bool OnScroll(bool next)
	{
		return false;
	}

	public virtual void OnHover(bool over, bool beforeClick, bool lookForRange = true)
	{
		ShowOutline(over, beforeClick);
	}

	protected void ShowOutline(bool over, bool beforeClick)
	{
		if (outlined == null)
			return;

		if (over)
		{
			Material outline = beforeClick ? StandsManager.Me.outlineMaterialTemplateGreen : StandsManager.Me.outlineMaterialTemplateYellow;
			outlined.sharedMaterials = ownMaterials.Concat(new[] { outline }).ToArray();
		}
		else
		{
			outlined.sharedMaterials = ownMaterials;
		}
	}

	/// <summary>
	/// Keeps the outline while the hover lasts and takes it off once the flag is cleared.
	/// </summary>
	protected IEnumerator DisplayOnHover()
	{
		while (shouldDisplayOnHover)
			yield return null;
		ShowOutline(false, false);
	}
}
