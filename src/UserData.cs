using System.IO;

/// <summary>
/// Writes the player's progress to Data.saveFolder/Globals.json.
/// </summary>
public class UserData
{
	/// <summary>
	/// Needs GameData.Init and CopyFromGlobalsToGameData first.
	/// </summary>
	public static void Save()
	{
		GameData.CopyFromGameDataToGlobals();
		Directory.CreateDirectory(Data.saveFolder);
		string pPath = Path.Combine(Data.saveFolder, Data.globalsFileName);
		File.WriteAllText(pPath, Data.globals.ToJson());
	}
}
