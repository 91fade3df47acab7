// The medal ids as int constants, taken from Medals.Name so there is a single list.
public class Medal
{
	public const int FIRST = (int)Medals.Name.FIRST;
}
