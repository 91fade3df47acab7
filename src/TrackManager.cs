/*
 * Builds a race on a loaded track. SetupTrack hands the track's path to TrackData and runs
 * TrackData.Initialize, then spawns eight jetskis through SetupCar at StartPos001 to StartPos008.
 * After that it sets up dynamic props, items and pickups, and starts the ambient sound. SetupCar
 * picks each character's jetski, adds physics and a JetskiScript, and makes the kart a player with
 * its camera or an AI. Start registers the scene instance in Scripts.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackManager : MonoBehaviour
{
    void Start() 
    {
		Scripts.trackManager = this;
    }   

	public static void SetupTrack(string aTrack)
	{
		Debug.Log("TrackManager - Setup "+aTrack);
		
		GameObject pPath = GameObject.Find(aTrack+"Path_Prefab").gameObject;
		if(pPath != null)
		{
			TrackData.trackPath = pPath.GetComponent<MegaShape>();
			// set up track
			TrackData.Initialize();
		}
		
		// spawn all karts
		List<string> pCharacters = new List<string>{"Mel","Gary","Mack","Brian","Brent","John","Grant","Jenson"};

		// Removing and re-adding moves the human characters to the end of the list, so in split
		// screen player one spawns at StartPos007 and player two at StartPos008, and in single
		// player player one takes StartPos008.
		if(GameData.splitScreen)
		{
			pCharacters.Remove(Data.kartPlayerOne);
			pCharacters.Remove(Data.kartPlayerTwo);
			pCharacters.Add(Data.kartPlayerOne);
			pCharacters.Add(Data.kartPlayerTwo);
			for(int i = 1; i < 9; i++)
			{
				// Example: i = 3 looks up StartPos003 and the third character; each kart is
				// parented to its start marker to copy its pose and is then unparented.
				GameObject pStartPosition = GameObject.Find("StartPos00"+(i));
				GameObject pCharacter = SetupCar("Kart", pCharacters[i-1]);
				pCharacter.transform.parent = pStartPosition.transform;
				pCharacter.transform.localPosition = Vector3.zero;
				pCharacter.transform.localRotation = Quaternion.identity;
				pCharacter.transform.parent = null;

				// lift up player
				RaycastHit pHit = new RaycastHit();
				// After unparenting, localPosition equals the world position. The ray casts down
				// up to 50 units against layer 12 only and, on a hit, sets just the height to the
				// hit point.
				if(Physics.Raycast(pCharacter.transform.localPosition, Vector3.down, out pHit, 50, (1 << 12)))
				{
					pCharacter.transform.position = new Vector3(pCharacter.transform.position.x, pHit.point.y, pCharacter.transform.position.z);
				}
			}
		}
		// singleplayer
		else
		{
			pCharacters.Remove(Data.kartPlayerOne);
			pCharacters.Add(Data.kartPlayerOne);
			for(int i = 1; i < 9; i++)
			{
				GameObject pStartPosition = GameObject.Find("StartPos00"+(i));
				GameObject pCharacter = SetupCar("Kart", pCharacters[i-1]);
				pCharacter.transform.parent = pStartPosition.transform;
				pCharacter.transform.localPosition = Vector3.zero;
				pCharacter.transform.localRotation = Quaternion.identity;
				pCharacter.transform.parent = null;

				// lift up player
				RaycastHit pHit = new RaycastHit();
				if(Physics.Raycast(pCharacter.transform.localPosition, Vector3.down, out pHit, 50, (1 << 12)))
				{
					pCharacter.transform.position = new Vector3(pCharacter.transform.position.x, pHit.point.y, pCharacter.transform.position.z);
				}
			}
		}

		// setup the rest
		SetupDynamicObjects();
		ItemManager.Initialize();
		PickupsManager.Initialize();

		// play track ambient
		string pTrackAmbient = Data.Shared["TrackAmbient"].d[aTrack].d["AmbientSound"].s;
		Scripts.audioManager.PlaySFX("Misc/"+pTrackAmbient, 1f, -1);
	}

	public static GameObject SetupCar(string aCar, string aCharacter)
	{
		aCar = "Jetski1";

		// load from shared dictionary which jetski the character is using
		aCar = Data.Shared["Vehicles"].d[aCharacter].d["Jetski"].s;
		// The character's default jetski from Data.Shared is replaced by the chosen jetski when
		// the character belongs to player one or player two.
		if(aCharacter == Data.kartPlayerOne)
			aCar = GameData.jetskiPlayerOne;
		if(aCharacter == Data.kartPlayerTwo)
			aCar = GameData.jetskiPlayerTwo;

		GameObject pPrefab = Loader.LoadGameObject("Shared", "Jetskis/"+aCar+"_Prefab");
		pPrefab.transform.position = Vector3.zero;
		
		// add rigidbody
		pPrefab.AddComponent<Rigidbody>().mass = 2000;
		// add jetski script
		pPrefab.AddComponent<JetskiScript>();
		
		// player one (single mode)
		// player two (split screen)
		if(aCharacter == Data.kartPlayerOne)
		{
			Debug.Log("Build Player One");
			pPrefab.name = "Jetski"+aCharacter;

			// initialize as last
			if(GameData.splitScreen)
			{
				// Player one gets index 1 in split screen and 0 alone; player two gets 2 and AI
				// karts get 0, and each player's camera is set up with the same index.
				pPrefab.GetComponent<JetskiScript>().Initialize(aCharacter, "Player", 1, aCar);
			}
			else
			{
				pPrefab.GetComponent<JetskiScript>().Initialize(aCharacter, "Player", 0, aCar);
			}
			// setup default camera
			if(GameData.splitScreen)
			{
				CameraManager.GetActiveCamera().GetComponent<CameraScript>().SetupCamera(pPrefab, "Kart", 1);
			}
			else
			{
				CameraManager.GetActiveCamera().GetComponent<CameraScript>().SetupCamera(pPrefab, "Kart", 0);
			}

			return pPrefab;
		}
		else if(aCharacter == Data.kartPlayerTwo && GameData.splitScreen)
		{
			Debug.Log("Build Player Two");
			pPrefab.name = "Jetski"+aCharacter;
			// initialize as last
			pPrefab.GetComponent<JetskiScript>().Initialize(aCharacter, "Player", 2, aCar);
			// create new camera
			CameraManager.AddCamera();
			CameraManager.cameraList[1].GetComponent<CameraScript>().SetupCamera(pPrefab, "Kart", 2);

			return pPrefab;
		}

		// ai
		Debug.Log("Build AI Player");
		pPrefab.name = "Jetski"+aCharacter;
		// initialize as last
		pPrefab.GetComponent<JetskiScript>().Initialize(aCharacter, "AI", 0, aCar);

		return pPrefab;
	}

	/// <summary>
	/// Only direct children of the track prefab whose names contain Dynamic become physics props: a
	/// box collider, a rigidbody of mass 10 with angular drag 10, interpolation and continuous
	/// collision, plus ApplyFriction.
	/// </summary>
	public static void SetupDynamicObjects()
	{
		// look for other special stuff
		Transform pTrack = GameObject.Find(Data.track+"_Prefab").transform;
		if(pTrack != null)
		{
			foreach(Transform pChild in pTrack)
			{
				string pTransformName = pChild.name;
				// container
				if(pTransformName.Contains("Dynamic"))
				{
					pChild.gameObject.AddComponent<BoxCollider>();
					pChild.gameObject.AddComponent<Rigidbody>();
					pChild.gameObject.rigidbody.mass = 10;
					pChild.gameObject.rigidbody.angularDrag = 10;

					pChild.gameObject.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
					pChild.gameObject.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
					
					// apply script for physical material
					pChild.gameObject.AddComponent<ApplyFriction>();
				}
			}
		}
	}
}
