/*
 * Stand that owns spawn points and built-in tools and records the tool, product, part, container
 * and movable currently in use. On Awake it claims its spawn points and tools once, and the
 * Register and Unregister methods set or clear the active references. In context control mode its
 * hover outline and left click go through ContextStrategyController, which executes the player's
 * held movable against this stand.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WorkStand : Stand {
	[Header("WorkStand")]
	public int id;
	public List<SpawnPoint> spawnPoints;
	public List<Tool> builtInTools;

    #region SerializeField
    [SerializeField]
    private List<ConditionStateData> _conditionsData;
    #endregion

    bool started = false;

	#region Properties
	/// <summary>
	/// Always false in this class.
	/// </summary>
	public bool Disabled {
		get {
			return false;
		}
	}

	public virtual IMovable ActiveMovable { get; set; }
	public virtual Tool ActiveTool { get; set; }
	public virtual Product ActiveProduct { get; set; }
    public virtual ProductPart ActivePart { get; set; }
	public virtual Container ActiveContainer { get; set; }

	/// <summary>
	/// First spawn point, or null when there are none.
	/// </summary>
	public virtual SpawnPoint MainSpawnPoint {
		get {
			if (spawnPoints.Count > 0) {
				return spawnPoints[0];
			} else {
				return null;
			}
		}
	}
	#endregion

    public override void OnHover(bool over, bool beforeClick, bool LookForRange = true)
    {
        // outside context control mode the default outline is shown
        if (LanleTix.Singleton<ContextStrategyController>.Me.IsContextControllMode)
        {
            // In context mode the outline shows only when a context is available and the player
            // holds a tool.
            if (LanleTix.Singleton<ContextStrategyController>.Me.IsAvailableContext() && Player.Me.ActiveTool != null)
            {
                ShowOutline(over, beforeClick);
            }
            else
            {
                ShowOutline(false, false);
            }
        }
        else
        {
            ShowOutline(over, beforeClick);
        }
    }

    private void ShowOnHover(bool over, bool beforeClick)
    {
        ShowOutline(over, beforeClick);

        if (over)
        {
            // Each hover start launches another DisplayOnHover coroutine; shouldDisplayOnHover is
            // cleared when the pointer leaves.
            shouldDisplayOnHover = true;
            StartCoroutine(DisplayOnHover());
        }
        else
        {
            shouldDisplayOnHover = false;
        }
    }

    public override void OnLeftClick()
    {
        if (LanleTix.Singleton<ContextStrategyController>.Me.IsContextControllMode)
        {
            ContextObjectData destinationObject = gameObject.GetComponent<ContextObjectData>();
            // Nothing happens outside context mode or when the player holds no movable.
            if (Player.Me.ActiveMovable != null)
            {
                ContextObjectData objectToExecute = Player.Me.ActiveMovable.gameObject.GetComponent<ContextObjectData>();
                LanleTix.Singleton<ContextStrategyController>.Me.Execute(objectToExecute, destinationObject);
            }
        }
    }

    public override void Awake() {
		base.Awake();
        Init();
	}
	public virtual void Update() {
	}

	

	public void Init() {
		// The started guard limits tool and spawn point registration to a single run even if Init
		// is called again.
		if (!started) {
			started = true;

			RegisterBuiltInTools();
		}
	}

	void RegisterBuiltInTools() {
		foreach (SpawnPoint sp in spawnPoints) {
			if (sp != null) sp.Owner = this;
		}
		foreach (Tool tool in builtInTools) {
			if (tool != null) {
				tool.Owner = this;
				// Built-in tools are activated but not made ActiveTool.
				tool.Activate(this);
			}
		}
	}

	public SpawnPoint GetSpawnPoint(int id) {
		foreach (SpawnPoint sp in spawnPoints) {
			if (sp != null && sp.id == id) return sp;
		}
		return null;
	}

    public List<SpawnPoint> GetSpawnPoints() {
        List<SpawnPoint> sps = new List<SpawnPoint>();
        // Null entries are kept; containers sitting on the stand's points add their own spawn
        // points, one level deep.
        sps.AddRange(spawnPoints);
        foreach (SpawnPoint sp in spawnPoints) {
            if (sp != null) {
                if (sp.spawn != null) {
                    if (sp.spawn is Container container) {
                        sps.AddRange(container.spawnPoints);
                    }
                }
            }
        }

        return sps;
    }

	public SpawnPoint GetFreeSpawnPoint() {
		foreach (SpawnPoint sp in spawnPoints) {
			// First non-null point without a spawn.
			if (sp != null && sp.spawn == null) return sp;
		}
		return null;
	}
    public SpawnPoint GetNotFreeSpawnPoint() {
        foreach (SpawnPoint sp in spawnPoints) {
            if (sp != null && sp.spawn != null) return sp;
        }
        return null;
    }

    public virtual void RegisterTool(Tool tool) {
		ActiveTool = tool;
		tool.Activate(this);
	}
	
	public virtual void UnregisterTool(Tool tool) {
		tool.Deactivate(this);
		// The tool is deactivated even if it is not the active one; only the active one is
		// cleared.
		if (tool == ActiveTool) {
			ActiveTool = null;
		}
	}
	
	public virtual void UnregisterTool() {
		// Requires a non-null ActiveTool.
		ActiveTool.Deactivate(this);
		ActiveTool = null;
	}

	/// <summary>
	/// Registers the product.
	/// </summary>
	/// <param name="product">Product.</param>
	public virtual void RegisterProduct(Product product, bool pay) {
		// pay is not used in this base version.
		ActiveProduct = product;
	}
    public virtual void RegisterPart(ProductPart part, bool pay) {
        ActivePart = part;
    }

    public virtual void UnregisterProduct(Product product) {
		if (product == ActiveProduct) ActiveProduct = null;
	}
    public virtual void UnregisterPart(ProductPart part) {
        if (part == ActivePart) ActivePart = null;
    }

    public virtual void UnregisterProduct() {
		ActiveProduct = null;
	}

    
    public void RegisterContainer(Container container)
    {
        ActiveContainer = container;
    }
    public void UnregisterContainer(Container container)
    {
        // Clears ActiveContainer whichever container is passed.
        ActiveContainer = null;
    }

    public virtual WorkStandSave SaveYourself()
    {
        // The save data is filled from this stand by WorkStandSave.Set.
        return new WorkStandSave().Set(this);
    }
}

[Serializable]
public class ConditionStateData
{
    /// <summary>
    /// Condition range with two mask textures, stored in _conditionsData.
    /// </summary>
    public float ConditionLowerThreshold;
    public float ConditionUpperThreshold;
    public Texture Mask2;
    public Texture Mask;
}
