// The race on the host's track: setup, countdown, driving, AI, laps and places, respawn, HUD,
// split screen, chase camera and water quality, with the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each race test boots, builds the Lagoon level, and drives it frame by frame through Engine.Tick.
/// </summary>
public class RaceTests : GameTest
{
	/// <summary>
	/// Slot 0 holds the single player; the split-screen tests use slots 1 and 2 instead.
	/// </summary>
	static JetskiController Player { get { return GameData.playerData[0].playerController; } }

	static void Step()
	{
		Engine.Tick(SceneBuilder.frameTime);
	}

	static void Joystick(float aX, float aY)
	{
		// x steers and y is the throttle: (0,1) is full throttle and (1,1) is full throttle turned
		// right.
		GameData.easyJoystick.JoystickTouch = new Vector2(aX, aY);
	}

	/// <summary>Puts a racer aDistance along the racing line, facing the race direction.</summary>
	static void Place(JetskiController aRacer, float aDistance)
	{
		Vector3 lPoint = SceneBuilder.TrackPoint(aDistance);
		aRacer.transform.position = lPoint;
		// The point one unit further along the line gives the race direction; a negative distance
		// puts the racer before the start line.
		aRacer.transform.rotation = Quaternion.LookRotation(SceneBuilder.TrackPoint(aDistance + 1f) - lPoint);
	}

	static Vector3 Flat(Vector3 aVector)
	{
		// Drops the height, so water bobbing does not count in distance and angle checks.
		return new Vector3(aVector.x, 0f, aVector.z);
	}

	/// <summary>Playing sources on the GameAudio object with the clip aClip.</summary>
	static int Playing(string aClip, bool aLoop)
	{
		// A source counts only if its clip has the given name, its loop flag matches, and it is
		// playing.
		return GameObject.Find("GameAudio").GetComponents<AudioSource>().Count(s => s.clip != null && s.clip.name == aClip && s.loop == aLoop && s.isPlaying);
	}

	static string Label(GameObject aParent, string aPath)
	{
		return aParent.transform.Find(aPath).GetComponent<UILabel>().text;
	}

	[Fact]
	public void TrackSetupFindsBothWaypointWidthsPutsEightRacersOnTheGridWithThePlayerLastAndPreparesTheTrack()
	{
		SceneBuilder.BuildLevel();
		// A dynamic crate is added under the track prefab before the first frames, so setup gives
		// it a box collider, a mass of 10 and a friction of 1.
		GameObject lDynamic = SceneBuilder.Add(GameObject.Find("Lagoon_Prefab"), "DynamicCrate001");
		Run(0.1f);

		Assert.NotEmpty(TrackData.trackWaypoints);
		foreach (TrackData.Waypoint lWaypoint in TrackData.trackWaypoints)
		{
			// A side ray that misses leaves that width as the distance to the origin.
			float lMiss = (TrackData.trackPath.InterpCurve3D(0, lWaypoint.alpha, true) + TrackData.trackPath.transform.position + Vector3.up * 4f).magnitude;
			Assert.True(lWaypoint.leftWidth > 0f && Mathf.Abs(lWaypoint.leftWidth - lMiss) > 0.01f);
			Assert.True(lWaypoint.rightWidth > 0f && Mathf.Abs(lWaypoint.rightWidth - lMiss) > 0.01f);
		}

		Assert.Equal(8, TrackData.jetskiList.Count);
		for (int i = 1; i <= 8; i++)
		{
			JetskiScript lJetski = TrackData.jetskiList[i - 1];
			// Racer i sits horizontally on StartPos00i; the first seven are AI and the eighth is
			// the player.
			Assert.True(Flat(lJetski.transform.position - GameObject.Find("StartPos00" + i).transform.position).magnitude < 0.1f);
			Assert.Equal(i < 8, lJetski.controller.isAIController);
		}
		// The player takes the last grid slot and the JetskiMel model.
		Assert.Same(TrackData.jetskiList[7].controller, Player);
		Assert.Equal("JetskiMel", Player.name);

		Assert.NotNull(lDynamic.GetComponent<BoxCollider>());
		Assert.Equal(10f, lDynamic.rigidbody.mass);
		Assert.Equal(1f, lDynamic.collider.material.dynamicFriction);

		Assert.NotNull(Scripts.trackManager);
		Assert.Same(GameObject.Find("LagoonItems"), ItemManager.itemHolder);
		Transform lPickups = GameObject.Find("LagoonPickups").transform;
		// The pickup holder ends up with three children, including a PickupItem and a
		// PickupRepair.
		Assert.Equal(3, lPickups.childCount);
		Assert.NotNull(lPickups.Find("PickupItem002").GetComponent<PickupItem>());
		Assert.NotNull(lPickups.Find("PickupRepair001").GetComponent<PickupRepair>());
		Assert.Contains(GameObject.Find("Crate_Object"), TrackData.trackObjectList);
		// Exactly one looping Lagoon ambient source plays.
		Assert.Equal(1, Playing("LagoonAmbient_SFX", true));
	}

