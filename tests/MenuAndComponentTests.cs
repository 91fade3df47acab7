// The menus, saving, medals and the small scene components, then the data rules.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here starts from the scene booted by the GameTest constructor, and the static helpers
/// below act on that one shared engine state.
/// </summary>
public class MenuAndComponentTests : GameTest
{
	// A scene object: built inactive so its fields are set before it wakes.
	static T Scene<T>(string aName, Action<T> aSetup) where T : Component
	{
		GameObject lObject = new GameObject(aName);
		// The object is switched off before the component is added, so the component does not wake
		// until aSetup has filled its fields; switching the object back on then wakes it with
		// those values.
		lObject.SetActive(false);
		T lComponent = (T)lObject.AddComponent(typeof(T));
		aSetup(lComponent);
		lObject.SetActive(true);
		return lComponent;
	}

	/// <summary>
	/// Adds a named child under the component's own object, carrying any given component types,
	/// through SceneBuilder.Add.
	/// </summary>
	static GameObject Child(Component aParent, string aName, params Type[] aComponents)
	{
		return SceneBuilder.Add(aParent.gameObject, aName, aComponents);
	}

	static bool Fading()
	{
		// A fade counts only while a "Fade(Clone)" child exists under the interface's fade panel
		// and its animation is still playing, so a finished fade reads as false.
		Transform lFade = Scripts.interfaceScript.fadePanel.transform.Find("Fade(Clone)");
		return lFade != null && lFade.animation.isPlaying;
	}

	static void Frame()
	{
		Engine.Tick(SceneBuilder.frameTime);
	}

	/// <summary>
	/// Holds the key down for one frame and up for the next, so a script sees both the press and
	/// the release.
	/// </summary>
	static void Release(KeyCode aKey)
	{
		Input.SetKey(aKey, true);
		Frame();
		Input.SetKey(aKey, false);
		Frame();
	}

	static void Near(Vector3 anExpected, Vector3 anActual)
	{
		// Positions match within 0.01 units.
		Assert.True((anExpected - anActual).magnitude < 0.01f, "expected " + anExpected + ", got " + anActual);
	}

	static void Near(Quaternion anExpected, Quaternion anActual)
	{
		// Rotations match within 0.1 degree; the failure message shows Euler angles, which are
		// easier to read than quaternion parts.
		Assert.True(Quaternion.Angle(anExpected, anActual) < 0.1f, "expected " + anExpected.eulerAngles + ", got " + anActual.eulerAngles);
	}

	// The save round trip rule: progress written by one boot is what the next one reads.
	[Fact]
	public void ChangedStarsAndUnlockedTrackAreSavedAndComeBackOnTheNextBoot()
	{
		GameData.stars = 12;
		GameData.unlockedTracks.Add("Harbour");
		// The copy into the globals comes before UserData.Save, and the file checks below expect
		// the new values to be in the written file.
		GameData.CopyFromGameDataToGlobals();
		UserData.Save();
		// The save goes into this test's own folder as Globals.json, and the checks match the JSON
		// text exactly, with one space after the colon.
		string lPath = Path.Combine(saveFolder, "Globals.json");
		string lSaved = File.ReadAllText(lPath);
		Assert.Contains("\"Stars\": 12", lSaved);
		Assert.Contains("\"Harbour\"", lSaved);

		// Booting again from the same folder reads the file back, so the list holds Lagoon, which
		// was already there, followed by Harbour in the order it was added.
		SceneBuilder.Boot(saveFolder);
		Assert.Equal(12, GameData.stars);
		Assert.Equal(new[] { "Lagoon", "Harbour" }, GameData.unlockedTracks);
	}

