/*
 * Holds a score cell's name and score labels and background sprite.
 */
using UnityEngine;

public class rHudScoreCell : MonoBehaviour {
	public UILabel name;
	public UILabel score;
	public UISprite bgSprite;
}
