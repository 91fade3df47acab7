/*
 * Drives the in-race HUD. Awake registers this panel in Scripts and sets the cinematic header to
 * the track key. Start caches one PlayerElements set of widgets for each of three player slots and
 * hides everything except the background. The coroutine InterfacePanelSequence then plays the fade
 * and the 3-2-1-Go countdown, starts the race and reveals the HUD. Once the level is loaded,
 * Update copies each player's items, position, health, lap and time from GameData.playerData into
 * those widgets every frame. Single-player uses slot 0 and split screen uses slots 1 and 2, but
 * the per-frame updates refresh all three slots.
 */
using UnityEngine;
using System.Collections;

public class InterfacePanel : MonoBehaviour {
	
	public GameObject brandingButton;
	public GameObject controls;
	public GameObject controlButtons;
	public GameObject countDown;
	public UILabel countDownLabel;
	public GameObject hitOverlay;
	/// <summary>
	/// Found in Start as the second child of controlButtons, and UpdateButtons swaps its sprite to
	/// match the mute state.
	/// </summary>
	private UISprite soundButton;
	public TweenAlpha hitOverlayTween;
	public UILabel time;
	public UILabel targetTime;
	public GameObject wrongWay;
	
	/// <summary>
	/// True while the low-health sound and red-bar flash are running, so CheckHealth starts and
	/// stops them once per threshold crossing rather than every frame.
	/// </summary>
	public bool manHealthWarning;
	public GameObject healthBarRed;
	public UISprite healthBarRedSprite;
	public TweenAlpha healthBarRedTweenAlpha;
	

	public GameObject touchControls;
	
	/// <summary>
	/// One entry per player slot, indexed 0 to 2; Start replaces this array and fills each entry
	/// from the child hierarchy.
	/// </summary>
	public PlayerElements[] playerElement = new PlayerElements[3];
	
	void Awake () {
		// Registering in Awake makes the panel reachable through Scripts.interfacePanel before
		// this object's Start runs.
		Scripts.interfacePanel = this;
		
		Scripts.interfaceScript.cinematicPanel.SetActive(true);
		
		// The track name serves as the localization key, so the header shows the localized text
		// for that key.
		string header = Data.track;
		
		Scripts.interfaceScript.cinematicPanel.transform.FindChild("Header").gameObject.GetComponent<UILocalize>().key = header;
	}
	
	void Start () {
		
		Scripts.audioManager.PlaySFX("Jingles/GetReady");
		
		Scripts.interfaceScript.timeToBeat.text = GenericFunctionsScript.ConvertTimeToStringMSS(GameData.timeToBeat);

		// Hides every direct child except those whose name contains Background; the countdown
		// sequence turns the pieces back on later.
		foreach(Transform child in transform)
		{
			if (!child.gameObject.name.Contains("Background"))
				child.gameObject.SetActive(false);
		}
		
		Scripts.audioManager.StopAllMusic();

		// PlayerElements is a struct, so each entry is edited in place through playerElement[i];
		// editing a local copy would leave the array unchanged.
		playerElement = new PlayerElements[3];

		for (int i = 0; i < 3; i++)
		{
		  // Every lookup assumes the named child exists, because FindChild returns null for a
		  // missing name and the following .gameObject access then throws.
		  playerElement[i].root = transform.FindChild("Player"+i).gameObject;
			
			playerElement[i].lapParent = playerElement[i].root.transform.FindChild("Lap").gameObject;
			playerElement[i].positionParent = playerElement[i].root.transform.FindChild("Position").gameObject;
			
			playerElement[i].weaponsParent = playerElement[i].root.transform.FindChild("Weapons").gameObject;
			
			playerElement[i].weaponIcon = playerElement[i].weaponsParent.transform.FindChild("Weapon1").transform.FindChild("Weapon1Icon").gameObject;
			
			playerElement[i].itemsParent = playerElement[i].root.transform.FindChild("Items").gameObject;
			
			playerElement[i].itemsParent.SetActive(false);
			
			
			// Three item slots, filled by the inner loop with the children Item1 to Item3.
			playerElement[i].item = new GameObject[3];
		
			playerElement[i].shownFinalLap = false;
			
			playerElement[i].finalLap = playerElement[i].root.transform.FindChild("FinalLap").gameObject;
			
			playerElement[i].finalLap.SetActive(false);
			
			playerElement[i].finished = playerElement[i].root.transform.FindChild("Finished").gameObject;
			playerElement[i].raceOver = playerElement[i].root.transform.FindChild("RaceOver").gameObject;

			playerElement[i].countdown = playerElement[i].root.transform.FindChild("Countdown").gameObject;
			playerElement[i].backgroundBar = playerElement[i].countdown.transform.FindChild("Background").gameObject;
			playerElement[i].three = playerElement[i].countdown.transform.FindChild("Three").gameObject;
			playerElement[i].two = playerElement[i].countdown.transform.FindChild("Two").gameObject;
			playerElement[i].one = playerElement[i].countdown.transform.FindChild("One").gameObject;
			playerElement[i].go = playerElement[i].countdown.transform.FindChild("Go").gameObject;
			
			playerElement[i].timeBG = playerElement[i].root.transform.FindChild("TimeBG").gameObject;
			playerElement[i].timeLabel = playerElement[i].timeBG.transform.FindChild("Time").gameObject;
			
			//hide items
			for (int j = 0; j < 3; j++)
			{
				playerElement[i].item[j] = playerElement[i].itemsParent.transform.FindChild("Item"+(j+1)).gameObject;
				
				// Each slot icon starts as the rockets sprite and is then hidden; UpdateItems
				// overwrites it once the player holds items.
				playerElement[i].item[j].transform.FindChild("Item"+(j+1)+"Item").GetComponent<UISprite>().spriteName = "ItemRockets";
				
				playerElement[i].item[j].SetActive(false);
			}
			
			playerElement[i].playerIcon = playerElement[i].root.transform.FindChild("PlayerIcon").gameObject;
			
			// UpdatePositionAndHealth sets this object's x scale from health every frame.
			playerElement[i].healthBar = playerElement[i].root.transform.FindChild("PlayerIcon").transform.FindChild("PlayerSprite").transform.FindChild("HealtBarFiller").gameObject;
		
		}
		
		// Relies on child order: index 1 under controlButtons is taken as the sound toggle.
		soundButton = controlButtons.transform.GetChild(1).gameObject.GetComponent<UISprite>();
		
	}
	

