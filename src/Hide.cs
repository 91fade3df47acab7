/*
 * Deactivates this GameObject through its private HideMe method.
 */
using UnityEngine;

public class Hide : MonoBehaviour {

	private void HideMe(){
		gameObject.SetActive(false);
	}

}