	[Fact]
	public void MainMenuShowsMultiPlayerPlaysMusicFadesAndAsksForTheAdOffPCOnly()
	{
		Data.platform = "Android";
		Data.branding = "Norronor";
		// The platform and branding are set before this boot, so the boot reads them.
		SceneBuilder.Boot(saveFolder);
		GameData.enableTwoPlayerButton = true;
		SceneBuilder.BuildMenu();
		MenuPanel lMenu = GameObject.Find("MenuPanel").GetComponent<MenuPanel>();
		// A tenth of a second lets the menu start its music and fade and send its ad request.
		Run(0.1f);

		Assert.True(lMenu.menuButtons.transform.Find("MultiPlayer").gameObject.activeSelf);
		Assert.False(lMenu.menuButtons.transform.Find("SinglePlayer").gameObject.activeSelf);
		AudioSource lMusic = Scripts.audioManager.GetComponent<AudioSource>();
		Assert.Equal("MenuMusic", lMusic.clip.name);
		Assert.True(lMusic.isPlaying);
		Assert.True(Fading());
		Assert.False(lMenu.background.activeSelf);
		Assert.True(lMenu.brandingBadge.activeSelf);
		Assert.True(Scripts.interfaceScript.optionsPanel.activeSelf);
		// Off PC exactly one request, StartUp, is recorded.
		Assert.Equal(new[] { "StartUp" }, ChartBoostScript.requests);

		Data.platform = "PC";
		SceneBuilder.Boot(saveFolder);
		// The request list is cleared after the PC boot, so an empty list afterwards shows that
		// building the menu on PC asks for no ad.
		ChartBoostScript.requests.Clear();
		SceneBuilder.BuildMenu();
		Run(0.1f);
		Assert.Empty(ChartBoostScript.requests);
	}

	[Fact]
	public void OptionsButtonsFollowTheSettingsEveryFrame()
	{
		SceneBuilder.BuildMenu();
		Run(0.1f);
		OptionsPanel lPanel = Scripts.interfaceScript.optionsPanel.GetComponent<OptionsPanel>();
		// Screen.fullScreen is not among the values the GameTest constructor resets, so the
		// finally block puts the window back for later tests.
		try
		{
			Data.muteAllSound = true;
			Screen.fullScreen = true;
			Data.branding = "Norronor";
			Data.highDetails = false;
			// A single frame with no button press is enough for the buttons to catch up, because
			// they follow the settings each frame.
			Frame();
			Assert.Equal("SoundOffBtn", lPanel.AudioToggleButton.spriteName);
			Assert.Equal("WindowedBtn", lPanel.FullscreenToggleButton.spriteName);
			// The leaderboards button shows with a non-empty branding and hides again when the
			// branding is empty.
			Assert.True(lPanel.LeaderboardsButton.gameObject.activeSelf);
			Assert.Equal("LowQualityBtn", lPanel.QualityToggleButton.spriteName);

			Data.muteAllSound = false;
			Screen.fullScreen = false;
			Data.branding = "";
			Data.highDetails = true;
			Frame();
			Assert.Equal("SoundOnBtn", lPanel.AudioToggleButton.spriteName);
			Assert.Equal("FullScreenBtn", lPanel.FullscreenToggleButton.spriteName);
			Assert.False(lPanel.LeaderboardsButton.gameObject.activeSelf);
			Assert.Equal("HighQualityBtn", lPanel.QualityToggleButton.spriteName);
		}
		finally
		{
			Screen.fullScreen = false;
		}
	}

