public static class gSimulation
{
	public enum Platform
	{
		IOS,
		Google,
		Amazon,
		WP8,
		WindowsUniversal
	}

	public static Platform platform = Platform.Google;
	public static string releaseVersion = "1.0.0";
	public static string googleKey = "YOUR_GOOGLE_PLAY_KEY";
	public static bool isMenuOpened = false;

	/// <summary>
	/// The two items of the I bundle being bought, kept until the store answers.
	/// </summary>
	public static mBundleItems[] bundleItemsInBuyQueue = null;
}
