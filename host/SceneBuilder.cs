// Plays Unity's part in loading scenes: builds the objects the first scene and the Level scene would
// hold, hands the player's joystick input in, and ticks frames. Used by the host and the tests.
using System;
using UnityEngine;

public static class SceneBuilder
{
	public const float frameTime = 0.02f;
	public const float waterLevel = 0f;

	// The racing line: a stadium of two straights joined by half circles around the island.
	const float pStraight = 60f;
	const float pRadius = 50f;

	/// <summary>
	/// The first scene: its start runs the boot, which saves and asks for "Loading".
	/// </summary>
	public static void Boot(string aSaveFolder)
	{
		Engine.Reset();
		Data.saveFolder = aSaveFolder;
		new GameObject("Startup").AddComponent<Startup>();
		Engine.Tick(frameTime);
	}

	public static GameObject Add(GameObject aParent, string aName, params Type[] aComponents)
	{
		GameObject lObject = new GameObject(aName);
		if (aParent != null) lObject.transform.parent = aParent.transform;
		foreach (Type lType in aComponents) lObject.AddComponent(lType);
		return lObject;
	}

	static GameObject Box(GameObject aParent, string aName, int aLayer, Vector3 aPosition, Vector3 aSize)
	{
		GameObject lBox = Add(aParent, aName, typeof(BoxCollider), typeof(MeshRenderer));
		lBox.layer = aLayer;
		lBox.transform.position = aPosition;
		lBox.transform.localScale = aSize;
		return lBox;
	}

	/// <summary>A point on the racing line, aDistance along it from the start line, going +x first.</summary>
	public static Vector3 TrackPoint(float aDistance)
	{
		float lArc = Mathf.PI * pRadius, lLength = 4f * pStraight + 2f * lArc;
		float s = Mathf.Repeat(aDistance, lLength);
		if (s < pStraight) return new Vector3(s, waterLevel, -pRadius);
		s -= pStraight;
		if (s < lArc) return EndPoint(pStraight, -90f + s / lArc * 180f);
		s -= lArc;
		if (s < 2f * pStraight) return new Vector3(pStraight - s, waterLevel, pRadius);
		s -= 2f * pStraight;
		if (s < lArc) return EndPoint(-pStraight, 90f + s / lArc * 180f);
		return new Vector3(s - lArc - pStraight, waterLevel, -pRadius);
	}

	static Vector3 EndPoint(float aCenterX, float anAngle)
	{
		return new Vector3(aCenterX + Mathf.Cos(anAngle * Mathf.Deg2Rad) * pRadius, waterLevel, Mathf.Sin(anAngle * Mathf.Deg2Rad) * pRadius);
	}