	[Fact]
	public void VehicleSelectShowsTheChosenJetskiWithItsWeaponAndSwapsItOnANewChoice()
	{
		// The choice is made before the menu is built, so the stand shows it from the first frame.
		GameData.jetskiPlayerOne = "Jetski2";
		SceneBuilder.BuildMenu();
		Transform lStand = GameObject.Find("DockDummies_Prefab(Clone)").transform.Find("JetskiAnimationParent/JetskiAnimation");
		CarsPanel lPanel = GameObject.Find("CarsPanel").GetComponent<CarsPanel>();
		Frame();
		// Jetski2 is named Breaker and shows a shotgun under its Weapon1_Dummy.
		Assert.NotNull(lStand.Find("Jetski2_Prefab(Clone)/Jetski2/Weapon1_Dummy/ShotGun_Prefab(Clone)"));
		Assert.Equal("Breaker", lPanel.VehicleName.GetComponent<UILabel>().text);
		Assert.True(lPanel.NextButton.activeSelf && lPanel.PreviousButton.activeSelf);

		GameData.jetskiPlayerOne = "Jetski3";
		Frame();
		// A child count of one shows that the old model is replaced rather than stacked under the
		// stand.
		Assert.Equal(1, lStand.childCount);
		Assert.NotNull(lStand.Find("Jetski3_Prefab(Clone)/Jetski3/Weapon1_Dummy/MiniGun_Prefab(Clone)"));
		Assert.Equal("Torrent", lPanel.VehicleName.GetComponent<UILabel>().text);
		// On Jetski3 the Next button hides while Previous stays, so Jetski3 is the last choice.
		Assert.False(lPanel.NextButton.activeSelf);
		Assert.True(lPanel.PreviousButton.activeSelf);
	}

	[Fact]
	public void MedalProgressAddsUpAndSurvivesASaveAndANewBoot()
	{
		// Two updates of one each on medal 5 add up to 2, stored under the string key "5".
		Scripts.medalsManager.UpdateMedal(5, 1);
		Scripts.medalsManager.UpdateMedal(5, 1);
		Assert.Equal(2, GameData.medalProgression["5"].i);

		UserData.Save();
		// The count survives a save followed by a fresh boot from the same folder.
		SceneBuilder.Boot(saveFolder);
		Assert.Equal(2, GameData.medalProgression["5"].i);
	}

	[Fact]
	public void LevelPrefabSetsSunAmbientAndFogThenRemovesItself()
	{
		SceneBuilder.BuildLevel();
		Assert.Equal((Color)new Color32(255, 240, 210, 255), GameObject.Find("SunLight").GetComponent<Light>().color);
		Assert.Equal((Color)new Color32(90, 100, 120, 255), RenderSettings.ambientLight);
		Assert.True(RenderSettings.fog);
		Assert.Equal((Color)new Color32(170, 200, 220, 255), RenderSettings.fogColor);
		Assert.Equal(0.002f, RenderSettings.fogDensity);
		// Unity's == null also holds for a destroyed component, so this shows the prefab removed
		// its SetupLevelPrefab after applying the lighting and fog.
		Assert.True(GameObject.Find("Lagoon_Prefab").GetComponent<SetupLevelPrefab>() == null);
	}

	[Fact]
	public void SkyboxCamerasFollowTheLinkedCameraWhileStayingAtTheOrigin()
	{
		Camera lMain = SceneBuilder.Add(null, "MainCamera", typeof(Camera)).GetComponent<Camera>();
		SkyBoxScript lSky = SceneBuilder.Add(null, "SkyBox", typeof(SkyBoxScript)).GetComponent<SkyBoxScript>();
		// The SkyBox is tied to the camera itself through LinkToCamera, and the sky camera to the
		// camera's transform through Initialize.
		lSky.LinkToCamera(lMain);
		SkyboxCameraScript lSkyCamera = SceneBuilder.Add(null, "Sky", typeof(Camera), typeof(SkyboxCameraScript)).GetComponent<SkyboxCameraScript>();
		lSkyCamera.Initialize(lMain.transform);
		// The sky camera starts away from the origin so the frame shows it being pulled back to
		// zero.
		lSkyCamera.transform.position = new Vector3(5f, 5f, 5f);
		lMain.transform.position = new Vector3(30f, 5f, -20f);
		lMain.transform.rotation = Quaternion.Euler(10f, 70f, 0f);
		lMain.fieldOfView = 45f;
		lMain.rect = new Rect(0f, 0f, 0.5f, 1f);
		Frame();

		foreach (Component lCamera in new Component[] { lSky, lSkyCamera })
		{
			// Both copy the main camera's rotation but not its position.
			Near(lMain.transform.rotation, lCamera.transform.rotation);
			Near(Vector3.zero, lCamera.transform.position);
		}
		// Field of view is checked on the SkyBox and the viewport rect on the sky camera, both
		// copied from the main camera.
		Assert.Equal(45f, lSky.camera.fieldOfView);
		Assert.True(lMain.rect == lSkyCamera.camera.rect);
	}

