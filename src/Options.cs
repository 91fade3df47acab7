using UnityEngine;

/// <summary>
/// Applies the detail setting (Data.highDetails) to the quality level and the level's water.
/// </summary>
public class Options
{
	private const int pHighQualityLevel = 5;
	private const int pLowQualityLevel = 0;

	public static void SetVisuals()
	{
		QualitySettings.SetQualityLevel(Data.highDetails ? pHighQualityLevel : pLowQualityLevel);
		// The water exists only once a level's track is set up.
		if(TrackData.water != null)
		{
			if(Data.highDetails)
			{
				TrackData.SetupLevelAdvancedWater();
			}
			else
			{
				TrackData.SetupLevelSimpleWater();
			}
		}
	}
}