	// Rule: a track whose scene has no camera dummies.
	[Fact]
	public void ATrackWithoutCameraDummiesStillSetsUp()
	{
		SceneBuilder.BuildLevel();
		// DestroyImmediate removes the camera dummies before the first frame; setup still places
		// eight racers and leaves the TV camera list empty.
		Object.DestroyImmediate(GameObject.Find("LagoonDummies_Prefab"));
		Run(0.1f);
		Assert.Equal(8, TrackData.jetskiList.Count);
		Assert.Empty(TrackData.tvCameraList);
	}

	[Fact]
	public void IntroCameraPlaysFirstThenTheCountdownShowsThreeTwoOneGoAndTheRaceStartsWithMusic()
	{
		SceneBuilder.BuildLevel();
		// An Animator named CameraAnimation1 under the dummies serves as the intro camera
		// animation.
		GameObject lIntro = SceneBuilder.Add(GameObject.Find("LagoonDummies_Prefab"), "CameraAnimation1", typeof(Animator));
		string lShown = "";
		float lCountdownAt = -1f;
		bool lPausingBlocked = false;
		for (int i = 0; i < 600 && Scripts.levelScript.levelState != LevelScript.gameState.RACE; i++)
		{
			Step();
			// Frame 50 is still in the intro, with the first camera parented to the intro object.
			if (i == 50)
			{
				Assert.Equal(LevelScript.gameState.INTRO, Scripts.levelScript.levelState);
				Assert.True(lIntro.GetComponent<Animator>().enabled);
				Assert.Same(lIntro.transform, CameraManager.cameraList[0].transform.parent);
			}
			// Records the time of the first frame in COUNTDOWN.
			if (lCountdownAt < 0f && Scripts.levelScript.levelState == LevelScript.gameState.COUNTDOWN) lCountdownAt = Time.time;
			string lNow = SceneBuilder.CountdownShown();
			// A shown text is added only when it differs from the end of the record, so each step
			// counts once and the record reads "321Go".
			if (lNow != "" && !lShown.EndsWith(lNow)) lShown += lNow;
			// Records whether pausing was blocked on any frame.
			lPausingBlocked |= !Data.pausingAllowed;
		}

		// The countdown starts between 2.3 and 2.6 seconds in.
		Assert.InRange(lCountdownAt, 2.3f, 2.6f);
		Assert.Equal("321Go", lShown);
		Assert.Equal(LevelScript.gameState.RACE, Scripts.levelScript.levelState);
		Assert.Equal(1, Playing("GameMusic", true));
		Assert.True(lPausingBlocked);
		// About a second after the race starts, pausing is allowed again.
		Run(1.1f);
		Assert.True(Data.pausingAllowed);
	}

	[Fact]
	public void JoystickThrottleSteeringAndDriftDriveThePlayerAfloatWithinTheCorneringAndOffTrackLimits()
	{
		Race();
		JetskiController lPlayer = Player;
		JetskiScript lJetski = lPlayer.pJetskiScript;
		Vector3 lStart = lPlayer.transform.position;

		Joystick(0f, 1f);
		Run(2f);
		Assert.True(lJetski.currentSpeed > 50f);
		// The grid faces +x, so two seconds at full throttle carry the player more than 40 units
		// along x while it stays afloat within one unit of the water line.
		Assert.True(lPlayer.transform.position.x - lStart.x > 40f);
		Assert.InRange(lPlayer.transform.position.y, -1f, 1f);
		Assert.True(lJetski.isGrounded);

		// Full right at speed: the nose turns right and the speed eases toward the cornering speed.
		Joystick(1f, 1f);
		Run(1f);
		// Turning right from +x swings the nose toward -z, and the speed drops below 40.
		Assert.True(lPlayer.transform.forward.z < -0.5f);
		Assert.True(lJetski.currentSpeed < 40f);

		// Drifting sends the jetski off its nose.
		Input.SetAxis("Drift", 1f);
		Run(1f);
		// During the drift the flat velocity points more than 8 degrees away from the nose.
		Assert.True(Vector3.Angle(Flat(lPlayer.rigidbody.velocity), lPlayer.transform.forward) > 8f);
		Input.SetAxis("Drift", 0f);

		Joystick(0f, 1f);
		// Forcing the off-track flag caps the speed at 20 even at full throttle.
		lPlayer.pDrivingOffTrack = true;
		Run(1f);
		Assert.True(lJetski.currentSpeed <= 20f);
		Assert.InRange(lPlayer.transform.position.y, -1f, 1f);
	}