	[Fact]
	public void SimpleCameraSitsBackAlongTheTargetsUpAndAboveItLookingAtIt()
	{
		Transform lTarget = new GameObject("Target").transform;
		lTarget.position = new Vector3(10f, 0f, 0f);
		// Rolled 90 degrees about z, the target's up points along world -x.
		lTarget.rotation = Quaternion.Euler(0f, 0f, 90f);
		SimpleCameraScript lCamera = Scene<SimpleCameraScript>("Camera", c => c.target = lTarget);
		Frame();
		// The target at (10,0,0) plus 5 units against its up (+x) plus 2 units of world height
		// gives (15,2,0).
		Near(new Vector3(15f, 2f, 0f), lCamera.transform.position);

		lTarget.position += new Vector3(0f, 0f, 8f);
		Frame();
		// After the target moves 8 units along z, the camera keeps the same offset, at (15,2,8).
		Near(new Vector3(15f, 2f, 8f), lCamera.transform.position);
		Near((lTarget.position + lCamera.lookAtOffset - lCamera.transform.position).normalized, lCamera.transform.forward);
	}

	[Fact]
	public void MouseLookYawsAndClampsPitchInvertsWhenSetAndMouseLook2HoldsWhilePaused()
	{
		Transform lLook = SceneBuilder.Add(null, "Look", typeof(MouseLook)).transform;
		Transform lLook2 = SceneBuilder.Add(null, "Look2", typeof(MouseLook2)).transform;
		Transform lTurn = SceneBuilder.Add(null, "Turn", typeof(MouseLook)).transform;
		// Set to MouseX, this look only turns about y.
		lTurn.GetComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
		GameData.sensitivity = 5f;
		// Sensitivity 5 times Mouse X 2 gives 10 degrees of yaw per frame, and times Mouse Y 5
		// gives 25 degrees of pitch per frame.
		Input.SetAxis("Mouse X", 2f);
		Input.SetAxis("Mouse Y", 5f);
		try
		{
			// 10 degrees of yaw and 25 of pitch a frame; the pitch stops at 60.
			for (int i = 0; i < 3; i++) Frame();
			// After three frames the yaw is 30; the pitch would be 75 but stops at 60, and the
			// positive Mouse Y shows as a negative x angle.
			Near(Quaternion.Euler(-60f, 30f, 0f), lLook.localRotation);
			Near(Quaternion.Euler(-60f, 30f, 0f), lLook2.localRotation);
			Near(Quaternion.Euler(0f, 30f, 0f), lTurn.localRotation);

			GameData.invertMouse = true;
			Frame();
			// Inverted, the pitch moves back by 25, from -60 to -35, while the yaw goes on to 40.
			Near(Quaternion.Euler(-35f, 40f, 0f), lLook.localRotation);
			Near(Quaternion.Euler(-35f, 40f, 0f), lLook2.localRotation);

			Data.pause = true;
			Frame();
			// While paused, MouseLook keeps turning (pitch -10, yaw 50) and MouseLook2 holds its
			// last rotation.
			Near(Quaternion.Euler(-10f, 50f, 0f), lLook.localRotation);
			Near(Quaternion.Euler(-35f, 40f, 0f), lLook2.localRotation);
		}
		finally
		{
			// invertMouse is not reset by the GameTest constructor, so it is put back here.
			GameData.invertMouse = false;
		}
	}

