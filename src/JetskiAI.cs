/// <summary>
/// Jetski A.I. These drive the AI jetskis
/// </summary>
/// 

using UnityEngine;

public class JetskiAI : JetskiController {

    /// <summary>
    /// Drive to our target
    /// </summary>
    protected override void UpdateSpecific() {
        // Without a track path no waypoint or target can be worked out, so the AI sends no new
        // input this frame.
        if (TrackData.trackPath == null)
            return;

        // The product of track length and progression is cast to an int before it is divided by
        // trackStep, which gives the current waypoint index. For example, length 1000, progression
        // 0.42 and step 10 give 420 / 10 = 42.
        int tProgression = (int)(TrackData.trackLength * trackProgression) / TrackData.trackStep;
        // An index equal to the waypoint count wraps back to the first waypoint, so the lookups
        // below stay in range at the end of a lap.
        if (tProgression == TrackData.trackWaypoints.Count)
            tProgression = 0;

        // A new target is picked once progression passes the current target's alpha. The second
        // test covers the lap wrap: progression drops below the first waypoint's alpha while the
        // target is still the last waypoint.
        if (trackProgression >= pTargetProgression || 
            (trackProgression < TrackData.trackFirstWaypointAlpha && pTargetProgression == TrackData.trackLastWaypointAlpha)) {

            // Each target reached counts down. When the count runs out, a new lane offset across
            // the track width is rolled.
            pWaypointsToPass--;
            if (pWaypointsToPass<=0) {
                float tPreviousOffsetValue = pPathOffsetPercentage;

                // The integer Random.Range excludes its max, so the next lane change comes after
                // 10 to 14 waypoints.
                pWaypointsToPass = 10 + Random.Range(0, 5);
                float[] tOffsetValues = { 0.0f, 0.25f, 0.5f, 0.75f, 1.0f};
                pPathOffsetPercentage = tOffsetValues[Random.Range(0, 5)];

                // A lane change is limited to one 0.25 step. For example, going from 0.25 with a
                // roll of 1.0 gives a difference of 0.75, so the offset becomes 0.5.
                if (Mathf.Abs(pPathOffsetPercentage - tPreviousOffsetValue) > 0.25f) {

                    if (pPathOffsetPercentage > tPreviousOffsetValue)
                        pPathOffsetPercentage = tPreviousOffsetValue + 0.25f;
                    else
                        pPathOffsetPercentage = tPreviousOffsetValue - 0.25f;
                }

                pPathOffsetPercentage = Mathf.Max(0, Mathf.Min(1f, pPathOffsetPercentage));
            }

            // The chosen waypoint's alpha is stored so the test above knows when this target has
            // been passed.
            pTargetProgression = TrackData.trackWaypoints[tProgression].alpha;
            pTargetPosition = TrackData.trackPath.InterpCurve3D(0, TrackData.trackWaypoints[tProgression].alpha, true) + TrackData.trackPath.transform.position;

            // This temporary object only supplies a right vector along the path, by looking from
            // the target to a point 0.035 further along the curve. It is destroyed again before
            // the method leaves this block.
            GameObject tDirectionTurn = new GameObject();
            tDirectionTurn.transform.position = pTargetPosition;
            tDirectionTurn.transform.LookAt(TrackData.trackPath.InterpCurve3D(0, TrackData.trackWaypoints[tProgression].alpha+0.035f, true) + TrackData.trackPath.transform.position);

            // jetski is not in the center of the track. jet ski will be a little off to a side

            float tWidth = TrackData.trackWaypoints[tProgression].leftWidth * TrackData.trackAIBorder + TrackData.trackWaypoints[tProgression].rightWidth * TrackData.trackAIBorder;
            // Offset 0 puts the target on the left AI border and offset 1 on the right. With left
            // 4, right 6, border 0.5 and offset 0.25, the width is 5 × 0.25 = 1.25, so the target
            // ends up 2 - 1.25 = 0.75 left of the curve point.
            tWidth *= pPathOffsetPercentage;
            pTargetPosition -= tDirectionTurn.transform.right * (TrackData.trackWaypoints[tProgression].leftWidth * TrackData.trackAIBorder);
            pTargetPosition += tDirectionTurn.transform.right * tWidth;

            MonoBehaviour.DestroyImmediate(tDirectionTurn);
        }

        // Normal A.I. driving
        Vector3 tTargetDirection = pTargetPosition - transform.position;
        // The y of this cross product is negative when the target lies to the right, so negating
        // it gives positive steering toward the right. Its size grows with the target distance and
        // is scaled by the frame time.
        float tAngle = -(Vector3.Cross(tTargetDirection, transform.forward).y * Time.deltaTime);

        // pAISpeed must be refreshed here because it is read as the throttle two lines below.
        CalculateSpeed();
        inputHorAxis = Mathf.Clamp(tAngle, -20f, 20f);
        inputVerAxis = pAISpeed;
        inputDrift = 0f;

        // Physical limits mean some hints of item pickup cheating needs to exist. 
        // AI's can pickup items twice as quickly
        if (pGotFirstPickupCrate)
            pItemPickupCheatTime += Time.deltaTime;

        // The timer only runs after the first crate, so from then on the AI gets an extra item
        // pickup every second.
        if (pItemPickupCheatTime > 1f) {
            pItemPickupCheatTime = 0f;
            hitPickupItem();
        }

        // UseItems runs last because it can override the steering set above in order to aim a
        // weapon.
        UseItems();
    }