	[Fact]
	public void AIJetskisDriveLapsOnTheirOwn()
	{
		Race();
		// The player races along as the host steers it, so the rubber band keeps the field at pace.
		for (int i = 0; i < 1500 && TrackData.jetskiList.Any(j => j.controller.isAIController && j.controller.laps < 2); i++)
		{
			SceneBuilder.SteerPlayer();
			Step();
		}

		foreach (JetskiScript lJetski in TrackData.jetskiList.Where(j => j.controller.isAIController))
			Assert.True(lJetski.controller.laps >= 2, lJetski.controller.controllerName + " laps " + lJetski.controller.laps);
	}

	[Fact]
	public void CrossingTheLineAfterTheLastLapInFirstPlaceShowsFinishedCountsTheFirstMedalAndEndsTheRace()
	{
		// Lagoon was won before.
		GameData.finishedFirstTracks.Add("Lagoon");
		// Lagoon was already won and the FIRST medal already stands at 1, so the win below leaves
		// both unchanged: a repeat win adds nothing.
		GameData.medalProgression[Medal.FIRST.ToString()] = new DicEntry(1);
		Race();
		JetskiController lPlayer = Player;
		// Three units before the line with laps equal to raceLaps, the next crossing finishes the
		// race.
		Place(lPlayer, -3f);
		lPlayer.laps = GameData.raceLaps;
		Joystick(0f, 1f);
		for (int i = 0; i < 100 && !lPlayer.isFinished; i++) Step();

		Assert.True(lPlayer.isFinished);
		Assert.Equal(1, lPlayer.racePosition);
		// The player is the only entry in the finish list.
		Assert.Same(lPlayer, GameData.finishList.Values.Single());
		Assert.True(Scripts.interfacePanel.playerElement[0].finished.activeSelf);
		Assert.False(Scripts.interfacePanel.playerElement[0].raceOver.activeSelf);
		Assert.True(CameraManager.cameraList[0].GetComponent<CameraScript>().showResultsCamera);
		Assert.Contains("Lagoon", GameData.finishedFirstTracks);
		Assert.Equal(1, GameData.medalProgression[Medal.FIRST.ToString()].i);
		Assert.Equal(LevelScript.gameState.FINISHED, Scripts.levelScript.levelState);
	}

	// Rule: the lap count at the start line and the finish after GameData.raceLaps.
	[Fact]
	public void LapsCountAtTheLineOnlyAfterHalfWayAndTheRaceEndsOnceLapsPassRaceLaps()
	{
		Race();
		JetskiController lPlayer = Player;
		// Just past half the track length, the position at which a later crossing counts.
		float lHalfWay = TrackData.trackLength * 0.503f;

		// From the grid the first crossing counts; crossing again without going half way does not.
		Place(lPlayer, 1f);
		Step();
		Assert.Equal(1, lPlayer.laps);
		Place(lPlayer, 2f);
		Step();
		Assert.Equal(1, lPlayer.laps);

		for (int lLap = 2; lLap <= GameData.raceLaps + 1; lLap++)
		{
			Place(lPlayer, lHalfWay);
			Step();
			Assert.Equal(lLap - 1, lPlayer.laps);
			// The lap time set before the crossing is added to the race time when the lap counts.
			lPlayer.lapTime = 20f;
			float lRaceTime = lPlayer.raceTime;
			Place(lPlayer, 1f);
			Step();
			Assert.Equal(lLap, lPlayer.laps);
			Assert.InRange(lPlayer.raceTime - lRaceTime, 20f, 20.1f);
			// The racer finishes only once laps go past raceLaps.
			Assert.Equal(lLap > GameData.raceLaps, lPlayer.isFinished);
		}
		// The finish list is keyed by race time.
		Assert.Same(lPlayer, GameData.finishList[lPlayer.raceTime]);
	}

