// Combat on a running race: weapons, items, area damage, pickups, pads and props.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Racers are moved by hand and frames are stepped one at a time, so each assertion depends on
/// where racers stand and on how many frames have run since.
/// </summary>
public class CombatTests : GameTest
{
	// Open water north of the racing line, clear of the host's props; racers placed here face +x.
	static readonly Vector3 pArena = new Vector3(-90f, 0f, 60f);

	static JetskiController Player { get { return GameData.playerData[0].playerController; } }

	/// <summary>Rivals counted from the back of the grid, the last to reach the first pickups.</summary>
	static JetskiController Rival(int anIndex) { return TrackData.jetskiList[6 - anIndex].controller; }

	/// <summary>
	/// Steps one frame of SceneBuilder.frameTime; Run(t) in the tests covers longer spans.
	/// </summary>
	static void Tick() { Engine.Tick(SceneBuilder.frameTime); }

	/// <summary>Puts a racer at rest on the water at aPosition, facing +x.</summary>
	static void MoveTo(JetskiController aRacer, Vector3 aPosition)
	{
		// The height is forced to 0, so passing the position of a barrel or a shot in flight still
		// leaves the racer on the water below it.
		aRacer.transform.position = new Vector3(aPosition.x, 0f, aPosition.z);
		// A yaw of 90 degrees turns Vector3.forward (0, 0, 1) onto +x, the direction every offset
		// from pArena is measured along.
		aRacer.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		// Speed and velocity are both zeroed so the racer does not drift off its spot before the
		// next Tick.
		aRacer.pJetskiScript.currentSpeed = 0f;
		aRacer.rigidbody.velocity = Vector3.zero;
	}

	/// <summary>Puts a racer at rest anAhead along +x and aSide along +z from the arena.</summary>
	static void Place(JetskiController aRacer, float anAhead, float aSide = 0f)
	{
		MoveTo(aRacer, pArena + new Vector3(anAhead, 0f, aSide));
	}

	/// <summary>A HUD touch button pressed or let go, as NGUI reports it.</summary>
	static void Press(string aButton, bool aPressed)
	{
		// The pressed state lasts until Press(aButton, false), so a test must release and press
		// again to get a fresh press.
		Scripts.interfacePanel.touchControls.transform.Find(aButton).SendMessage("OnPress", aPressed);
	}

	static int Medal(int anId)
	{
		DicEntry lEntry;
		// A medal id with no entry, or a null entry, reads 0, so a counter that was never raised
		// compares as zero.
		return GameData.medalProgression.TryGetValue(anId.ToString(), out lEntry) && lEntry != null ? lEntry.i : 0;
	}

	/// <summary>
	/// The player fires aFire from the arena at a rival anAhead in front, and the frames run until
	/// the shot is gone; the damage the rival took. A following rival keeps under the shot.
	/// </summary>
	static float Shoot(System.Action aFire, JetskiController aRival, float anAhead, bool aFollow = false)
	{
		Place(Player, 0f);
		Place(aRival, anAhead);
		// The AI racers use their items too: only the player's new shots are followed.
		List<Transform> lBefore = new List<Transform>();
		// Snapshot of the items already in flight, taken before firing, so AI shots are not
		// counted as the player's.
		foreach (Transform lItem in ItemManager.itemHolder.transform) lBefore.Add(lItem);
		aFire();
		List<Transform> lShots = new List<Transform>();
		foreach (Transform lItem in ItemManager.itemHolder.transform) if (!lBefore.Contains(lItem)) lShots.Add(lItem);
		// Runs at most 250 frames, stopping early once every new shot is destroyed; a destroyed
		// shot compares equal to null.
		for (int i = 0; i < 250 && lShots.Exists(t => t != null); i++)
		{
			// In follow mode the rival is moved each frame to the first shot's x and z at water
			// level, so a shot aimed ahead lands on it.
			if (aFollow && lShots[0] != null) MoveTo(aRival, lShots[0].position);
			Tick();
		}
		// Fails if any shot still exists after 250 frames.
		Assert.DoesNotContain(lShots, t => t != null);
		// Measured from 100, so this counts all damage the rival has, including damage from before
		// this call.
		return 100f - aRival.health;
	}

