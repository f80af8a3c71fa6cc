// Stand-in for the AdMob rewarded-video plug-in (an ad network, not rebuilt here): a request
// loads one video at once, and playing it uses it up and reports the reward.
using UnityEngine;

public class AdMobController
{
	bool videoLoaded;

	public void RequestRewardBasedVideo()
	{
		Debug.Log("AdMob: rewarded video requested and loaded");
		videoLoaded = true;
	}

	public bool isVideoAdAvailable()
	{
		return videoLoaded;
	}

	public void ShowVideoAds()
	{
		Debug.Log("AdMob: rewarded video played to the end");
		videoLoaded = false;
		cAdsManager.Instance.GiveRewardOnVideoSuccess();
	}
}