	// Rule: place ranking and the finish list's tie-break on equal times.
	[Fact]
	public void PlacesRankByLapsAndProgressionFinishersFirstAndEqualTimesSplitByAHundredthInFinishOrder()
	{
		// Over a race no two racers share a place on any frame.
		Race();
		JetskiController[] lRacers = TrackData.jetskiList.Select(j => j.controller).ToArray();
		for (int i = 0; i < 2500 && !Player.isFinished; i++)
		{
			SceneBuilder.SteerPlayer();
			Step();
			// Eight racers must hold eight distinct places on every frame.
			Assert.Equal(8, lRacers.Select(c => c.racePosition).Distinct().Count());
		}
		Assert.True(Player.isFinished);

		SceneBuilder.Boot(saveFolder);
		Race();
		lRacers = TrackData.jetskiList.Select(j => j.controller).ToArray();
		// Racer 1 leads with 2 laps; racers 0 and 2 tie at lap 1 and 0.9, so list order gives them
		// places 2 and 3; racer 3 at 0.99 comes 4th, racers 4 to 6 come 5th to 7th, and racer 7
		// comes 8th.
		int[] lLaps = { 1, 2, 1, 0, 0, 0, 0, 0 };
		float[] lProgression = { 0.9f, 0.1f, 0.9f, 0.99f, 0.5f, 0.5f, 0.5f, 0.2f };
		for (int i = 0; i < 8; i++)
		{
			lRacers[i].laps = lLaps[i];
			lRacers[i].trackProgression = lProgression[i];
		}
		// The field is ranked as the frame begins. Equal distances go to the racer earlier in the
		// list, so no place is shared.
		Step();
		Assert.Equal(new[] { 2, 1, 3, 4, 5, 6, 7, 8 }, lRacers.Select(c => c.racePosition).ToArray());

		// Three rivals finish on the same frame with the same time.
		for (int i = 4; i < 7; i++)
		{
			lRacers[i].laps = GameData.raceLaps + 1;
			lRacers[i].raceTime = 30f;
		}
		Step();
		// Equal times of 30 are entered in list order as 30, 30.01 and 30.02.
		Assert.Equal(new[] { lRacers[4], lRacers[5], lRacers[6] }, GameData.finishList.Values.ToArray());
		float[] lTimes = GameData.finishList.Keys.ToArray();
		Assert.Equal(30f, lTimes[0]);
		Assert.Equal(30.01f, lTimes[1], 4);
		Assert.Equal(30.02f, lTimes[2], 4);
		Step();
		// After the next step the finishers hold places 1 to 3, and racer 1 drops to 4th.
		Assert.Equal(1, lRacers[4].racePosition);
		Assert.Equal(3, lRacers[6].racePosition);
		Assert.Equal(4, lRacers[1].racePosition);

		// The player finishing fourth on the same time sees RaceOver, not Finished.
		lRacers[7].laps = GameData.raceLaps + 1;
		lRacers[7].raceTime = 30f;
		Step();
		Assert.Equal(4, lRacers[7].racePosition);
		Assert.Same(lRacers[7], GameData.finishList.Values.Last());
		// Finishing fourth, the player sees RaceOver rather than Finished.
		Assert.True(Scripts.interfacePanel.playerElement[0].raceOver.activeSelf);
		Assert.False(Scripts.interfacePanel.playerElement[0].finished.activeSelf);
	}

	[Fact]
	public void ThrottleHeldWhileStuckForOverTwoSecondsPutsThePlayerBackOnTheTrackFacingTheRaceWayAtRest()
	{
		Race();
		JetskiController lPlayer = Player;
		// Off the line toward the island, facing the wrong way and held in place as by a rock.
		lPlayer.transform.position = SceneBuilder.TrackPoint(20f) + new Vector3(0f, 0f, 12f);
		// Twelve units off the line toward z, facing -x, with x and z frozen so the jetski cannot
		// move on its own.
		lPlayer.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		lPlayer.rigidbody.constraints |= RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		Vector3 lHeld = lPlayer.transform.position;
		float lStuckAt = Time.time;
		Joystick(0f, 1f);
		// Stops once the flat position jumps a unit or more, which is the respawn, or after 200
		// frames.
		for (int i = 0; i < 200 && Flat(lPlayer.transform.position - lHeld).magnitude < 1f; i++) Step();

		// The respawn comes between 2 and 2.1 seconds of held throttle, back on the line at
		// distance 20, facing +x, at rest.
		Assert.InRange(Time.time - lStuckAt, 2f, 2.1f);
		Assert.True(Flat(lPlayer.transform.position - SceneBuilder.TrackPoint(20f)).magnitude < 1f);
		Assert.True(lPlayer.transform.forward.x > 0.95f);
		Assert.Equal(0f, lPlayer.pJetskiScript.currentSpeed);
		Assert.Equal(Vector3.zero, lPlayer.rigidbody.velocity);
		Assert.InRange(lPlayer.pTargetProgression, 0.02f, 0.1f);
	}

