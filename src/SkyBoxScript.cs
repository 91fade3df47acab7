/*
 * Renders only the skybox layer behind other cameras, with depth -2 and a 1 to 100 clip range.
 * Each LateUpdate it copies the linked camera's rotation and any FOV change, so LinkToCamera must
 * come first.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SkyBoxScript : MonoBehaviour {
	Camera pLinkedToCamera;
	
	void Awake(){
		gameObject.layer = GameData.skyboxLayer;
		camera.cullingMask = 1 << gameObject.layer;
		camera.depth = -2.0f;
		camera.nearClipPlane = 1.0f;
		camera.farClipPlane = 100.0f;
	}
	
	// Normally we'd keep this in Update() but LateUpdate() helps reduce rubber-banding during movement
	void LateUpdate(){
		transform.rotation = pLinkedToCamera.transform.rotation;
		if(!Mathf.Approximately(camera.fieldOfView, pLinkedToCamera.fieldOfView)){
			camera.fieldOfView = pLinkedToCamera.fieldOfView;
		}
	}
	
	public void LinkToCamera(Camera aCamera){
		pLinkedToCamera = aCamera;
		camera.fieldOfView = aCamera.fieldOfView;
	}
}
