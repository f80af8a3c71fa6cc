/*
 * When clicked, sends an invite for the Id held in this cell's references.
 */
using UnityEngine;

public class eFBInviteCell : MonoBehaviour {

	public rFBInviteScrollCell refs;

	public void OnClick(){
		Singleton<cFBInviteFriends>.Instance.SendInvite (refs.Id);
	}
}
