/*
 * Exercises several UI components inside a KitchenTest scene, each fact building its own
 * GameObjects. Private fields that would normally be wired in the editor are injected by
 * reflection through Set. Public methods are then called, or input is simulated and frames are
 * advanced, and the visible state is asserted. The facts cover a camera render display, layout
 * sizing, a visibility event trigger, D-pad ribbon selection and a decoration choice button.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class UiPiecesTests : KitchenTest
{
	/// <summary>
	/// Records ribbon on/off calls in On, so a test can check that only the selected item is lit.
	/// </summary>
	class Item : IRibboned
	{
		public bool On;
		public void RibbonOn() => On = true;
		public void RibbonOff() => On = false;
	}

	/// <summary>
	/// Writes a private instance field by name and returns the target so calls can be chained; a
	/// misspelled name makes GetField return null and SetValue throw.
	/// </summary>
	static T Set<T>(T target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		return target;
	}

	static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

	[Fact]
	public void DescriptionRenderDisplayVisibilityAndLayoutFollowTheirSources()
	{
		Assert.StartsWith("Tomato soup\n", Find<Text>("RecipeBook").text);

		// The image and camera start disabled, so the later assertion proves the display turned
		// both on within one frame.
		var raw = Add<RawImage>("Display");
		raw.enabled = false;
		var display = raw.gameObject.AddComponent<RenderDisplay>();
		display.camera = Add<Camera>("Cam");
		display.camera.enabled = false;
		var content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
		content.sizeDelta = new Vector2(10f, 120f);
		var layout = Add<LayoutElementUtils>("Row");
		layout.content = content;
		layout.maxWidth = 300f;
		Frames(1);
		Assert.True(raw.enabled && display.camera.enabled);
		Assert.Same(display.texture, raw.texture);
		Assert.Same(display.texture, display.camera.targetTexture);
		// The texture is expected to follow the screen size, as the 800x600 check after the
		// resolution change shows.
		Assert.Equal(1920, raw.texture.width);
		// minHeight copies the content height of 120 because it is under maxWidth.
		Assert.Equal(120f, layout.GetComponent<LayoutElement>().minHeight);

		Screen.SetResolution(800, 600, false);
		content.sizeDelta = new Vector2(10f, 500f);
		Frames(1);
		Assert.Equal(new[] { 800, 600 }, new[] { raw.texture.width, raw.texture.height });
		// After the resize the camera must target the same texture the image shows.
		Assert.Same(raw.texture, display.camera.targetTexture);
		// A content height of 500 exceeds maxWidth 300, so minHeight is clamped to 300.
		Assert.Equal(300f, layout.GetComponent<LayoutElement>().minHeight);

		string seen = "";
		var trigger = Add<RendererAppearEventTrigger>("Shown");
		trigger.OnVisible = new UnityEvent();
		trigger.OnInvisible = new UnityEvent();
		trigger.OnVisible.AddListener(() => seen += "in ");
		trigger.OnInvisible.AddListener(() => seen += "out");
		// Both handlers are private, so they are invoked by reflection in order, and the listeners
		// append "in " then "out".
		foreach (string message in new[] { "OnBecameVisible", "OnBecameInvisible" })
			typeof(RendererAppearEventTrigger).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(trigger, null);
		Assert.Equal("in out", seen);
	}

	[Fact]
	public void RibbonFollowsTheDPadClampedAtTheEnds()
	{
		var items = new List<Item> { new Item(), new Item(), new Item() };
		var ribbon = new RibbonHelper<Item>(items);
		// Presses one axis for a frame, updates the ribbon, then releases the axis, so each call
		// is one discrete press. It then checks the index and that only that item is on.
		void Pad(string axis, float value, int index)
		{
			EngineHost.SetAxis(axis, value);
			Frames(1);
			ribbon.Update();
			EngineHost.SetAxis(axis, 0f);
			Frames(1);
			Assert.Equal(index, ribbon.CurrentPadSelectedIndex);
			for (int i = 0; i < items.Count; i++)
				Assert.Equal(i == index, items[i].On);
		}
		// While vertical, DPadY -1 steps forward, the index stops at 2, and DPadX is ignored.
		Pad("JoyDPadY", -1f, 1);
		Assert.True(ribbon.IndexChangedInLastFrame);
		Pad("JoyDPadY", -1f, 2);
		Pad("JoyDPadY", -1f, 2);
		Assert.False(ribbon.IndexChangedInLastFrame);
		Pad("JoyDPadX", 1f, 2);
		Pad("JoyDPadY", 1f, 1);
		Pad("JoyDPadY", 1f, 0);
		Pad("JoyDPadY", 1f, 0);

		// Once horizontal, DPadY is ignored, DPadX +1 steps forward, and the index stops at 0
		// going back.
		ribbon.Horizontal = true;
		Pad("JoyDPadY", -1f, 0);
		Pad("JoyDPadX", 1f, 1);
		Pad("JoyDPadX", -1f, 0);
		Pad("JoyDPadX", -1f, 0);
	}

	[Fact]
	public void DecorationChoiceButtonShowsLockSelectionHighlightAndHammer()
	{
		var label = Add<Text>("Label");
		var button = Set(Add<TextButton>("Choice"), "text", label);
		button.image = button.gameObject.AddComponent<Image>();
		var tip = Add<Text>("Tip");
		var tooltip = Set(button.gameObject.AddComponent<TooltipTrigger>(), "tooltip", tip);
		var sprites = new ButtonSpriteSet { Selected = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), default(Vector2)), Deselected = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), default(Vector2)) };
		var colors = new ButtonColorSet { selectedColor = new Color(0f, 0f, 0f), normalColor = new Color(0f, 0f, 0f, 0f) };
		var choice = Add<ScreenGUIButtonOfDecorationChoice>("Decoration");
		var lockText = Add<Text>("LockLevel");
		var marks = new[] { new GameObject("Highlight"), new GameObject("Hammer"), new GameObject("Lock") };
		// Field names and values alternate, so the loop reads them two at a time.
		object[] fields = { "textButton", button, "sBtnSelection", sprites, "cBtnSelection", colors, "txtLevelLockValue", lockText, "highlight", marks[0], "goHammer", marks[1], "goLock", marks[2], "tooltip", tooltip };
		for (int i = 0; i < fields.Length; i += 2)
			Set(choice, (string)fields[i], fields[i + 1]);

		choice.SetData(new KitchenSceneDecoration.DecorationLevel { LocKey = "mp3_player" });
		Assert.Equal("MP3 player", label.text);
		// Locked at level 7, the button shows the lock and enables the tooltip, and selection
		// applies no sprite.
		choice.SetInteractable(false, 7);
		choice.SetSelected(true);
		Assert.False(choice.IsInteractable);
		Assert.True(marks[2].activeSelf && tooltip.enabled);
		Assert.Equal("7", lockText.text);
		Assert.Null(button.image.sprite);
		EngineHost.PointerEnter(button.gameObject);
		Assert.Equal("Unlocks at level 7", tip.text);

		// Unlocking hides the lock and tooltip, after which selection swaps both the sprite and
		// the label color.
		choice.SetInteractable(true);
		Assert.False(marks[2].activeSelf || tooltip.enabled);
		choice.SetSelected(true);
		Assert.Same(sprites.Selected, button.image.sprite);
		Assert.Equal(new Color(0f, 0f, 0f), label.color);
		choice.SetSelected(false);
		Assert.Same(sprites.Deselected, button.image.sprite);
		Assert.Equal(new Color(0f, 0f, 0f, 0f), label.color);

		choice.SetHighlight(true);
		choice.SetDecorationActive(false);
		Assert.True(marks[0].activeSelf && choice.IsHighlighted);
		Assert.False(marks[1].activeSelf);
		ScreenGUIButtonOfDecorationChoice clicked = null;
		// The click action receives the button itself.
		choice.SetClickAction(c => clicked = c);
		choice.ClickAction();
		Assert.Same(choice, clicked);
	}
}
