using UnityEngine;

/// <summary>
/// The interface root: holds the panels other scripts reach through Scripts.interfaceScript. The
/// scene assigns every field before Awake.
/// </summary>
public class InterfaceScript : MonoBehaviour {
	
	public GameObject optionsPanel;
	public GameObject cinematicPanel;
	public GameObject fadePanel;
	public UILabel timeToBeat;
	public InterfacePanel interfacePanelScript;
	public OverlayPanel overlayPanel;
	public EasyJoystick easyJoystick;
	
	void Awake () {
		Scripts.interfaceScript = this;
		// JetskiPlayer reads the joystick from GameData every frame; this is the only place it is
		// handed over.
		GameData.easyJoystick = easyJoystick;
	}
	
	/// <summary>
	/// Water drops on the screen; aType picks WaterDropContainer1 to 3.
	/// </summary>
	public void Splash (int aType) {
		overlayPanel.Splash(aType);
	}
}
