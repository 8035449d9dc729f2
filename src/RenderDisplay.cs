/*
 * Renders the camera into a RenderTexture the size of the screen and shows it on this object's
 * RawImage. Update recreates the texture whenever the screen size changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderDisplay : MonoBehaviour
{
    public Camera camera;
    public RenderTexture texture;
    private int width, height;

    void Start()
    {
        width = Screen.width;
        height = Screen.height;

        SetUpTexture();

        GetComponent<RawImage>().enabled = true;
    }

    void Update()
    {
        if (Screen.width != width || Screen.height != height)
        {
            width = Screen.width;
            height = Screen.height;

            // The texture made for the old size is destroyed before a new one replaces it.
            Destroy(texture);
            SetUpTexture();
        }
    }

    private void SetUpTexture()
    {
        // A depth of 0 gives the texture no depth buffer.
        texture = new RenderTexture(width, height, 0);
        camera.targetTexture = texture;
        camera.enabled = true;
        GetComponent<RawImage>().texture = texture;
    }
}
