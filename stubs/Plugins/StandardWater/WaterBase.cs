// Stand-in for Unity standard water's WaterBase: holds the shared water material of the tiles.
using UnityEngine;

public class WaterBase : MonoBehaviour
{
	public Material sharedMaterial;
}
