/*
 * When clicked, opens the same cFriendsLBView singleton that eFBFriendsLB opens.
 */
using UnityEngine;

public class eHudFBScoresClick : MonoBehaviour {

	public void OnClick(){
		Singleton<cFriendsLBView>.Instance.Open ();
	}
}
