using System.Collections.Generic;

/// <summary>
/// The signed-in Facebook player and the sync of the player's state with the server.
/// </summary>
public static class cFBStateManager
{
	public static string fbId
	{
		get { return FB.UserId; }
	}

	public static bool IsUserLoggedIn()
	{
		return FB.IsLoggedIn;
	}

	/// <summary>
	/// Saves the state on the server with query type 0, which creates the user.
	/// </summary>
	public static void CreateUserOnServer()
	{
		cMasterPrefs.Instance.UserFbId = fbId;
		SaveStateOnServer(0);
	}

	static void SaveStateOnServer(int queryType)
	{
		Singleton<cServerController>.Instance.SetCurrentStateOnServer(fbId, FB.UserName, string.Empty, queryType, FB.UserName, cMasterPrefs.Instance.TournamentScore);
	}

	/// <summary>
	/// When the server is ahead its state is loaded; else the local state is saved with query
	/// type 1.
	/// </summary>
	public static void getServerXpCallback(int xp, int level)
	{
		cMasterPrefs.Instance.UserFbId = fbId;
		if (xp > cMasterPrefs.Instance.XP)
		{
			Singleton<cServerController>.Instance.GetServerState(fbId);
		}
		else
		{
			SaveStateOnServer(1);
		}
	}

	public static void GetServerStateCallbackSuccessJson(string userData)
	{
		cMasterPrefs.Instance.SetStateFromJson(userData);
		StateLoaded();
	}

	public static void GetServerStateCallbackSuccessXml(mPlayerJson state, Dictionary<string, object> data)
	{
		cMasterPrefs.Instance.XP = state.player.xp;
		StateLoaded();
	}

	static void StateLoaded()
	{
		cMasterPrefs.Instance.WriteToDisk();
		cLoadingView.Hide();
	}

	/// <summary>
	/// The server now holds the player's XP.
	/// </summary>
	public static void UpdateServerXpVariable()
	{
		cMasterPrefs.Instance.ServerXp = cMasterPrefs.Instance.XP;
	}

	public static void LogoutUserOnError()
	{
		FB.Logout();
	}
}
