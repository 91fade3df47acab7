// Stand-in for the QuavaBex portal SDK: a portal service, not rebuilt; it only records that it was initialised.

public static class QuavaBex
{
	public static bool initialized = false;
	
	public static void Initialize()
	{
		initialized = true;
	}
}
