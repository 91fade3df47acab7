/*
 * Stays disabled until Initialize supplies a parent camera. From then on, every Update copies that
 * camera's viewport and rotation and pins itself at the world origin.
 */
using UnityEngine;

public class SkyboxCameraScript : MonoBehaviour
{
	public Transform parentCamera;
	float defaultFov;
	
	void Awake () {
		gameObject.camera.enabled = false;
	}
	
	public void Initialize(Transform aCamera){
		parentCamera = aCamera;
		transform.name = "SkyboxCamera";
		defaultFov = transform.camera.fieldOfView;
		camera.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		camera.rect = parentCamera.gameObject.camera.rect;
		transform.rotation = parentCamera.rotation;
		transform.position = Vector3.zero;
	}
}
