/// <summary>
/// Which screen is up and which one sent the player on.
/// </summary>
public static class cUI
{
	public enum UI
	{
		mainMenu,
		slotMachine,
		grandWheel,
		shop,
		potion
	}

	public static UI activeId = UI.mainMenu;
	public static UI sender = UI.mainMenu;

	/// <summary>
	/// Set by the scene's rUI when it wakes.
	/// </summary>
	public static rUI refs;
}
