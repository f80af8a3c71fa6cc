/*
 * When clicked, closes the invite view if the shared view type is inviteView; otherwise closes the
 * cFriendsLBView.
 */
using UnityEngine;

public class eFBUIClose : MonoBehaviour {
	public void OnClick(){
		if (cUI.refs.FBUIRefs.viewType == FBView.inviteView) {
			Singleton<cFBInviteView>.Instance.Close ();
		} else {
			Singleton<cFriendsLBView>.Instance.Close ();
		}
	}
}
