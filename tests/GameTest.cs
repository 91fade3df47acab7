// Each test starts from a fresh scene: the engine emptied, the game's settings back to their
// defaults, and a boot against a save folder of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection { }

[Collection("Game")]
public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "jetski-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Data.scene = "Start";
		Data.platform = "PC";
		Data.branding = "";
		Data.track = "Lagoon";
		Data.pause = false;
		Data.pausingAllowed = true;
		Data.muteAllSound = false;
		Data.highDetails = true;
		Data.cheats = false;
		Data.requiredBundles.Clear();
		GameData.touchForward = GameData.touchPrimaryFire = GameData.touchSecondaryFire = 0f;
		GameData.easyJoystick = null;
		ChartBoostScript.requests.Clear();
		SceneBuilder.Boot(saveFolder);
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
	}

	protected static void Run(float aSeconds)
	{
		for (float t = 0f; t < aSeconds; t += SceneBuilder.frameTime) Engine.Tick(SceneBuilder.frameTime);
	}

	/// <summary>The Level scene, run until the race is on.</summary>
	protected static void Race()
	{
		SceneBuilder.BuildLevel();
		for (int i = 0; i < 1000 && Scripts.levelScript.levelState != LevelScript.gameState.RACE; i++) Engine.Tick(SceneBuilder.frameTime);
	}
}
