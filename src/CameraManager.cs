/*
 * Holds the static list of player cameras, which other code indexes by player number. AddCamera
 * loads a camera prefab (or an empty object if loading fails), attaches a CameraScript numbered by
 * its 1-based slot, and appends it. Reset destroys them all and empties the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CameraManager {
	public static List<GameObject> cameraList = new List<GameObject>();
	
	public static GameObject activeCamera = null;
	public static CameraScript activeCameraScript;
	
	public static GameObject AddCamera() {
		// Only slot 1 becomes activeCamera, while activeCameraScript always tracks the most recent
		// camera.
		int index = cameraList.Count + 1;
		GameObject go = Loader.LoadGameObject("Shared", "Cameras/DefaultCameraHQ");
		if (go==null){
			go = new GameObject();
		}
		go.AddComponent<CameraScript>().Initialize(index);
		
		activeCameraScript = go.GetComponent<CameraScript>();
		
		if (index == 1) {
			activeCamera = go;
		}
		
		cameraList.Add(go);
		return go;
	}
	/// <summary>
	/// Returns the first camera active in itself, else the last camera listed, or null if the list
	/// is empty.
	/// </summary>
	public static GameObject GetActiveCamera(){
		GameObject result = null;
		for (int i = 0; i < cameraList.Count; i++){
			result = cameraList[i];
			if (result.activeSelf){
				return result;
			}	
		}
		return result;
	}
	
	public static void UpdateCameraTarget(String aTarget){
		GameObject cameraObject = cameraList[0];
		CameraScript cameraScript = cameraObject.GetComponent<CameraScript>();
		cameraScript.target = GameObject.Find(aTarget).gameObject;
	}
	
	public static void ShakeCamera(float anAmount, int aPlayer){
		if (GameData.splitScreen){
			// aPlayer is 1-based, so player 2 maps to cameraList[1].
			cameraList[aPlayer-1].GetComponent<CameraScript>().ShakeCamera(anAmount);
		} else {
			cameraList[0].GetComponent<CameraScript>().ShakeCamera(anAmount);
		}
	}
	
	public static void Reset(){
		foreach (GameObject camera in cameraList) {
			GameObject.Destroy(camera);
		}
		cameraList = new List<GameObject>();
	}
}
