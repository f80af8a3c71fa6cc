/*
 * Holds an invite row's label, groups and Id; its click passes the Id to SendInvite.
 */
using UnityEngine;

public class rFBInviteScrollCell : MonoBehaviour {
	public UILabel name;
	public string Id;
	public GameObject bulkInviteGrp;
	public GameObject singleInviteGrp;
	public UIDragCamera dragCamera;
}
