/*
 * Each LateUpdate copies the content's height into the LayoutElement's minHeight, clamped between
 * 0 and maxWidth.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
public class LayoutElementUtils : MonoBehaviour
{
    LayoutElement le;

    public RectTransform content;
    public float maxWidth;

    // Start is called before the first frame update
    void Start()
    {
        le = GetComponent<LayoutElement>();
    }

    void LateUpdate()
    {
        le.minHeight = Mathf.Clamp(content.sizeDelta.y, 0, maxWidth);
    }
}
