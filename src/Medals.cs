// The medal list: the ids that UpdateMedal takes and medalProgression is keyed by (as strings).
public class Medals
{
	public enum Name
	{
		FIRST = 0,				// tracks finished first
		BEINGDAMAGED = 1		// times the player was hit
	}
}
