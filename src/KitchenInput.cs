using System;
using Game.XInput;
using UnityEngine;
using LanleTix;

/// <summary>
/// Joins the player to the Clickables under the crosshair; clicks, scrolls and Cancel act only
/// during an unpaused game.
/// </summary>
public class KitchenInput : Singleton<KitchenInput>
{
	/// <summary>
	/// A direction is down on the frame its axis leaves zero towards it.
	/// </summary>
	public class DPad
	{
		float lastX;
		float lastY;
		bool up, down, left, right;

		public void Update()
		{
			float x = JoyfulInput.GetAxis("DPadX", InputLibraryType.JOYSTICK);
			float y = JoyfulInput.GetAxis("DPadY", InputLibraryType.JOYSTICK);
			right = x > 0f && lastX <= 0f;
			left = x < 0f && lastX >= 0f;
			up = y > 0f && lastY <= 0f;
			down = y < 0f && lastY >= 0f;
			lastX = x;
			lastY = y;
		}

		public bool GetKeyDown(DPadKey key)
		{
			switch (key)
			{
				case DPadKey.Up: return up;
				case DPadKey.Down: return down;
				case DPadKey.Left: return left;
				default: return right;
			}
		}
	}

	public event Action<InputLibrary> OnJoystickChange;

	public Clickable CurrentHovered { get; private set; }

	public DPad dPad { get; } = new DPad();

	InputLibrary library;

	void Update()
	{
		dPad.Update();
		bool leftClick = JoyfulInput.GetButtonDown("LeftClick", InputLibraryType.BOTH);
		bool rightClick = JoyfulInput.GetButtonDown("RightClick", InputLibraryType.BOTH);
		bool cancel = JoyfulInput.GetButtonDown("Cancel", InputLibraryType.BOTH);

		if (!GameManager.DuringGame || GameManager.Paused)
			return;

		UpdateHover();

		if (cancel && Stand.LockedStand != Player.Me)
			LockOn(Player.Me);

		if (CurrentHovered == null)
			return;

		if (CurrentHovered.ClickAllowed)
		{
			if (leftClick)
			{
				Stand stand = CurrentHovered as Stand;
				if (stand == null)
				{
					CurrentHovered.OnLeftClick();
				}
				else if (!stand.IsLocked)
				{
					LockOn(stand);
					stand.OnLeftClick();
				}
			}
			if (rightClick)
				CurrentHovered.OnRightClick();
		}

		// The pad's scroll is read by the Clickables themselves (see Radio), so only the mouse's is passed on.
		if (JoyfulInput.GetButtonDown("ScrollUp", InputLibraryType.KEYBOARD))
			CurrentHovered.OnScroll(true);
		else if (JoyfulInput.GetButtonDown("ScrollDown", InputLibraryType.KEYBOARD))
			CurrentHovered.OnScroll(false);
	}

	/// <summary>
	/// The camera moves to the stand, which activates (and refuses clicks) once it is reached.
	/// </summary>
	public static void LockOn(Stand stand)
	{
		stand.Lock(() => stand.ChangeActive(true, 0f));
	}

	/// <summary>
	/// Runs after every Update, so the inputs read this frame have set the library.
	/// </summary>
	void LateUpdate()
	{
		if (JoyfulInput.Library != library)
		{
			library = JoyfulInput.Library;
			if (OnJoystickChange != null)
				OnJoystickChange(library);
		}
	}

	void UpdateHover()
	{
		Clickable hovered = null;
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f)), out hit))
			hovered = hit.collider.GetComponentInParent<Clickable>();

		if (hovered != CurrentHovered)
		{
			if (CurrentHovered != null)
				CurrentHovered.OnHover(false, false);
			CurrentHovered = hovered;
			if (hovered != null)
				hovered.OnHover(true, true);
		}
	}
}
