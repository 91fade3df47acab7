/*
 * Chooses at scene start which UI branch to bring up, based on the startUp string. "Menu" shows
 * the menu, its camera and its localization, and leaves the interface inactive with its script
 * enabled. "Interface" hides both roots, disables the interface script, then turns on the camera,
 * anchor, panel and localization. Any other value changes nothing, and pressing F plays a fade.
 */
using UnityEngine;

public class DebugOverride : MonoBehaviour {

	public string startUp;
	public GameObject myInterface;
	public GameObject myCamera;
	public GameObject myAnchor;
	public GameObject myInterfacePanel;
	public GameObject myMenu;
	public Transform parent;

	public GameObject medalPrefab;
	
	void Start () {
		
		switch(startUp){
		case "Menu":
			myInterface.gameObject.SetActive(false);
			myInterface.GetComponent<InterfaceScript>().enabled = true;
			myMenu.gameObject.SetActive(true);
			myMenu.transform.Find("Camera").gameObject.SetActive(true);
			myMenu.transform.Find("Localization").gameObject.SetActive(true);
			break;
		case "Interface":
			myMenu.gameObject.SetActive(false);
			
			myInterface.gameObject.SetActive(false);
			myInterface.GetComponent<InterfaceScript>().enabled = false;
			myCamera.gameObject.SetActive(true);
			myAnchor.gameObject.SetActive(true);
			myInterfacePanel.gameObject.SetActive(true);			
			myInterface.transform.Find("Localization").gameObject.SetActive(true);
			parent = myInterfacePanel.GetComponent<Transform>();
			
			break;
		}
		
	}
	
	void Update () {
		if (Input.GetKeyUp("f"))
		{
			GenericFunctionsScript.Fade("FromWhite");
		}

	}
}
