public static class cTournamentController
{
	/// <summary>
	/// A tournament runs now: its saved end time is still ahead.
	/// </summary>
	public static bool IsTournamentActive()
	{
		return cUtils.ConvertFromTimeToUnix(System.DateTime.Now) < cMasterPrefs.Instance.TournamentEndTime;
	}

	/// <summary>
	/// The signed-in player is on the saved tournament leaderboard.
	/// </summary>
	public static bool IsTournamentValid()
	{
		return cFBStateManager.IsUserLoggedIn() && cMasterPrefs.Instance.TournamentLBPlayers.Exists(x => x.fbId == cFBStateManager.fbId);
	}
}
