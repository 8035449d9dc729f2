/*
 * Switches the normal and UI cameras on or off together, and tweens both fields of view to one
 * target over the same time with DOTween.
 */
using DG.Tweening;
using UnityEngine;
using LanleTix;

public class FpsCamera : Singleton<FpsCamera>
{
	public Camera normalCamera;
	public Camera uiCamera;

	public void SetCameraActive(bool active)
	{
		normalCamera.enabled = active;
		uiCamera.enabled = active;
	}

	public void ChangeCamerasFOV(float fov, float time)
	{
		DOTween.To(() => normalCamera.fieldOfView, x => normalCamera.fieldOfView = x, fov, time);
		DOTween.To(() => uiCamera.fieldOfView, x => uiCamera.fieldOfView = x, fov, time);
	}
}
