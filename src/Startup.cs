using UnityEngine;

/// <summary>
/// On the first scene's start object: boots the game (loads the saved globals, counts the launch,
/// saves and asks for the "Loading" level). It stays across scenes to hand the system's pause and
/// resume on to GameData.
/// </summary>
public class Startup : MonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad(gameObject);
		Scripts.Init();
		GameData.Init();
		GameData.CopyFromGlobalsToGameData();
		GameData.Start();
	}

	void OnApplicationPause(bool aPaused)
	{
		GameData.OnApplicationPause(aPaused);
	}
}
