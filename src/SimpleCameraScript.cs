/*
 * Keeps the camera 5 units against the target's up axis and 2 world units above, aiming at the
 * target plus lookAtOffset. Start places it the same way so the first frame is already positioned.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SimpleCameraScript : MonoBehaviour {

	public Transform target;
	public Vector3 offset = new Vector3(0f, 2f, -3f);
	public Vector3 lookAtOffset = new Vector3(0f, 1f, 0f);
	
	// Use this for initialization
	void Start () {
		transform.position = target.position - (target.up * 5) + new Vector3(0,2,0);
		transform.LookAt(target.position + lookAtOffset);
	}
	
	public void LateUpdate () {
		transform.position = target.position - (target.up * 5) + new Vector3(0,2,0);
		transform.LookAt(target.position + lookAtOffset);
	}
}