	/// <summary>The damage a fresh rival anAhead and aSide of the player takes in one frame; then it leaves.</summary>
	static float Hurt(JetskiController aRival, float anAhead, float aSide = 0f)
	{
		Place(aRival, anAhead, aSide);
		// Health is reset so that only this frame's damage is counted.
		aRival.health = 100f;
		Tick();
		float lDamage = 100f - aRival.health;
		// Moved 20 units behind and 9 to the side so that a weapon still firing cannot hit it
		// between calls.
		Place(aRival, -20f, 9f);
		return lDamage;
	}

	[Fact]
	public void MachineGunShotGunAndMiniGunHitARivalAheadAndAPropAndCountTheHits()
	{
		// Each jetski gets its own boot and race, so the player spawns with that jetski's weapon.
		foreach (string lJetski in new[] { "Jetski1", "Jetski2", "Jetski3" })
		{
			SceneBuilder.Boot(saveFolder);
			GameData.jetskiPlayerOne = lJetski;
			Race();
			JetskiController lPlayer = Player, lRival = Rival(0);
			Place(lPlayer, 0f);
			// Beyond one frame's flight, short of where the bullet first shows.
			Place(lRival, 8f);
			int lHits = Medal(5);
			Press("ForwardShootButton", true);
			Tick();
			Assert.True(lRival.health < 100f, lJetski);
			// Medal 5 counts the player's hits, so a hit on the rival must raise it.
			Assert.True(Medal(5) > lHits, lJetski);

			// The rival steps 8 units aside, out of the line of fire, so that only the crate is in
			// the way.
			Place(lRival, 0f, 8f);
			GameObject lCrate = GameObject.Find("Crate_Object");
			lCrate.transform.position = lPlayer.pJetskiScript.weapon.transform.position + Vector3.right * 5f;
			// Released for one frame and then pressed again, so firing restarts from a fresh
			// press.
			Press("ForwardShootButton", false);
			Tick();
			Press("ForwardShootButton", true);
			Tick();
			Tick();
			// A destroyed object compares equal to null, so this checks that the shots broke the
			// crate.
			Assert.True(lCrate == null, lJetski);

			Press("ForwardShootButton", false);
			Place(lRival, 5f);
			float lHealth = lRival.health;
			// With the button released, the rival 5 units ahead takes nothing in 0.5 s, so firing
			// stops on release.
			Run(0.5f);
			Assert.Equal(lHealth, lRival.health);
		}
	}

	[Fact]
	public void RocketTorpedoStrikerAndGrenadeFlyToTheirRivalAndExplodeOnIt()
	{
		Race();
		JetskiController lPlayer = Player;
		// A rocket flies 200 units a second whatever the frame rate, here over open water.
		Place(lPlayer, 0f);
		lPlayer.equipItemRocket();
		Transform lRocket = GameObject.Find("Rocket" + ItemManager.itemRocketCount).transform;
		// One 0.01 s frame is taken before measuring, so the launch frame is not counted.
		Engine.Tick(0.01f);
		Vector3 lFrom = lRocket.position;
		// 20 frames of 0.01 s make 0.2 s, and 0.2 s at 200 units a second gives the 40 units
		// checked below, to one decimal place.
		for (int i = 0; i < 20; i++) Engine.Tick(0.01f);
		Assert.Equal(40f, Vector3.Distance(lFrom, lRocket.position), 1);
		// Removed at once so this rocket plays no part in the shots that follow.
		Object.DestroyImmediate(lRocket.gameObject);

		// More than half the damage means the blast came within half its range of a rival that
		// stood out of range of the spot the shot left from.
		Assert.True(Shoot(lPlayer.equipItemRocket, Rival(0), 20f) > TrackData.WeaponDamageRockets / 2f);
		Assert.True(Shoot(lPlayer.equipItemTorpedo, Rival(1), 20f) > TrackData.WeaponDamageTorpedo / 2f);
		JetskiController lTarget = Rival(2);
		// Three launches 0.1 s apart, each with the target put back 20 units ahead; the check
		// below needs more than half of the three hits' combined damage.
		System.Action lBurst = () => { for (int i = 0; i < 3; i++) { Place(lTarget, 20f); lPlayer.equipItemStrikerLauncher(); Run(0.1f); } };
		Assert.True(Shoot(lBurst, lTarget, 20f) > 3f * TrackData.WeaponDamageStrikerLauncher / 2f);
		// The grenade starts over the player, and the following rival rides under it until it
		// bursts.
		Assert.True(Shoot(lPlayer.equipItemGrenade, Rival(3), 0f, true) > TrackData.WeaponDamageGrenade / 2f);
		// The rival was carried more than 40 units along +x, so the grenade flew at least that
		// far.
		Assert.True(Rival(3).transform.position.x > pArena.x + 40f);
	}