	[Fact]
	public void HudShowsLapsPlaceTimeHealthItemsFinalLapHitAndWrongWayAndHidesThePlayerWhileDown()
	{
		Race();
		Run(1.1f);
		JetskiController lPlayer = Player;
		InterfacePanel lHud = Scripts.interfacePanel;
		InterfacePanel.PlayerElements lSlot = lHud.playerElement[0];
		lPlayer.laps = 2;
		lPlayer.lapTime = 83f;
		lPlayer.health = 60f;
		lPlayer.items.AddRange(new[] { "Rockets", "Nitro" });
		lPlayer.itemsCount.AddRange(new[] { 10, 1 });
		Run(0.05f);

		// The shadow label repeats the lap text.
		Assert.Equal("2/3", Label(lSlot.lapParent, "LapCounterLabel"));
		Assert.Equal("2/3", Label(lSlot.lapParent, "LapCounterLabel/LapCounterShadow"));
		Assert.Equal(lPlayer.racePosition.ToString(), Label(lSlot.positionParent, "PositionLabel"));
		// A lap time of 83 seconds shows as 1:23.
		Assert.Equal("1:23", lSlot.timeLabel.GetComponent<UILabel>().text);
		// Health 60 scales the bar to 0.6.
		Assert.Equal(0.6f, lSlot.healthBar.transform.localScale.x, 4);
		Assert.True(lSlot.item[0].activeSelf && lSlot.item[1].activeSelf && !lSlot.item[2].activeSelf);
		Assert.Equal("ItemRockets", lSlot.item[0].transform.Find("Item1Item").GetComponent<UISprite>().spriteName);
		// A count of 10 shows its amount; a count of 1 hides it.
		Assert.Equal("10", Label(lSlot.item[0], "Item1Amount"));
		Assert.False(lSlot.item[1].transform.Find("Item2Amount").gameObject.activeSelf);
		Assert.False(lSlot.finalLap.activeSelf);

		lPlayer.laps = 3;
		Run(0.05f);
		// Lap 3 turns on the final lap sign.
		Assert.True(lSlot.finalLap.activeSelf);

		lPlayer.hitGeneric(10f);
		Assert.True(lHud.hitOverlay.activeSelf);
		lHud.WrongWay();
		Assert.True(lHud.wrongWay.activeSelf);

		// A 100-point hit on 60 health puts the player down and hides its HUD slot; the slot
		// returns within 2.3 seconds.
		lPlayer.hitGeneric(100f);
		Assert.False(lSlot.root.activeSelf);
		Run(2.3f);
		Assert.True(lSlot.root.activeSelf);
	}

	// Rule: the health warning at 35%.
	[Fact]
	public void HealthWarningStartsOnceBelow35PercentAndStopsAboveOrWhenTheBarIsHidden()
	{
		Race();
		JetskiController lPlayer = Player;
		InterfacePanel lHud = Scripts.interfacePanel;

		lPlayer.health = 40f;
		Run(0.05f);
		Assert.False(lHud.manHealthWarning);
		Assert.Equal(0, Playing("Warning_SFX", true));

		// 40 gives no warning; 34, below 35, starts the blinking bar, and the looping sound is
		// playing once health is at 20.
		lPlayer.health = 34f;
		Run(0.05f);
		Assert.True(lHud.manHealthWarning);
		Assert.True(lHud.healthBarRedTweenAlpha.enabled);
		lPlayer.health = 20f;
		Run(0.05f);
		Assert.Equal(1, Playing("Warning_SFX", true));

		// Going back above, to 36, stops the tween, restores the bar's alpha to 1 and stops the
		// sound.
		lPlayer.health = 36f;
		Run(0.05f);
		Assert.False(lHud.manHealthWarning);
		Assert.False(lHud.healthBarRedTweenAlpha.enabled);
		Assert.Equal(1f, lHud.healthBarRedSprite.alpha);
		Assert.Equal(0, Playing("Warning_SFX", true));

		lPlayer.health = 20f;
		// With the red bar hidden, the warning stays off even at 20.
		lHud.healthBarRed.SetActive(false);
		Run(0.05f);
		Assert.False(lHud.manHealthWarning);
		Assert.Equal(0, Playing("Warning_SFX", true));
	}

