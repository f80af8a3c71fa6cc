/*
 * Shared constants for Facebook posts and invites: dictionary key names, share dialog and post
 * texts, share image links and invite batch values.
 */
using UnityEngine;

public static class FBConstants
{
	// NEVER CHANGE ANYTHING BELOW THIS LINE ******************************************************************

	public const string KEY_NAME = "name";
	public const string KEY_FIRST_NAME = "first_name";
	public const string KEY_ID = "id";
	public const string KEY_DATA = "data";
	public const string KEY_FRIENDS = "friends";
	public const string KEY_SCORES = "scores";
	public const string KEY_SCORE = "score";

	public const string KEY_APPLICATION = "application";
	public const string KEY_PICTURE = "picture";
	public const string KEY_URL = "url";
	public const string FB_APP_LINK_ID = "YOUR_FB_APP_LINK_ID";

	public const string KEY_LEVELUP_IMAGE_LINK = "level_up_share_image_link";
	public const string KEY_SCORE_IMAGE_LINK = "score_share_image_link";

	/// <summary>
	/// The texts and links below are static fields, not const, so other code can reassign them at
	/// run time.
	/// </summary>
	public static string POST_IMAGE_DLG_DESC_LEVELUP = "You just Leveled up!";
	public static string POST_IMAGE_DLG_DESC_SCORE_TAKEOVER = "You just overtook\nPLAYER_NAME's Score!";

	public static string POST_IMAGE_MESSAGE_LEVELUP = "I just leveled up in Haunted Party: Coin Pusher.\nCan you beat me?";
	public static string POST_IMAGE_MESSAGE_SCORE_TAKEOVER = "I just overtook PLAYER_NAME's Score. Can you beat my score?";

	public static string LEVELUP_SHARE_IMAGE_LINK = "http://settings.example/images/fb.png";
	public static string SCORE_SHARE_IMAGE_LINK = "https://settings.example/images/vs.jpg";

	public const int BULK_INVITE_CELL_INTERVAL = 10;
	public const int BULK_INVITE_COUNT = 50;
	public const string BULK_INVITE_CELL_ID = "0";
	public const string INVITE_DLG_TITLE = "Haunted Party";

	public const string INVITE_MESSAGE = "With new prizes, power-ups, quests, upgrade and more";

	/// <summary>
	/// Equals the PLAYER_NAME token spelled inside both score takeover texts, so changing one means
	/// changing those texts too.
	/// </summary>
	public const string KEY_PLAYER_NAME = "PLAYER_NAME";

	//******************************************************************
}
