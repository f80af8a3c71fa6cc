/*
 * Credits in-game currency after a rewarded video ends or a flying box is clicked. Each handler
 * first has RewardSetter overwrite the shared amount dictionary with that source's table.
 * GiveReward then credits cData and refreshes the screen showing that balance, and ShowReward
 * shows a notification for the same amount. Because the dictionary is refilled on every event, a
 * Coins reward pays 20 from a video but 5 from a flying box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds a reward type and amount; both constructors are private, so instances can only be made
/// inside the class, and GetReward returns the same object.
/// </summary>
public class AdReward
{
	private RewardType _rewardType;
	private int _amount;

	private AdReward()
	{
		_rewardType = RewardType.Coins;
		_amount = 0;
	}

	private AdReward(RewardType type, int amount)
	{
		_rewardType = type;
		_amount = amount;
	}

	public AdReward GetReward()
	{
		return this;
	}
}

public class RewardController : MonoBehaviour
{
	/// <summary>
	/// Always holds all five amounts from the most recent RewardSetter call.
	/// </summary>
	private Dictionary<RewardType, int> _rewardDict;
	private RewardSetter m_RewardSetter;

	public static System.Action OnRewrdReceived;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
		_rewardDict = new Dictionary<RewardType, int>();
		m_RewardSetter = new RewardSetter();
	}

    void OnEnable()
    {
		cFlyingBox.OnFlyingBoxRewardReceived += OnFlyingBoxClicked;
		cAdsManager.OnVideoAdFinished += AdFinished;
    }

    void OnDisable()
    {
		cFlyingBox.OnFlyingBoxRewardReceived -= OnFlyingBoxClicked;
		cAdsManager.OnVideoAdFinished -= AdFinished;
    }

//===================================================== Handlers
    private void OnFlyingBoxClicked(RewardType rewardType)
 	{
		 // Flying-box rewards use the gift table and report placement Fairy, which never equals
		 // GetMoreHUD, so no upcoming-prize label is refreshed and no timestamp or analytics are
		 // sent.
		 m_RewardSetter.SetFreeRewards(_rewardDict);
	 	GiveReward(AdPlacement.Fairy, rewardType);
		 ShowReward(rewardType);
	}
	
	private void AdFinished(AdPlacement placement, RewardType rewardType)
	{
		// The video table must be loaded before GiveReward and ShowReward read the dictionary.
		m_RewardSetter.SetVideoRewards(_rewardDict);
		SetTimeStampForPotion(rewardType);
		GiveReward(placement, rewardType);
		ShowReward(rewardType);
		SendAnalyticsEvent(placement, rewardType);
	}

	/// <summary>
	/// Reward types without a case credit nothing; each case adds the amount, then updates only the
	/// UI currently showing that currency.
	/// </summary>
	private void GiveReward(AdPlacement placement, RewardType rewardType)
	{
		switch (rewardType) {
		case RewardType.Bucks:
			cData.AddBucks (_rewardDict [rewardType]);
			if (cUI.activeId == cUI.UI.mainMenu && placement == AdPlacement.GetMoreHUD)
			{
				cuUpcomingPrize upcomingPrizeUI = GameObject.Find ("change_prize_dlg_group").GetComponent<cuUpcomingPrize> ();
				upcomingPrizeUI.usersBucks.text = cMasterPrefs.Instance.Dollars.ToString();
			}
			break;
		case RewardType.Coins:
			cData.AddCoins (_rewardDict [rewardType]);
			break;
		case RewardType.GoldBars:
			cData.AddGoldbars (_rewardDict [rewardType]);
			if (cUI.activeId == cUI.UI.slotMachine)
			{
				cSlot.UpdateWatchVideoButtonState ();
			}
			else if(cUI.activeId == cUI.UI.mainMenu  && placement == AdPlacement.GetMoreHUD)
			{
				cuUpcomingPrize upcomingPrizeUI = GameObject.Find ("change_prize_dlg_group").GetComponent<cuUpcomingPrize> ();
				upcomingPrizeUI.usersGoldBars.text = cMasterPrefs.Instance.GoldBars.ToString();
			}
			break;
		case RewardType.SpinTokens:
			cData.AddSpinTokens (_rewardDict [rewardType]);
			if (cUI.activeId == cUI.UI.grandWheel)
			{
				cWheel.UpdateNewsFeed ();
			}
			break;
		case RewardType.Potions:
			cData.AddPotions (_rewardDict [rewardType]);
			if (cHudDialogs.currentDialogId == mHudDialogs.DialogId.intantKarmaDialog)
			{
				cHudDialogs.UpdateInstantKarmaDialogCurrency();
			}
			break;
		}
	}

	private void ShowReward(RewardType rewardType)
	{
		// Shows the amount GiveReward just credited, since both read the dictionary filled by the
		// current handler.
		cLabNotification.showOfferNotification (_rewardDict [rewardType], rewardType);
	}

	private void SendAnalyticsEvent(AdPlacement placement, RewardType rewardType)
	{
		cAnalyticsInterface.AdImpression(placement, rewardType);
	}

	/// <summary>
	/// Sets the time stamp for video for instant karma potion.
	/// </summary>
	/// <param name="rewardType">Reward type.</param>
	private void SetTimeStampForPotion (RewardType rewardType)
	{
		// AdsOnInstantKarmaDlg.UpdateDialog compares this stamp with the current Unix time and
		// hides its watch-video button for 48 * 60 * 60 = 172800 seconds afterwards.
		if (rewardType == RewardType.Potions) 
		{
			cMasterPrefs.Instance.VideoForPotionTimeStamp = cUtils.ConvertFromTimeToUnix(System.DateTime.Now);
		}
	}
//===================================================== Handlers ends
}

public class RewardSetter
{
	int videoCoinReward = 20;
	int videoGoldBarReward = 15;
	int videoPotionReward = 1;
	int videoSpinReward = 1;
	int videoBuckReward = 2;

	int giftCoinReward = 5;
	int giftGoldBarReward = 5;
	int giftSpinReward = 1;
	int giftBuckReward = 2;
	int giftPotionReward = 1;

	public void SetVideoRewards(IDictionary<RewardType, int> data)
	{
		data[RewardType.Coins] = videoCoinReward;
		data[RewardType.Bucks] = videoBuckReward;
		data[RewardType.SpinTokens] = videoSpinReward;
		data[RewardType.Potions] = videoPotionReward;
		data[RewardType.GoldBars] = videoGoldBarReward;
	}

	public void SetFreeRewards(IDictionary<RewardType, int> data)
	{
		data[RewardType.Coins] = giftCoinReward;
		data[RewardType.Bucks] = giftBuckReward;
		data[RewardType.SpinTokens] = giftSpinReward;
		data[RewardType.Potions] = giftPotionReward;
		data[RewardType.GoldBars] = giftGoldBarReward;
	}
}
