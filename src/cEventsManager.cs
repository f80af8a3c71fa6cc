public static class cEventsManager
{
	/// <summary>
	/// A sale event runs now: its saved end time is still ahead.
	/// </summary>
	public static bool IsEventSaleValid()
	{
		return cUtils.ConvertFromTimeToUnix(System.DateTime.Now) < cMasterPrefs.Instance.EventSaleEndTime;
	}
}