	// Rule: the AI rubber band.
	[Fact]
	public void AIRubberBandSpeedsUpFarBehindSlowsDownFarAheadAndCoastsNearThePlayer()
	{
		Race();
		JetskiController lPlayer = Player;
		JetskiController[] lAI = TrackData.jetskiList.Select(j => j.controller).Where(c => c.isAIController).ToArray();
		JetskiController lRival = lAI[0];
		// The others stay a lap behind, away from the line.
		foreach (JetskiController c in lAI.Skip(1)) c.laps = -1;
		Place(lPlayer, 260f);
		lPlayer.laps = 1;

		// A lap behind: full speed, +35 less 4 for second place.
		Assert.Equal(31f, RubberBand(lRival, 0, 260f));
		Assert.Equal(3f, lRival.pAISpeed);
		// A lap ahead: full speed, -15 less 4 for first place.
		Assert.Equal(-19f, RubberBand(lRival, 2, 260f));
		Assert.Equal(3f, lRival.pAISpeed);
		// Ten units ahead: coasting, 5 less 4.
		Assert.Equal(1f, RubberBand(lRival, 1, 270f));
		Assert.Equal(1.5f, lRival.pAISpeed);
		// In third place it loses twice its place, 6.
		lAI[1].laps = lAI[2].laps = 2;
		// With two AI racers on lap 2 the rival is 3rd, so 5 less 6 gives -1.
		Assert.Equal(-1f, RubberBand(lRival, 1, 270f));
		// With the saw on, no rubber band.
		lRival.pSawEquiped = true;
		lRival.pStateEquipSawTime = 5f;
		// With the saw on, the handicap keeps the previous -1 although the rival is now 30 units
		// behind, and the AI speed becomes 1.
		Assert.Equal(-1f, RubberBand(lRival, 1, 240f));
		Assert.Equal(1f, lRival.pAISpeed);
	}

	// Rule: the AI's rockets.
	[Fact]
	public void AIFiresOneRocketAtTheRivalInItsSightsAndSpendsItThoughAnotherRivalIsOutOfSight()
	{
		Race();
		JetskiController[] lAll = TrackData.jetskiList.Select(j => j.controller).ToArray();
		JetskiController[] lAI = lAll.Where(c => c.isAIController).ToArray();
		JetskiController lShooter = lAI[2];
		Place(lShooter, 20f);
		Place(lAI[0], 35f);
		Place(lAI[1], 35f);
		// Moved ten units to its right, this rival is out of the shooter's sight.
		lAI[1].transform.position += lAI[1].transform.right * 10f;
		// One step registers the new positions before the laps are set.
		Step();
		// Only the two rivals are ahead of the shooter; the rest stay a lap behind.
		foreach (JetskiController c in lAll) c.laps = -1;
		lShooter.laps = lAI[0].laps = lAI[1].laps = 0;
		lShooter.items.Add("Rockets");
		lShooter.itemsCount.Add(1);
		// With no use delay the rocket goes on the next step.
		lShooter.pItemUseDelay = 0f;
		int lRockets = ItemManager.itemRocketCount;
		Step();
		Assert.Equal(lRockets + 1, ItemManager.itemRocketCount);
		// Exactly one rocket is fired and the item is spent.
		Assert.Empty(lShooter.items);
	}

	static float RubberBand(JetskiController aRival, int aLaps, float aDistance)
	{
		Place(aRival, aDistance);
		aRival.laps = aLaps;
		// Zero speed plus two steps let the handicap be worked out from the new place.
		aRival.pJetskiScript.currentSpeed = 0f;
		Step();
		Step();
		return aRival.pRubberbandHandicap;
	}

