/*
 * Opens the shared cFriendsLBView instance when clicked.
 */
using UnityEngine;

public class eFBFriendsLB : MonoBehaviour {

	public void OnClick(){
		Singleton<cFriendsLBView>.Instance.Open ();
	}
}