	/// <summary>
	/// The Level scene: water, island and walls, the path, the start grid, the track's props and
	/// dummies, the audio object, the track manager and the interface. LevelScript comes last, as
	/// the scene's start.
	/// </summary>
	public static void BuildLevel()
	{
		string lTrack = Data.track;
		Box(null, lTrack + "Water", 4, new Vector3(0f, waterLevel - 5f, 0f), new Vector3(400f, 10f, 300f));
		Box(null, lTrack + "Island", 12, new Vector3(0f, 0f, 0f), new Vector3(2f * pStraight, 20f, pRadius + 10f));
		float lOuterX = pStraight + pRadius + 20f, lOuterZ = pRadius + 20f;
		Box(null, "InvisibleWallNorth", 12, new Vector3(0f, 0f, lOuterZ + 1f), new Vector3(2f * lOuterX + 4f, 20f, 2f));
		Box(null, "InvisibleWallSouth", 12, new Vector3(0f, 0f, -lOuterZ - 1f), new Vector3(2f * lOuterX + 4f, 20f, 2f));
		Box(null, "InvisibleWallEast", 12, new Vector3(lOuterX + 1f, 0f, 0f), new Vector3(2f, 20f, 2f * lOuterZ));
		Box(null, "InvisibleWallWest", 12, new Vector3(-lOuterX - 1f, 0f, 0f), new Vector3(2f, 20f, 2f * lOuterZ));

		MegaShape lPath = Add(null, lTrack + "Path_Prefab", typeof(MegaShape)).GetComponent<MegaShape>();
		float lLength = 4f * pStraight + 2f * Mathf.PI * pRadius;
		lPath.knots = new Vector3[20];
		for (int i = 0; i < lPath.knots.Length; i++) lPath.knots[i] = TrackPoint(lLength * i / lPath.knots.Length);

		// The grid stands behind the start line in two columns, the first place in front.
		for (int i = 1; i <= 8; i++)
		{
			GameObject lStart = Add(null, "StartPos00" + i);
			lStart.transform.position = new Vector3(-6f - 5f * i, waterLevel, -pRadius + (i % 2 == 0 ? 5f : -5f));
			lStart.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		}

		GameObject lWater = Add(null, lTrack + "Water (Advanced)", typeof(PlanarReflection), typeof(WaterBase));
		lWater.GetComponent<WaterBase>().sharedMaterial = Loader.LoadMaterial("Shared", "Water/" + lTrack + "Water_Material");
		for (int i = 1; i <= 2; i++) Add(lWater, "Tile" + i, typeof(WaterTile), typeof(MeshRenderer));
		Add(null, "SunLight", typeof(Light));

		// The track prefab's settings are set before it wakes, as a scene's are.
		GameObject lProps = Add(null, lTrack + "_Prefab");
		lProps.SetActive(false);
		SetupLevelPrefab lLighting = lProps.AddComponent<SetupLevelPrefab>();
		lLighting.sunColor = new Color32(255, 240, 210, 255);
		lLighting.ambientColor = new Color32(90, 100, 120, 255);
		lLighting.fogColor = new Color32(170, 200, 220, 255);
		Box(lProps, "Turbo001", 14, new Vector3(pStraight - 10f, waterLevel - 0.45f, pRadius), new Vector3(6f, 1f, 10f));
		Box(lProps, "Puddle001", 14, new Vector3(-30f, waterLevel - 0.45f, pRadius + 8f), new Vector3(6f, 1f, 6f));
		Box(lProps, "Crate_Object", 0, new Vector3(20f, 1f, pRadius + 14f), new Vector3(2f, 2f, 2f)).AddComponent<TrackObject>();
		Add(lProps, "Vent_001").transform.position = new Vector3(-20f, waterLevel, pRadius + 15f);
		Add(lProps, "PickupItem001").transform.position = new Vector3(30f, waterLevel + 2f, -pRadius);
		Add(lProps, "PickupItem002").transform.position = new Vector3(-30f, waterLevel + 2f, pRadius);
		Add(lProps, "PickupRepair001").transform.position = new Vector3(0f, waterLevel + 2f, pRadius - 8f);
		Box(lProps, "OilHazard001", 14, new Vector3(-pStraight - pRadius, waterLevel - 0.45f, 0f), new Vector3(10f, 1f, 6f));
		lProps.SetActive(true);

		GameObject lDummies = Add(null, lTrack + "Dummies_Prefab");
		Add(lDummies, "CameraTV1").transform.position = new Vector3(0f, 15f, -pRadius - 15f);
		Add(lDummies, "CameraTV1Dummy").transform.position = new Vector3(0f, waterLevel, -pRadius);

		Add(null, "GameAudio", typeof(GlobalAudio));
		Add(null, "TrackManager", typeof(TrackManager));
		BuildInterface(true);
		Add(null, "Level", typeof(LevelScript));
	}