	[Fact]
	public void BarrelFloatsAndBlowsUpOnARivalTornadoLiftsARivalNotItsOwnerBlockSlowsAndBreaks()
	{
		Race();
		JetskiController lPlayer = Player, lRival = Rival(0), lDriver = Rival(1), lRammer = Rival(2);
		GameObject lBlock = SceneBuilder.Add(null, "Block", typeof(BoxCollider), typeof(Rigidbody), typeof(ItemBlock));
		// The block sits 6 units south of the arena and the rammer 7 units south, so they are 1
		// unit apart.
		lBlock.GetComponent<ItemBlock>().Initialize(pArena + new Vector3(0f, 0f, -6f), "NotSet");
		Place(lRammer, 0f, -7f);
		lRammer.pJetskiScript.currentSpeed = 40f;
		// A hand-built contact whose other collider is the rammer's, delivered as if the engine
		// reported it.
		Collision lTouch = new Collision { contacts = new[] { new ContactPoint { otherCollider = lRammer.collider } } };
		lBlock.SendMessage("OnCollisionStay", lTouch);
		// One contact brings the rammer's speed from 40 down to 36.
		Assert.Equal(36f, lRammer.pJetskiScript.currentSpeed, 3);
		Tick();
		// One contact leaves the block standing.
		Assert.True(lBlock != null);
		// Each contact chips 0.5 off the block's 100 health.
		for (int i = 0; i < 199; i++) lBlock.SendMessage("OnCollisionStay", lTouch);
		Tick();
		// At the next frame the block is destroyed, dropped from blockList and replaced by debris.
		Assert.True(lBlock == null);
		Assert.Empty(TrackData.blockList);
		Assert.NotNull(GameObject.Find("ItemBlockDebris_Prefab(Clone)"));

		Place(lPlayer, 0f);
		lPlayer.equipItemBarrel();
		ItemBarrel lBarrel = TrackData.barrelList[0];
		Run(0.5f);
		// After 0.5 s the barrel floats at the surface, between y -1 and 0.5.
		Assert.InRange(lBarrel.transform.position.y, -1f, 0.5f);
		MoveTo(lRival, lBarrel.transform.position);
		Tick();
		Assert.True(lBarrel == null);
		Assert.Empty(TrackData.barrelList);
		// A barrel blast puts the rival in the same state as a rocket hit.
		Assert.Equal(JetskiController.ControllerState.HITROCKET, lRival.controllerState);

		// The tornado stands 3 units behind its owner; a rival drives into it from behind.
		lPlayer.equipItemTornado();
		// The driver starts 15 units behind the player, so 12 units short of the tornado, and 1
		// unit to the side.
		Place(lDriver, -15f, 1f);
		lDriver.pJetskiScript.currentSpeed = 30f;
		Run(0.5f);
		Assert.Equal(JetskiController.ControllerState.HITTORNADO, lDriver.controllerState);
		Assert.True(lDriver.transform.position.y > 1f);
		// The tornado lifts the rival but leaves its owner racing.
		Assert.Equal(JetskiController.ControllerState.RACING, lPlayer.controllerState);
	}