	/// <summary>
	/// Calculate the speed of the AI
	/// </summary>
    private void CalculateSpeed() {
        // When not racing, or with the saw or tank equipped, the throttle is fixed at 1 and the
        // handicap is left unchanged.
        if (controllerState != ControllerState.RACING || pSawEquiped || pTankEquiped) {
            pAISpeed = 1f;
            return;
        }

        float tTrackLength = TrackData.trackLength;
        float tDistance;
        // In split screen the AI paces against whichever of players 1 and 2 has the lower race
        // position value. A tie picks player 2.
        if (GameData.splitScreen) {
            int tPlayerNumber = 0;
            if (GameData.playerData[1].playerControllerRacePosition < GameData.playerData[2].playerControllerRacePosition)
                tPlayerNumber = 1;
            else
                tPlayerNumber = 2;

            // The distance is the AI's laps-plus-progression times track length, minus the
            // player's. A positive value means the AI is ahead. For example, with length 1000, AI
            // at lap 1 and 0.30 and player at lap 1 and 0.28, the distance is 1300 - 1280 = 20.
            tDistance = (trackProgression * tTrackLength) +
                (laps * tTrackLength) -
                ((GameData.playerData[tPlayerNumber].playerControllerTrackProgression * tTrackLength) +
                (GameData.playerData[tPlayerNumber].playerControllerLaps * tTrackLength));
        } else {
            tDistance = (trackProgression * tTrackLength) +
                (laps * tTrackLength) -
                ((GameData.playerData[0].playerControllerTrackProgression * tTrackLength) +
                (GameData.playerData[0].playerControllerLaps * tTrackLength));

        }

        // Struggling
        if (tDistance <= -30f || tDistance > 20f) {
            // This branch covers an AI more than 30 behind or more than 20 ahead.
            pAISpeed = 3f;
            // A trailing AI gets a positive handicap and a leading one a negative handicap. For
            // example, a distance of -100 times 0.4 gives -40, clamped to -35, so the handicap is
            // 35. At race position 3 it then loses 6 more, leaving 29.
            pRubberbandHandicap = -Mathf.Clamp(tDistance * 0.4f, -35, 15);
            pRubberbandHandicap -= Mathf.Max(4f, racePosition * 2f);
        } else {
            // Just coasting
            pAISpeed = 1.5f;
            // While coasting the base is 5, minus at least 4. Position 1 leaves 1; position 4
            // leaves -3.
            pRubberbandHandicap = 5f;
            pRubberbandHandicap -= Mathf.Max(4f, racePosition * 2f);
        }
    }

