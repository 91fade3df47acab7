using System.Collections.Generic;

// Counts medal progress in GameData.medalProgression, which is saved with the globals.
public class MedalsManager : MedalsBaseManager
{
	/// <summary>
	/// Adds anAmount to the medal's entry, keyed by the medal id as a string; a missing entry starts at zero.
	/// FIRST is passed the number of tracks won so far, which is its progress as it stands.
	/// </summary>
	public override void UpdateMedal(int aMedal, int anAmount)
	{
		string lKey = aMedal.ToString();
		DicEntry lEntry;
		if(!GameData.medalProgression.TryGetValue(lKey, out lEntry))
		{
			lEntry = new DicEntry(0);
			GameData.medalProgression[lKey] = lEntry;
		}
		if(aMedal == Medal.FIRST)
		{
			lEntry.i = anAmount;
		}
		else
		{
			lEntry.i += anAmount;
		}
		lEntry.f = lEntry.i;
	}
}
