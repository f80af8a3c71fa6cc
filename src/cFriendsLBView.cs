/*
 * Fills the shared FB UI with the player's friends, ranked by score. Open calls ShowFBUI, which
 * empties the grid and shows the panel, and then asks the Graph API for friends. FriendsCallback
 * parses the answer with ParseFriends, adds one cell per friend and repositions the grid. The
 * invite view uses ShowFBUI and ParseFriends too.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The FB UI as the friends leaderboard.
/// </summary>
public class cFriendsLBView : Singleton<cFriendsLBView>
{
	public void Open()
	{
		ShowFBUI(FBView.leaderboardView, "Friends");
		FB.API("/me/friends?fields=id,name,first_name,scores,picture", HttpMethod.GET, FriendsCallback);
	}

	void FriendsCallback(FBResult result)
	{
		rFBUI ui = cUI.refs.FBUIRefs;
		List<mFBFriend> friends = ParseFriends(result.Text);
		// Highest score first, because b is compared to a.
		friends.Sort((a, b) => b.Score.CompareTo(a.Score));
		foreach (mFBFriend friend in friends)
		{
			rFriendScrollCell cell = NGUITools.AddChild(ui.uiGrid.gameObject, ui.cell).GetComponent<rFriendScrollCell>();
			cell.name.text = friend.Name;
			cell.score.text = friend.Score.ToString();
		}
		ui.uiGrid.Reposition();
	}

	public void Close()
	{
		NGUITools.SetActive(cUI.refs.FBUIRefs.UI, false);
	}

	/// <summary>
	/// Shows the FB UI as that view, with its grid emptied.
	/// </summary>
	public static void ShowFBUI(FBView viewType, string title)
	{
		rFBUI ui = cUI.refs.FBUIRefs;
		ui.viewType = viewType;
		ui.title.text = title;
		for (int i = ui.uiGrid.transform.childCount - 1; i >= 0; i--)
		{
			// Cells left from either view are removed, so the grid holds only the view being
			// opened.
			Destroy(ui.uiGrid.transform.GetChild(i).gameObject);
		}
		NGUITools.SetActive(ui.UI, true);
	}

	/// <summary>
	/// The friends in a Graph answer ({"data":[...]}).
	/// </summary>
	public static List<mFBFriend> ParseFriends(string graphJson)
	{
		List<mFBFriend> friends = new List<mFBFriend>();
		Dictionary<string, object> graph = JsonConvert.DeserializeObject<Dictionary<string, object>>(graphJson);
		// The data entry must be a JSON array, and each element becomes one mFBFriend.
		foreach (JToken friend in (JArray)graph[FBConstants.KEY_DATA])
		{
			friends.Add(new mFBFriend(friend.ToObject<Dictionary<string, object>>()));
		}
		return friends;
	}
}
