/*
 * Covers stands in the kitchen scene: clicking one locks the camera to it and Cancel gives it
 * back, work stands track containers, tools and products on their spawn points, the game clock
 * runs with acceleration, containers are paid for, fracture shards scatter and get cleared, and
 * stands start locked, get unlocked, repaired for pay, and keep that state in saves. Spot, Hp and
 * Fix find components by object name, a stand's repair object being its name plus Repair. Most
 * tests start an empty game first, which breaks and locks all three stands.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;
using Xunit;

public class StandsTests : KitchenTest
{
	static Camera Cam => FpsCamera.Me.normalCamera;

	static SpawnPoint Spot(string name) => Find<SpawnPoint>(name);

	static ActionDestructable Hp(string stand) => Find<ActionDestructable>(stand);

	static Repairable Fix(string stand) => Find<Repairable>(stand + "Repair");

	[Fact]
	public void ClickedStandTakesTheCameraAndCancelReturnsIt()
	{
		StartEmptyGame();
		var stove = Find<WorkStand>("Stove");
		// The stove is moved to x = 4 and the camera turned to yaw 30 so both the move and the way
		// back can be measured.
		stove.transform.position = new Vector3(4f, 0f, 0f);
		Cam.transform.rotation = Quaternion.Euler(0f, 30f, 0f);

		// The camera is on its way after 5 frames and at x = 4 after 45, when locking ends; the
		// locked stove then stops taking clicks while Player takes them.
		Press("LeftClick", stove.gameObject);
		Assert.Same(stove, Stand.LockedStand);
		Assert.True(stove.locking);
		Frames(5);
		Assert.InRange(Cam.transform.position.x, 0.01f, 3.9f);
		Frames(40);
		Assert.False(stove.locking);
		Assert.Equal(4f, Cam.transform.position.x, 3);
		Assert.False(stove.ClickAllowed);
		Assert.True(Player.Me.ClickAllowed);

		// A second click while locked leaves the field of view alone; Cancel gives the camera back
		// to Player with field of view 60, x = 0 and yaw 30.
		Cam.fieldOfView = 30f;
		Press("LeftClick", stove.gameObject);
		Assert.Equal(30f, Cam.fieldOfView);
		Press("Cancel");
		Frames(40);
		Assert.Same(Player.Me, Stand.LockedStand);
		Assert.Equal(60f, Cam.fieldOfView, 3);
		Assert.Equal(0f, Cam.transform.position.x, 3);
		Assert.Equal(30f, Cam.transform.rotation.eulerAngles.y, 2);
		Assert.True(stove.ClickAllowed);

		var dof = FpsCamera.Me.GetComponent<DepthOfField>();
		// Twelve frames let the 0.2 s focus change finish, and a null target turns depth of field
		// off again.
		stove.LerpDof(stove.transform, 2f, 0.2f);
		Frames(12);
		Assert.True(dof.enabled);
		Assert.Same(stove.transform, dof.focusTransform);
		Assert.Equal(2f, dof.radius);
		stove.LerpDof(null, 0f, 0.2f);
		Frames(12);
		Assert.False(dof.enabled);
		Assert.Null(dof.focusTransform);
	}

	[Fact]
	public void WorkStandsRegisterAndContextPutsHeldItemOnAFreeSpot()
	{
		StartEmptyGame();
		var stove = Find<WorkStand>("Stove");
		// Ladle and StoveSpot2 are the stove's from the start, and StoveSpot1 is its first free
		// spot.
		Assert.Same(stove, Spot("StoveSpot2").Owner);
		Assert.Same(stove, Find<Tool>("Ladle").Owner);
		Assert.Same(Spot("StoveSpot1"), stove.GetFreeSpawnPoint());
		Assert.Null(stove.GetNotFreeSpawnPoint());

		// The new pot becomes the active container, fills StoveSpot1 and adds its own spawn point
		// to the stove's list; unregistering null still clears the active container.
		var pot = StandsManager.Me.CreateContainer(1, Spot("StoveSpot1"), false, false);
		Assert.Same(pot, stove.ActiveContainer);
		Assert.Same(Spot("StoveSpot2"), stove.GetFreeSpawnPoint());
		Assert.Same(Spot("StoveSpot1"), stove.GetNotFreeSpawnPoint());
		Assert.Contains(pot.GetComponentInChildren<SpawnPoint>(), stove.GetSpawnPoints());
		stove.UnregisterContainer(null);
		Assert.Null(stove.ActiveContainer);

		var knife = ToolsManager.Me.CreateTool(5, Vector3.zero, Quaternion.identity, false);
		stove.RegisterTool(knife);
		Assert.Same(stove, knife.Owner);
		// Unregistering the ladle leaves the knife active, and unregistering a product the stove
		// never had keeps the soup active.
		stove.UnregisterTool(Find<Tool>("Ladle"));
		Assert.Same(knife, stove.ActiveTool);
		stove.UnregisterTool(knife);
		Assert.Null(stove.ActiveTool);
		Assert.Null(knife.Owner);
		var product = new GameObject("Soup").AddComponent<Product>();
		stove.RegisterProduct(product, false);
		stove.UnregisterProduct(new GameObject().AddComponent<Product>());
		Assert.Same(product, stove.ActiveProduct);
		stove.UnregisterProduct(product);
		Assert.Null(stove.ActiveProduct);

		// In context mode a knife with no context data stays in hand at the whetstone, while a pot
		// clicked onto the counter goes to CounterSpot1 and empties the hand.
		ContextStrategyController.Me.IsContextControllMode = true;
		Player.Me.ActiveMovable = knife; // no context data: stays in hand
		Press("LeftClick", Find("Whetstone"));
		Assert.Null(Spot("WhetstoneSpot1").spawn);
		Assert.Same(knife, Player.Me.ActiveMovable);
		var pot2 = StandsManager.Me.CreateContainer(1, Vector3.zero, Quaternion.identity, false);
		Player.Me.ActiveMovable = pot2;
		Press("LeftClick", Find("Counter"));
		Assert.Same(pot2, Spot("CounterSpot1").spawn);
		Assert.Null(Player.Me.ActiveMovable);
	}

	[Fact]
	public void ClockRunsOnlyInGameScaledByAcceleration()
	{
		Frames(10);
		// Per 10 frames the clock gains 0.2 at first, 0.6 after two increases, 2.0 after twenty
		// more so the rate goes no higher than ten times, and 0.2 again after the two decreases;
		// it stays at 0 before a game and stops while paused.
		Assert.Equal(0f, TimeManager.Me.dayTime);
		StartEmptyGame();
		float t = TimeManager.Me.dayTime;
		Frames(10);
		Assert.Equal(t + 0.2f, TimeManager.Me.dayTime, 3);
		StandsManager.Me.IncreaseTimeAcceleration();
		StandsManager.Me.IncreaseTimeAcceleration();
		Frames(10);
		Assert.Equal(t + 0.8f, TimeManager.Me.dayTime, 3);
		for (int i = 0; i < 20; i++)
			StandsManager.Me.IncreaseTimeAcceleration();
		Frames(10);
		Assert.Equal(t + 2.8f, TimeManager.Me.dayTime, 3);
		StandsManager.Me.DecreaseTimeAcceleration(true);
		StandsManager.Me.DecreaseTimeAcceleration();
		Frames(10);
		Assert.Equal(t + 3f, TimeManager.Me.dayTime, 3);
		Press("Pause");
		t = TimeManager.Me.dayTime;
		Frames(10);
		Assert.Equal(t, TimeManager.Me.dayTime);
	}

	[Fact]
	public void ContainerIsPaidForAndRefusedWhenCashIsShort()
	{
		StartEmptyGame();
		// With 60 in cash the pot costs 50, leaving 10; a second paid pot is refused and its spot
		// stays empty, an unpaid one is made, and id 9 gives none.
		PlayerStats.Me.Cash = 60f;
		var pot = StandsManager.Me.CreateContainer(1, Spot("CounterSpot1"), false, true);
		Assert.Equal(10f, PlayerStats.Me.Cash);
		Assert.Equal(Spot("CounterSpot1").transform.position, pot.transform.position);
		Assert.Null(StandsManager.Me.CreateContainer(1, Spot("CounterSpot2"), false, true));
		Assert.Null(Spot("CounterSpot2").spawn);
		Assert.NotNull(StandsManager.Me.CreateContainer(1, Spot("CounterSpot2"), false, false));
		Assert.Null(StandsManager.Me.CreateContainer(9, Spot("StoveSpot1"), false, false));
		Assert.Equal(10f, PlayerStats.Me.Cash);
		Assert.Equal(2, Object.FindObjectsOfType<Container>().Length);
	}

	/// <summary>
	/// Builds an inactive root whose shards sit at x = 1, alternately above and below it, each with
	/// a rigidbody and a dummy movable.
	/// </summary>
	static GameObject Fractured(int shards)
	{
		var root = new GameObject("Vase");
		for (int i = 0; i < shards; i++)
		{
			var shard = new GameObject("Shard");
			shard.transform.SetParent(root.transform, false);
			shard.transform.localPosition = new Vector3(1f, i % 2 == 0 ? 1f : -1f, 0f);
			shard.AddComponent<Rigidbody>();
			shard.AddComponent<FracturedDummyMovable>();
		}
		root.SetActive(false);
		return root;
	}

	[Fact]
	public void ShardsScatterAndAHundredUnlockTheAchievement()
	{
		// The unlocked achievements set is static and private, so it is read by reflection and
		// cleared before counting.
		var unlocked = (HashSet<string>)typeof(TelteVel.GamingPlatformManager.Achievements).GetField("unlocked", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		unlocked.Clear();
		var sm = StandsManager.Me;
		var vase = Fractured(99);
		var shard = vase.transform.GetChild(1);
		// Setting the same vase twice counts its 99 shards once, takes them off the root and
		// activates it; a frame later shards move out along x with no vertical speed, the root
		// goes within 250 frames, and shards stay until DestroyAllFracturedObject.
		sm.SetFracturedObject(vase);
		sm.SetFracturedObject(vase);
		Assert.Equal(99, sm.FracturedObjects.Count);
		Assert.Null(shard.parent);
		Assert.True(vase.activeSelf);
		Frames(1);
		var v = shard.GetComponent<Rigidbody>().velocity;
		Assert.True(v.x > 0f && v.y == 0f);
		Frames(250);
		Assert.True(vase == null);
		Assert.True(shard != null);
		sm.DestroyAllFracturedObject();
		Frames(1);
		Assert.True(shard == null);
		Assert.Empty(sm.FracturedObjects);
		Assert.Empty(unlocked);

		// Clearing 99 shards unlocked nothing, while clearing 100 unlocks the shard achievement.
		sm.SetFracturedObject(Fractured(100));
		sm.DestroyAllFracturedObject();
		Assert.Contains("FAIRY_TOUCH_100_SHARDS", unlocked);
	}

	[Fact]
	public void StandsStartLockedThenUnlockPaidRepairAndSavedState()
	{
		StartEmptyGame();
		var sss = StandsStartStateManager.Me;
		SaveLoadManager.Me.Save("locked");
		// Each stand starts at HP 0, locked and never repaired, and clicking its repair while
		// locked neither repairs nor charges.
		Assert.All(new[] { "Stove", "Whetstone", "Counter" }, s => Assert.True(Hp(s).CurrentHP == 0f && Fix(s).LockedByStandStartState && Fix(s).NeverRepaired));
		Press("LeftClick", Find("StoveRepair"));
		Assert.Equal(0f, Hp("Stove").CurrentHP);
		Assert.Equal(1000f, PlayerStats.Me.Cash);

		// UnlockAll sets the whetstone to 100 at once and unlocks the other two still broken; the
		// stove is repaired within 110 frames while the counter stays at 0.
		sss.UnlockAll();
		Assert.Equal(100f, Hp("Whetstone").CurrentHP);
		Assert.Equal(0f, Hp("Stove").CurrentHP);
		Assert.False(Fix("Counter").LockedByStandStartState);
		Frames(110);
		Assert.Equal(100f, Hp("Stove").CurrentHP);
		Assert.Equal(0f, Hp("Counter").CurrentHP);

		// The first repair costs 100: with 99 it is refused, with 250 two clicks charge once, and
		// later repairs are free.
		Hp("Stove").SetBreak();
		PlayerStats.Me.Cash = 99f;
		Press("LeftClick", Find("StoveRepair"));
		Assert.Equal(99f, PlayerStats.Me.Cash);
		PlayerStats.Me.Cash = 250f;
		Press("LeftClick", Find("StoveRepair"));
		Press("LeftClick", Find("StoveRepair"));
		Assert.Equal(150f, PlayerStats.Me.Cash);
		Frames(110);
		Assert.Equal(100f, Hp("Stove").CurrentHP);
		Hp("Stove").SetBreak();
		Press("LeftClick", Find("StoveRepair")); // later repairs are not paid
		Frames(110);
		Assert.Equal(100f, Hp("Stove").CurrentHP);
		Assert.Equal(150f, PlayerStats.Me.Cash);
		SaveLoadManager.Me.Save("open");

		Assert.Equal(200, sss.GetCost(Fix("Counter")));
		Assert.Equal(3, sss.GetTime(Fix("Whetstone")));
		Assert.Equal(2, sss.GetTime(Fix("Counter")));
		Assert.Equal(0, sss.GetCost(new GameObject().AddComponent<Repairable>()));

		// Loading locked locks the whetstone again, and loading open keeps the stove repaired and
		// the counter unlocked but never repaired.
		GameManager.Me.LoadGame("locked", false);
		Assert.True(Fix("Whetstone").LockedByStandStartState);
		Assert.Equal(0f, Hp("Whetstone").CurrentHP);
		GameManager.Me.LoadGame("open", false);
		Assert.False(Fix("Stove").NeverRepaired);
		Assert.Equal(100f, Hp("Stove").CurrentHP);
		Assert.True(Fix("Counter").NeverRepaired);
		Assert.False(Fix("Counter").LockedByStandStartState);
	}

	[Fact]
	public void BrokenAndWorkingListsFollowHpAndF4RestoresIt()
	{
		var sm = StandsManager.Me;
		var stands = new[] { "Stove", "Whetstone", "Counter" }.Select(Find).ToList();
		// All three stands are working before a game and broken after EmptyGame; F4 restores their
		// HP, and breaking the counter twice lists it once.
		Assert.Equal(stands, sm.WorkingStands);
		StartEmptyGame();
		Assert.Equal(stands, sm.BrokenStands);
		Assert.Empty(sm.WorkingStands);

		EngineHost.PressKey(KeyCode.F4);
		Frames(1);
		Assert.Equal(100f, Hp("Counter").CurrentHP);
		Assert.Equal(stands.Count, sm.WorkingStands.Count);
		Assert.Empty(sm.BrokenStands);

		Hp("Counter").SetBreak();
		Hp("Counter").SetBreak();
		Assert.Equal(new[] { stands[2] }, sm.BrokenStands);
		Assert.Equal(2, sm.WorkingStands.Count);
	}
}