	[Fact]
	public void SawAndFlameThrowerHurtARivalInReachForTheirTimeThenStop()
	{
		Race();
		JetskiController lPlayer = Player, lRival = Rival(0);
		Place(lPlayer, 0f);
		lPlayer.flameThrower.Fire();
		// One frame at 6 units ahead takes exactly the flamethrower's per-frame damage.
		Assert.Equal(TrackData.WeaponDamageFlameThrower, Hurt(lRival, 6f));
		// 4 units to the side is out of the flame's reach.
		Assert.Equal(0f, Hurt(lRival, 6f, 4f));
		Run(TrackData.WeaponFireTimeFlameThrower - 0.2f);
		Assert.Equal(TrackData.WeaponDamageFlameThrower, Hurt(lRival, 6f));
		// Together the two runs pass the fire time by 0.1 s, so the flame has stopped.
		Run(0.3f);
		Assert.Equal(0f, Hurt(lRival, 6f));

		lPlayer.equipItemSaw();
		Assert.Equal(TrackData.WeaponDamageSaw, Hurt(lRival, 1f));
		// The saw reaches 1 unit ahead but not 2.
		Assert.Equal(0f, Hurt(lRival, 2f));
		Run(6.8f);
		Assert.Equal(TrackData.WeaponDamageSaw, Hurt(lRival, 1f));
		Run(0.3f);
		// Still cutting after 6.8 s and stopped by 7.1 s, give or take the frames run inside Hurt.
		Assert.Equal(0f, Hurt(lRival, 1f));

		// A rival's saw hurts the player.
		Place(lRival, 0f);
		lRival.equipItemSaw();
		Assert.Equal(TrackData.WeaponDamageSaw, Hurt(lPlayer, 1f));
	}

	[Fact]
	public void NitroAndTurboPadLiftTheSpeedCapForTwoSecondsAndTankShieldsForSeven()
	{
		Race();
		JetskiController lPlayer = Player;
		JetskiScript lJetski = lPlayer.pJetskiScript;
		Place(lPlayer, 0f);
		lPlayer.equipItemNitro();
		lJetski.currentSpeed = 80f;
		Tick();
		Assert.Equal(JetskiController.ControllerState.HITTURBOPAD, lPlayer.controllerState);
		// At 80 and under nitro, the speed is allowed past the normal cap.
		Assert.True(lJetski.currentSpeed > lJetski.pMaxSpeed);
		// Re-placed so the boost cannot carry the player off open water.
		Place(lPlayer, 0f);
		Run(1.5f);
		Assert.Equal(JetskiController.ControllerState.HITTURBOPAD, lPlayer.controllerState);
		Run(0.5f);
		// The nitro state ends between 1.5 s and 2 s and clears the speed handicap.
		Assert.Equal(JetskiController.ControllerState.RACING, lPlayer.controllerState);
		Assert.Equal(0f, lPlayer.pSpeedHandicap);

		int lPads = Medal(6);
		// A turbo pad raises medal 6 once and sets a handicap of 50; its state also ends by about
		// 2 s.
		lPlayer.hitTurboPad();
		Assert.Equal(lPads + 1, Medal(6));
		Assert.Equal(50f, lPlayer.pSpeedHandicap);
		Run(1.5f);
		Assert.Equal(JetskiController.ControllerState.HITTURBOPAD, lPlayer.controllerState);
		Run(0.6f);
		Assert.Equal(JetskiController.ControllerState.RACING, lPlayer.controllerState);

		Place(lPlayer, 0f);
		lPlayer.equipItemTank();
		GameObject lShield = lJetski.jetski.transform.Find("Shield_PS(Clone)").gameObject;
		Assert.True(lShield.activeSelf);
		Assert.Equal(lPlayer.pTankSpeedHandicap, lPlayer.pSpeedHandicap);
		// Under the tank's shield a rocket hit changes neither the state nor the health.
		lPlayer.hitItemRocket();
		Assert.Equal(JetskiController.ControllerState.RACING, lPlayer.controllerState);
		Assert.Equal(100f, lPlayer.health);
		Run(7.1f);
		// By 7.1 s the tank is off: its flag and shield are cleared and the handicap is back to 0.
		Assert.False(lPlayer.pTankEquiped);
		Assert.False(lShield.activeSelf);
		Assert.Equal(0f, lPlayer.pSpeedHandicap);
	}