	/// <summary>
	/// Passes the button's name to the string overload, which only logs it.
	/// </summary>
	public void OnButton(GameObject go)
	{
		OnButton(go.name);	
	}
	
	public void OnButton(string aButtonName)
	{
		Debug.Log("InterfacePanel OnButton received: " + aButtonName);
	}
	
	/// <summary>
	/// The shownFinalLap flag stops UpdateLap from calling this again. The banner is destroyed
	/// after 2 seconds, so from then on finalLap refers to a destroyed object.
	/// </summary>
	public void ShowFinalLap(int aPlayer)
	{
		playerElement[aPlayer].shownFinalLap = true;
		playerElement[aPlayer].finalLap.SetActive(true);
		
		Destroy(playerElement[aPlayer].finalLap, 2);
	}
	
	/// <summary>
	/// Hides the parent of the position widget and zeroes the touch fire and forward inputs, so no
	/// value stays set while the touch controls and joystick are off.
	/// </summary>
	public void HidePlayerInterface(int aPlayer)
	{
		Debug.LogWarning("HidePlayerInterface " + aPlayer);
		playerElement[aPlayer].positionParent.transform.parent.gameObject.SetActive(false);
		GameData.touchPrimaryFire = 0;
		GameData.touchSecondaryFire = 0;
		GameData.touchForward = 0;
		touchControls.SetActive(false);
		GameData.DeactivateEasyJoystick();
	}
	
