// Stand-in for Oculus' OVRCameraController: the Rift camera rig; keeps the transform it follows, renders nothing.
using UnityEngine;

public class OVRCameraController : MonoBehaviour
{
	public Transform FollowOrientation;
}