	[Fact]
	public void TestCharacterFallsUnderItsOwnGravityWalksAndJumpsWhenGrounded()
	{
		GameObject lCharacter = SceneBuilder.Add(null, "Character", typeof(CharacterControllerTestScript));
		Run(1f);
		// The rigidbody's own gravity is off, yet after one second the character has fallen
		// between 4 and 6 units, so the script applies the gravity itself.
		Assert.False(lCharacter.rigidbody.useGravity);
		Assert.InRange(lCharacter.transform.position.y, -6f, -4f);

		// Standing on the ground, as the physics contact reports it.
		lCharacter.rigidbody.velocity = Vector3.zero;
		Input.SetAxis("Vertical", 1f);
		// The message stands in for a physics contact, which marks the character as grounded.
		lCharacter.SendMessage("OnCollisionStay");
		Frame();
		Frame();
		// Two frames of full forward input bring the z velocity to 10, checked to 3 decimal
		// places.
		Assert.Equal(10f, lCharacter.rigidbody.velocity.z, 3);
		Input.SetAxis("Jump", 1f);
		Frame();
		// Jump is held, but with no fresh contact the character still falls, so a jump needs the
		// grounded mark from a contact.
		Assert.True(lCharacter.rigidbody.velocity.y < 0f);
		lCharacter.SendMessage("OnCollisionStay");
		Frame();
		// After a new contact the jump gives an upward speed between 5 and 6.4.
		Assert.InRange(lCharacter.rigidbody.velocity.y, 5f, 6.4f);
	}

	[Fact]
	public void TimedComponentsDestroyHideBlinkAndWaitInRealTime()
	{
		GameObject lDoomed = SceneBuilder.Add(null, "Doomed", typeof(AutoDestruct));
		GameObject lHidden = SceneBuilder.Add(null, "Hidden", typeof(AutoHide));
		UILabel lLabel = SceneBuilder.Add(null, "Blinking", typeof(UILabel), typeof(Blink)).GetComponent<UILabel>();
		// By about 0.6 seconds the blink has turned the label off, and by about 1.35 seconds it is
		// back on.
		Run(0.6f);
		Assert.False(lLabel.enabled);
		Run(0.75f);
		Assert.True(lLabel.enabled);
		Run(0.5f);
		// At about 1.85 seconds both timed objects still exist; by about 2.15 seconds one is
		// destroyed and the other hidden.
		Assert.True(lDoomed != null && lHidden.activeSelf);
		Run(0.3f);
		Assert.True(lDoomed == null);
		Assert.False(lHidden.activeSelf);

		bool lDone = false;
		IEnumerator Wait()
		{
			yield return CoroutineUtil.WaitForRealSeconds(1f);
			lDone = true;
		}
		// With time scale zero the coroutine waits in real seconds: it is not done after 0.9
		// seconds of ticks and is done after 1.1.
		Time.timeScale = 0f;
		lLabel.StartCoroutine(Wait());
		Run(0.9f);
		Assert.False(lDone);
		Run(0.2f);
		Assert.True(lDone);
	}

	[Fact]
	public void MessagedComponentsDestroyAndHideAndKeptObjectsSurviveALevelLoad()
	{
		GameObject lDestroyed = SceneBuilder.Add(null, "Destroyed", typeof(Destroy));
		GameObject lHidden = SceneBuilder.Add(null, "Hidden", typeof(Hide));
		GameObject lKept = SceneBuilder.Add(null, "Kept", typeof(DontDestroyMe));
		GameObject lMessenger = SceneBuilder.Add(null, "Messenger", typeof(MessengerHelper));
		// A plain object with none of the keeping components, used to show what a level load
		// removes.
		GameObject lDropped = new GameObject("Dropped");
		lDestroyed.SendMessage("DestroyMe");
		lHidden.SendMessage("HideMe");
		// One frame applies the destroy and the hide.
		Frame();
		Assert.True(lDestroyed == null);
		Assert.False(lHidden.activeSelf);

		Application.LoadLevel("Menu");
		Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		// The DontDestroyMe object and the MessengerHelper object survive the load of Menu, and
		// the plain object does not.
		Assert.True(lKept != null && lMessenger != null);
		Assert.True(lDropped == null);
	}