	[Fact]
	public void SecondaryFireUsesTheFrontItemOncePerPressAndRemovesItWhenSpent()
	{
		Race();
		JetskiController lPlayer = Player;
		Place(lPlayer, 0f);
		// items and itemsCount are parallel lists: index 0 pairs Rockets with 2 uses, index 1
		// pairs Nitro with 1.
		lPlayer.items.AddRange(new[] { "Rockets", "Nitro" });
		lPlayer.itemsCount.AddRange(new[] { 2, 1 });
		Press("ForwardItemButton", true);
		Tick();
		// Two frames with the button held spend only one rocket, dropping the count from 2 to 1,
		// so each press uses the front item once.
		Tick();
		Assert.StartsWith("Rocket", ItemManager.itemHolder.transform.GetChild(0).name);
		Assert.Equal(new[] { "Rockets", "Nitro" }, lPlayer.items);
		Assert.Equal(new[] { 1, 1 }, lPlayer.itemsCount);
		Press("ForwardItemButton", false);
		Tick();
		Press("ForwardItemButton", true);
		Tick();
		// The second press spends the last rocket, and the emptied entry is removed from both
		// lists.
		Assert.Equal(new[] { "Nitro" }, lPlayer.items);
		Assert.Equal(new[] { 1 }, lPlayer.itemsCount);
	}

	[Fact]
	public void HeldFireSpendsAStrikerLauncherWithoutNewPressesAndNoItemIsUsedWhileHit()
	{
		Race();
		JetskiController lPlayer = Player;
		Place(lPlayer, 0f);
		lPlayer.items.AddRange(new[] { "StrikerLauncher", "Nitro" });
		lPlayer.itemsCount.AddRange(new[] { 3, 1 });
		Press("ForwardItemButton", true);
		Run(0.5f);
		// Holding fire for 0.5 s spends all 3 strikers without a fresh press, unlike rockets.
		Assert.Equal(new[] { "Nitro" }, lPlayer.items);
		Assert.Equal(new[] { 1 }, lPlayer.itemsCount);

		// A rocket hit takes the player out of the racing state, and the fresh press below must
		// not use the Nitro.
		lPlayer.hitItemRocket();
		Press("ForwardItemButton", false);
		Tick();
		Press("ForwardItemButton", true);
		Tick();
		Assert.Equal(new[] { 1 }, lPlayer.itemsCount);
		// After 2.1 s the player is racing again, and the next fresh press spends the Nitro.
		Run(2.1f);
		Press("ForwardItemButton", false);
		Tick();
		Press("ForwardItemButton", true);
		Tick();
		Assert.Empty(lPlayer.items);
		Assert.Empty(lPlayer.itemsCount);
	}

	[Fact]
	public void RocketBlastHurtsARivalFourUnitsAwayButNotTheShooterAndShakesTheCamera()
	{
		Race();
		JetskiController lShooter = Player, lRival = Rival(0);
		CameraScript lCamera = CameraManager.cameraList[0].GetComponent<CameraScript>();
		Place(lShooter, 0f);
		Run(1f);
		// Its first look ahead finds the rival 6 units out, so the rocket bursts where it left, 2 out.
		float lDamage = Shoot(() => { lCamera.shakeAmount = 0f; lShooter.equipItemRocket(); }, lRival, 6f);
		// The rival ends 4 units from the burst, and the window 58 to 62 brackets the linear
		// fall-off at that distance.
		Assert.InRange(lDamage, 58f, 62f);
		Assert.Equal(100f, lShooter.health);
		Assert.True(lCamera.shakeAmount > 0.1f);
	}

