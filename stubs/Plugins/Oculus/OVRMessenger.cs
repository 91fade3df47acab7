// Stand-in for Oculus' OVRMessenger: the Rift event messenger; there are no listeners, so Cleanup has nothing to clear.

public static class OVRMessenger
{
	public static void Cleanup()
	{
	}
}
