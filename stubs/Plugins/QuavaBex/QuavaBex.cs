// Stand-in for the QuavaBex portal SDK: a portal service, not rebuilt; initialising it does nothing.

public static class QuavaBex
{
	public static void Initialize()
	{
	}
}