	[Fact]
	public void AreaDamageFallsOffLinearlySkipsItsOriginAndTanksAndShakesCamerasByDistance()
	{
		Race();
		JetskiController lPlayer = Player, lNear = Rival(0), lTank = Rival(1), lEdge = Rival(2);
		CameraScript lCamera = CameraManager.cameraList[0].GetComponent<CameraScript>();
		GameObject lCrate = GameObject.Find("Crate_Object");
		lCrate.transform.position = pArena + new Vector3(0f, 0f, 5f);
		// A racer in the tank state is skipped by area damage, which the 100 health below shows.
		lTank.controllerState = JetskiController.ControllerState.EQUIPTANK;
		// The player is 1 unit from the blast but is its origin, so it takes nothing.
		Place(lPlayer, 1f);
		Place(lNear, 4f);
		Place(lTank, 2f);
		Place(lEdge, 10f);
		lCamera.transform.position = pArena - new Vector3(15f, 0f, 0f);
		lCamera.shakeAmount = 0f;
		// A racer 4 units from a 100-damage, 10-unit blast takes 60; at 10 units, nothing.
		AreaDamageManager.SpawnDamageFromTrackObject(pArena, 100f, 10f, lPlayer.controllerName);
		// The near rival is 4 of 10 units out: 100 × (1 − 4/10) = 60 damage, leaving 40.
		Assert.Equal(40f, lNear.health, 3);
		Assert.Equal(new[] { 100f, 100f, 100f }, new[] { lPlayer.health, lTank.health, lEdge.health });
		// Shake reaches three times the range: 15 of 30 units away gives half of 0.32.
		Assert.Equal(0.16f, lCamera.shakeAmount, 4);
		// A blast from a track object leaves the crate 5 units away standing.
		Tick();
		Assert.True(lCrate != null);

		Place(lPlayer, 1f);
		lCamera.transform.position = pArena - new Vector3(31f, 0f, 0f);
		lCamera.shakeAmount = 0f;
		AreaDamageManager.SpawnDamage(pArena, 50f, 10f, lNear.controllerName);
		// At 1 unit the player takes 50 × (1 − 1/10) = 45, leaving 55; the origin rival keeps its
		// 40.
		Assert.Equal(55f, lPlayer.health, 3);
		Assert.Equal(40f, lNear.health, 3);
		// The camera is 31 units away, past three times the 10-unit range, so nothing shakes.
		Assert.Equal(0f, lCamera.shakeAmount);
		Tick();
		// This racer's blast breaks the crate 5 units away.
		Assert.True(lCrate == null);
	}

	static string[] Table(string aTable, int aPlace)
	{
		List<string> lItems = new List<string>();
		// Collects the string entries in the table's Items list for that race position.
		foreach (DicEntry lItem in Data.Shared[aTable].d[aPlace.ToString()].d["Items"].l) lItems.Add(lItem.s);
		return lItems.ToArray();
	}

	[Fact]
	public void PickupsStandOverWaterOnlyGiveAnItemByPlaceOrAFullRepairAndHideForASecond()
	{
		// Added before Race, 25 units up at (0, -50), so the race setup handles it along with the
		// host's pickups.
		SceneBuilder.Add(null, "PickupItem003").transform.position = new Vector3(0f, 25f, -50f);
		Race();
		Assert.Equal(2, Object.FindObjectsOfType(typeof(PickupItem)).Length);
		Assert.Single(Object.FindObjectsOfType(typeof(PickupRepair)));
		JetskiController lPlayer = Player;
		// The pickups hang under an object named after the track followed by "Pickups".
		Transform lPickups = GameObject.Find(Data.track + "Pickups").transform;
		Transform lItem = lPickups.Find("PickupItem002");
		int lPicked = Medal(4);
		MoveTo(lPlayer, lItem.position);
		Tick();
		Assert.Single(lPlayer.items);
		Assert.Contains(lPlayer.items[0], Table("PlayerPickupItem", lPlayer.racePosition));
		// Medal 4 counts pickups taken.
		Assert.Equal(lPicked + 1, Medal(4));
		GameObject lItemShown = lItem.Find("PickupItem").gameObject;
		Assert.False(lItemShown.activeSelf);
		Place(lPlayer, 0f);
		Run(0.9f);
		Assert.False(lItemShown.activeSelf);
		Run(0.2f);
		// The pickup stays hidden at 0.9 s and shows again by 1.1 s, so it hides for about a
		// second.
		Assert.True(lItemShown.activeSelf);

		Transform lRepair = lPickups.Find("PickupRepair001");
		lPlayer.health = 30f;
		MoveTo(lPlayer, lRepair.position);
		Tick();
		// A repair restores health from 30 to a full 100.
		Assert.Equal(100f, lPlayer.health);
		Assert.False(lRepair.Find("PickupRepair").gameObject.activeSelf);
	}

