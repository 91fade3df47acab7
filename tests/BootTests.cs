/*
 * A test starts from a first boot: one play, the default jetski and track, Globals.json saved and
 * Loading requested; booting that save folder again counts a second play.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void FirstBootLoadsDefaultsCountsThePlayAndAsksForLoading()
	{
		Assert.Equal(1, GameData.numPlays);
		Assert.Equal("Jetski1", GameData.jetskiPlayerOne);
		Assert.Contains("Lagoon", GameData.unlockedTracks);
		Assert.True(File.Exists(Path.Combine(saveFolder, "Globals.json")));
		Assert.Equal("Loading", Application.loadedLevelName);

		SceneBuilder.Boot(saveFolder);
		Assert.Equal(2, GameData.numPlays);
	}
}