	/// <summary>
	/// The menu scene: the audio object, the interface without the HUD, the main menu, the vehicle
	/// select and the dock that shows the chosen jetski. Panels are built inactive and their fields
	/// set before they wake, as a scene's are.
	/// </summary>
	public static void BuildMenu()
	{
		Add(null, "GameAudio", typeof(GlobalAudio));
		BuildInterface(false);
		Loader.LoadGameObject("Shared", "Misc/DockDummies_Prefab");

		GameObject lMenu = new GameObject("MenuPanel");
		lMenu.SetActive(false);
		MenuPanel lMenuPanel = lMenu.AddComponent<MenuPanel>();
		lMenuPanel.background = Add(lMenu, "Background");
		Add(lMenu, "SmallPrint");
		lMenuPanel.menuButtons = Add(lMenu, "MenuButtons");
		Add(lMenuPanel.menuButtons, "SinglePlayer");
		Add(lMenuPanel.menuButtons, "MultiPlayer");
		lMenuPanel.brandingBadge = Add(lMenu, "BrandingBadge");
		lMenuPanel.brandingButton = Add(lMenu, "BrandingButton");
		lMenu.SetActive(true);

		GameObject lCars = new GameObject("CarsPanel");
		lCars.SetActive(false);
		CarsPanel lCarsPanel = lCars.AddComponent<CarsPanel>();
		lCarsPanel.VehicleName = Add(lCars, "VehicleName", typeof(UILabel), typeof(UILocalize)).GetComponent<UILocalize>();
		lCarsPanel.VehicleDescription = Add(lCars, "VehicleDescription", typeof(UILabel), typeof(UILocalize)).GetComponent<UILocalize>();
		lCarsPanel.NextButton = Add(lCars, "NextButton");
		lCarsPanel.PreviousButton = Add(lCars, "PreviousButton");
		lCarsPanel.StartRaceButton = Add(lCars, "StartRaceButton");
		lCarsPanel.BackButton = Add(lCars, "BackButton");
		lCars.SetActive(true);
	}

	/// <summary>
	/// The interface as a scene holds it, with the race HUD in the Level scene. It is built
	/// inactive and its fields are set before it wakes, as a scene's are.
	/// </summary>
	public static InterfaceScript BuildInterface(bool aWithHud)
	{
		GameObject lRoot = new GameObject("Interface");
		lRoot.SetActive(false);
		InterfaceScript lScript = lRoot.AddComponent<InterfaceScript>();
		lScript.optionsPanel = Add(lRoot, "OptionsPanel");
		OptionsPanel lOptions = lScript.optionsPanel.AddComponent<OptionsPanel>();
		lOptions.AudioToggleButton = Add(lScript.optionsPanel, "AudioButton", typeof(UISprite)).GetComponent<UISprite>();
		lOptions.FullscreenToggleButton = Add(lScript.optionsPanel, "FullscreenButton", typeof(UISprite)).GetComponent<UISprite>();
		lOptions.LeaderboardsButton = Add(lScript.optionsPanel, "LeaderboardsButton", typeof(UISprite)).GetComponent<UISprite>();
		lOptions.QualityToggleButton = Add(lScript.optionsPanel, "QualityButton", typeof(UISprite)).GetComponent<UISprite>();
		lScript.cinematicPanel = Add(lRoot, "CinematicPanel");
		Add(lScript.cinematicPanel, "Header", typeof(UILabel), typeof(UILocalize));
		lScript.cinematicPanel.SetActive(false);
		lScript.fadePanel = Add(lRoot, "FadePanel");
		lScript.timeToBeat = Add(lRoot, "TimeToBeat", typeof(UILabel)).GetComponent<UILabel>();
		lScript.easyJoystick = Add(lRoot, "Joystick", typeof(EasyJoystick)).GetComponent<EasyJoystick>();
		GameObject lOverlay = Add(lRoot, "OverlayPanel", typeof(OverlayPanel));
		lScript.overlayPanel = lOverlay.GetComponent<OverlayPanel>();
		for (int i = 1; i <= 3; i++)
		{
			GameObject lDrops = Add(lOverlay, "WaterDropContainer" + i);
			Add(lDrops, "WaterDrop", typeof(UISprite), typeof(TweenAlpha));
			lDrops.SetActive(false);
		}
		if (aWithHud) BuildHud(lRoot, lScript);
		lRoot.SetActive(true);
		return lScript;
	}

