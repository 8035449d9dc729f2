using System.Collections.Generic;
using Game.XInput;
using WIUtils;


/// <summary>
/// Does logic work behind active element navigation in some menus.
/// </summary>
/// <typeparam name="T">Type of spawned elements (IRibboned implementation is required).</typeparam>
public class RibbonHelper<T> where T : IRibboned
{
    /// <summary>
    /// Number of currently selected pad index from spawnedElements list.
    /// </summary>
    public int CurrentPadSelectedIndex { get; private set; }

    /// <summary>
    /// Is navigation vertical (True) or horizontal (False).
    /// </summary>
    public bool Vertical { get; private set; }

    /// <summary>
    /// Opposite value to Vertical.
    /// </summary>
    public bool Horizontal
    {
        get { return !Vertical; }
        set { Vertical = !value; }
    }

    /// <summary>
    /// Did index change in previous frame. Resets every frame.
    /// </summary>
    public bool IndexChangedInLastFrame { get; private set; }

    public List<T> spawnedElements;

    public RibbonHelper(List<T> list)
    {
        spawnedElements = list;
        // Runs while CurrentPadSelectedIndex is still 0, so element 0 is switched off and then on
        // again.
        SetPadSelectedIndex(0);
        Vertical = true;
    }

    /// <summary>
    /// Selects element that was previously selected.
    /// </summary>
    public void SelectCurrentItem()
    {
        SetPadSelectedIndex(CurrentPadSelectedIndex);
    }

    /// <summary>
    /// Select item under given index. 
    /// </summary>
    /// <param name="index">Item index. Will be reduced to accepted value (0-spawnedElements.Count).</param>
    public void SetPadSelectedIndex(int index)
    {
        // Kept so IndexChangedInLastFrame is raised only when clamping actually moved the
        // selection.
        var oldIndex = CurrentPadSelectedIndex;

        // The list may have shrunk since the last selection, so the old index is checked before
        // switching it off.
        if (CurrentPadSelectedIndex != -1 && spawnedElements.Count - 1 >= CurrentPadSelectedIndex)
        {
            spawnedElements[CurrentPadSelectedIndex].RibbonOff();
        }

        // -1 marks an empty list; every non-empty case clamps to a valid index, so pressing past
        // either end stays on the edge item.
        if (spawnedElements.Count == 0)
        {
            CurrentPadSelectedIndex = -1;
        }
        else if (index > spawnedElements.Count - 1)
        {
            CurrentPadSelectedIndex = spawnedElements.Count - 1;
        }
        else if (index < 0)
        {
            CurrentPadSelectedIndex = 0;
        }
        else
        {
            CurrentPadSelectedIndex = index;
        }

        if (CurrentPadSelectedIndex >= 0)
        {
            spawnedElements[CurrentPadSelectedIndex].RibbonOn();
        }

        if (CurrentPadSelectedIndex != oldIndex)
            IndexChangedInLastFrame = true;
    }

    /// <summary>
    /// Handles menu navigation.
    /// </summary>
    public void Update()
    {
        // Cleared before input is read, so it is true only for a change made this frame or later
        // within it.
        IndexChangedInLastFrame = false;

        // Down or Right advances depending on orientation; only one step is taken per frame.
        if (Vertical && WIUtils.Singleton<KitchenInput>.Me.dPad.GetKeyDown(DPadKey.Down) ||
            Horizontal && WIUtils.Singleton<KitchenInput>.Me.dPad.GetKeyDown(DPadKey.Right))
        {
            SetPadSelectedIndex(CurrentPadSelectedIndex + 1);
        }
        else if (Vertical && WIUtils.Singleton<KitchenInput>.Me.dPad.GetKeyDown(DPadKey.Up) ||
                 Horizontal && WIUtils.Singleton<KitchenInput>.Me.dPad.GetKeyDown(DPadKey.Left))
        {
            SetPadSelectedIndex(CurrentPadSelectedIndex - 1);
        }
    }

    /// <summary>
    /// Force clear elements' active state.
    /// </summary>
    public void ClearPadSelection()
    {
        // Switches every element off without changing CurrentPadSelectedIndex, so
        // SelectCurrentItem can restore it later.
        foreach (var ribboned in spawnedElements)
        {
            ribboned.RibbonOff();
        }
    }
}
