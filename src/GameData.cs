/*
 * Holds the game's shared state in static fields and moves it between those fields and the Globals
 * dictionary returned by Data.GetGlobals. Init must run first: it fills Globals, looks up layer
 * indices and resets race state, and every later Globals lookup fails on a null dictionary without
 * it. Start then reads settings from Globals, queues asset bundles, saves and loads the Loading
 * scene. The two Copy methods mirror progress lists in opposite directions, and the joystick and
 * pause handlers switch touch input and show an interstitial.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
	/// <summary>
	/// Keyed by setting name; each DicEntry gives its value through s, i, b, d or l, depending on
	/// the key. It is null until Init runs.
	/// </summary>
	private static Dictionary<string, DicEntry> Globals = null;

	public static void Init()
	{
		GameData.Globals = Data.GetGlobals();
		// NameToLayer returns -1 for a layer name the project does not define, so these fields can
		// end up holding -1 instead of their starting 0.
		GameData.defaultLayer = LayerMask.NameToLayer("Default");
		GameData.interfaceLayer = LayerMask.NameToLayer("Interface");
		GameData.skyboxLayer = LayerMask.NameToLayer("Skybox");
		GameData.playerLayer = LayerMask.NameToLayer("Player");
		GameData.destructiblesLayer = LayerMask.NameToLayer("Destructibles");
		GameData.carSpeed = 0f;
		GameData.nitroPercentage = 0f;
		GameData.driftPercentage = 0f;
		GameData.trackProgress = 0f;
		GameData.kartPosition = new List<JetskiController>();
		GameData.finishList = new SortedDictionary<float, JetskiController>();
		// A new array gives every slot default values, so playerControllerHealth becomes 0 and
		// playerController becomes null, because the loop sets neither. Three slots are made
		// whether or not splitScreen is on.
		GameData.playerData = new GameData.PlayerData[3];
		for (int i = 0; i < GameData.playerData.Length; i++)
		{
			// playerData[i] names the array element itself, so these writes change the stored
			// struct rather than a copy.
			GameData.playerData[i].playerControllerTrackProgression = 0f;
			GameData.playerData[i].playerControllerLaps = 0;
			GameData.playerData[i].playerControllerItems = new List<string>();
			GameData.playerData[i].playerControlleritemsCount = new List<int>();
			GameData.playerData[i].playerControllerRaceTime = 0f;
			// -1 marks a player who has no race position yet.
			GameData.playerData[i].playerControllerRacePosition = -1;
			GameData.playerData[i].playerControllerNitroEnabled = false;
			GameData.playerData[i].playerControllerIsFinished = false;
			GameData.playerData[i].playerControllerName = "NotSet";
		}
	}

	public static void Start()
	{
		// The Shared and World bundles are queued only when the current scene is Level.
		if (Data.scene == "Level")
		{
			Data.requiredBundles.Add(new BundleEntry("Shared", "Shared"));
			Data.requiredBundles.Add(new BundleEntry("World", "World"));
		}
		// Every key read here must exist in Globals. Otherwise the dictionary indexer throws
		// KeyNotFoundException, and the rest of Start, including the save and the scene load, does
		// not run.
		GameData.medalProgression = GameData.Globals["MedalProgression"].d;
		GameData.trackRecords = GameData.Globals["TrackRecords"].d;
		GameData.trackFinishPositions = GameData.Globals["TrackFinishPositions"].d;
		GameData.enableTwoPlayerButton = GameData.Globals["EnableTwoPlayerButton"].b;
		GameData.splitScreen = GameData.Globals["SplitScreen"].b;
		GameData.verticalSplit = GameData.Globals["VerticalSplit"].b;
		Scripts.medalsManager = new MedalsManager();
		if (Data.branding == "QuavaBex")
		{
			QuavaBex.Initialize();
		}
		Options.SetVisuals();
		GameData.jetskiPlayerOne = GameData.Globals["JetskiPlayerOne"].s;
		GameData.jetskiPlayerTwo = GameData.Globals["JetskiPlayerTwo"].s;
		// Adds one play each time Start runs; CopyFromGlobalsToGameData later replaces this count
		// with the stored NumPlays value.
		GameData.numPlays++;
		UserData.Save();
		Application.LoadLevel("Loading");
	}

	public static void CopyFromGlobalsToGameData()
	{
		// Each list is rebuilt from scratch, so any entries held only in memory are dropped, and
		// only the string part of each DicEntry is kept. For example, a Globals UnlockedTracks
		// list of two entries yields a two-item unlockedTracks list in the same order.
		GameData.difficulty = GameData.Globals["Difficulty"].s;
		GameData.stars = GameData.Globals["Stars"].i;
		GameData.unlockedCharacters = new List<string>();
		GameData.unlockedTracks = new List<string>();
		GameData.finishedFirstTracks = new List<string>();
		GameData.setTrackRecords = new List<string>();
		foreach (DicEntry dicEntry in GameData.Globals["UnlockedCharacters"].l)
		{
			GameData.unlockedCharacters.Add(dicEntry.s);
		}
		foreach (DicEntry dicEntry in GameData.Globals["UnlockedTracks"].l)
		{
			GameData.unlockedTracks.Add(dicEntry.s);
		}
		foreach (DicEntry dicEntry in GameData.Globals["FinishedFirstTracks"].l)
		{
			GameData.finishedFirstTracks.Add(dicEntry.s);
		}
		foreach (DicEntry dicEntry in GameData.Globals["SetTrackRecords"].l)
		{
			GameData.setTrackRecords.Add(dicEntry.s);
		}
		GameData.newTracks = new List<string>();
		foreach (DicEntry dicEntry in GameData.Globals["NewTracks"].l)
		{
			GameData.newTracks.Add(dicEntry.s);
		}
		GameData.newCharacters = new List<string>();
		foreach (DicEntry dicEntry in GameData.Globals["NewCharacters"].l)
		{
			GameData.newCharacters.Add(dicEntry.s);
		}
		GameData.WonTracks = new List<string>();
		foreach (DicEntry dicEntry in GameData.Globals["WonTracks"].l)
		{
			GameData.WonTracks.Add(dicEntry.s);
		}
		GameData.numPlays = GameData.Globals["NumPlays"].i;
	}

	public static void CopyFromGameDataToGlobals()
	{
		// Writes back in place: each Globals list is cleared and refilled with new DicEntry
		// wrappers. The in-memory lists must not be null, which holds only after
		// CopyFromGlobalsToGameData has run; otherwise the foreach throws.
		GameData.Globals["Difficulty"].s = GameData.difficulty;
		GameData.Globals["Stars"].i = GameData.stars;
		GameData.Globals["UnlockedCharacters"].l.Clear();
		foreach (string s in GameData.unlockedCharacters)
		{
			GameData.Globals["UnlockedCharacters"].l.Add(new DicEntry(s));
		}
		GameData.Globals["UnlockedTracks"].l.Clear();
		foreach (string s in GameData.unlockedTracks)
		{
			GameData.Globals["UnlockedTracks"].l.Add(new DicEntry(s));
		}
		GameData.Globals["FinishedFirstTracks"].l.Clear();
		foreach (string s in GameData.finishedFirstTracks)
		{
			GameData.Globals["FinishedFirstTracks"].l.Add(new DicEntry(s));
		}
		GameData.Globals["SetTrackRecords"].l.Clear();
		foreach (string s in GameData.setTrackRecords)
		{
			GameData.Globals["SetTrackRecords"].l.Add(new DicEntry(s));
		}
		GameData.Globals["NewTracks"].l.Clear();
		foreach (string s in GameData.newTracks)
		{
			GameData.Globals["NewTracks"].l.Add(new DicEntry(s));
		}
		GameData.Globals["NewCharacters"].l.Clear();
		foreach (string s in GameData.newCharacters)
		{
			GameData.Globals["NewCharacters"].l.Add(new DicEntry(s));
		}
		GameData.Globals["WonTracks"].l.Clear();
		foreach (string s in GameData.WonTracks)
		{
			GameData.Globals["WonTracks"].l.Add(new DicEntry(s));
		}
		GameData.Globals["NumPlays"].i = GameData.numPlays;
	}

	public static void DeactivateEasyJoystick()
	{
		// On PC the joystick is left alone. The touch vector is zeroed before the joystick is
		// disabled, so no old direction is left behind.
		if (GameData.easyJoystick != null && Data.platform != "PC")
		{
			GameData.easyJoystick.JoystickTouch = Vector2.zero;
			GameData.easyJoystick.enabled = false;
			// enabled is the component flag and enable is a separate EasyJoystick member, and both
			// are cleared.
			GameData.easyJoystick.enable = false;
			GameData.easyJoystick.gameObject.SetActive(false);
		}
	}

	public static void ActivateEasyJoystick()
	{
		// Reactivates only in the Level scene. The touch vector is reset after enabling, so input
		// starts again from rest.
		if (GameData.easyJoystick != null && Data.platform != "PC" && Data.scene == "Level")
		{
			GameData.easyJoystick.gameObject.SetActive(true);
			GameData.easyJoystick.enabled = true;
			GameData.easyJoystick.enable = true;
			GameData.easyJoystick.JoystickTouch = Vector2.zero;
		}
	}

	public static void OnApplicationPause(bool aPaused)
	{
		// The flag starts true, so the first pause callback is ignored whatever its value. After
		// that, each resume (aPaused false) initializes ChartBoostScript and requests the
		// StartFromDock interstitial.
		if (GameData.pAvoidStartUpPauseAndroid)
		{
			GameData.pAvoidStartUpPauseAndroid = false;
		}
		else
		{
			if (!aPaused)
			{
				ChartBoostScript.Initialize();
				ChartBoostScript.ShowInterstitial("StartFromDock");
			}
		}
	}

	public static EasyJoystick easyJoystick;

	public static string difficulty = "Easy";

	public static Dictionary<string, DicEntry> medalProgression = null;

	public static int defaultLayer = 0;

	public static int interfaceLayer = 0;

	public static int skyboxLayer = 0;

	public static int playerLayer = 0;

	public static int destructiblesLayer = 0;

	public static bool invertMouse = false;

	public static bool disableInput = false;

	public static float sensitivity = 5f;

	public static List<string> unlockedCharacters = null;

	public static List<string> unlockedTracks = null;

	public static List<string> finishedFirstTracks = null;

	public static List<string> setTrackRecords = null;

	public static List<string> newTracks = null;

	public static List<string> newCharacters = null;

	public static Dictionary<string, DicEntry> trackRecords = null;

	public static Dictionary<string, DicEntry> trackFinishPositions = null;

	public static List<string> WonTracks = null;

	public static float carSpeed = 0f;

	public static float nitroPercentage = 0f;

	public static float driftPercentage = 0f;

	public static float trackProgress = 0f;

	public static float rallyStageTime = 0f;

	public static float timeToBeat = 0f;

	public static List<JetskiController> kartPosition = null;

	/// <summary>
	/// Kept in ascending order of the float key, and each key maps to one controller.
	/// </summary>
	public static SortedDictionary<float, JetskiController> finishList = null;

	/// <summary>
	/// Init replaces this array, and indexes 0 to 2 are valid.
	/// </summary>
	public static GameData.PlayerData[] playerData = new GameData.PlayerData[3];

	public static string jetskiPlayerOne = "Jetski1";

	public static string jetskiPlayerTwo = "Jetski1";

	public static int stars = 0;

	public static int raceLaps = 3;

	public static bool selritroDebug = false;

	public static bool enableTwoPlayerButton = false;

	public static bool splitScreen = false;

	public static bool verticalSplit = false;

	public static float touchForward = 0f;

	public static float touchPrimaryFire = 0f;

	public static float touchSecondaryFire = 0f;

	public static int numPlays = 0;

	/// <summary>
	/// Stays true until the first OnApplicationPause call clears it.
	/// </summary>
	private static bool pAvoidStartUpPauseAndroid = true;

	/// <summary>
	/// Per-player race state as a value type, so a copy read out of playerData must be written back
	/// for its changes to stick.
	/// </summary>
	public struct PlayerData
	{
		public float playerControllerTrackProgression;

		public int playerControllerLaps;

		public List<string> playerControllerItems;

		public List<int> playerControlleritemsCount;

		public float playerControllerRaceTime;

		public int playerControllerRacePosition;

		public bool playerControllerNitroEnabled;

		public bool playerControllerIsFinished;

		public string playerControllerName;

		public float playerControllerHealth;

		public JetskiController playerController;
	}
}
