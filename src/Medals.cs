// The medal list: the ids that UpdateMedal takes and medalProgression is keyed by (as strings).
public class Medals
{
	public enum Name
	{
		FIRST = 0,				// tracks finished first
		BEINGDAMAGED = 1,		// times the player was hit
		PICKUPITEMS = 4,		// item pickups collected
		HITRIVALS = 5,			// hits on rival jetskis
		HITTURBOPADS = 6		// turbo pads driven over
	}
}
