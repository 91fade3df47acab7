// Stand-in for ChartBoost's ChartBoostScript: an ad service, not rebuilt; interstitial requests are recorded, nothing is shown.
using System.Collections.Generic;

public static class ChartBoostScript
{
	public static List<string> requests = new List<string>();
	
	public static void Initialize()
	{
	}
	
	public static void ShowInterstitial(string aLocation)
	{
		requests.Add(aLocation);
	}
}
