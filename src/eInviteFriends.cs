/*
 * When clicked, shows the invite view only if the network check passes; otherwise it shows the
 * internet-required dialog.
 */
using UnityEngine;

public class eInviteFriends : MonoBehaviour {
	public void OnClick(){
		if (cUtils.IsNetWorkAvailable()) {
			Singleton<cFBInviteFriends>.Instance.ShowInviteView ();
		} else {
			cHudDialogs.ShowInternetRequiredDlg();
		}
	}
}
