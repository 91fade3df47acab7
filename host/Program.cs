// The start: boots the game as its first scene would, then builds the Level scene and runs a race,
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

		Data.track = pTrack;
		SceneBuilder.BuildLevel();
		Console.WriteLine("Level " + Data.track + ": " + GameData.raceLaps + " laps");

		string lShown = "";
		float lNextReport = 0f;
		JetskiController lPlayer = null;
		while (Time.time < pTimeLimit && (lPlayer == null || !lPlayer.isFinished))
		{
			SceneBuilder.SteerPlayer();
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
					Console.WriteLine(string.Format("  {0,-7} lap {1} place {2} speed {3,5:0.0}", c.controllerName, c.laps, c.racePosition, lJetski.currentSpeed));
				}
			}
		}

		Console.WriteLine(lPlayer != null && lPlayer.isFinished ? "The player finished." : "Time limit reached.");
		Console.WriteLine("Finish order:");
		int lPlace = 1;
		foreach (var lFinished in GameData.finishList)
			Console.WriteLine(string.Format("  {0}. {1,-7} {2}", lPlace++, lFinished.Value.controllerName, GenericFunctionsScript.ConvertTimeToStringMSS(lFinished.Key)));
	}
}
