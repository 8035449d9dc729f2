/*
 * Keeps a main-menu button and its optional tutorial label in step with the EventSystem selection
 * and the active input library. The label is visible only while this button is selected and input
 * is not keyboard. Selection changes, joystick-change events from the KitchenInput singleton and
 * disabling all update it. Hovering with the pointer is turned into selection, and each selection
 * is reported to MainMenu so it can be restored later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Selectable))]
public class GUIButtonInMainMenu : MonoBehaviour, IPointerEnterHandler, IDeselectHandler, ISelectHandler
{
    [SerializeField]
    private GUITutorialLabel _tutorialLabel;

    void Start()
    {
        // Must be paired with the unsubscribe in OnDestroy, or the singleton would keep calling
        // into a destroyed button.
        LanleTix.Singleton<KitchenInput>.Me.OnJoystickChange += OnJoystickChange;
        SetTutorialLabel(JoyfulInput.Library);
    }

    private void OnJoystickChange(InputLibrary type)
    {
        SetTutorialLabel(type);
    }

    private void SetTutorialLabel(InputLibrary type)
    {
        if (_tutorialLabel == null) return;

        if (type != InputLibrary.KEYBOARD && GUIKitchen.Me.eventSystem.currentSelectedGameObject == gameObject)
        {
            _tutorialLabel.Show();
        }
        else
        {
            _tutorialLabel.Hide();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        EventSystem es = GUIKitchen.Me.eventSystem;
        // Skips hover selection while the EventSystem is already in the middle of a selection
        // change.
        if (es && !EventSystem.current.alreadySelecting)
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        GetComponent<Selectable>().OnPointerExit(null);
        if (_tutorialLabel != null)
        {
            _tutorialLabel.Hide();
        }
    }

    public void Deselect()
    {
        EventSystem es = GUIKitchen.Me.eventSystem;
        if (es)
        {
            // Moves the selection onto the EventSystem's own object instead of null, so no button
            // stays selected.
            es.SetSelectedGameObject(es.gameObject);
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        MainMenu.Me.LastSelectedGameObject = eventData.selectedObject;
        if (_tutorialLabel != null && JoyfulInput.Library != InputLibrary.KEYBOARD)
        {
            _tutorialLabel.Show();
        }
    }

    private void OnDisable()
    {
        EventSystem es = GUIKitchen.Me.eventSystem;
        if(es)
        {
            es.SetSelectedGameObject(null);
        }

        if (JoyfulInput.IsJoystickControl && _tutorialLabel != null)
        {
            _tutorialLabel.Hide();
        }
    }

    private void OnDestroy()
    {
        LanleTix.Singleton<KitchenInput>.Me.OnJoystickChange -= OnJoystickChange;
    }
}
