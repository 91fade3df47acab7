using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Settings of the running game and its data: Shared (Resources/Data/Shared) and the saved
/// globals (saveFolder/Globals.json, else the defaults in Resources/Data/Globals).
/// </summary>
public static class Data
{
	public const string globalsFileName = "Globals.json";

	public static string scene = "Start";
	public static List<BundleEntry> requiredBundles = new List<BundleEntry>();
	public static string branding = "";
	public static string platform = "PC";
	public static bool pause = false;
	public static bool pausingAllowed = true;
	public static bool muteAllSound = false;
	public static bool highDetails = true;
	public static string track = "Lagoon";
	public static string kartPlayerOne = "Mel";
	public static string kartPlayerTwo = "Gary";
	public static bool cheats = false;
	public static bool ovr = false;

	/// <summary>
	/// Folder of the save file; tests and hosts point it at their own.
	/// </summary>
	public static string saveFolder = Application.persistentDataPath;

	/// <summary>
	/// The root of the globals last returned by GetGlobals; UserData.Save writes it.
	/// </summary>
	public static DicEntry globals = null;

	private static DicDictionary pShared = null;

	/// <summary>
	/// Read once, on first use.
	/// </summary>
	public static DicDictionary Shared
	{
		get
		{
			if(pShared == null)
			{
				pShared = DicEntry.Parse(LoadText("Data/Shared")).d;
			}
			return pShared;
		}
	}

	/// <summary>
	/// Reads the save file where there is one, else the shipped defaults.
	/// </summary>
	public static Dictionary<string, DicEntry> GetGlobals()
	{
		string pPath = Path.Combine(saveFolder, globalsFileName);
		globals = DicEntry.Parse(File.Exists(pPath) ? File.ReadAllText(pPath) : LoadText("Data/Globals"));
		return globals.d;
	}

	private static string LoadText(string aPath)
	{
		return ((TextAsset)Resources.Load(aPath, typeof(TextAsset))).text;
	}
}
