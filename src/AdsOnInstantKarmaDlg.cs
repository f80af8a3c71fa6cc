using UnityEngine;

// Toggle VIDEO button
public class AdsOnInstantKarmaDlg : MonoBehaviour
{
	public UISprite background;
	public GameObject ad_Btn;

	void OnEnable()
	{
		UpdateDialog ();
	}

	// Logic: if timeElapsed < 48 hrs --> Hide "watch video" button
	public void UpdateDialog ()
	{
		double currentTime = cUtils.ConvertFromTimeToUnix (System.DateTime.Now);
		if ((currentTime - cMasterPrefs.Instance.VideoForPotionTimeStamp) < 48 * 60 * 60)
		{
			background.transform.localScale = new Vector2(background.transform.localScale.x, 680);
			NGUITools.SetActive(ad_Btn, false);
		}
	}
}