	/// <summary>
	/// Reverse of HidePlayerInterface, except that the zeroed touch inputs are not restored.
	/// </summary>
	public void ShowPlayerInterface(int aPlayer)
	{
		Debug.LogWarning("ShowPlayerInterface " + aPlayer);
		playerElement[aPlayer].positionParent.transform.parent.gameObject.SetActive(true);
		touchControls.SetActive(true);
		GameData.ActivateEasyJoystick();
	}
	
	
	/// <summary>
	/// Pausing is blocked for the whole sequence. In split screen the loops cover slots 1 and 2
	/// (tPlayerOne 1, tPlayers 3); otherwise they cover only slot 0.
	/// </summary>
	public IEnumerator InterfacePanelSequence()
	{
		Data.pausingAllowed = false;
		
		int tPlayers = 1;
		int tPlayerOne = 0;
		if (GameData.splitScreen)
		{
			tPlayers = 3;
			tPlayerOne = 1;
		}
		
		Scripts.interfaceScript.cinematicPanel.SetActive(false);
		
		GenericFunctionsScript.Fade("FromBlackToZeroIntoGame");
		// Waits one frame after starting the fade before the Background child is hidden.
		yield return 0;
		
		transform.Find("Background").gameObject.SetActive(false);
		
		for (int i = tPlayerOne; i < tPlayers; i++)
		{
			playerElement[i].root.SetActive(true);
			playerElement[i].playerIcon.SetActive(false);
			playerElement[i].countdown.SetActive(false);
			playerElement[i].backgroundBar.SetActive(false);
			playerElement[i].three.SetActive(false);
			playerElement[i].two.SetActive(false);
			playerElement[i].one.SetActive(false);
			playerElement[i].go.SetActive(false);
			
			// The sprite name is "Weapon" followed by the Weapon string from the shared jetski
			// table for this player's jetski type. The touch fire button gets the same name, so in
			// split screen the last slot processed decides its icon.
			string tName = "Weapon"+Data.Shared["JetskiData"].d[GameData.playerData[i].playerController.pJetskiScript.jetskiType].d["Weapon"].s;
			playerElement[i].weaponIcon.GetComponent<UISprite>().spriteName = tName;
			
			Scripts.interfacePanel.touchControls.transform.FindChild("ForwardShootButton").transform.FindChild("WeaponIcon").gameObject.GetComponent<UISprite>().spriteName = tName;
			
			Debug.LogWarning(tName);
		}
		
		// Three-second pause before the countdown starts; each number then stays up for one second
		// with its warning and announcer sounds.
		yield return new WaitForSeconds(3);
		
		countDown.SetActive(true);
		
		
		
		Scripts.audioManager.PlaySFX("Interface/Warning");
		Scripts.audioManager.PlaySFX("Characters/Announcer/03");
		
		for (int i = tPlayerOne; i < tPlayers; i++)
		{
			playerElement[i].root.SetActive(true);
			playerElement[i].countdown.SetActive(true);
			playerElement[i].backgroundBar.SetActive(true);
			playerElement[i].three.SetActive(true);
			playerElement[i].two.SetActive(false);
			playerElement[i].one.SetActive(false);
			playerElement[i].go.SetActive(false);
		}
		
		yield return new WaitForSeconds(1);
		
		Scripts.audioManager.PlaySFX("Interface/Warning");
		Scripts.audioManager.PlaySFX("Characters/Announcer/02");
		for (int i = tPlayerOne; i < tPlayers; i++)
		{
			playerElement[i].three.SetActive(false);
			playerElement[i].two.SetActive(true);
		}
		
		yield return new WaitForSeconds(1);
		
		Scripts.audioManager.PlaySFX("Interface/Warning");
		Scripts.audioManager.PlaySFX("Characters/Announcer/01");
		for (int i = tPlayerOne; i < tPlayers; i++)
		{
			playerElement[i].two.SetActive(false);
			playerElement[i].one.SetActive(true);
		}

		yield return new WaitForSeconds(1);
		
		Scripts.audioManager.PlaySFX("Interface/WarningGo");
		Scripts.audioManager.PlaySFX("Characters/Announcer/Go");
		for (int i = tPlayerOne; i < tPlayers; i++)
		{
			playerElement[i].one.SetActive(false);
			playerElement[i].go.SetActive(true);
			// Enabling the TweenScale starts the scale animation on Go.
			playerElement[i].go.GetComponent<TweenScale>().enabled = true;
		}
		
		yield return new WaitForSeconds(1);
		
		
		for (int i = tPlayerOne; i < tPlayers; i++)
		{
			playerElement[i].countdown.SetActive(false);
		}
		
		// Removes the Fade(Clone) child under the fade panel before the race starts; if that child
		// is absent, Find returns null and this line throws.
		Destroy (Scripts.interfaceScript.fadePanel.transform.Find("Fade(Clone)").gameObject);
		Scripts.levelScript.StartRace();
		
		
		touchControls.SetActive(true);
		GameData.ActivateEasyJoystick();
			
		Scripts.audioManager.PlayMusic("GameMusic", Data.Shared["Misc"].d["MusicVolume"].f, -1);
		
		yield return new WaitForSeconds(1);
		
		brandingButton.SetActive(true);
			
		// Recomputes the same slot range as tPlayerOne and tPlayers above.
		int iStart;
		int iEnd;
		
		if (GameData.splitScreen)
		{
			iStart = 1;
			iEnd = 3;
		}else
		{
			iStart = 0;
			iEnd = 1;
		}
		

		for (int i = iStart; i < iEnd; i++)
		{			
			playerElement[i].root.SetActive(true);
			playerElement[i].lapParent.SetActive(true);
			playerElement[i].positionParent.SetActive(true);
			playerElement[i].itemsParent.SetActive(true);
			playerElement[i].playerIcon.SetActive(true);
			// The weapons group stays hidden while the rest of the HUD appears.
			playerElement[i].weaponsParent.SetActive(false);
			playerElement[i].timeBG.SetActive(true);
		}
		
		controlButtons.SetActive(true);
	
		// Pausing is allowed again only once the HUD is fully shown.
		Data.pausingAllowed = true;
	}

	
	void Update () {
		// Nothing is updated until the level script reports the level as loaded.
		if (!Scripts.levelScript.levelLoaded)
			return;
		
		// The H key shows the hit overlay directly.
		if (Input.GetKeyUp(KeyCode.H))
		{
			PlayerHit();
		}
		
		UpdateItems();
		UpdatePositionAndHealth();
		UpdateLap();
		UpdateTime();
		UpdateButtons();
		
		// Runs after the health bar refresh and reads player 0's health only.
		CheckHealth();
		
	}
	
	
	
