/*
 * Groups the friends and invite panel references: the scroll view, camera, grid, cells, title and
 * three score cells. viewType is an FBView value that marks which panel is showing.
 */
using UnityEngine;

public class rFBUI : MonoBehaviour {
	public FBView viewType;
	public GameObject UI;
	public GameObject ScrollView;
	public UIDraggableCamera scrollCamera;
	public GameObject hudScoresView;
	public GameObject ConnectFBBtn;
	public UIGrid uiGrid;
	public GameObject cell;
	public GameObject inviteCell;
	public GameObject scrollDetector;
	public UILabel title;
	public rHudScoreCell top;
	public rHudScoreCell mid;
	public rHudScoreCell bottom;
	public TweenAlpha[] labelsTweenAlpha;
}