	/// <summary>The items a racer in aPlace gets from 60 pickups, sorted.</summary>
	static string[] Draws(JetskiController aRacer, int aPlace)
	{
		SortedSet<string> lSeen = new SortedSet<string>(System.StringComparer.Ordinal);
		for (int i = 0; i < 60; i++)
		{
			// Cleared each round so items[0] is the fresh draw, and the place is set again before
			// each pickup.
			aRacer.items.Clear();
			aRacer.itemsCount.Clear();
			aRacer.racePosition = aPlace;
			aRacer.hitPickupItem();
			// An ordinal sorted set drops repeats and gives a fixed order, so a whole result can
			// be compared as one array.
			lSeen.Add(aRacer.items[0]);
		}
		return new List<string>(lSeen).ToArray();
	}

	[Fact]
	public void PickupTablesGoByPlaceAndDifferForAIAndPlayer()
	{
		Race();
		// At first place the AI table has JetskiWeapon where the player's has Saw; at eighth,
		// Torpedo where the player's has Tank.
		Assert.Equal(new[] { "Barrel", "JetskiWeapon", "Tank" }, Draws(Rival(0), 1));
		Assert.Equal(new[] { "Barrel", "Saw", "Tank" }, Draws(Player, 1));
		Assert.Equal(new[] { "Nitro", "StrikerLauncher", "Tornado", "Torpedo" }, Draws(Rival(0), 8));
		Assert.Equal(new[] { "Nitro", "StrikerLauncher", "Tank", "Tornado" }, Draws(Player, 8));
	}

	[Fact]
	public void WaterRayOverAPuddleSlowsOverATurboPadBoostsAndOverAHazardSpinsOut()
	{
		Race();
		JetskiController lPlayer = Player;
		JetskiScript lJetski = lPlayer.pJetskiScript;

		MoveTo(lPlayer, GameObject.Find("Puddle001").transform.position);
		lJetski.currentSpeed = 40f;
		Tick();
		// Two frames over the puddle leave the speed at most 30 below pMaxSpeed, with a 0.001
		// tolerance.
		Tick();
		Assert.Equal(JetskiController.ControllerState.HITPUDDLE, lPlayer.controllerState);
		Assert.True(lJetski.currentSpeed <= lJetski.pMaxSpeed - 30f + 0.001f);
		Assert.True(lPlayer.pPuddleSplash.GetComponent<ParticleSystem>().enableEmission);
		Place(lPlayer, 0f);
		// Moved off the puddle and given time to recover before the pad.
		Run(0.6f);

		int lPads = Medal(6);
		MoveTo(lPlayer, GameObject.Find("Turbo001").transform.position);
		Tick();
		Assert.Equal(JetskiController.ControllerState.HITTURBOPAD, lPlayer.controllerState);
		Assert.Equal(50f, lPlayer.pSpeedHandicap);
		Assert.Equal(lPads + 1, Medal(6));
		Place(lPlayer, 0f);
		Run(2.1f);

		MoveTo(lPlayer, GameObject.Find("OilHazard001").transform.position);
		lJetski.currentSpeed = 20f;
		Tick();
		Assert.Equal(JetskiController.ControllerState.HITHAZARD, lPlayer.controllerState);
		Assert.Equal(JetskiScript.JetskiState.SKID, lJetski.jetskiState);
		float lYaw = lJetski.jetski.transform.localEulerAngles.y;
		Tick();
		// While skidding, the jetski's yaw changes by more than 1 degree in a single frame.
		Assert.True(Mathf.Abs(lJetski.jetski.transform.localEulerAngles.y - lYaw) > 1f);
		Run(1f);
		// The spin-out is over within 1 s.
		Assert.Equal(JetskiController.ControllerState.RACING, lPlayer.controllerState);
	}

