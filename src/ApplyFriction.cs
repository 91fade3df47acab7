using UnityEngine;

/// <summary>
/// Gives a dynamic prop's collider a high-friction physic material, so it does not slide away
/// when pushed.
/// </summary>
public class ApplyFriction : MonoBehaviour {
	
	void Start () {
		PhysicMaterial lMaterial = new PhysicMaterial();
		lMaterial.dynamicFriction = 1.0f;
		lMaterial.staticFriction = 1.0f;
		collider.material = lMaterial;
	}
}
