// Stand-in for Unity standard water's WaterTile: marks a water surface tile.
using UnityEngine;

public class WaterTile : MonoBehaviour
{
}
