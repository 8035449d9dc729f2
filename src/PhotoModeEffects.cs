using System.IO;
using UnityEngine;

public static class PhotoModeEffects
{
	/// <summary>
	/// Renders the main camera and then the UI camera over it into a texture of the given size.
	/// </summary>
	public static Texture2D RenderMainCameraToTexture2DWithResolution(int width, int height, Camera mainCamera, Camera uiCamera)
	{
		RenderTexture mainTarget = mainCamera.targetTexture;
		RenderTexture uiTarget = uiCamera.targetTexture;
		RenderTexture renderTexture = new RenderTexture(width, height, 24);

		mainCamera.targetTexture = renderTexture;
		uiCamera.targetTexture = renderTexture;
		mainCamera.Render();
		uiCamera.Render();

		RenderTexture.active = renderTexture;
		Texture2D photo = new Texture2D(width, height, TextureFormat.RGB24, false);
		photo.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		photo.Apply();
		RenderTexture.active = null;

		mainCamera.targetTexture = mainTarget;
		uiCamera.targetTexture = uiTarget;
		return photo;
	}

	public static void SaveScreenshotToPath(Texture2D photo, string path)
	{
		File.WriteAllBytes(path, photo.EncodeToJPG());
	}
}
