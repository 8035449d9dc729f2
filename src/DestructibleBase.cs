using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A thing with HP; at 0 HP it is broken. Changes of state are reported to StandsManager's lists.
/// </summary>
public class DestructibleBase : MonoBehaviour
{
	public static List<DestructibleBase> DestructibleBases = new List<DestructibleBase>();

	public float MaxHP = 100f;

	public float CurrentHP = 100f;

	bool? broken;

	protected virtual void Awake()
	{
		DestructibleBases.Add(this);
	}

	void Start()
	{
		UpdateState();
	}

	protected virtual void OnDestroy()
	{
		DestructibleBases.Remove(this);
	}

	/// <summary>
	/// Reports only a change, as the lists log a repeated add.
	/// </summary>
	public void UpdateState()
	{
		bool nowBroken = CurrentHP <= 0f;
		if (broken != nowBroken)
		{
			broken = nowBroken;
			StandsManager.Me.UpdateStandState(gameObject, nowBroken ? StandsManager.StandState.Broken : StandsManager.StandState.Fixed);
		}
	}

	public ISaveable SaveYourself()
	{
		return new DestructibleSave { index = DestructibleBases.IndexOf(this), hp = CurrentHP };
	}

	/// <summary>
	/// Finds its destructible by the place in DestructibleBases, which the scene's order fixes.
	/// </summary>
	public class DestructibleSave : EmptySave
	{
		public int index;

		public float hp;

		public override void AfterLoad()
		{
			DestructibleBase destructible = DestructibleBases[index];
			destructible.CurrentHP = hp;
			destructible.UpdateState();
		}
	}
}
