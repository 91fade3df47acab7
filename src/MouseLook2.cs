using UnityEngine;

/// MouseLook rotates the transform based on the mouse delta.
/// Minimum and Maximum values can be used to constrain the possible rotation

/// To make an FPS style character:
/// - Create a capsule.
/// - Add the MouseLook script to the capsule.
///   -> Set the mouse look to use MouseX. (You want to only turn character but not tilt it)
/// - Add FPSInputController script to the capsule
///   -> A CharacterMotor and a CharacterController component will be automatically added.

/// - Create a camera. Make the camera a child of the capsule. Reset it's transform.
/// - Add a MouseLook script to the camera.
///   -> Set the mouse look to use MouseY. (You want the camera to tilt up and down like a head. The character already turns.)

public class MouseLook2 : MonoBehaviour
{
	public enum RotationAxes {MouseXAndY = 0, MouseX = 1, MouseY = 2}
	
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float rotationY = 0F;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	void LateUpdate ()
	{
		// While paused, nothing rotates and rotationY does not accumulate, so the view does not
		// jump on resume.
		if (Data.pause)
			return;
		if (axes == RotationAxes.MouseXAndY)
		{
			// Yaw is read back from the transform each frame and added to, so it is never clamped.
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * GameData.sensitivity;
			
			if (GameData.invertMouse)	
				rotationY -= Input.GetAxis("Mouse Y") * GameData.sensitivity;
			else
				rotationY += Input.GetAxis("Mouse Y") * GameData.sensitivity;
				
			// Pitch is kept in rotationY because localEulerAngles wraps to 0..360 (-10 reads as
			// 350), which would break the clamp.
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			// Negated because a positive Euler X tilts down, while positive mouse Y should look
			// up.
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX) 
		{	
			// Turns about the local Y axis only, leaving pitch to a separate MouseY instance.
			transform.Rotate(0, Input.GetAxis("Mouse X") * GameData.sensitivity, 0);
		}
		else
		{
			if (GameData.invertMouse)	
				rotationY -= Input.GetAxis("Mouse Y") * GameData.sensitivity;
			else
				rotationY += Input.GetAxis("Mouse Y") * GameData.sensitivity;
			
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	public void SetYRotation (float anAngle)
	{
		rotationY = anAngle;
		
		transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
