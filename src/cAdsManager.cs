/*
 * Persistent rewarded-video manager around AdMobController. ShowAds records the placement and
 * reward type, and GiveRewardOnVideoSuccess broadcasts them through OnVideoAdFinished, which
 * RewardController turns into currency. GivePendingReward broadcasts a Coins reward at the HUD
 * placement for a cross-promo click saved by cTapdaqAds. It then clears the flag so the reward is
 * paid once.
 */
using UnityEngine;
using System;

public class cAdsManager : MonoBehaviour
{
	public static System.Action<AdPlacement,RewardType>OnVideoAdFinished;

	private AdMobController _adMobController;
	private AdPlacement	_placement;
	private RewardType _rewardType;

	public cMicrosoftAds microsoftAds;

	private static cAdsManager instance;

	cAdsManager ()
	{
		
	}

	private void InitilizeSdks ()
	{
		_adMobController = new AdMobController();
	}

	/// <summary>
	/// InitilizeSdks must run before PreLoadAds, which uses the controller it creates.
	/// </summary>
	void Start ()
	{
		DontDestroyOnLoad (gameObject);
		SetReference ();
		InitilizeSdks ();
		PreLoadAds ();
	}

	/// <summary>
	/// Finds the scene's cAdsManager on first access and caches it.
	/// </summary>
	public static cAdsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(cAdsManager)) as cAdsManager;
			}
			return instance;
		}
	}

	public void GivePendingReward ()
	{
		if (cMasterPrefs.Instance.GiveTapdaqReward == true) 
		{
			Debug.Log (".................REWARD..............");
			cAdsManager.Instance.GiveRewardOnCrossPromoSuccess ();
			cAudio.PlaySound (cAudio.Sound.applause);
			cMasterPrefs.Instance.GiveTapdaqReward = false;
        	}
	}

	void GiveRewardOnCrossPromoSuccess ()
	{
		cAdsManager.OnVideoAdFinished (AdPlacement.HUD, RewardType.Coins);
	}

    public void GiveRewardOnVideoSuccess ()
    {
		cAdsManager.OnVideoAdFinished (_placement, _rewardType);
    }

    void NoVideoAvailableToShow ()
    {
        cFreeShop.NoVideoAvailable();
    }

    void NoInternetAccess ()
    {
        cFreeShop.NoInternetAccess();
    }

	/// <summary>
	/// Requests a new video only when none is ready; offline, isVideoAdsAvailable returns false, so
	/// a request is still made.
	/// </summary>
	public void PreLoadAds ()
	{
		if (!isVideoAdsAvailable ()) 
		{
			_adMobController.RequestRewardBasedVideo ();

		}
	}

	private bool CheckInternetAvailablity()
	{
		if(UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			NoInternetAccess();
			return false;
		}
		return true;
	}

	void SetReference ()
	{
		microsoftAds = gameObject.GetComponentInChildren<cMicrosoftAds> ();
	}

	public void ShowAds (AdPlacement placement, RewardType rewardType)
	{
		// Stored before the checks, so the later success callback reports this placement and type.
		_placement = placement;
		_rewardType = rewardType;

		if(!CheckInternetAvailablity())
			return ;

		if ( _adMobController.isVideoAdAvailable())
		{
			_adMobController.ShowVideoAds ();
		}
		else
		{
			Debug.Log("Showing ad not available");
			NoVideoAvailableToShow();
		}
	}

	public bool isVideoAdsAvailable ()
	{
		if(NetworkReachability.NotReachable == UnityEngine.Application.internetReachability)
		{
			return false;
		}

		return _adMobController.isVideoAdAvailable ();
	}
}