	public void UpdateButtons()
	{
		if (Data.muteAllSound)
		{
			soundButton.spriteName = "SoundOffBtn";
		}else
		{
			soundButton.spriteName = "SoundOnBtn";	
		}
	}
	
	
	public void UpdateLap()
	{
		for (int i = 0; i < 3; i++)
		{
			// The label and its shadow both get "laps/raceLaps", for example 2/3, and both lookups
			// run by name every frame.
			playerElement[i].lapParent.transform.FindChild("LapCounterLabel").GetComponent<UILabel>().text = GameData.playerData[i].playerControllerLaps + "/" + GameData.raceLaps;
			playerElement[i].lapParent.transform.FindChild("LapCounterLabel").transform.FindChild("LapCounterShadow").GetComponent<UILabel>().text = GameData.playerData[i].playerControllerLaps + "/" + GameData.raceLaps;
	       
			
			// This is an equality test, so the banner fires when the counter reaches raceLaps
			// exactly, for example 3 of 3; shownFinalLap limits it to once per slot.
			if (GameData.playerData[i].playerControllerLaps == GameData.raceLaps && !playerElement[i].shownFinalLap)
				ShowFinalLap(i);
		}
	}
	
	public void UpdateItems()
	{
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				// Slot j shows an item only when the player holds more than j items; with 2 items,
				// slots 0 and 1 show and slot 2 hides.
				if (GameData.playerData[i].playerControllerItems.Count > j)
				{
					playerElement[i].item[j] = playerElement[i].itemsParent.gameObject.transform.FindChild("Item"+(j+1)).gameObject;
					// The sprite name is "Item" followed by the item id, for example ItemGrenade.
					playerElement[i].item[j].transform.FindChild("Item"+(j+1)+"Item").GetComponent<UISprite>().spriteName = "Item"+GameData.playerData[i].playerControllerItems[j];
					
					playerElement[i].item[j].transform.FindChild("Item"+(j+1)+"Amount").GetComponent<UILabel>().text = GameData.playerData[i].playerControlleritemsCount[j].ToString() ;
					
					playerElement[i].item[j].SetActive(true);
					
					// Only these four items show an amount label; for every other item the count
					// is hidden.
					if (GameData.playerData[i].playerControllerItems[j] == "Rockets" || 
						GameData.playerData[i].playerControllerItems[j] == "StrikerLauncher" || 
						GameData.playerData[i].playerControllerItems[j] == "Grenade" || 
						GameData.playerData[i].playerControllerItems[j] == "FlameThrower")
					{
						playerElement[i].item[j].transform.FindChild("Item"+(j+1)+"Amount").gameObject.SetActive(true);
					}else
					{
						playerElement[i].item[j].transform.FindChild("Item"+(j+1)+"Amount").gameObject.SetActive(false);
					}
				}else
				{
					playerElement[i].item[j].SetActive(false);
				}
			}
		}
		
		// The touch item button follows player 0's inventory; when player 0 holds nothing, the
		// secondary-fire touch input is also cleared.
		if (GameData.playerData[0].playerControllerItems.Count > 0)
		{
			Scripts.interfacePanel.touchControls.transform.FindChild("ForwardItemButton").gameObject.SetActive(true);
		}else
		{
			GameData.touchSecondaryFire = 0;
			Scripts.interfacePanel.touchControls.transform.FindChild("ForwardItemButton").gameObject.SetActive(false);
		}
		
	}
	
	public void UpdatePositionAndHealth()
	{
		for (int i = 0; i < 3; i++)
		{
			playerElement[i].positionParent.transform.FindChild("PositionLabel").GetComponent<UILabel>().text = GameData.playerData[i].playerControllerRacePosition.ToString();
			// Health is read on a 0-100 scale: the x scale is health × 0.01 clamped to 0..1, so 35
			// gives 0.35, 150 gives 1 and -10 gives 0.
			playerElement[i].healthBar.transform.localScale = new Vector3(Mathf.Clamp(GameData.playerData[i].playerControllerHealth * 0.01f, 0, 1), 1, 1);
		}
	}
	
	public void UpdateTime()
	{
		
		
		for (int i = 0; i < 3; i++)
		{
			// Formats each slot's race time with ConvertTimeToStringMSS.
			playerElement[i].timeLabel.GetComponent<UILabel>().text = GenericFunctionsScript.ConvertTimeToStringMSS(GameData.playerData[i].playerControllerRaceTime);
		}
		
	}
	
	/// <summary>
	/// Value type holding cached widget references for one player slot.
	/// </summary>
	public struct PlayerElements
	{
		public GameObject root;
		
		public GameObject finalLap;
		public GameObject finished;
		public GameObject raceOver;
		
		public GameObject wrongWay;
		
		public GameObject hitOverlay;
		
		public GameObject weaponsParent;
		public GameObject weaponIcon;
		
		public GameObject itemsParent;
		public GameObject[] item;
		
		public GameObject lapParent;
		
		public GameObject positionParent;
		
		public bool shownFinalLap;
		
		public GameObject countdown;
		public GameObject backgroundBar;
		public GameObject three;
		public GameObject two;
		public GameObject one;
		public GameObject go;
		
		public GameObject timeBG;
		public GameObject timeLabel;
		
		public GameObject playerIcon;
		
		public GameObject healthBar;
		
	}
	

	//--------------------------------------Wrong Way--------------
	public void WrongWay()
	{
			Debug.Log("InterfacePanel WrongWay called.");
		// Resets alpha to 1 and restarts the tween from the beginning, so repeated calls replay
		// the warning.
		wrongWay.SetActive(true);
		wrongWay.GetComponent<UIWidget>().alpha = 1;
		wrongWay.GetComponent<TweenAlpha>().ResetToBeginning();
		wrongWay.GetComponent<TweenAlpha>().PlayForward();
	}
	//------------- health bar warning------
	public void CheckHealth(){
			// The warning runs only while the red bar object is active; when it is inactive, the
			// warning is forced off every frame.
			if (healthBarRed.activeSelf)
			{
				// The threshold is 0.35 on the scaled value, so 34 health starts the warning.
				// Exactly 35 passes neither test, so whatever state is current stays as it is.
				if (((GameData.playerData[0].playerControllerHealth * 0.01f) < 0.35f) && !manHealthWarning)
				{
					manHealthWarning=true;
					Scripts.audioManager.PlaySFX("Interface/Warning",1f,-1);
					healthBarRedTweenAlpha.enabled = true;
					healthBarRedTweenAlpha.ResetToBeginning();
					healthBarRedTweenAlpha.PlayForward();
				}
				if (((GameData.playerData[0].playerControllerHealth * 0.01f) > 0.35f) && manHealthWarning)
				{
					manHealthWarning=false;
					Scripts.audioManager.StopSFX("Warning");
					healthBarRedTweenAlpha.enabled = false;
					// Setting alpha back to 1 leaves the bar fully visible if the tween was
					// stopped mid-fade.
					healthBarRedSprite.alpha=1;
				}
			}else{
				manHealthWarning=false;
				Scripts.audioManager.StopSFX("Warning");
				healthBarRedTweenAlpha.enabled = false;
				healthBarRedSprite.alpha=1;
			}
		}
		
		
		public void PlayerHit()
		{
			// Restarts the overlay tween from the beginning, so back-to-back hits each replay it.
			hitOverlay.SetActive(true);
		
			hitOverlayTween.ResetToBeginning();
			hitOverlayTween.PlayForward();
		}
}
