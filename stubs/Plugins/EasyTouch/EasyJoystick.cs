// Stand-in for EasyTouch's EasyJoystick: an on-screen joystick; the axis follows the touch set on it, nothing is drawn.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public Vector2 JoystickTouch;
	public bool enable = true;
	
	public Vector2 JoystickAxis
	{
		get { return JoystickTouch; }
	}
}