	[Fact]
	public void LocTestLogsTheEnglishStartButtonTextWhenLIsReleased()
	{
		SceneBuilder.Add(null, "LocTest", typeof(LocTest));
		// With an unknown language the label falls back to the English text, Start.
		Localization.language = "NoSuchLanguage";
		StringWriter lLog = new StringWriter();
		TextWriter lError = Console.Error;
		// The log output is caught from Console.Error and put back in the finally block, so later
		// tests write to the real stream.
		Console.SetError(lLog);
		try
		{
			Release(KeyCode.L);
		}
		finally
		{
			Console.SetError(lError);
		}
		// Each logged line is trimmed, and one whole line must equal Start.
		Assert.Contains("Start", lLog.ToString().Split('\n').Select(l => l.Trim()));
	}

	// The objects a debug scene links to its DebugOverride, each starting the other way round.
	static DebugOverride DebugStart(string aMode)
	{
		InterfaceScript lInterface = SceneBuilder.BuildInterface(false);
		// The interface script starts disabled for Menu and enabled otherwise, the opposite of
		// what each mode leaves it as, so the checks show DebugOverride changing it.
		lInterface.enabled = aMode != "Menu";
		// The localization children start inactive so that each mode's activation of them can be
		// seen.
		Child(lInterface, "Localization").SetActive(false);
		GameObject lMenu = SceneBuilder.Add(null, "Menu");
		SceneBuilder.Add(lMenu, "Camera").SetActive(false);
		SceneBuilder.Add(lMenu, "Localization").SetActive(false);
		return Scene<DebugOverride>("DebugOverride", d =>
		{
			d.startUp = aMode;
			d.myInterface = lInterface.gameObject;
			d.myMenu = lMenu;
			d.myCamera = SceneBuilder.Add(null, "Camera");
			d.myAnchor = SceneBuilder.Add(null, "Anchor");
			d.myInterfacePanel = SceneBuilder.Add(null, "InterfacePanel");
			// Camera, anchor and interface panel start inactive, and only the Interface mode turns
			// them on.
			foreach (GameObject lObject in new[] { d.myCamera, d.myAnchor, d.myInterfacePanel }) lObject.SetActive(false);
		});
	}

	[Fact]
	public void DebugOverrideSetsUpMenuOrInterfaceAndFadesOnF()
	{
		DebugOverride lMenu = DebugStart("Menu");
		// Both overrides run in the same scene, each with its own objects.
		DebugOverride lInterface = DebugStart("Interface");
		Frame();

		Assert.False(lMenu.myInterface.activeSelf);
		Assert.True(lMenu.myInterface.GetComponent<InterfaceScript>().enabled);
		Assert.True(lMenu.myMenu.activeSelf);
		Assert.True(lMenu.myMenu.transform.Find("Camera").gameObject.activeSelf);
		Assert.True(lMenu.myMenu.transform.Find("Localization").gameObject.activeSelf);

		Assert.False(lInterface.myMenu.activeSelf || lInterface.myInterface.activeSelf);
		Assert.False(lInterface.myInterface.GetComponent<InterfaceScript>().enabled);
		Assert.True(lInterface.myCamera.activeSelf && lInterface.myAnchor.activeSelf && lInterface.myInterfacePanel.activeSelf);
		Assert.True(lInterface.myInterface.transform.Find("Localization").gameObject.activeSelf);
		// In Interface mode the override keeps the interface panel's transform as its parent.
		Assert.Same(lInterface.myInterfacePanel.transform, lInterface.parent);

		Assert.False(Fading());
		Release(KeyCode.F);
		// Releasing F starts a fade where there was none.
		Assert.True(Fading());
	}

	[Fact]
	public void SplashShowsTheDropContainerAndReplaysItsTweens()
	{
		InterfaceScript lInterface = SceneBuilder.BuildInterface(false);
		Transform lDrops = lInterface.overlayPanel.transform.Find("WaterDropContainer2");
		TweenAlpha lTween = lDrops.Find("WaterDrop").GetComponent<TweenAlpha>();
		// The tween is left as if finished and disabled, so Splash has to rewind it and turn it
		// on.
		lTween.tweenFactor = 1f;
		lTween.enabled = false;
		// Splash(2) shows the second drop container and leaves the first hidden.
		lInterface.Splash(2);
		Assert.True(lDrops.gameObject.activeSelf);
		Assert.False(lInterface.overlayPanel.transform.Find("WaterDropContainer1").gameObject.activeSelf);
		Assert.Equal(0f, lTween.tweenFactor);
		Assert.True(lTween.enabled && lTween.isPlaying);
	}

