/*
 * Removes this GameObject either this frame or five seconds later.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

	public void DestroyMe () {
		Destroy(gameObject);
	}
	
	public void DestroyMeDelayed () {
		Destroy(gameObject, 5);
	}
}
