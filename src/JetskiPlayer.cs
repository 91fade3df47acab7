/*
 * Drives a player's jetski from human input during the race and from an autopilot once it has
 * finished, then shares its race state through GameData.playerData. On finishing, the result is
 * handled first: the results camera in split-screen, the first-place track record and medal,
 * finish or fail, and a win or lose animation. After that the jetski steers toward waypoints along
 * TrackData.trackPath, shifted sideways by a lane fraction. Before finishing, steering comes from
 * per-player input axes in split-screen or from the touch joystick otherwise. Each frame UseItems
 * spends the front item on secondary fire and fires the primary weapon on a cooldown, and
 * split-screen players get a rubber-band handicap from the distance between the two players.
 */
using UnityEngine;

public class JetskiPlayer : JetskiController
{
    /// <summary>
    /// Counts down by Time.deltaTime in UseItems, and an item can be used only once it is negative;
    /// only FlameThrower and StrikerLauncher set it, to 0.1 s.
    /// </summary>
    private float pPlayerItemUseDelay = 0f;
    /// <summary>
    /// Starts true so the first primary-fire press fires at once, whatever pPrimaryFireTime holds.
    /// </summary>
    private bool pPrimaryWeaponInputDepressed = true;

	protected override void UpdateSpecific()
	{
		if(isFinished)
		{
			if(GameData.splitScreen)
			{
                // This per-player flag makes the camera, medal and finish or fail calls run only
                // once for each split-screen player.
                if(!GameData.playerData[playerID].playerControllerIsFinished)
                {
                    GameData.playerData[playerID].playerControllerIsFinished = true;
                    // Camera indices are playerID-1, so player 1 uses camera 0.
                    CameraManager.cameraList[playerID-1].GetComponent<CameraScript>().ShowResultsCamera();
                    
                    if(racePosition == 1)
                    {
                        Debug.LogWarning("Check finished first list");
                        // The track is added only if absent, so the medal count is the number of
                        // distinct tracks won.
                        if(GameData.finishedFirstTracks.IndexOf(Data.track) == -1)
                        {
                            Debug.LogWarning("not in list");
                            GameData.finishedFirstTracks.Add(Data.track);
                        }
                        Debug.LogWarning("count: " + GameData.finishedFirstTracks.Count);
                        Scripts.medalsManager.UpdateMedal(Medal.FIRST, GameData.finishedFirstTracks.Count);
                    }

                    // Positions 1 to 3 count as a finish and 4 or worse as a fail.
                    if(racePosition <= 3)
                    {
                        Scripts.levelScript.FinishRaceSplitScreen(playerID);
                        pJetskiScript.PlayWinAnimation();
                    }
                    else
                    {
                        Scripts.levelScript.FailRaceSplitScreen(playerID);
                        pJetskiScript.PlayLoseAnimation();
                    }
                }
			}
			else
			{
                // Single-player is guarded by the level state rather than by the per-player flag.
                if(Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
                {
                    GameData.playerData[playerID].playerControllerIsFinished = true;
                    GameData.DeactivateEasyJoystick();
                    if(racePosition == 1)
                    {
                        Debug.LogWarning("Check finished first list");
                        if(GameData.finishedFirstTracks.IndexOf(Data.track) == -1)
                        {
                            Debug.LogWarning("not in list");
                            GameData.finishedFirstTracks.Add(Data.track);
                        }
                        Debug.LogWarning("count: " + GameData.finishedFirstTracks.Count);
                        Scripts.medalsManager.UpdateMedal(Medal.FIRST, GameData.finishedFirstTracks.Count);
                    }
                    
                    if(racePosition <= 3)
                    {
                        Scripts.levelScript.FinishRace(playerID);
                        pJetskiScript.PlayWinAnimation();
                    }
                    else
                    {
                        Scripts.levelScript.FailRace(playerID);
                        pJetskiScript.PlayLoseAnimation();
                    }
                }
			}

            // Returning here also skips the cheat keys and the publishing of race state below.
            if(TrackData.trackPath == null)
                return;

            // Distance along the track divided by the int step gives the waypoint index, e.g.
            // length 1000 at progression 0.537 gives 537 / 10 = 53.
            int lTargetWaypoint = (int)(TrackData.trackLength * trackProgression) / TrackData.trackStep;
            // A progression of exactly 1 gives an index equal to Count, which wraps to the first
            // waypoint.
            if(lTargetWaypoint == TrackData.trackWaypoints.Count)
                lTargetWaypoint = 0;

            // Retargets on reaching the target alpha, or across the lap seam when progression has
            // wrapped below the first waypoint while the target is still the last.
            if(trackProgression >= pTargetProgression || (trackProgression < TrackData.trackFirstWaypointAlpha && pTargetProgression == TrackData.trackLastWaypointAlpha))
            {
                // Each retarget counts down, and at zero a new lane is picked for the next 10 to
                // 14 waypoints.
                pWaypointsToPass--;
                if(pWaypointsToPass <= 0)
                {
                    float lOldOffset = pPathOffsetPercentage;
                    pWaypointsToPass = 10 + Random.Range(0, 5);
                    float[] lXZOffsets = {0f, 0.25f, 0.5f, 0.75f, 1f};
                    pPathOffsetPercentage = lXZOffsets[Random.Range(0, 5)];
                    // The lane moves by at most one 0.25 step, e.g. from 0 toward 0.75 it only
                    // goes to 0.25.
                    if(Mathf.Abs(pPathOffsetPercentage - lOldOffset) > 0.25f)
                    {
                        if(pPathOffsetPercentage > lOldOffset)
                            pPathOffsetPercentage = lOldOffset + 0.25f;
                        else
                            pPathOffsetPercentage = lOldOffset - 0.25f;
                    }

                    pPathOffsetPercentage = Mathf.Max(0f, Mathf.Min(1f, pPathOffsetPercentage));
                }

                pTargetProgression = TrackData.trackWaypoints[lTargetWaypoint].alpha;
                // The path point at the waypoint's alpha, shifted by the path object's position.
                pTargetPosition = TrackData.trackPath.InterpCurve3D(0, TrackData.trackWaypoints[lTargetWaypoint].alpha, true) + TrackData.trackPath.transform.position;
                // A temporary object facing 0.035 further along the path supplies a right vector
                // across the track, and it is destroyed straight after use.
                GameObject lTargetTempObject = new GameObject();
                lTargetTempObject.transform.position = pTargetPosition;
                lTargetTempObject.transform.LookAt(TrackData.trackPath.InterpCurve3D(0, TrackData.trackWaypoints[lTargetWaypoint].alpha + 0.035f, true) + TrackData.trackPath.transform.position);
                // Usable width is (left + right) * trackAIBorder, scaled by the lane fraction, and
                // the target moves from the left edge toward the right. For example, left 4, right
                // 6, border 0.5 and fraction 0.25 give 1.25 from the left edge at -2, which is
                // 0.75 left of the centre line.
                float lRaceXZTotalOffset = TrackData.trackWaypoints[lTargetWaypoint].leftWidth * TrackData.trackAIBorder + TrackData.trackWaypoints[lTargetWaypoint].rightWidth * TrackData.trackAIBorder;
                lRaceXZTotalOffset *= pPathOffsetPercentage;
                pTargetPosition -= lTargetTempObject.transform.right * (TrackData.trackWaypoints[lTargetWaypoint].leftWidth * TrackData.trackAIBorder);
                pTargetPosition += lTargetTempObject.transform.right * lRaceXZTotalOffset;
                
                GameObject.DestroyImmediate(lTargetTempObject);
            }


            Vector3 lTargetDir = pTargetPosition - transform.position;

            // The y part of the cross product has the sign of the side the target lies on and
            // grows with its distance, e.g. 5 units straight to the side gives magnitude 1.5,
            // which is clamped to 1.
            float lSteerDir = Vector3.Cross(lTargetDir, transform.forward).y * -0.3f;

            inputDrift = 0f;
            inputHorAxis = Mathf.Clamp(lSteerDir, -1f, 1f);

            // The autopilot always uses full throttle and no drift.
            inputVerAxis = 1f;
            
            inputLookBack = Input.GetAxis(playerInputLookBackAxis);
		}
		else
		{
			// Split-screen players steer with their own axes; the single player has the touch joystick.
			if(GameData.splitScreen)
			{
				inputHorAxis = Input.GetAxis(playerInputHorizontalAxis);
				inputVerAxis = Input.GetAxis(playerInputVerticalAxis);
			}
			else
			{
				inputHorAxis = GameData.easyJoystick.JoystickAxis.x;
				inputVerAxis = GameData.easyJoystick.JoystickAxis.y;
			}
			// Any forward input becomes full throttle, and negative values pass through unchanged.
			if(inputVerAxis > 0f)
				inputVerAxis = 1f;
            // The touch forward control forces full throttle whatever the axis reads.
            if(GameData.touchForward > 0f)
                inputVerAxis = 1f;

            inputLookBack = Input.GetAxis(playerInputLookBackAxis);
            inputDrift = Input.GetAxis(playerInputDriftAxis);
        }

        // Debug keys equip items directly on key release, and Keypad0 applies hitGeneric(25).
        if(Data.cheats)
        {
            if(Input.GetKeyUp(KeyCode.Keypad1))
            {
                flameThrower.Fire();
            }
            if(Input.GetKeyUp(KeyCode.Keypad2))
            {
                equipItemNitro();
            }
            if(Input.GetKeyUp(KeyCode.Keypad3))
            {
                equipItemRocket();
            }
            if(Input.GetKeyUp(KeyCode.Keypad4))
            {
                equipItemGrenade();
            }
            if(Input.GetKeyUp(KeyCode.Keypad5))
            {
                equipItemTank();
            }
            if(Input.GetKeyUp(KeyCode.Keypad6))
            {
                equipItemSaw();
            }
            if(Input.GetKeyUp(KeyCode.Keypad7))
            {
                equipItemBarrel();
            }
            if(Input.GetKeyUp(KeyCode.Keypad8))
            {
                equipItemTorpedo();
            }
            if(Input.GetKeyUp(KeyCode.Keypad9))
            {
                equipItemStrikerLauncher();
            }
            if(Input.GetKeyUp(KeyCode.Keypad0))
            {
                hitGeneric(25f);
            }
        }


        // Published every frame so the other split-screen player's rubber-band step can read it.
        GameData.playerData[playerID].playerControllerTrackProgression = trackProgression;
        GameData.playerData[playerID].playerControllerLaps = laps;
        // Items run before the lists are copied, so the published lists include this frame's use.
        UseItems();
        GameData.playerData[playerID].playerControllerItems = items;
        GameData.playerData[playerID].playerControlleritemsCount = itemsCount;
        // The published time is the stored race time plus the current lap time.
        GameData.playerData[playerID].playerControllerRaceTime = raceTime + lapTime;
        GameData.playerData[playerID].playerControllerRacePosition = racePosition;
        GameData.playerData[playerID].playerControllerHealth = health;

        if(GameData.splitScreen)
        {
            // Split-screen assumes exactly two players with IDs 1 and 2.
            int otherPlayerID = 0;
            if(playerID == 1)
                otherPlayerID = 2;
            else
                otherPlayerID = 1;
            
            float lTrackLength = TrackData.trackLength;
            // Both progressions are turned into distance in track units, counting completed laps.
            float lCurrProgression = (trackProgression * lTrackLength) + (laps * lTrackLength);
            float lOtherProgression = (GameData.playerData[otherPlayerID].playerControllerTrackProgression * lTrackLength) + (GameData.playerData[otherPlayerID].playerControllerLaps * lTrackLength);
            float lProgressionOffset = lCurrProgression - lOtherProgression;

            // Only the player with the worse position number gets a handicap.
            if(racePosition > GameData.playerData[otherPlayerID].playerControllerRacePosition)
            {
                // Offsets between -30 and 20 give no handicap. Otherwise the handicap is
                // -clamp(offset * 0.4, -8, 8), e.g. an offset of -50 gives +8 and -35 gives +14 *
                // ... clamped to 8 in the first case and 14 * 0.4 = 5.6 for -14 scaled; for -35
                // the result is +14 capped at +8, and 25 gives -8.
                if(lProgressionOffset <= -30f || lProgressionOffset > 20f)
                    pRubberbandHandicap = -Mathf.Clamp(lProgressionOffset * 0.4f, -8f, 8f);
                else
                    pRubberbandHandicap = 0f;
            }
            else
            {
                pRubberbandHandicap = 0f;
            }
        }
    }

    /// <summary>
    /// Handles both item and primary-weapon fire, and runs only while not hit, racing or on a turbo
    /// pad, and while the level is in RACE.
    /// </summary>
    private void UseItems()
    {
        if(pGotHit)
		{
			return;
		}

        if((controllerState != ControllerState.RACING) && (controllerState != ControllerState.HITTURBOPAD))
            return;

        if(Scripts.levelScript.levelState != LevelScript.gameState.RACE)
            return;

        // Split-screen players fire with their own axes; the single player has the HUD buttons.
        float lPrimaryFire = GameData.splitScreen ? Input.GetAxis(playerInputPrimaryFireAxis) : GameData.touchPrimaryFire;
        float lSecondaryFire = GameData.splitScreen ? Input.GetAxis(playerInputSecondaryFireAxis) : GameData.touchSecondaryFire;

        // Releasing secondary fire clears the latch, so each press uses one item.
        if(lSecondaryFire <= 0f)
            playerInputUsePressed = false;


        pPlayerItemUseDelay -= Time.deltaTime;
        
        if(items.Count > 0)
        {
            // These two items clear the latch every frame, so holding the button repeats them
            // every 0.1 s.
            if(items[0] == "FlameThrower")
            {
                playerInputUsePressed = false;
            }
            
            if(items[0] == "StrikerLauncher")
            {
                playerInputUsePressed = false;
            }
        }

        // Uses the front item when the delay has expired, the latch is clear, an item exists and
        // secondary fire is pressed.
        if(pPlayerItemUseDelay < 0f && playerInputUsePressed == false && items.Count > 0 && lSecondaryFire > 0f)
        {
            playerInputUsePressed = true;
            switch(items[0])
            {
                case "Grenade": 
                {
                    equipItemGrenade();
                    break;
                }
                case "Barrel": 
                {
                    equipItemBarrel();
                    break;
                }
                case "Saw": 
                {
                    equipItemSaw();
                    break;
                }
                case "Torpedo": 
                {
                    equipItemTorpedo();
                    break;
                }
                case "Rockets": 
                {
                    equipItemRocket();
                    break;
                }
                case "Tornado": 
                {
                    equipItemTornado();
                    break;
                }
                case "Tank": 
                {
                    equipItemTank();
                    break;
                }
                case "Nitro": 
                {
                    equipItemNitro();
                    break;
                }
                case "FlameThrower": 
                {
                    flameThrower.Fire();
                    pPlayerItemUseDelay = 0.1f;
                    break;
                }
                case "StrikerLauncher": 
                {
                    equipItemStrikerLauncher();
                    pPlayerItemUseDelay = 0.1f;
                    break;
                }
                default: break;
            }

            // items and itemsCount are parallel lists, and the front pair is removed when its
            // count reaches zero; an unmatched name still uses up a charge.
            itemsCount[0]--;

            if(itemsCount[0] == 0)
            {
                itemsCount.RemoveAt(0);
                items.RemoveAt(0);
            }
        }

        pPrimaryFireTime -= Time.deltaTime;

        // The minigun loop sound is removed once the cooldown has expired and the trigger is
        // released.
        if(pPrimaryFireTime < 0f && pMiniGunAudioLoop != null && lPrimaryFire == 0f)
        {
            Destroy(pMiniGunAudioLoop);
        }

        if(lPrimaryFire == 0f)
        {
            pPrimaryWeaponInputDepressed = true;
        }

        // Fires when the cooldown has elapsed while the trigger is held, or at once on a fresh
        // press even during the cooldown.
        if((lPrimaryFire > 0f && pPrimaryFireTime < 0f) || (lPrimaryFire > 0f && pPrimaryWeaponInputDepressed))
        {
            pPrimaryFireTime = pPrimaryFireDelay;
            pPrimaryWeaponInputDepressed = false;
            switch(pPrimaryWeapon)
            {
                case "MachineGun": 
                {
                    equipItemMachineGun();
                    break;
                }
                case "ShotGun": 
                {
                    equipItemShotGun();
                    break;
                }
                case "MiniGun": 
                {
                    equipItemMiniGun();
                    break;
                }
                default: break;
            }
        }
    }
}
