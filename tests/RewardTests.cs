/*
 * Tests of rewards: rewarded videos shown through cAdsManager.ShowAds, flying-box gifts, the
 * Tapdaq cross promotion and the karma dialog's video button. Each test checks the balance in
 * cMasterPrefs, the text of the cLabNotification label and the World log. The constructor resets
 * the world and makes the notification and the dialogs before each test, so both exist when a
 * reward is paid.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RewardTests
{
	readonly cLabNotification notification;
	readonly cHudDialogs dialogs;

	public RewardTests()
	{
		World.Reset();
		notification = World.Make<cLabNotification>();
		dialogs = World.Make<cHudDialogs>();
	}

	/// <summary>
	/// Picks the balance by the enum's numeric value, so RewardType must keep the order Coins,
	/// Bucks, GoldBars, SpinTokens, Potions. For example, Bucks (1) reads Dollars and Potions (4)
	/// reads InstantKarmaCount.
	/// </summary>
	static int Amount(RewardType type)
	{
		cMasterPrefs prefs = cMasterPrefs.Instance;
		int[] amounts = { prefs.Coins, prefs.Dollars, prefs.GoldBars, prefs.SpinTokens, prefs.InstantKarmaCount };
		return amounts[(int)type];
	}

	[Theory]
	[InlineData(RewardType.Coins, AdPlacement.HUD, 20)]
	[InlineData(RewardType.Bucks, AdPlacement.GetMoreHUD, 2)]
	[InlineData(RewardType.GoldBars, AdPlacement.GetMoreHUD, 15)]
	[InlineData(RewardType.SpinTokens, AdPlacement.HUD, 1)]
	[InlineData(RewardType.Potions, AdPlacement.HUD, 1)]
	public void RewardedVideoPaysTheVideoTable(RewardType type, AdPlacement placement, int amount)
	{
		// The prize dialog is made before Boot so its labels exist when the reward lands. Only
		// Bucks and GoldBars are expected to write them, as "2" and "15".
		cuUpcomingPrize prize = World.Make<cuUpcomingPrize>("change_prize_dlg_group");
		World.Boot();

		cAdsManager.Instance.ShowAds(placement, type);

		Assert.Equal(amount, Amount(type));
		Assert.Equal("+" + amount + " " + type, notification.label.text);
		Assert.Contains("Analytics event: Ad Impression {\"placement\":\"" + placement + "\",\"type\":\"" + type + "\"}", World.Log);
		// Only a potion video sets VideoForPotionTimeStamp; the karma dialog test below reads that
		// stamp.
		Assert.Equal(type == RewardType.Potions, cMasterPrefs.Instance.VideoForPotionTimeStamp > 0);
		Assert.Equal(type == RewardType.Bucks ? "2" : string.Empty, prize.usersBucks.text);
		Assert.Equal(type == RewardType.GoldBars ? "15" : string.Empty, prize.usersGoldBars.text);
	}

	[Fact]
	public void VideoRewardsUpdateTheScreenThatIsUp()
	{
		cSlot slot = World.Make<cSlot>();
		cWheel wheel = World.Make<cWheel>();
		World.Boot();

		// cUI.activeId, and later cHudDialogs.currentDialogId, choose which screen's label the
		// reward refreshes.
		cUI.activeId = cUI.UI.slotMachine;
		cAdsManager.Instance.ShowAds(AdPlacement.HUD, RewardType.GoldBars);
		Assert.False(slot.watchVideoBtn.activeSelf);

		// One show uses up the loaded video, so PreLoadAds runs before each further show.
		cAdsManager.Instance.PreLoadAds();
		cUI.activeId = cUI.UI.grandWheel;
		cAdsManager.Instance.ShowAds(AdPlacement.HUD, RewardType.SpinTokens);
		Assert.Equal("1", wheel.spinTokensLabel.text);

		cAdsManager.Instance.PreLoadAds();
		cHudDialogs.currentDialogId = mHudDialogs.DialogId.intantKarmaDialog;
		cAdsManager.Instance.ShowAds(AdPlacement.HUD, RewardType.Potions);
		Assert.Equal("1", dialogs.karmaPotionCount.text);
	}

	[Fact]
	public void WithoutInternetOrVideoNothingIsPaid()
	{
		World.Boot();
		Application.internetReachability = NetworkReachability.NotReachable;
		cAdsManager.Instance.ShowAds(AdPlacement.HUD, RewardType.Coins);
		Assert.Equal("No Internet", dialogs.messageTitle.text);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The first show pays 20 coins. The second finds no video left, so No Video is shown and
		// the balance stays at 20.
		cAdsManager.Instance.ShowAds(AdPlacement.HUD, RewardType.Coins);
		cAdsManager.Instance.ShowAds(AdPlacement.HUD, RewardType.Coins);
		Assert.Equal("No Video", dialogs.messageTitle.text);
		Assert.Equal(20, cMasterPrefs.Instance.Coins);
	}

	[Theory]
	[InlineData(RewardType.Coins, 5)]
	[InlineData(RewardType.Bucks, 2)]
	[InlineData(RewardType.GoldBars, 5)]
	[InlineData(RewardType.SpinTokens, 1)]
	[InlineData(RewardType.Potions, 1)]
	public void FlyingBoxClickPaysTheGiftTable(RewardType type, int amount)
	{
		World.Boot();
		// rewardType is set before the click. The gift table pays less than the video table for
		// coins and gold bars (5 each here, against 20 and 15).
		World.Make<cFlyingBox>("box").rewardType = type;

		GameObject.Find("box").SendMessage("OnClick");

		Assert.Equal(amount, Amount(type));
		Assert.Equal("+" + amount + " " + type, notification.label.text);
		// A gift is not an ad, so no impression is logged and no potion stamp is set.
		Assert.DoesNotContain("Ad Impression", World.Log);
		Assert.Equal(0, cMasterPrefs.Instance.VideoForPotionTimeStamp);
	}

	[Fact]
	public void CrossPromotionTakesItsSettingsAndShowsOneInterstitial()
	{
		World.Boot();
		TapdaqSettings settings = GameObject.Find("TapdaqAds").GetComponent<TapdaqSettings>();
		// With ShowCrossPromoAds left false, boot still copies the Tapdaq id, key, frequency and
		// duration into TapdaqSettings, but no interstitial is shown.
		Assert.Equal(new object[] { "YOUR_TAPDAQ_APP_ID", "YOUR_TAPDAQ_CLIENT_KEY", 10, 2 }, new object[] { settings.ios_applicationID, settings.ios_clientKey, settings.frequency, settings.duration });
		Assert.Equal("tapdaq", cMasterPrefs.Instance.CrossPromoType);
		Assert.DoesNotContain("interstitial shown", World.Log);
		World.Reset();

		// On the second boot, with ShowCrossPromoAds set, exactly one "interstitial shown" line
		// must appear in the log across the boot and the availability callback. Regex counts those
		// lines.
		cMasterPrefs.Instance.ShowCrossPromoAds = true;
		World.Boot();
		Tapdaq.hasInterstitialsAvailableForOrientation("portrait");
		Assert.Single(Regex.Matches(World.Log, "Tapdaq: interstitial shown"));
		Assert.Contains("DidDisplayInterstitial", World.Log);

		Tapdaq.didClickInterstitial();
		Assert.True(cMasterPrefs.Instance.GiveTapdaqReward);
		Assert.True(cMasterPrefs.Instance.UserClickedCrossPromoAds);
	}

	[Fact]
	public void PendingCrossPromotionRewardIsPaidOnTheNextStart()
	{
		// A pending GiveTapdaqReward set before boot is paid once, as 20 coins with applause, and
		// the flag is cleared.
		cMasterPrefs.Instance.GiveTapdaqReward = true;
		World.Boot();

		Assert.Equal(20, cMasterPrefs.Instance.Coins);
		Assert.Contains("Sound: Sounds/applause", World.Log);
		Assert.False(cMasterPrefs.Instance.GiveTapdaqReward);
	}

	[Theory]
	[InlineData(47, false, 680f)]
	[InlineData(49, true, 1f)]
	public void KarmaDialogHidesItsVideoButtonFor48HoursAfterAPotionVideo(int hoursAgo, bool buttonShown, float height)
	{
		// The stamp is placed 47 or 49 hours back. Within 48 hours the button is hidden and the
		// background's y scale is 680; past 48 hours the button shows and the scale is 1.
		cMasterPrefs.Instance.VideoForPotionTimeStamp = cUtils.ConvertFromTimeToUnix(DateTime.Now.AddHours(-hoursAgo));
		AdsOnInstantKarmaDlg dialog = World.Make<AdsOnInstantKarmaDlg>();
		// The dialog is turned off and then on so that its enable handler reads the stamp.
		dialog.gameObject.SetActive(false);

		dialog.gameObject.SetActive(true);

		Assert.Equal(buttonShown, dialog.ad_Btn.activeSelf);
		Assert.Equal(height, dialog.background.transform.localScale.y);
	}
}