	[Fact]
	public void OVRUtilsResetAndCopyLocalTransformsAndBlitLeavesTheDestinationActive()
	{
		GameObject lParent = SceneBuilder.Add(null, "Parent");
		// The parent is moved so that local and world values differ.
		lParent.transform.position = new Vector3(-3f, 1f, 2f);
		GameObject lObject = SceneBuilder.Add(lParent, "Child");
		lObject.transform.localPosition = new Vector3(1f, 2f, 3f);
		lObject.transform.localRotation = Quaternion.Euler(0f, 45f, 0f);
		lObject.transform.localScale = new Vector3(2f, 2f, 2f);
		OVRUtils.SetLocalTransformIdentity(ref lObject);
		Near(Vector3.zero, lObject.transform.localPosition);
		Near(Quaternion.identity, lObject.transform.localRotation);
		Near(Vector3.one, lObject.transform.localScale);

		Transform lSource = new GameObject("Source").transform;
		lSource.position = new Vector3(4f, 5f, 6f);
		lSource.rotation = Quaternion.Euler(0f, 90f, 0f);
		lSource.localScale = new Vector3(3f, 3f, 3f);
		// The source's world position and rotation and its local scale become the child's local
		// values.
		OVRUtils.SetLocalTransform(ref lObject, ref lSource);
		Near(lSource.position, lObject.transform.localPosition);
		Near(lSource.rotation, lObject.transform.localRotation);
		Near(lSource.localScale, lObject.transform.localScale);

		RenderTexture lDestination = new RenderTexture(64, 64, 0);
		// The active render texture is cleared first, so the check shows that Blit leaves its
		// destination active.
		RenderTexture.active = null;
		new OVRUtils().Blit(new RenderTexture(64, 64, 0), lDestination, (Material)Resources.Load("Materials/Blit", typeof(Material)), true);
		Assert.Same(lDestination, RenderTexture.active);
	}

	[Fact]
	public void TouchJoystickHidesAndShowsOffPCAndOnlyALaterResumeAsksForTheAd()
	{
		Data.scene = "Level";
		EasyJoystick lJoystick = SceneBuilder.BuildInterface(false).easyJoystick;
		Assert.Same(lJoystick, GameData.easyJoystick);
		// On PC, deactivating leaves the joystick active.
		GameData.DeactivateEasyJoystick();
		Assert.True(lJoystick.gameObject.activeSelf);

		Data.platform = "Android";
		// A touch is set so the deactivation can be seen to zero the joystick axis.
		lJoystick.JoystickTouch = new Vector2(0.5f, 1f);
		GameData.DeactivateEasyJoystick();
		Assert.Equal(Vector2.zero, lJoystick.JoystickAxis);
		Assert.False(lJoystick.gameObject.activeSelf || lJoystick.enabled || lJoystick.enable);
		GameData.ActivateEasyJoystick();
		Assert.True(lJoystick.gameObject.activeSelf && lJoystick.enabled && lJoystick.enable);

		// The private static flag is set through reflection before loading Level.
		typeof(GameData).GetField("pAvoidStartUpPauseAndroid", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		Application.LoadLevel("Level");
		Frame();
		// A resume with no pause before it, followed by a pause, asks for no ad.
		Engine.ApplicationPause(false);
		Engine.ApplicationPause(true);
		Assert.Empty(ChartBoostScript.requests);
		// The next resume, after a pause, sends one StartFromDock request.
		Engine.ApplicationPause(false);
		Assert.Equal(new[] { "StartFromDock" }, ChartBoostScript.requests);
	}
}