	static void BuildHud(GameObject aRoot, InterfaceScript aScript)
	{
		GameObject lPanel = Add(aRoot, "InterfacePanel");
		Add(lPanel, "Background");
		for (int i = 0; i < 3; i++)
		{
			GameObject lPlayer = Add(lPanel, "Player" + i);
			Add(Add(Add(lPlayer, "Lap"), "LapCounterLabel", typeof(UILabel)), "LapCounterShadow", typeof(UILabel));
			Add(Add(lPlayer, "Position"), "PositionLabel", typeof(UILabel));
			Add(Add(Add(lPlayer, "Weapons"), "Weapon1"), "Weapon1Icon", typeof(UISprite));
			GameObject lItems = Add(lPlayer, "Items");
			for (int j = 1; j <= 3; j++)
			{
				GameObject lItem = Add(lItems, "Item" + j);
				Add(lItem, "Item" + j + "Item", typeof(UISprite));
				Add(lItem, "Item" + j + "Amount", typeof(UILabel));
			}
			Add(lPlayer, "FinalLap");
			// Hidden until the player's finish shows one of them.
			Add(lPlayer, "Finished").SetActive(false);
			Add(lPlayer, "RaceOver").SetActive(false);
			GameObject lCountdown = Add(lPlayer, "Countdown");
			foreach (string lName in new[] { "Background", "Three", "Two", "One" }) Add(lCountdown, lName);
			Add(lCountdown, "Go", typeof(TweenScale));
			Add(Add(lPlayer, "TimeBG"), "Time", typeof(UILabel));
			GameObject lSprite = Add(Add(lPlayer, "PlayerIcon"), "PlayerSprite");
			Add(lSprite, "HealtBarFiller");
			if (i == 0) Add(lSprite, "HealthBarRed", typeof(UISprite), typeof(TweenAlpha));
		}

		InterfacePanel lHud = lPanel.AddComponent<InterfacePanel>();
		aScript.interfacePanelScript = lHud;
		lHud.brandingButton = Add(lPanel, "BrandingButton");
		lHud.countDown = Add(lPanel, "CountDown");
		lHud.controlButtons = Add(lPanel, "ControlButtons");
		Add(lHud.controlButtons, "PauseButton", typeof(UISprite));
		Add(lHud.controlButtons, "SoundButton", typeof(UISprite));
		lHud.hitOverlay = Add(lPanel, "HitOverlay", typeof(UISprite), typeof(TweenAlpha));
		lHud.hitOverlayTween = lHud.hitOverlay.GetComponent<TweenAlpha>();
		lHud.wrongWay = Add(lPanel, "WrongWay", typeof(UILabel), typeof(TweenAlpha));
		lHud.healthBarRed = lPanel.transform.Find("Player0/PlayerIcon/PlayerSprite/HealthBarRed").gameObject;
		lHud.healthBarRedSprite = lHud.healthBarRed.GetComponent<UISprite>();
		lHud.healthBarRedTweenAlpha = lHud.healthBarRed.GetComponent<TweenAlpha>();
		lHud.touchControls = Add(lPanel, "TouchControls");
		GameObject lShoot = Add(lHud.touchControls, "ForwardShootButton", typeof(TouchFireButton));
		Add(lShoot, "WeaponIcon", typeof(UISprite));
		Add(lHud.touchControls, "ForwardItemButton", typeof(TouchFireButton)).GetComponent<TouchFireButton>().secondaryFire = true;
	}

	/// <summary>What the first player's HUD countdown shows: "3", "2", "1", "Go" or nothing.</summary>
	public static string CountdownShown()
	{
		InterfacePanel.PlayerElements lHud = Scripts.interfacePanel.playerElement[0];
		if (lHud.countdown == null || !lHud.countdown.activeInHierarchy) return "";
		if (lHud.three.activeSelf) return "3";
		if (lHud.two.activeSelf) return "2";
		if (lHud.one.activeSelf) return "1";
		return lHud.go.activeSelf ? "Go" : "";
	}

	/// <summary>
	/// Holds the joystick as a player would: throttle on, steering toward the racing line ahead.
	/// </summary>
	public static void SteerPlayer()
	{
		JetskiController lPlayer = GameData.playerData[0].playerController;
		if (lPlayer == null || GameData.easyJoystick == null) return;
		Vector3 lAhead = TrackData.trackPath.InterpCurve3D(0, lPlayer.trackProgression + 12f / TrackData.trackLength, true) + TrackData.trackPath.transform.position;
		Vector3 lDirection = (lAhead - lPlayer.transform.position).normalized;
		float lSteer = Mathf.Clamp(-Vector3.Cross(lDirection, lPlayer.transform.forward).y * 3f, -1f, 1f);
		GameData.easyJoystick.JoystickTouch = new Vector2(lSteer, 1f);
	}
}