	/// <summary>
	/// Use an item in our inventory
	/// </summary>
    private void UseItems() {
        // Items are only used while both this controller and the level are in their racing states.
        if (controllerState != ControllerState.RACING)
            return;
		
		if (Scripts.levelScript.levelState != LevelScript.gameState.RACE)
			return;

        pItemUseDelay -= Time.deltaTime;
        if (items.Count > 0 && pItemUseDelay < 0f) {
            // The default wait before the next item is 4 to 8 seconds. Some cases below overwrite
            // it.
            pItemUseDelay = 4f + Random.Range(0, 4f);
            Vector3 tDirection;
            float tAngle;
			float tForce;

            // Only the first inventory slot is ever used.
            switch (items[0]) {
                case "Grenade":
                    pItemUseDelay = 0.5f + Random.Range(0, 0.5f);
                    equipItemGrenade();
                    break;
                case "Barrel":
                    equipItemBarrel();
                    break;
                case "Saw":
                    equipItemSaw();
                    break;
                case "Torpedo":
                    // A torpedo is only fired when this jetski is not leading.
                    if (racePosition > 1)
                        equipItemTorpedo();
                    break;
                case "Rockets":

                    // Valid targets are other jetskis that are not hit, have no tank, are further
                    // along in laps plus progression and are closer than 35 units.
                    foreach (JetskiScript i in TrackData.jetskiList) {
                        // Cant target our selves
                        if (i.controller.controllerName != controllerName && 
                            !i.controller.pGotHit && !i.controller.pTankEquiped &&
                            i.controller.trackProgression + i.controller.laps > trackProgression + laps + 0.00001f && 
                            Vector3.Distance(i.controller.transform.position, transform.position) < 35) {
							
                            // The AI aims 2 units ahead of the target along the target's facing.
                            tDirection = i.controller.transform.position + i.controller.transform.forward * 2f - transform.position;
                            tAngle = Vector3.Angle(transform.forward, tDirection.normalized);
                            // Inside an 8 degree cone it fires. The break only leaves the foreach,
                            // so the count below is still reduced.
                            if (tAngle < 8f) {
                                equipItemRocket();
                                break;
                            } else {
                                tDirection = i.controller.transform.position + i.controller.transform.forward * 2f - transform.position;
                                Vector3 tPerpendicular = Vector3.Cross(tDirection, transform.forward);

                                // Outside the cone it steers toward the target, using the same
                                // cross-product sign as the driving code. It then returns before
                                // the count is reduced, so the rocket stays for a later try.
                                tForce = -(tPerpendicular.y * 0.6f);
								
                                inputHorAxis = Mathf.Clamp(tForce, -2000f*0.001f, 2000f*0.001f);
								return;
								// Dont use other items
                            }
                        }

                        
                    }
                    break;
                case "Tornado":
                    equipItemTornado();
                    break;
                case "Tank":
                    equipItemTank();
                    break;
                case "Nitro":
                    equipItemNitro();
                    break;
                case "FlameThrower":

                    // The flamethrower uses its own range and a wider 60 degree cone.
                    foreach (JetskiScript i in TrackData.jetskiList) {
                        // Cant target our selves
                        if (i.controller.controllerName != controllerName && 
                            !i.controller.pGotHit && !i.controller.pTankEquiped &&
                            i.controller.trackProgression + i.controller.laps > trackProgression + laps + 0.00001f && 
                            Vector3.Distance(i.controller.transform.position, transform.position) < TrackData.WeaponRangeFlameThrower) {
							
                            tDirection = i.controller.transform.position + i.controller.transform.forward * 2f - transform.position;
                            tAngle = Vector3.Angle(transform.forward, tDirection.normalized);							
							
                            if (tAngle < 60f) {
								flameThrower.Fire();
								break;
							} else {
                                tDirection = i.controller.transform.position + i.controller.transform.forward * 2f - transform.position;
                                Vector3 tPerpendicular = Vector3.Cross(tDirection, transform.forward);

                                tForce = -(tPerpendicular.y * 0.6f);
								
                                inputHorAxis = Mathf.Clamp(tForce, -2f, 2f);
								// Dont use other items
								return;
							}
                        }
                    }
					// The short delay lets the flamethrower check again almost every frame.
					pItemUseDelay = 0.1f;
                    break;
                case "StrikerLauncher":
					equipItemStrikerLauncher();
					pItemUseDelay = 0.1f;
                    break;
                case "JetskiWeapon":
                    // The primary weapon uses a 60 unit range and a 30 degree cone.
                    foreach (JetskiScript i in TrackData.jetskiList) {
                        // Cant target our selves
                        if (i.controller.controllerName != controllerName && 
                            !i.controller.pGotHit && !i.controller.pTankEquiped && !i.controller.pGotHit &&
                            i.controller.trackProgression + i.controller.laps > trackProgression + laps + 0.00001f && 
                            Vector3.Distance(i.controller.transform.position, transform.position) < 60) {
							
                            tDirection = i.controller.transform.position + i.controller.transform.forward * 2f - transform.position;
                            tAngle = Vector3.Angle(transform.forward, tDirection.normalized);
                            if (tAngle < 30f) {								
                                pPrimaryFireShotsFired++;
                                equipItemBullet();
                                pItemUseDelay = pPrimaryFireDelay;
                                // This return comes before the count below is reduced, so firing
                                // the primary weapon does not use up the stack. Fire rate is set
                                // only by pPrimaryFireDelay.
                                return;
                            } else {
                                tDirection = i.controller.transform.position + i.controller.transform.forward * 2f - transform.position;
                                Vector3 tPerpendicular = Vector3.Cross(tDirection, transform.forward);

                                tForce = -(tPerpendicular.y * 0.6f);
								
                                inputHorAxis = Mathf.Clamp(tForce, -2f, 2f);
								// Dont use other items
								return;
                            }
                        }                        
                    }
                    break;
            }
            // itemsCount runs in parallel with items. When the first stack reaches zero, both
            // lists drop their first entry so they stay aligned.
            itemsCount[0]--;
            if (itemsCount[0] == 0) {
                itemsCount.RemoveAt(0);
                items.RemoveAt(0);
            }
        }
    }
}
