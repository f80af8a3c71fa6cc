/*
 * Tests of the Facebook screens and of a few small buttons. The constructor builds the rUI kit and
 * fills its friend cell and its invite cell, wiring the invite cell to its refs, so both cell
 * kinds carry their reference components before a list is shown in ui.uiGrid. FB.friends is filled
 * and FB.appRequests is read to play the Facebook side. A button is pressed by making an object
 * with the button's component and sending it OnClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	readonly rFBUI ui;

	public FacebookTests()
	{
		World.Reset();
		ui = World.Make<rUI>().FBUIRefs;
		World.Fill(ui.cell.AddComponent<rFriendScrollCell>());
		ui.inviteCell.AddComponent<eFBInviteCell>().refs = (rFBInviteScrollCell)World.Fill(ui.inviteCell.AddComponent<rFBInviteScrollCell>());
	}

	/// <summary>
	/// Builds a friend dictionary with id, name ("Name " + id) and first_name. Only when appId is
	/// given does it add scores.data, with one entry holding the score and application.id.
	/// </summary>
	static Dictionary<string, object> Friend(string id, string appId = null, int score = 0)
	{
		Dictionary<string, object> friend = new Dictionary<string, object> { { "id", id }, { "name", "Name " + id }, { "first_name", id } };
		if (appId != null)
		{
			Dictionary<string, object> entry = new Dictionary<string, object> { { "score", score }, { "application", new Dictionary<string, object> { { "id", appId } } } };
			friend["scores"] = new Dictionary<string, object> { { "data", new[] { entry } } };
		}
		return friend;
	}

	/// <summary>
	/// Makes a fresh object carrying the button component, finds it by name and sends it OnClick,
	/// as a press would.
	/// </summary>
	static void Click(string name, Type type)
	{
		new GameObject(name).AddComponent(type);
		GameObject.Find(name).SendMessage("OnClick");
	}

	/// <summary>
	/// Reads component T off each child of the grid, in child order.
	/// </summary>
	List<T> Cells<T>() where T : Component
	{
		return Enumerable.Range(0, ui.uiGrid.transform.childCount).Select(i => ui.uiGrid.transform.GetChild(i).GetComponent<T>()).ToList();
	}

	[Theory]
	[InlineData(typeof(eFBFriendsLB))]
	[InlineData(typeof(eHudFBScoresClick))]
	public void LeaderboardShowsFriendsByThisGamesScore(Type button)
	{
		// Only a and c carry this game's app id, and b's 99 belongs to another app. The expected
		// order is therefore c 70, then a 30, then b shown with 0 at the end.
		FB.friends.AddRange(new[] { Friend("a", "YOUR_FACEBOOK_APP_ID", 30), Friend("b", "other-app", 99), Friend("c", "YOUR_FACEBOOK_APP_ID", 70) });
		ui.UI.SetActive(false);

		Click("button", button);

		Assert.True(ui.UI.activeSelf);
		Assert.Equal(FBView.leaderboardView, ui.viewType);
		Assert.Equal(new[] { "Name c 70", "Name a 30", "Name b 0" }, Cells<rFriendScrollCell>().Select(cell => cell.name.text + " " + cell.score.text));

		Click("close", typeof(eFBUIClose));
		Assert.False(ui.UI.activeSelf);
	}

	[Fact]
	public void InviteViewSendsAppRequestsToOneFriendOrInBulk()
	{
		// There are twelve friends. The expected layout has a bulk cell (Id "0") at indexes 0 and
		// 11 with friend cells between them, so 12 + 2 = 14 cells.
		string[] ids = Enumerable.Range(0, 12).Select(i => "f" + i).ToArray();
		FB.friends.AddRange(ids.Select(id => Friend(id)));

		Click("invite", typeof(eInviteFriends));

		Assert.Equal(FBView.inviteView, ui.viewType);
		List<rFBInviteScrollCell> cells = Cells<rFBInviteScrollCell>();
		Assert.Equal(new[] { "0", "f0" }, new[] { cells[0].Id, cells[1].Id });
		Assert.Equal("0", cells[11].Id);
		Assert.Equal(14, cells.Count);
		Assert.True(cells[0].bulkInviteGrp.activeSelf && cells[1].singleInviteGrp.activeSelf);
		Assert.Equal("Name f0", cells[1].name.text);

		// The single cell at 1 asks for f0 alone. The bulk cell at 0 is expected to send all
		// twelve ids, not only those that follow it.
		cells[1].SendMessage("OnClick");
		cells[0].SendMessage("OnClick");
		Assert.Equal(new[] { "f0" }, FB.appRequests[0].to);
		Assert.Equal(ids, FB.appRequests[1].to);
		Assert.Equal(FBConstants.INVITE_MESSAGE + FBConstants.INVITE_DLG_TITLE, FB.appRequests[0].message + FB.appRequests[0].title);

		Click("close", typeof(eFBUIClose));
		Assert.False(ui.UI.activeSelf);
	}

	[Fact]
	public void InviteNeedsTheInternet()
	{
		cHudDialogs dialogs = World.Make<cHudDialogs>();
		// With no network, the invite is expected to stop at the No Internet dialog before any
		// cell is made.
		Application.internetReachability = NetworkReachability.NotReachable;

		Click("invite", typeof(eInviteFriends));

		Assert.Equal("No Internet", dialogs.messageTitle.text);
		Assert.Empty(Cells<rFBInviteScrollCell>());
	}

	[Fact]
	public void PlusSpinsAddsTokensAndTheEditorShowsThem()
	{
		cPlayerEditor editor = World.Make<cPlayerEditor>();

		Click("plus", typeof(ePlusSpins10));

		Assert.Equal(10, cMasterPrefs.Instance.SpinTokens);
		Assert.Equal("10", editor.spinTokensLabel.text);
	}

	[Theory]
	[InlineData(typeof(ResetTweenAlpha))]
	[InlineData(typeof(ResetTweenScale))]
	public void EnablingAnObjectReplaysItsTweenFromTheStart(Type reset)
	{
		GameObject go = new GameObject("tween");
		go.AddComponent(reset);
		UITweener tween = go.GetComponent<UITweener>();
		// The tween is left finished and disabled, so the reset on enable is visible: tweenFactor
		// returns to 0 and the tween is enabled again.
		tween.tweenFactor = 1f;
		tween.enabled = false;

		// Turning the object off and then on is what triggers the reset.
		go.SetActive(false);
		go.SetActive(true);

		Assert.Equal(0f, tween.tweenFactor);
		Assert.True(tween.enabled);
	}
}
