/*
 * Holds an unlocked flag and a repaired-at-least-once flag for each configured stand,
 * index-aligned with Stands, and applies them to the stands' Repairable and ActionDestructable
 * components. RefreshState allocates the flag arrays when missing and pushes the flags into the
 * components, so it has to run before UnlockAll, InstantRepairAllOfStand or a save load touches
 * them. UnlockAll and TryRepairWithFirstRepairCondition move stands to unlocked and then repaired,
 * and the latter charges the configured first repair cost. SaveYourself and AfterLoad copy the
 * flags into and out of a save object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SSSDataCell
{
    public string Name; //for editor use
    [SerializeField] public ActionDestructable actionDestructable;
    [SerializeField] public Repairable repairable;
    /// <summary>
    /// Cash charged by the first paid repair, also returned by GetCost.
    /// </summary>
    [SerializeField] public int FirstRepairCost;
    [SerializeField] public int RepairTimeInSeconds;
    /// <summary>
    /// RepairOnUnlock starts a repair when the stand is unlocked or first paid for; with
    /// InstantRepairOnUnlock as well, the repair is immediate.
    /// </summary>
    [SerializeField] public bool RepairOnUnlock;
    [SerializeField] public bool InstantRepairOnUnlock;
}

public class StandsStartStateManager : MonoBehaviour
{
    #region private values
    [SerializeField] public List<SSSDataCell> Stands;
    /// <summary>
    /// Flags by Stands index, allocated in RefreshState.
    /// </summary>
    private bool[] Unlocked;
    private bool[] RepairedAtLeastOnce;
    private static StandsStartStateManager me;
    /// <summary>
    /// Last cell found by GetCost or GetTime, reused while the same repairable is asked for.
    /// </summary>
    private SSSDataCell cachedCell;
    #endregion

    #region Save
    public class StandsStartStateManagerSave : ISaveable
    {
        public bool[] Unlocked;
        public bool[] RepairedAtLeastOnce;
        public void AfterLoad()
        {
            // Both arrays must be present; each saved array is copied over the start of the live
            // one, which must be at least as long.
            if (Unlocked != null && RepairedAtLeastOnce != null)
            {
                Array.Copy(Unlocked, StandsStartStateManager.Me.Unlocked, Unlocked.Length);
                Array.Copy(RepairedAtLeastOnce, StandsStartStateManager.Me.RepairedAtLeastOnce, RepairedAtLeastOnce.Length);
            }
        }

        public void BeforeSave()
        {
        }

        public bool BinaryData(out int id, out byte[] data)
        {
            // This save carries no binary payload.
            data = null;
            id = int.MinValue;
            return false;
        }

        public void DeserializeBinary(Dictionary<int, byte[]> data)
        {
        }
    }

    public ISaveable SaveYourself()
    {
        StandsStartStateManagerSave save = new StandsStartStateManagerSave();
        // Copies keep the save unaffected by later flag changes.
        save.Unlocked = new bool[Unlocked.Length];
        save.RepairedAtLeastOnce = new bool[RepairedAtLeastOnce.Length];
        Array.Copy(Unlocked, save.Unlocked, Unlocked.Length);
        Array.Copy(RepairedAtLeastOnce, save.RepairedAtLeastOnce, RepairedAtLeastOnce.Length);
        return save;
    }
    #endregion

    public static StandsStartStateManager Me { get => me; set => me = value; }

    void Start()
    {
        // Me is set here, so other callers find the instance only after Start.
        me = this;
        
        // In sandbox mode every stand is unlocked and repaired at once.
        if (SandboxManager.Me.IsSandBox)
        {
            InstantRepairAllOfStand();
            return;
        }
    }

    public void RefreshState()
    {
        //Initiate arrays if null
        if (Unlocked == null)
        {
            Unlocked = new bool[Stands.Count];
        }
        if (RepairedAtLeastOnce == null)
        {
            RepairedAtLeastOnce = new bool[Stands.Count];
        }

        // self-update
        for (int i = 0; i < Stands.Count; i++)
        {
            // A locked stand has its HP zeroed and is broken.
            if (!Unlocked[i])
            {
                Stands[i].repairable.LockedByStandStartState = true;
                Stands[i].repairable.destructibleBase.CurrentHP = 0;
                Stands[i].repairable.NeverRepaired = true;
                Stands[i].actionDestructable.SetBreak();
            }
            else if (Unlocked[i] && !RepairedAtLeastOnce[i])
            {
                // Unlocked but never repaired: still broken, and unlike the locked case its HP is
                // left as it is.
                Stands[i].repairable.NeverRepaired = true;
                Stands[i].repairable.LockedByStandStartState = false;
                Stands[i].actionDestructable.SetBreak();
            }
            else //Unlocked[i] && RepairedAtLeastOnce[i]
            {
                // Repaired stands keep their current state; only the lock and never-repaired
                // markers are cleared.
                Stands[i].repairable.NeverRepaired = false;
                Stands[i].repairable.LockedByStandStartState = false;
            }
        }
    }

    public void UnlockAll()
    {
        for (int i = 0; i < Unlocked.Length; i++)
        {
            SSSDataCell currentDataCell = Stands[i];
            bool wasUnlocked = Unlocked[i];

            // The flag is set before the skip, so every entry ends unlocked; RepairedAtLeastOnce
            // is not changed here.
            Unlocked[i] = true;

            if (wasUnlocked)
            {
                continue; //Skip already unlocked Stands
            }

            //Unlock
            currentDataCell.repairable.LockedByStandStartState = false;

            //Repair
            if (currentDataCell.InstantRepairOnUnlock && currentDataCell.RepairOnUnlock)
            {
                // With neither repair flag the stand stays broken until
                // TryRepairWithFirstRepairCondition.
                currentDataCell.repairable.InstantRepair();
            }
            else if (currentDataCell.RepairOnUnlock)
            {
                RepairMode.Me.StartRepair(currentDataCell.repairable, true);
            }
        }
    }

    public void TryRepairWithFirstRepairCondition(Repairable toRepair) //Try to repair after payment
    {
        // Repairables with no configured cell are ignored.
        SSSDataCell selectedDataCell = Stands.Find(x => x.repairable == toRepair);
        if (selectedDataCell != null)
        {
            int index = Stands.IndexOf(selectedDataCell);
            if (Unlocked[index] == false)
            {
                return; //The stand wasnt unlocked yet
            }

            // Example: a cost of 50 with 40 cash does nothing; with 60 cash the stand is marked
            // repaired and repaired, leaving 10. The cost is charged even when neither repair flag
            // is set.
            if (PlayerStats.Me.Cash >= selectedDataCell.FirstRepairCost)
            {
                toRepair.LockedByStandStartState = false;
                RepairedAtLeastOnce[index] = true;

                //Repair
                if (selectedDataCell.InstantRepairOnUnlock)
                {
                    // Instant repair here sets HP to max directly instead of calling
                    // InstantRepair.
                    toRepair.destructibleBase.CurrentHP = toRepair.destructibleBase.MaxHP;
                }
                else if (selectedDataCell.RepairOnUnlock)
                {
                    RepairMode.Me.StartRepair(toRepair, false);
                }

                PlayerStats.Me.ChangeCash(-selectedDataCell.FirstRepairCost, PlayerStats.CashType.REPAIR);
            }
        }
    }

    public void InstantRepairAllOfStand()
    {
        int counter = 0;
        foreach (SSSDataCell cell in Stands)
        {
            // Marks stands unlocked and repaired, so a later RefreshState keeps them working.
            Unlocked[counter] = true;
            RepairedAtLeastOnce[counter] = true;

            if (cell.repairable != null)
            {
                cell.repairable.LockedByStandStartState = false;
                cell.repairable.InstantRepair();
            }
            else
            {
                Debug.LogError("SDC: " + cell.Name + " missing repairable component");
            }
            counter++;
        }
    }

    public int GetCost(Repairable repairable)
    {
        // GetCost and GetTime share the cache, so asking both about one repairable searches once.
        if (cachedCell == null || cachedCell.repairable != repairable)
        {
            cachedCell = Stands.Find(x => x.repairable == repairable);
        }

        if (cachedCell != null)
        {
            return cachedCell.FirstRepairCost;
        }

        // 0 when the repairable has no configured cell.
        return 0;
    }

    public int GetTime(Repairable repairable)
    {
        if (cachedCell == null || cachedCell.repairable != repairable)
        {
            cachedCell = Stands.Find(x => x.repairable == repairable);
        }

        if (cachedCell != null)
        {
            return cachedCell.RepairTimeInSeconds;
        }

        return 0;
    }
}
