/*
 * Singleton that runs a simulation tick, keeps the scene's work stands, spawns containers from
 * asset bundles, scatters fractured objects and tracks broken and working stands. Each frame
 * during play, Update checks whether startSimTickTime has passed since the last tick. If so, it
 * stores the elapsed time, advances the day by the accelerated SimTickTime and raises SimTick.
 * Containers are loaded by id, optionally paid for from the player's cash, and registered on a
 * spawn point. Fractured objects are split into physics shards pushed outward, and tracked shards
 * are kept for a bulk cleanup.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TelteVel;
using GamingPlatformManager = TelteVel.GamingPlatformManager;

public class StandsManager : LanleTix.Singleton<StandsManager>  {
    public Material outlineMaterialTemplateGreen;
    public Material outlineMaterialTemplateYellow;

	/// <summary>
	/// Scene work stands without containers, rebuilt by ReInit and GetAllWorkStandsAsList.
	/// </summary>
	[System.NonSerialized] public List<WorkStand> workStands = new List<WorkStand>();

	/// <summary>
	/// Time of the last tick, or of ReInit before the first one.
	/// </summary>
	float startTime;
	bool simTick = false;
	bool simTickSwitch = false;

	/// <summary>
	/// Minimum seconds between ticks, since startTime is reset on every tick.
	/// </summary>
	public float startSimTickTime = 0f;

	float simTickTime = 0f;
	public float simTickTimeMod = 1f;
	public float simTickTimeMultipler = 1f;

	public GameObject virtualProductSphereTemplate;

	public bool SimTick {
		get {
			return simTick;
		}
	}
	public float SimTickTime {
		get {
			// Elapsed time scaled by the accelerator through simTickTimeMod, e.g. 0.02 s elapsed at
			// accelerator 3 gives 0.06 with multiplier 1.
			return simTickTime * simTickTimeMod * simTickTimeMultipler;
		}
	}
    public float SimTickTimeUnscaled {
        get {
            return simTickTime;
        }
    }

	protected override void Init() {
		ReInit();
	}

    protected override void ReInit() {
        // Resetting startTime makes the first tick measure from initialisation.
        startTime = Time.time;
       
		GetAllWorkStands();
	}

    public List<WorkStand> GetAllWorkStandsAsList()
    {
        WorkStand[] foundWorkStands = FindObjectsOfType<WorkStand>();

        List<WorkStand> ws = new List<WorkStand>(foundWorkStands);
        ws.RemoveAll(w => w is Container); // removes all containers
        foundWorkStands = ws.ToArray();

        // The field is replaced with a fresh list and that same instance is returned, so the
        // caller shares it with the manager.
        workStands = new List<WorkStand>();
        for (int i = 0; i < foundWorkStands.Length; i++)
        {
            workStands.Add(foundWorkStands[i]);
        }

        return workStands;
    }

	void GetAllWorkStands() {
		
		
		WorkStand[] foundWorkStands = FindObjectsOfType<WorkStand>();

		List<WorkStand> ws = new List<WorkStand>(foundWorkStands);
		ws.RemoveAll(w => w is Container); // removes all containers
		foundWorkStands = ws.ToArray();

        workStands = new List<WorkStand>();
        for (int i = 0; i < foundWorkStands.Length; i++)
        {
            workStands.Add(foundWorkStands[i]);
		}
    }

    //only for test purpouses!
    //------------start-------------

    [SerializeField] float _maxAccelerator = 10;

    /// <summary>
    /// Accelerator kept between 1 and _maxAccelerator and copied into simTickTimeMod.
    /// </summary>
    int _currentAccelerator = 1;  

    public void IncreaseTimeAcceleration()
    {
        if (_currentAccelerator < _maxAccelerator)
        {
            _currentAccelerator++;
        }     

        UpdateSimTickModValue();
    }

    public void DecreaseTimeAcceleration(bool returnToDefault = false)
    {
        if (returnToDefault)
        {
            // returnToDefault resets straight to 1 regardless of the current step.
            _currentAccelerator = 1;
        } else
        if (_currentAccelerator > 1)
        {
            _currentAccelerator--;
        }        

        UpdateSimTickModValue();
    }

    void UpdateSimTickModValue()
    {
        simTickTimeMod = _currentAccelerator;      
    }

    //-------------end--------------

    void Update() {
		if (!GameManager.DuringGame) return;

        if (Input.GetKeyDown(KeyCode.F4))
        {
            // F4 restores full HP on every work stand that has a DestructibleBase.
            UnlockAllStands();
        }

		// Example: with startSimTickTime 0.5, a frame 0.52 s after the last tick stores 0.52 and,
		// at accelerator 2, advances the day by 1.04. A simTickTimeMod of 0 stops ticks
		// altogether.
		if (Time.time - startTime > startSimTickTime && simTickTimeMod > 0f) {

			// Unscaled; SimTickTime applies the accelerator through simTickTimeMod.
			simTickTime = Time.time - startTime;

			TimeManager.Me.UpdateDayTime(SimTickTime);

			startTime = Time.time;
			simTick = true;
			simTickSwitch = true;
		}
		// simTickSwitch keeps SimTick true through the rest of the tick frame and until this
		// Update runs next frame, so each other script's Update sees it on one frame whatever the
		// execution order; with a tick every frame it stays true.
		if (simTickSwitch) {
			simTickSwitch = false;
			return;
		}
		if (simTick) {
			simTick = false;
		}
	}

	public GameObject GetContainerTemplate(int id, bool isCheckout = false) {
        if (isCheckout)
        {
            // The id's text is the asset name within the checkout or containers bundle.
            return LanleTix.Singleton<AssetBundleManager>.Me.LoadAsset<GameObject>(AssetBundleType.CHECKOUT, id.ToString());
        }
        return LanleTix.Singleton<AssetBundleManager>.Me.LoadAsset<GameObject>(AssetBundleType.CONTAINERS, id.ToString());	
	}

	public Container CreateContainer(int id, SpawnPoint sp, bool copy, bool pay, bool isCheckout = false) {
		Container container = null;
        // Any exception during creation is logged and treated as a failed creation.
        try
        {
            container = CreateContainer(id, sp.transform.position, Quaternion.identity, pay, isCheckout);
        } catch
        {
            Debug.LogError("Create Containter failed " + id);
        }

		if (container != null) {
			// On success the container is turned to the spawn point's end rotation, notified and
			// registered there, with copy passed through to RegisterMovable.
			container.transform.rotation = container.GetMoveEndRotation(sp);
			container.OnCreate(sp);
			sp.RegisterMovable(container, copy, false);
			return container;
		}
		return null;
	}

    public Container CreateContainer(int id, Vector3 position, Quaternion rotation, bool pay, bool isCheckout = false) {
        GameObject containerTemplate = GetContainerTemplate(id, isCheckout);
        if (containerTemplate != null) {
            Container templateContainer = containerTemplate.GetComponent<Container>();
            if (templateContainer != null) {
                // Affordability is checked against the template's Cost, and when paying, the new
                // instance's Cost is charged after instancing. Example: cash 100 and cost 120
                // returns null and charges nothing.
                if (!pay || (pay && PlayerStats.Me.Cash >= templateContainer.Cost)) {
                    Container newContainer = templateContainer.GetInstance();
                    newContainer.Init();
                    newContainer.transform.position = position;
                    newContainer.transform.rotation = rotation;

                    if (pay) {
                        PlayerStats.Me.ChangeCash(-newContainer.Cost, PlayerStats.CashType.CONTAINERS);
                    }
                    return newContainer;
                }
            }
        }
        // Null covers a missing template, a template without a Container and an unaffordable paid
        // creation.
        return null;
    }

    /// <summary>
    /// Objects fractured within the last two seconds; SetFracturedObject ignores them.
    /// </summary>
    public List<GameObject> FracturingObjects = new List<GameObject>();
	public List<GameObject> FracturedObjects = new List<GameObject>();

	public void SetFracturedObject(GameObject fracturedObject, float strength = 12.0f) {
		if (fracturedObject != null && !FracturingObjects.Contains(fracturedObject)) {
			fracturedObject.transform.SetParent(null);
			fracturedObject.gameObject.SetActive(true);
			// GetComponentsInChildren also returns the object's own transform, so the root is
			// detached and handled like a shard.
			Transform[] childs = fracturedObject.GetComponentsInChildren<Transform>();
			foreach (Transform tempShard in childs) {
				tempShard.SetParent(null);
				Rigidbody rb = tempShard.GetComponent<Rigidbody>();

				if (rb != null) {
					// Direction from the object's centre with any downward part clamped to zero.
					// Example: offset (1, -0.5, 0) becomes (1, 0, 0); the shard moves 0.05 along x
					// and later gets an impulse of 12 times its mass along x.
					Vector3 explosionPos = tempShard.transform.position - fracturedObject.transform.position;
					explosionPos = new Vector3(explosionPos.x, (explosionPos.y >= 0f) ? explosionPos.y : 0f, explosionPos.z);
					tempShard.transform.position += (explosionPos * 0.05f); // fix for crash
                    StartCoroutine(Force(rb, explosionPos, strength));
				}

				FracturedDummyMovable shard = tempShard.GetComponent<FracturedDummyMovable>();
				if (shard != null) {
					// Only shards with FracturedDummyMovable are kept for
					// DestroyAllFracturedObject.
					FracturedObjects.Add(tempShard.gameObject);
				}
			}

			// The root is destroyed after five seconds; detached shards outlive it.
			Destroy(fracturedObject, 5f);
			StartCoroutine(FracturingObject(fracturedObject));
			// report for achievements 
			GamingPlatformManager.Achievements.IncrementAchievement("S_FRACTURED", 1, 0);
        }
	}

	[ContextMenu("DestroyFracturedObjects")]
	public void DestroyAllFracturedObject() {
        //achiev
        if (FracturedObjects.Count >= 100) {
            GamingPlatformManager.Achievements.UnlockAchievement("FAIRY_TOUCH_100_SHARDS");
        }

		foreach (GameObject fp in FracturedObjects) {
			// Entries may already be destroyed, so null ones are skipped.
			if (fp != null) {
				Destroy(fp);
			}
		}
		FracturedObjects.Clear();
	}


	IEnumerator FracturingObject(GameObject fracturedObject) {
		FracturingObjects.Add(fracturedObject);

		yield return new WaitForSeconds(2f);
		FracturingObjects.Remove(fracturedObject);
	}

	IEnumerator Force (Rigidbody rigidbody, Vector3 direction, float strength)
    {
        // The impulse waits one frame; scaling by mass gives every shard the same speed change for
        // a given direction and strength.
        yield return null;
		rigidbody.AddForce(direction * strength * rigidbody.mass, ForceMode.Impulse);
	}
	
	public WorkStand GetWorkStand(int id) {

		// First stand with the id, or null.
		return workStands.FirstOrDefault(s => s.id == id);
	}

	/// <summary>
	/// Plain Stand on a new empty object, with no camera point set.
	/// </summary>
	public Stand CreateTemporaryStand() {
		GameObject standGO = new GameObject();
		return standGO.AddComponent<Stand>();
	}

    public void UnlockAllStands()
    {
        foreach (WorkStand w in workStands)
        {
            if (w.GetComponent<DestructibleBase>() != null)
            {
                w.GetComponent<DestructibleBase>().CurrentHP = w.GetComponent<DestructibleBase>().MaxHP;
                w.GetComponent<DestructibleBase>().UpdateState();
            }
        }
    }

    public enum StandState
    {
        Broken,
        Fixed
    }
    public List<GameObject> BrokenStands = new List<GameObject>();
    public List<GameObject> WorkingStands = new List<GameObject>();

    /// <summary>
    /// Moves the object into the list for the destination state.
    /// </summary>
    public void UpdateStandState(GameObject gameObj, StandState destinationState)
    {
        switch (destinationState)
        {
            case StandState.Broken:
                UpdateStandList(WorkingStands, BrokenStands, gameObj);
                break;
            case StandState.Fixed:
                UpdateStandList(BrokenStands, WorkingStands, gameObj);
                break;
            default:
                break;
        }
    }

    public void UpdateStandList(List<GameObject> RemoveFromThisList, List<GameObject> AddToThisList, GameObject gameObj)
    {
        // Removal is skipped when the object is absent; adding a duplicate only logs an error and
        // leaves the list unchanged.
        if (RemoveFromThisList.Contains(gameObj))
        {
            RemoveFromThisList.Remove(gameObj);
        }
        if (!AddToThisList.Contains(gameObj))
        {
            AddToThisList.Add(gameObj);
        }else
        {
            Debug.LogError($"{gameObj}its already added to the { AddToThisList }");
        }
    }
}
