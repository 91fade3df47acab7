/*
 * Sets the localization language to English on Awake; pressing L sets it again and logs one
 * localized string.
 */
using UnityEngine;

public class LocTest : MonoBehaviour {

	void Awake () {
		
		Localization.language = "English";
		
	}
	
	void Start () {
		
		
	}
	
	
	void Update () {
		
		if (Input.GetKeyUp(KeyCode.L))
		{
			Localization.language = "English";
		
			Debug.Log(Localization.Get("StartButtonText"));
		}
	}
}