	[Fact]
	public void SplitScreenGivesTwoHalfScreenCamerasPlayerTwoTheLastStartAndItsSlotAndCatchUpToTheTrailingPlayer()
	{
		GameData.splitScreen = true;
		Race();
		// In split screen the players use slots 1 and 2, on starts 7 and 8, and slot 0's HUD stays
		// hidden.
		JetskiController lOne = GameData.playerData[1].playerController;
		JetskiController lTwo = GameData.playerData[2].playerController;
		Assert.Equal("JetskiMel", lOne.name);
		Assert.Equal("JetskiGary", lTwo.name);
		Assert.True(Flat(lOne.transform.position - GameObject.Find("StartPos007").transform.position).magnitude < 1f);
		Assert.True(Flat(lTwo.transform.position - GameObject.Find("StartPos008").transform.position).magnitude < 1f);

		Assert.Equal(2, CameraManager.cameraList.Count);
		CameraScript lCameraOne = CameraManager.cameraList[0].GetComponent<CameraScript>();
		CameraScript lCameraTwo = CameraManager.cameraList[1].GetComponent<CameraScript>();
		Assert.Same(lOne.gameObject, lCameraOne.target);
		Assert.Same(lTwo.gameObject, lCameraTwo.target);
		Assert.True(lCameraOne.camera.enabled && lCameraTwo.camera.enabled);
		// Player one's camera takes the top half and player two's the bottom half.
		Assert.Equal(0.5f, lCameraOne.camera.rect.y);
		Assert.Equal(0f, lCameraTwo.camera.rect.y);
		Assert.Equal(0.5f, lCameraTwo.camera.rect.height);
		Run(1.1f);
		Assert.True(Scripts.interfacePanel.playerElement[1].root.activeSelf && Scripts.interfacePanel.playerElement[2].root.activeSelf);
		Assert.False(Scripts.interfacePanel.playerElement[0].root.activeSelf);

		// Player two leads on its first lap; player one trails it by 60 units and gets the full catch-up.
		Place(lTwo, 300f);
		lTwo.laps = 1;
		Place(lOne, 240f);
		lOne.laps = 1;
		Step();
		Step();
		Step();
		InterfacePanel.PlayerElements lSlot = Scripts.interfacePanel.playerElement[2];
		// Slot 2 shows player two's lap and first place.
		Assert.Equal("1/" + GameData.raceLaps, lSlot.lapParent.transform.Find("LapCounterLabel").GetComponent<UILabel>().text);
		Assert.Equal("1", lSlot.positionParent.transform.Find("PositionLabel").GetComponent<UILabel>().text);
		Assert.Equal(2, lOne.racePosition);
		Assert.Equal(8f, lOne.pRubberbandHandicap);

		// Each player has its own axes: player two's throttle, steering and trigger leave player one be.
		Place(lOne, 100f);
		Place(lTwo, 200f);
		Vector3 lOneAt = lOne.transform.position, lTwoAt = lTwo.transform.position;
		Vector3 lTwoForward = lTwo.transform.forward;
		// Player two's own axes move and turn it by more than 3 units and 10 degrees, while player
		// one stays within one unit.
		Input.SetAxis("VerticalPlayer2", 1f);
		Input.SetAxis("HorizontalPlayer2", 1f);
		Run(1f);
		Assert.True(Flat(lTwo.transform.position - lTwoAt).magnitude > 3f);
		Assert.True(Vector3.Angle(Flat(lTwo.transform.forward), Flat(lTwoForward)) > 10f);
		Assert.True(Flat(lOne.transform.position - lOneAt).magnitude < 1f);
		Input.SetAxis("PrimaryFirePlayer2", 1f);
		Step();
		ItemBullet[] lBullets = ItemManager.itemHolder.GetComponentsInChildren<ItemBullet>();
		// Bullets are told apart by originController; only player two's show up.
		Assert.Contains(lBullets, b => b.originController == lTwo.controllerName);
		Assert.DoesNotContain(lBullets, b => b.originController == lOne.controllerName);
	}

	/// <summary>Player one's handicap with player two aGap units ahead in place aPlace.</summary>
	static float CatchUp(JetskiController aOne, float aGap, int aPlace)
	{
		Place(aOne, 260f);
		aOne.laps = 0;
		Step();
		// Player two's slot is written directly; the gap becomes progression by dividing by the
		// track length, so 10 units ahead adds 10/trackLength.
		GameData.playerData[2].playerControllerLaps = 0;
		GameData.playerData[2].playerControllerTrackProgression = aOne.trackProgression + aGap / TrackData.trackLength;
		GameData.playerData[2].playerControllerRacePosition = aPlace;
		Step();
		return aOne.pRubberbandHandicap;
	}

