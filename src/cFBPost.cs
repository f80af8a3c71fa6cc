/*
 * Copies the level-up and score share-image links from general settings into FBConstants. A link
 * whose key is absent stays unchanged, and each value is stored as its ToString text.
 */
using System.Collections.Generic;

public class cFBPost : Singleton<cFBPost>
{
	/// <summary>
	/// Takes the share-image links that general_settings gives.
	/// </summary>
	public void SetShareImagesLinks(Dictionary<string, object> generalSettings)
	{
		if (generalSettings.ContainsKey(FBConstants.KEY_LEVELUP_IMAGE_LINK))
		{
			FBConstants.LEVELUP_SHARE_IMAGE_LINK = generalSettings[FBConstants.KEY_LEVELUP_IMAGE_LINK].ToString();
		}
		if (generalSettings.ContainsKey(FBConstants.KEY_SCORE_IMAGE_LINK))
		{
			FBConstants.SCORE_SHARE_IMAGE_LINK = generalSettings[FBConstants.KEY_SCORE_IMAGE_LINK].ToString();
		}
	}
}
