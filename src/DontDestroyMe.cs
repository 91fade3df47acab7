/*
 * Keeps this GameObject alive across scene loads, starting from Awake.
 */
using UnityEngine;

public class DontDestroyMe : MonoBehaviour {

	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	
}