	/// <summary>The splash material after aHit, from a racer back to racing.</summary>
	static string SplashAfter(JetskiController aRacer, System.Action aHit)
	{
		// State, hit flag and hazard immunity are reset so that each hit takes effect.
		aRacer.controllerState = JetskiController.ControllerState.RACING;
		aRacer.pGotHit = false;
		aRacer.pHazardImmuneTime = 0f;
		aHit();
		return aRacer.pPuddleSplash.GetComponent<ParticleSystem>().renderer.material.name;
	}

	[Fact]
	public void PuddleAndHazardNamesLoseTheirLastThreeCharactersAndUnknownOnesFallBack()
	{
		Race();
		JetskiController lRacer = Player;
		// Dropping the last three characters turns MudPuddle001 into MudPuddle, which has its own
		// splash; Swamp is unknown, so a puddle falls back to default water and a hazard falls
		// back to oil.
		Assert.Equal("PartMud_Material", SplashAfter(lRacer, () => lRacer.hitPuddle("MudPuddle001")));
		Assert.Equal("PartWaterDefault_Material", SplashAfter(lRacer, () => lRacer.hitPuddle("Swamp001")));
		Assert.Equal("PartOil_Material", SplashAfter(lRacer, () => lRacer.hitHazard("Swamp001")));
	}

	[Fact]
	public void PropsBreakOnContactOrHitWithEffectSoundAndBlastAndPropsWithoutDataLoseOnlyTheirScript()
	{
		// Both props are added with a TrackObject before Race; the rock has no prop data, so Race
		// removes only its script.
		GameObject lBuoy = SceneBuilder.Add(null, "Buoy_Object", typeof(BoxCollider), typeof(TrackObject));
		GameObject lRock = SceneBuilder.Add(null, "Rock_Object", typeof(BoxCollider), typeof(TrackObject));
		Race();
		Assert.True(lRock != null);
		Assert.True(lRock.GetComponent<TrackObject>() == null);

		JetskiController lPlayer = Player, lRival = Rival(0);
		GameObject lCrate = GameObject.Find("Crate_Object");
		lCrate.transform.position = pArena + new Vector3(1f, 0f, 0f);
		Place(lPlayer, 0f);
		Place(lRival, 1f, 4f);
		lPlayer.pJetskiScript.currentSpeed = 30f;
		lCrate.SendMessage("OnTriggerEnter", lPlayer.collider);
		// Touching the crate at 30 cuts the player's speed to 20.
		Assert.Equal(20f, lPlayer.pJetskiScript.currentSpeed);
		Tick();
		Assert.True(lCrate == null);
		Assert.DoesNotContain(lCrate, TrackData.trackObjectList);
		GameObject lEffect = GameObject.Find("CrateExplosion_PS(Clone)");
		Assert.Equal("CrateBreak_SFX", lEffect.GetComponent<AudioSource>().clip.name);
		// The rival is 4 units from the crate, and the crate's blast costs it between 20 and 30
		// health.
		Assert.InRange(lRival.health, 70f, 80f);

		lBuoy.GetComponent<TrackObject>().Hit(1f);
		Tick();
		Assert.True(lBuoy == null);
		// A hit of 1 is enough to break the buoy, and its hit sound plays on GameAudio.
		Assert.Contains(GameObject.Find("GameAudio").GetComponents<AudioSource>(), s => s.clip.name == "BuoyHit_SFX");
	}
}
