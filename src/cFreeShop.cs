public static class cFreeShop
{
	/// <summary>
	/// The default banner shows while no video is available.
	/// </summary>
	public static void OnOpen()
	{
		cShop.SetFreeShopDefaultBanner(!cAdsManager.Instance.isVideoAdsAvailable());
	}

	public static void NoInternetAccess()
	{
		cHudDialogs.ShowInternetRequiredDlg();
	}

	public static void NoVideoAvailable()
	{
		cHudDialogs.ShowFBErrorDialog("No video is available right now. Try again later.", "No Video");
	}
}
