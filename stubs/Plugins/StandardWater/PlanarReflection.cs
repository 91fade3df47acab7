// Stand-in for Unity standard water's PlanarReflection: the reflection renderer, only switched on and off here.
using UnityEngine;

public class PlanarReflection : MonoBehaviour
{
}
