// The medal ids as int constants, taken from Medals.Name so there is a single list.
public class Medal
{
	public const int FIRST = (int)Medals.Name.FIRST;
	public const int BEINGDAMAGED = (int)Medals.Name.BEINGDAMAGED;
	public const int PICKUPITEMS = (int)Medals.Name.PICKUPITEMS;
	public const int HITRIVALS = (int)Medals.Name.HITRIVALS;
	public const int HITTURBOPADS = (int)Medals.Name.HITTURBOPADS;
}
