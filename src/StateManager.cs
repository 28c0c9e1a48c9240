/// <summary>
/// Game-wide state: whether the back screen may open, and whether it is open.
/// </summary>
public static class StateManager {

	public static bool backscreenAvailable = true;

	public static bool backscreenOpen = false;

	public static void backScreenOpened()
	{
		backscreenOpen = true;
	}

	public static void backScreenClosed()
	{
		backscreenOpen = false;
	}
}
