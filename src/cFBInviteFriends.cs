using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The FB UI as the invite view, and the invites that its cells send.
/// </summary>
public class cFBInviteFriends : Singleton<cFBInviteFriends>
{
	List<mFBFriend> invitableFriends = new List<mFBFriend>();

	public void ShowInviteView()
	{
		cFriendsLBView.ShowFBUI(FBView.inviteView, "Invite Friends");
		FB.API("/me/invitable_friends?fields=id,name,first_name,picture", HttpMethod.GET, InvitableFriendsCallback);
	}

	/// <summary>
	/// A cell per friend, with a bulk cell before each BULK_INVITE_CELL_INTERVAL friends.
	/// </summary>
	void InvitableFriendsCallback(FBResult result)
	{
		rFBUI ui = cUI.refs.FBUIRefs;
		invitableFriends = cFriendsLBView.ParseFriends(result.Text);
		for (int i = 0; i < invitableFriends.Count; i++)
		{
			if (i % FBConstants.BULK_INVITE_CELL_INTERVAL == 0)
			{
				AddCell(ui, FBConstants.BULK_INVITE_CELL_ID, "Invite " + FBConstants.BULK_INVITE_COUNT + " friends");
			}
			AddCell(ui, invitableFriends[i].Id, invitableFriends[i].Name);
		}
		ui.uiGrid.Reposition();
	}

	void AddCell(rFBUI ui, string id, string name)
	{
		rFBInviteScrollCell cell = NGUITools.AddChild(ui.uiGrid.gameObject, ui.inviteCell).GetComponent<rFBInviteScrollCell>();
		bool isBulk = id == FBConstants.BULK_INVITE_CELL_ID;
		cell.Id = id;
		cell.name.text = name;
		NGUITools.SetActive(cell.bulkInviteGrp, isBulk);
		NGUITools.SetActive(cell.singleInviteGrp, !isBulk);
		cell.dragCamera.draggableCamera = ui.scrollCamera;
	}

	/// <summary>
	/// Invites that friend, or for the bulk id up to BULK_INVITE_COUNT of them.
	/// </summary>
	public void SendInvite(string id)
	{
		string[] to = { id };
		if (id == FBConstants.BULK_INVITE_CELL_ID)
		{
			to = invitableFriends.Take(FBConstants.BULK_INVITE_COUNT).Select(friend => friend.Id).ToArray();
		}
		FB.AppRequest(FBConstants.INVITE_MESSAGE, to, FBConstants.INVITE_DLG_TITLE, InviteCallback);
	}

	void InviteCallback(FBResult result)
	{
		Debug.Log("Invite sent: " + result.Text);
	}
}
