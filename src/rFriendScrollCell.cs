/*
 * Holds a friend row's name and score labels and its background sprite.
 */
using UnityEngine;

public class rFriendScrollCell : MonoBehaviour {
	public UILabel name;
	public UILabel score;
	public UISprite cellBg;
}
