using UnityEngine;

/// <summary>
/// On the first scene's start object: boots the game (loads the saved globals, counts the launch,
/// saves and asks for the "Loading" level).
/// </summary>
public class Startup : MonoBehaviour
{
	void Start()
	{
		Scripts.Init();
		GameData.Init();
		GameData.CopyFromGlobalsToGameData();
		GameData.Start();
	}
}
