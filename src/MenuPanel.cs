/*
 * Runs the main menu's opening. Start resets the time scale, hides every child except the
 * background and small print, and launches a coroutine. The coroutine shows single- or two-player
 * buttons, restarts the menu music and starts a fade. One frame later it hides the background, may
 * show an interstitial, sets the branding and re-enables the options panel it hid at the start.
 */
using UnityEngine;
using System.Collections;

public class MenuPanel : MonoBehaviour {
	
	public GameObject background;
	public GameObject brandingBadge;
	public GameObject brandingButton;
	public GameObject mainMenuBackgroundTexture;
	public GameObject menuButtons;
	public UITweener Go1Sprite;


	void Start () {
		
		// Restores normal speed, since Time.timeScale keeps its value across scene loads.
		Time.timeScale = 1;
		
		
		foreach(Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}

		background.SetActive(true);
		
		transform.FindChild("SmallPrint").gameObject.SetActive(true);

		StartCoroutine(MenuPanelSequence());
	}
	
	IEnumerator MenuPanelSequence()
	{	
		Scripts.interfaceScript.optionsPanel.SetActive(false);
		
		Debug.Log("MenuPanelSequence started!" );
		
		menuButtons.SetActive(true);
		if (GameData.enableTwoPlayerButton)
		{
			menuButtons.transform.FindChild("SinglePlayer").gameObject.SetActive(false);
			menuButtons.transform.FindChild("MultiPlayer").gameObject.SetActive(true);
		}else
		{
			menuButtons.transform.FindChild("SinglePlayer").gameObject.SetActive(true);
			menuButtons.transform.FindChild("MultiPlayer").gameObject.SetActive(false);
		}
		
		
		Scripts.audioManager.StopAllMusic();
		Scripts.audioManager.PlayMusic("MenuMusic", Data.Shared["Misc"].d["MusicVolume"].f, -1);
		GenericFunctionsScript.Fade("FromBlackToMenu");
		yield return 0;
		
		background.SetActive(false);
		
		// Shown only on non-PC platforms and only after more than one play, so the first launch
		// never gets an interstitial.
		if (Data.platform != "PC" && GameData.numPlays > 1)
		{
			ChartBoostScript.ShowInterstitial("StartUp");
		}
		
		brandingBadge.SetActive(Data.branding == "Norronor");
		brandingButton.SetActive(true);
		
		Scripts.interfaceScript.optionsPanel.SetActive(true);

		
		Debug.Log("MenuPanelSequence ended."  );
	}
}
