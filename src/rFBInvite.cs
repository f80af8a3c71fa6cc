/*
 * Groups the invite panel's scene references: its view, scroll list, grid, cell object and
 * buttons.
 */
using UnityEngine;

public class rFBInvite : MonoBehaviour {
	public GameObject inviteView;
	public GameObject inviteScroll;
	public GameObject UI;
	public GameObject hudScoresView;
	public GameObject ConnectFBBtn;
	public UIGrid uiGrid;
	public GameObject cell;
	public GameObject scrollDetector;
}
