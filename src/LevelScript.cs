using UnityEngine;

/// <summary>
/// The Level scene's start: registers itself, adds the camera and sets up the track in Start,
/// then waits in INTRO until CameraScript moves it to COUNTDOWN and the interface sequence calls
/// StartRace.
/// </summary>
public class LevelScript : MonoBehaviour {
	
	public enum gameState { IDLE, INTRO, COUNTDOWN, RACE, FINISHED }
	public gameState levelState = gameState.IDLE;
	public bool levelLoaded = false;
	
	private int pRankedFrame = -1;
	
	/// <summary>
	/// Registered in Awake so every script started by the level can read the state.
	/// </summary>
	void Awake () {
		Scripts.levelScript = this;
	}
	
	void Start () {
		// The scene name must be set first: GameData.ActivateEasyJoystick only works in "Level".
		Data.scene = "Level";
		
		// The camera comes before the track, because SetupTrack points it at the player.
		CameraManager.Reset();
		CameraManager.AddCamera();
		TrackManager.SetupTrack(Data.track);
		
		// Needs the water that SetupTrack found.
		Options.SetVisuals();
		
		levelState = gameState.INTRO;
		levelLoaded = true;
	}
	
	/// <summary>
	/// Called by InterfacePanelSequence after "Go". Laps and times counted on the grid during the
	/// countdown are cleared, as is any finish left from an earlier race.
	/// </summary>
	public void StartRace () {
		GameData.finishList.Clear();
		for (int i = 0; i < GameData.playerData.Length; i++) {
			GameData.playerData[i].playerControllerIsFinished = false;
		}
		
		foreach (JetskiScript lJetski in TrackData.jetskiList) {
			lJetski.controller.ResetRaceData();
		}
		
		levelState = gameState.RACE;
	}
	
	/// <summary>
	/// 1-based race position, from the field ranked once a frame into GameData.kartPosition, so
	/// every racer asking in a frame sees the same ranking. Finished racers come first in finish
	/// order (finishList is sorted by race time); the others follow by laps plus progression, higher
	/// first. An equal distance goes to the racer earlier in jetskiList, so no two racers share a place.
	/// </summary>
	public int FindPositionOfKartController (JetskiController aController) {
		if (pRankedFrame != Time.frameCount) {
			pRankedFrame = Time.frameCount;
			GameData.kartPosition.Clear();
			GameData.kartPosition.AddRange(GameData.finishList.Values);
			int lFinished = GameData.kartPosition.Count;
			foreach (JetskiScript lJetski in TrackData.jetskiList) {
				JetskiController lRacer = lJetski.controller;
				if (lRacer.isFinished) {
					continue;
				}
				int lIndex = lFinished;
				while (lIndex < GameData.kartPosition.Count && Distance(GameData.kartPosition[lIndex]) >= Distance(lRacer)) {
					lIndex++;
				}
				GameData.kartPosition.Insert(lIndex, lRacer);
			}
		}
		return GameData.kartPosition.IndexOf(aController) + 1;
	}
	
	private static float Distance (JetskiController aController) {
		return aController.laps + aController.trackProgression;
	}
	
	public void FinishRace (int aPlayer) {
		EndRace(aPlayer, true, CameraManager.GetActiveCamera());
	}
	
	public void FailRace (int aPlayer) {
		EndRace(aPlayer, false, CameraManager.GetActiveCamera());
	}
	
	/// <summary>
	/// Split screen players are 1 and 2, and each has its own camera at cameraList[aPlayer-1].
	/// </summary>
	public void FinishRaceSplitScreen (int aPlayer) {
		EndRace(aPlayer, true, CameraManager.cameraList[aPlayer-1]);
	}
	
	public void FailRaceSplitScreen (int aPlayer) {
		EndRace(aPlayer, false, CameraManager.cameraList[aPlayer-1]);
	}
	
	/// <summary>
	/// Shows the player's Finished (a top three place) or RaceOver element and the results camera,
	/// saves progress, and ends the race once every human racer is done.
	/// </summary>
	private void EndRace (int aPlayer, bool aFinished, GameObject aCamera) {
		if (aFinished) {
			Scripts.interfacePanel.playerElement[aPlayer].finished.SetActive(true);
		} else {
			Scripts.interfacePanel.playerElement[aPlayer].raceOver.SetActive(true);
		}
		
		aCamera.GetComponent<CameraScript>().ShowResultsCamera();
		
		// Save copies GameData into the globals before writing the file.
		UserData.Save();
		
		foreach (JetskiScript lJetski in TrackData.jetskiList) {
			if (!lJetski.controller.isAIController && !lJetski.controller.isFinished) {
				return;
			}
		}
		levelState = gameState.FINISHED;
	}
}
