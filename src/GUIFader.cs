using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen-covering Image that fades out, then hides itself.
/// </summary>
public class GUIFader : MonoBehaviour
{
	[SerializeField]
	private float fadeTime = 0.5f;

	public void FadeOut()
	{
		StartCoroutine(FadingOut());
	}

	IEnumerator FadingOut()
	{
		Image image = GetComponent<Image>();
		Color color = image.color;
		while (color.a > 0f)
		{
			color.a = Mathf.Max(0f, color.a - Time.deltaTime / fadeTime);
			image.color = color;
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
