// The start: boots the game as its first scene would, shows the menu, then loads the Level scene and runs a race,
// printing the race state once a second of game time and the finish order at the end.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	// The host's own settings.
	static readonly string pSaveFolder = Path.Combine(AppContext.BaseDirectory, "save");
	const string pTrack = "Lagoon";
	const float pTimeLimit = 240f;

	public static void Main()
	{
		SceneBuilder.Boot(pSaveFolder);
		Console.WriteLine("Boot: play " + GameData.numPlays + " saved in " + pSaveFolder + ", level \"" + Application.loadedLevelName + "\" asked for");

		SceneBuilder.BuildMenu();
		for (float t = 0f; t < 1f; t += SceneBuilder.frameTime) Engine.Tick(SceneBuilder.frameTime);
		MenuPanel lMenu = GameObject.Find("MenuPanel").GetComponent<MenuPanel>();
		string lButtons = "";
		foreach (Transform lButton in lMenu.menuButtons.transform) if (lButton.gameObject.activeSelf) lButtons += lButton.name;
		AudioSource lMusic = Scripts.audioManager.GetComponent<AudioSource>();
		Transform lWeapon = GameObject.Find(GameData.jetskiPlayerOne).transform.Find("Weapon1_Dummy").GetChild(0);
		Console.WriteLine("Menu: " + lButtons + " shown, " + lMusic.clip.name + (lMusic.isPlaying ? " playing" : " stopped") + ", vehicle "
			+ GameObject.Find("CarsPanel").GetComponent<CarsPanel>().VehicleName.GetComponent<UILabel>().text + " with " + lWeapon.name.Replace("_Prefab(Clone)", ""));

		Data.track = pTrack;
		Application.LoadLevel("Level");
		Engine.Tick(SceneBuilder.frameTime);
		SceneBuilder.BuildLevel();
		Console.WriteLine("Level " + Data.track + ": " + GameData.raceLaps + " laps");

		string lShown = "";
		float lNextReport = Time.time;
		JetskiController lPlayer = null;
		while (Time.time < pTimeLimit && (lPlayer == null || !lPlayer.isFinished))
		{
			string lItems = ItemsHeld(lPlayer);
			SceneBuilder.SteerPlayer();
			PressButtons(lPlayer);
			Engine.Tick(SceneBuilder.frameTime);
			lPlayer = GameData.playerData[0].playerController;

			string lCountdown = SceneBuilder.CountdownShown();
			if (lCountdown != lShown && lCountdown != "") Console.WriteLine("Countdown: " + lCountdown);
			lShown = lCountdown;

			if (Time.time >= lNextReport)
			{
				lNextReport += 1f;
				Console.WriteLine(string.Format("t={0,3:0}s {1}", Time.time, Scripts.levelScript.levelState));
				foreach (JetskiScript lJetski in TrackData.jetskiList)
				{
					JetskiController c = lJetski.controller;
					Console.WriteLine(string.Format("  {0,-7} lap {1} place {2} speed {3,5:0.0} health {4,3:0}", c.controllerName, c.laps, c.racePosition, lJetski.currentSpeed, c.health));
				}
				Console.WriteLine("  player's items:" + ItemsHeld(lPlayer));
			}
			else if (ItemsHeld(lPlayer) != lItems)
			{
				Console.WriteLine("  player's items:" + ItemsHeld(lPlayer));
			}
		}

		Console.WriteLine(lPlayer != null && lPlayer.isFinished ? "The player finished." : "Time limit reached.");
		Console.WriteLine("Finish order:");
		int lPlace = 1;
		foreach (var lFinished in GameData.finishList)
			Console.WriteLine(string.Format("  {0}. {1,-7} {2}", lPlace++, lFinished.Value.controllerName, GenericFunctionsScript.ConvertTimeToStringMSS(lFinished.Key)));
	}

	/// <summary>
	/// The player's thumbs on the HUD, as NGUI reports them (OnPress to the button touched): the shoot
	/// button held through the race, the item button pressed and released in turn while an item is held.
	/// </summary>
	static void PressButtons(JetskiController aPlayer)
	{
		if (aPlayer == null || Scripts.levelScript.levelState != LevelScript.gameState.RACE) return;
		Transform lControls = Scripts.interfacePanel.touchControls.transform;
		if (GameData.touchPrimaryFire == 0f) lControls.Find("ForwardShootButton").SendMessage("OnPress", true);
		if (aPlayer.items.Count > 0) lControls.Find("ForwardItemButton").SendMessage("OnPress", GameData.touchSecondaryFire == 0f);
	}

	/// <summary>The player's items with their counts, " none" when there are none.</summary>
	static string ItemsHeld(JetskiController aPlayer)
	{
		string lItems = "";
		for (int i = 0; aPlayer != null && i < aPlayer.items.Count; i++) lItems += " " + aPlayer.items[i] + " x" + aPlayer.itemsCount[i];
		return lItems == "" ? " none" : lItems;
	}
}
