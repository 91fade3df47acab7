/*
 * TrackData.cs
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the loaded track's state in static fields, so the values outlast a scene, and builds that
/// state in Initialize. Initialize needs trackPath to be set first. It samples that curve every
/// trackStep units into Waypoint records and measures the track width at each sample with sideways
/// raycasts. It then sorts camera dummies and scene objects named with Vent_, Turbo or _Object into
/// the lists here, and looks up the water objects. SetupLevelSimpleWater and
/// SetupLevelAdvancedWater depend on Initialize having found water, and swap the material on every
/// WaterTile under it.
/// </summary>
public static class TrackData
{
	// this data stays static between levels
	public static MegaShape trackPath = null;
	/// <summary>
	/// These lists stay null until Initialize, which replaces each one with a new empty list on
	/// every call.
	/// </summary>
	public static List<Waypoint> trackWaypoints = null;
	public static List<JetskiScript> jetskiList = null;
	public static List<ItemBlock> blockList = null;
	public static List<ItemBarrel> barrelList = null;
	public static List<GameObject> trackObjectList = null;
	public static List<GameObject> introCameraList = null;
	public static List<GameObject> tvCameraList = null;
	public static List<GameObject> tvCameraDummyList = null;
	public static int tvHighestStartWP = 0;
	public static GameObject tvCameraLastInLap = null;
	public static GameObject skyboxCamera = null;
	public static GameObject water = null;
	public static GameObject waterReflectionCamera = null;
	
	public static float trackLength = 0;
	/// <summary>
	/// This is the spacing, in curve-length units, between waypoint samples; Initialize divides the
	/// curve length by it, so it must be above zero.
	/// </summary>
	public static int trackStep = 10;
	public static float trackAIBorder = 0.5f;
	public static float trackFirstWaypointAlpha = 0;
	public static float trackLastWaypointAlpha = 0;
	public static float startFinishProgression = 0;
	private static bool pDebug = true;
	
	public static GameObject kartAlignHelpers = null;
	public static GameObject kartSkidMarks = null;
	
	public static float introCameraAnimationDuration = 0.0f;
	public static GameObject extraSkyboxCamera = null;
	
	/// <summary>
	/// One sample of the path: alpha is the fraction of the curve length where it lies, and the
	/// widths are distances from a point four units above the sample to where rays cast right and
	/// left hit.
	/// </summary>
	public struct Waypoint
	{
		public float leftWidth;
		public float rightWidth;
		public float alpha;
	}

	public static float WeaponDamageRockets = Data.Shared ["WeaponDamage"].d ["Rockets"].d ["Damage"].f;
	public static float WeaponDamageBarrel = Data.Shared["WeaponDamage"].d["Barrel"].d["Damage"].f;
	public static float WeaponDamageTorpedo = Data.Shared["WeaponDamage"].d["Torpedo"].d["Damage"].f;
	public static float WeaponDamageSaw = Data.Shared["WeaponDamage"].d["Saw"].d["Damage"].f;
	public static float WeaponDamageGrenade = Data.Shared["WeaponDamage"].d["Grenade"].d["Damage"].f;
	public static float WeaponDamageBullet = Data.Shared["WeaponDamage"].d["Bullet"].d["Damage"].f;
	public static float WeaponDamageFlameThrower = Data.Shared["WeaponDamage"].d["FlameThrower"].d["Damage"].f;
	public static float WeaponDamageStrikerLauncher = Data.Shared["WeaponDamage"].d["StrikerLauncher"].d["Damage"].f;

	public static float WeaponRangeRockets = Data.Shared["WeaponDamage"].d["Rockets"].d["Range"].f;
	public static float WeaponRangeBarrel = Data.Shared["WeaponDamage"].d["Barrel"].d["Range"].f;
	public static float WeaponRangeTorpedo = Data.Shared["WeaponDamage"].d["Torpedo"].d["Range"].f;
	public static float WeaponRangeSaw = Data.Shared["WeaponDamage"].d["Saw"].d["Range"].f;
	public static float WeaponRangeGrenade = Data.Shared["WeaponDamage"].d["Grenade"].d["Range"].f;
	public static float WeaponRangeFlameThrower = Data.Shared["WeaponDamage"].d["FlameThrower"].d["Range"].f;
	public static float WeaponRangeStrikerLauncher = Data.Shared["WeaponDamage"].d["StrikerLauncher"].d["Range"].f;

	public static float WeaponFireTimeFlameThrower = Data.Shared["WeaponDamage"].d["FlameThrower"].d["FireTime"].f;

	public static void Initialize()
	{
		trackWaypoints = new List<Waypoint>();
		jetskiList = new List<JetskiScript>();
		blockList = new List<ItemBlock>();
		barrelList = new List<ItemBarrel>();
		trackObjectList = new List<GameObject>();
		introCameraList = new List<GameObject>();
		tvCameraList = new List<GameObject>();
		tvCameraDummyList = new List<GameObject>();

		kartAlignHelpers = new GameObject();
		kartAlignHelpers.name = "KartAlignHelpers";

		kartSkidMarks = new GameObject();
		kartSkidMarks.name = "KartSkidMarks";

		// Example: a curve 1005 units long with trackStep 10 gives 100 waypoints, with the cast
		// dropping the remainder; a curve shorter than trackStep gives none, and the first and
		// last alphas then keep their earlier values.
		float pLength = trackPath.GetCurveLength(0);
		int pWaypoints = (int)(pLength / trackStep);
		trackLength = pLength;
		
		if(pDebug)
			Debug.Log("Length = "+pLength);
		if(pDebug)
			Debug.Log("Waypoints to be made: "+pWaypoints);
		
		for(int i = 1; i <= pWaypoints; i++)
		{
			// With the numbers above, waypoint 1 has alpha 10/1005, about 0.00995, and waypoint
			// 100 about 0.995, so no waypoint sits at alpha 0.
			float pAlpha = ((i * trackStep) / pLength);
			Vector3 pPosition = trackPath.InterpCurve3D(0, pAlpha, true) + trackPath.transform.position;
			// A second sample 0.001 further along gives the forward direction that the waypoint
			// cube is turned to face.
			Vector3 pPositionFwd = trackPath.InterpCurve3D(0, (pAlpha+0.001f), true) + trackPath.transform.position;
			
			if(i == 1)
				trackFirstWaypointAlpha = pAlpha;
			if(i == pWaypoints)
				trackLastWaypointAlpha = pAlpha;
			
			Vector3 pMiddlePoint = new Vector3();
			Vector3 pPositionLeft = new Vector3();
			Vector3 pPositionRight = new Vector3();
			RaycastHit pHit = new RaycastHit();
			Vector3 pNormalUp = new Vector3();
			// The ray starts one unit above the sample so it can hit the surface just below; on a
			// hit its normal becomes the cube's up direction, otherwise world up is used.
			if(Physics.Raycast(pPosition+Vector3.up, Vector3.down, out pHit, 100))
			{
				pMiddlePoint = pPosition + Vector3.up * 4;
				if(pDebug) Debug.DrawLine(pPosition, pMiddlePoint, Color.green, 10000);
				pNormalUp = pHit.normal;
			}
			else
			{
				pMiddlePoint = pPosition + Vector3.up * 4;
				if(pDebug) Debug.DrawLine(pPosition, pMiddlePoint, Color.green, 10000);
				pNormalUp = Vector3.up;
			}
			
			GameObject pWaypoint = GameObject.CreatePrimitive(PrimitiveType.Cube);
			pWaypoint.name = "Waypoint"+i;
			pWaypoint.transform.position = pPosition;
			pWaypoint.transform.LookAt(pPositionFwd, pNormalUp);
			pWaypoint.transform.parent = trackPath.gameObject.transform;
			// The cube serves only as an oriented marker: its collider is off so the sideways rays
			// below do not hit it, and its renderer is hidden further down.
			pWaypoint.gameObject.collider.enabled = false;
			
			// Rays go along the cube's right and left axes for up to 1000 units. When one hits
			// nothing, its end point stays at the world origin, and the width becomes the distance
			// from the middle point to the origin.
			if(Physics.Raycast(pMiddlePoint, pWaypoint.transform.right, out pHit, 1000))
			{	
				pPositionRight = pHit.point;
				if(pDebug) Debug.DrawLine(pMiddlePoint, pHit.point, Color.red, 10000);
			}
			if(Physics.Raycast(pMiddlePoint, -pWaypoint.transform.right, out pHit, 1000))
			{
				pPositionLeft = pHit.point;
				if(pDebug) Debug.DrawLine(pMiddlePoint, pHit.point, Color.blue, 10000);
			}
			
			Waypoint pNewWaypoint;
			pNewWaypoint.rightWidth = Vector3.Distance(pMiddlePoint, pPositionRight);
			pNewWaypoint.leftWidth = Vector3.Distance(pMiddlePoint, pPositionLeft);
			pNewWaypoint.alpha = pAlpha;
			
			pWaypoint.GetComponent<MeshRenderer>().enabled = false;
			
			trackWaypoints.Add(pNewWaypoint);
		}

		// This object is removed only after the width rays have run, so its colliders can bound
		// the measured widths; Destroy itself takes effect at the end of the frame.
		Object.Destroy(GameObject.Find("InvisibleWallAI"));

		// store camera dummys
		GameObject pTrackDummies = GameObject.Find(Data.track+"Dummies_Prefab");
		if(pTrackDummies != null)
		{
			// Only direct children of the dummies prefab are checked, and the two name tests are
			// independent, so a name holding both CameraAnimation and CameraTV lands in both
			// groups.
			foreach(Transform pDummy in pTrackDummies.transform)
			{
				string pTransformName = pDummy.name;
				// container
				if(pTransformName.Contains("CameraAnimation"))
				{
					// set animation disabled
					pDummy.gameObject.GetComponent<Animator>().enabled = false;
					// get time it takes for full camera animation finish
					introCameraAnimationDuration = 2.5f;
					
					// store cameras
					introCameraList.Add(pDummy.gameObject);
				}
				if(pTransformName.Contains("CameraTV"))
				{
					// store dummies
					if(pTransformName.Contains("Dummy"))
					{
						tvCameraDummyList.Add(pDummy.gameObject);
					}
					else
					{
						tvCameraList.Add(pDummy.gameObject);
					}
				}
			}
		}

		// look for other special stuff
		GameObject[] pSceneObjects = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		// FindObjectsOfType returns only active objects. Each name test is independent; a Vent_
		// match loads a new vent effect at that position and leaves the scene object in place.
		foreach(GameObject pSceneObject in pSceneObjects)
		{
			if(pSceneObject.name.Contains("Vent_"))
			{
				GameObject pNewObject = Loader.LoadGameObject("Shared", "Effects/Vent_Prefab");
				pNewObject.AddComponent<ItemVent>().Initialize(pSceneObject.transform.position);
			}

			if(pSceneObject.name.Contains("Turbo"))
			{
				pSceneObject.AddComponent<TextureScrollScript>();
			}

			// Only _Object names that carry a TrackObject component are used; Initialize runs
			// before the object is added to trackObjectList.
			if(pSceneObject.name.Contains("_Object"))
			{
				TrackObject pTrackObject = pSceneObject.GetComponent<TrackObject>();
				if(pTrackObject != null)
				{
					pTrackObject.Initialize();
					trackObjectList.Add(pSceneObject);
				}
			}
		}

		// store extra water parameters
		water = GameObject.Find(Data.track+"Water (Advanced)");
		waterReflectionCamera = GameObject.Find(Data.track+"Water (Advanced)ReflectionCamera1");
		GameObject pReflectionSceneCamera = GameObject.Find(Data.track+"Water (Advanced)ReflectionSceneCamera");
		if(pReflectionSceneCamera != null)
		{
			Object.DestroyImmediate(pReflectionSceneCamera);
		}
	}

	/// <summary>
	/// Turns off planar reflection and gives each WaterTile in the water hierarchy, the root
	/// included, the simple material loaded for the current track.
	/// </summary>
	public static void SetupLevelSimpleWater()
	{
		Debug.Log("SET TO SIMPLE WATER");
		water.GetComponent<PlanarReflection>().enabled = false;
		Transform[] pTransforms = water.GetComponentsInChildren<Transform>();
		WaterTile pWater;
		Material pMaterial = Loader.LoadMaterial("Shared", "Water/"+Data.track+"WaterSimple_Material");
		foreach(Transform pTransform in pTransforms)
		{
			pWater = pTransform.gameObject.GetComponent<WaterTile>();
			if(pWater != null)
			{
				pWater.gameObject.renderer.material = pMaterial;
			}
		}
	}
	
	public static void SetupLevelAdvancedWater()
	{
		Debug.Log("SET TO ADVANCED WATER");
		water.GetComponent<PlanarReflection>().enabled = true;
		Transform[] pTransforms = water.GetComponentsInChildren<Transform>();
		WaterTile pWater;
		Material pMaterial = water.GetComponent<WaterBase>().sharedMaterial;
		foreach(Transform pTransform in pTransforms)
		{
			pWater = pTransform.gameObject.GetComponent<WaterTile>();
			if(pWater != null)
			{
				pWater.gameObject.renderer.material = pMaterial;
			}
		}
	}
}