	// Rule: the split-screen catch-up.
	[Fact]
	public void SplitScreenCatchUpHelpsOnlyTheTrailingPlayerOutsideTheBand()
	{
		GameData.splitScreen = true;
		Race();
		JetskiController lOne = GameData.playerData[1].playerController;
		// Player two's own script stays out, so its slot holds the values set here.
		GameData.playerData[2].playerController.enabled = false;
		// Player one, half a lap behind the field, is last.
		Assert.Equal(0f, CatchUp(lOne, 10f, 1));
		// Ahead on the track yet placed behind: slowed.
		Assert.Equal(-8f, CatchUp(lOne, -25f, 1));
		// Not behind in place: nothing.
		Assert.Equal(0f, CatchUp(lOne, 50f, 8));
	}

	[Fact]
	public void ChaseCameraFollowsBehindLooksBackShowsTheHitShakesShowsTheResultsAndTakesANewTarget()
	{
		Race();
		JetskiController lPlayer = Player;
		CameraScript lCamera = CameraManager.cameraList[0].GetComponent<CameraScript>();
		Joystick(0f, 1f);
		Run(1f);
		Vector3 lToPlayer = lPlayer.transform.position - lCamera.transform.position;
		// The camera sits more than 4 units behind along the player's forward, more than 1 above
		// it, and looks within 15 degrees of it.
		Assert.True(Vector3.Dot(lToPlayer, lPlayer.transform.forward) > 4f);
		Assert.True(lCamera.transform.position.y > lPlayer.transform.position.y + 1f);
		Assert.True(Vector3.Angle(lCamera.transform.forward, lToPlayer) < 15f);

		Input.SetAxis("LookBack", 1f);
		Run(0.5f);
		// LookBack puts the camera more than 4 units ahead.
		Assert.True(Vector3.Dot(lCamera.transform.position - lPlayer.transform.position, lPlayer.transform.forward) > 4f);
		Input.SetAxis("LookBack", 0f);

		CameraManager.ShakeCamera(0.5f, 0);
		// The smaller shake does not replace the larger 0.5, which decays to between 0.4 and 0.49
		// in one step.
		CameraManager.ShakeCamera(0.2f, 0);
		Assert.Equal(0.5f, lCamera.shakeAmount);
		Step();
		Assert.InRange(lCamera.shakeAmount, 0.4f, 0.49f);
		Assert.NotEqual(Vector3.zero, lCamera.shakeVector);

		lPlayer.hitGeneric(200f);
		Run(0.5f);
		// After a 200-point hit the field of view drops 20 below the default and the camera moves
		// more than 3 units to the player's left.
		Assert.Equal(lCamera.defaultFov - 20f, lCamera.camera.fieldOfView);
		Assert.True(Vector3.Dot(lCamera.transform.position - lPlayer.transform.position, -lPlayer.transform.right) > 3f);

		lCamera.ShowResultsCamera();
		Step();
		// The results camera sits on CameraTV1 with a field of view below the default.
		Assert.Equal(GameObject.Find("CameraTV1").transform.position, lCamera.transform.position);
		Assert.True(lCamera.camera.fieldOfView < lCamera.defaultFov);

		CameraManager.UpdateCameraTarget("JetskiGary");
		Assert.Same(GameObject.Find("JetskiGary"), lCamera.target);
	}

	[Fact]
	public void WaterQualityGivesTheTilesTheSimpleOrTheSharedMaterialWithReflectionOffOrOn()
	{
		// Low detail is set before the build, so the tiles get the simple material and the
		// reflection stays off.
		Data.highDetails = false;
		SceneBuilder.BuildLevel();
		Step();
		GameObject lWater = GameObject.Find("LagoonWater (Advanced)");
		PlanarReflection lReflection = lWater.GetComponent<PlanarReflection>();
		WaterTile[] lTiles = lWater.GetComponentsInChildren<WaterTile>();
		Assert.True(lTiles.Length >= 2);
		Assert.False(lReflection.enabled);
		foreach (WaterTile lTile in lTiles) Assert.Equal("LagoonWaterSimple_Material", lTile.renderer.sharedMaterial.name);

		Data.highDetails = true;
		// SetVisuals applies the new setting without a rebuild: the reflection turns on and every
		// tile takes WaterBase's shared material.
		Options.SetVisuals();
		Assert.True(lReflection.enabled);
		foreach (WaterTile lTile in lTiles) Assert.Same(lWater.GetComponent<WaterBase>().sharedMaterial, lTile.renderer.sharedMaterial);
	}
}
