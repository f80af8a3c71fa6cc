/*
 * Shop tests: opening the shop kit, sale and weekend pricing, bundles, the free shop, camera snap,
 * failed purchases and what each paid product gives. Before each test the constructor resets the
 * world, makes the dialogs, initialises cShop, clears the weekend sale and the free-shop redirect,
 * and makes the shop the active screen, so tests start from regular prices. OpenShop builds a kit,
 * prices every tab and passes the kit to cShop.OnOpen.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
	readonly cHudDialogs dialogs;

	public ShopTests()
	{
		World.Reset();
		dialogs = World.Make<cHudDialogs>();
		cShop.Initialize();
		cSaleSettings.isWeekendSale = 0;
		cShop.isFreeShopRedirect = false;
		cUI.activeId = cUI.UI.shop;
	}

	/// <summary>
	/// Read from the clock, so the bundle test takes a shorter path on Saturday and Sunday.
	/// </summary>
	static bool IsWeekend
	{
		get { return DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday; }
	}

	static void SaleEvent(bool running)
	{
		// A sale event counts as running while EventSaleEndTime lies ahead: an hour ahead means
		// running, and 0 means none.
		cMasterPrefs.Instance.EventSaleEndTime = running ? cUtils.ConvertFromTimeToUnix(DateTime.Now) + 3600 : 0;
	}

	/// <summary>
	/// A shop kit with four tabs in each list, each priced $4.99 for 300, opened.
	/// </summary>
	static pUIShopReferences OpenShop(Action<pUIShopReferences> setUp = null)
	{
		GameObject kit = new GameObject("Kit");
		pUIShopReferences refs = World.Make<pUIShopReferences>("UIShopReferences");
		// The references object is made a child of the kit, since cShop.OnOpen is handed the kit
		// and not the references.
		refs.transform.parent = kit.transform;
		refs.camera.AddComponent<Camera>();
		foreach (pShopTab[] tabs in new[] { refs.coinsTabs, refs.bucksTabs, refs.TokensTabs, refs.potionsTabs, refs.goldBarsTabs })
		{
			foreach (pShopTab tab in tabs)
			{
				tab.price = 4.99f;
				tab.Qunatity = 300;
			}
		}
		// setUp runs after pricing and before OnOpen, so whatever it changes is in place when the
		// shop opens.
		if (setUp != null)
		{
			setUp(refs);
		}
		cShop.OnOpen(kit);
		return refs;
	}

	[Theory]
	[InlineData(true, "$3.99", "50% Extra")]
	[InlineData(false, "$4.99", "20% Extra")]
	public void OpeningTheShopShowsCountsAndPricesTheTabs(bool saleEvent, string price, string extra)
	{
		cMasterPrefs.Instance.Coins = 120;
		cMasterPrefs.Instance.GoldBars = 7;
		SaleEvent(saleEvent);

		pUIShopReferences refs = OpenShop();

		Assert.Equal(new[] { "120", "7" }, new[] { refs.lblCoins.text, refs.lblGoldBars.text });
		Assert.All(refs.potionsTabs, tab => Assert.Equal(saleEvent, tab.isSaleEnabled && tab.buyBtnValues.isSale));
		// A $4.99 tab is expected to show $3.99 with "50% Extra" during a sale event, and $4.99
		// with "20% Extra" otherwise.
		Assert.Equal(price, refs.coinsTabs[0].priceLbl.text);
		Assert.Equal(extra, refs.coinsTabs[0].percentageExtraLabel.text);
		Assert.Equal(saleEvent, refs.coinsTabs[0].cutPrice.activeSelf);
		Assert.Equal(saleEvent, refs.coinsTabs[0].saleBanner.activeSelf);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WeekendSaleTakesTheHalfThatFitsThePlayer(bool paid)
	{
		cSaleSettings.isWeekendSale = 1;
		cMasterPrefs.Instance.PaidUserEventSent = paid;
		SaleEvent(true);

		pUIShopReferences refs = OpenShop();

		foreach (pShopTab[] tabs in new[] { refs.coinsTabs, refs.bucksTabs, refs.TokensTabs, refs.potionsTabs, refs.goldBarsTabs })
		{
			// Each list has four tabs. A paying player gets the sale on the first two, and any
			// other player on the last two.
			Assert.Equal(new[] { paid, paid, !paid, !paid }, Array.ConvertAll(tabs, tab => tab.isSaleEnabled));
		}
	}

	[Fact]
	public void BundlesFollowTheSaleAndTheLowStock()
	{
		SaleEvent(true);
		pUIShopReferences refs = OpenShop();
		Assert.True(refs.eBundle.activeSelf);
		// During a sale the E bundle shows 300 coins, 30 bucks, 6 potions and 15 tokens for $9.99.
		Assert.Equal(new[] { "300", "30", "6", "15", "$9.99" }, new[] { refs.eBundleItemLblCoins.text, refs.eBundleItemLblBucks.text, refs.eBundleItemLblPotions.text, refs.eBundleItemLblTokens.text, refs.eBundleItemLblPrice.text });
		if (IsWeekend)
		{
			return; // on a weekend every player gets the E bundle
		}

		SaleEvent(false);
		refs = OpenShop();
		Assert.True(refs.iBundle.activeSelf);
		Assert.Equal(new[] { "3", "15", "potion_bottom", "bottom_buck_icon" }, new[] { refs.iBundleItemLbl2.text, refs.iBundleItemLbl3.text, refs.iBundleItemImg2.spriteName, refs.iBundleItemImg3.spriteName });
		Assert.Equal(-228f, refs.bottomRightBound.transform.localPosition.y);

		cMasterPrefs.Instance.InstantKarmaCount = cMasterPrefs.Instance.Dollars = cMasterPrefs.Instance.SpinTokens = cMasterPrefs.Instance.GoldBars = 500;
		refs = OpenShop();
		Assert.False(refs.iBundle.activeSelf || refs.eBundle.activeSelf);
		Assert.Equal(-381f, refs.bottomRightBound.transform.localPosition.y);
	}

	[Fact]
	public void FreeShopOpensInsteadOfTheShopAndGivesItBack()
	{
		// Boot runs first because the free shop is checked after a video is shown through the ads
		// manager.
		World.Boot();
		cShop.isFreeShopRedirect = true;
		pUIShopReferences refs = OpenShop();
		Assert.True(refs.offerWallUI.activeSelf && cShop.isFreeShopOpen);
		Assert.False(refs.scrollUI.activeSelf || refs.dragComp.enabled || refs.freeShopDefaultBanner.activeSelf);
		Assert.Equal("Free_shop_title", refs.title.spriteName);
		Assert.Equal(38f / 255f, refs.camera.GetComponent<Camera>().backgroundColor.g);

		// After the only video is used up, reopening the free shop is expected to show the default
		// banner.
		cAdsManager.Instance.ShowAds(AdPlacement.HUD, RewardType.Coins);
		cFreeShop.OnOpen();
		Assert.True(refs.freeShopDefaultBanner.activeSelf);

		cShop.HideFreeShopUI();
		Assert.True(refs.scrollUI.activeSelf && refs.dragComp.enabled);
		Assert.Equal("title", refs.title.spriteName);

		// OnClose clears refs and both free-shop flags, so the next open starts fresh.
		cShop.OnClose();
		Assert.Null(cShop.refs);
		Assert.False(cShop.isFreeShopRedirect || cShop.isFreeShopOpen);
	}

	[Fact]
	public void CameraSnapMovesTheViewToTheTab()
	{
		cShop.SetCameraSnap(ShopCameraSnapTabs.bucks);
		// The bucks tab title is placed at y -500 before opening. After one frame the drag view is
		// expected at -500.6, compared to three decimals.
		pUIShopReferences refs = OpenShop(kit => kit.tabTitles[1].transform.position = new Vector3(0f, -500f, 0f));
		Engine.Frame();
		Assert.Equal(-500.6f, refs.dragComp.transform.position.y, 3);
	}

	[Fact]
	public void UnpaidBuyIsRefusedByTheStore()
	{
		// Buy300Coins(true) asks for product 5 at 3.99. The store refuses it, so Error! is shown
		// and the waiter is hidden.
		cShop.Buy300Coins(true);
		Assert.Contains("Bank IAP Try {\"product\":\"" + cShop.productIds[5] + "\"}", World.Log);
		Assert.Equal(3.99f, cShop.currentItemPrice);
		Assert.Contains("Bank IAP Failed", World.Log);
		Assert.Equal("Error!", dialogs.messageTitle.text);
		Assert.False(dialogs.waiter.activeSelf);

		// A failure with error code 3 shows the Google Sign-In message instead.
		MSShopManager.purchaseFailedListeners(new MSShopTranResult { errorCode = 3 });
		Assert.Equal("Google Sign-In", dialogs.messageTitle.text);

		// The waiter is turned on first so the cancel can be seen to hide it.
		cHudDialogs.EnableWaiter();
		MSShopManager.purchaseCanceledListeners();
		Assert.False(dialogs.waiter.activeSelf);

		// When offline, a buy stops at Network Error without leaving the waiter up.
		Application.internetReachability = NetworkReachability.NotReachable;
		cShop.Buy10Bucks();
		Assert.Equal("Network Error", dialogs.messageTitle.text);
		Assert.False(dialogs.waiter.activeSelf);
	}

	/// <summary>
	/// Worked rows: product 8 gives 4000 coins, 5 potions and 25 gold bars. Products 35 and 36 give
	/// the same 600 coins, 50 bucks, 30 tokens, 12 potions and 300 gold bars.
	/// </summary>
	[Theory]
	[InlineData(0, 50, 0, 0, 0, 0)]
	[InlineData(8, 4000, 0, 0, 5, 25)]
	[InlineData(13, 250, 200, 0, 10, 0)]
	[InlineData(19, 0, 0, 100, 5, 100)]
	[InlineData(24, 0, 0, 0, 4, 0)]
	[InlineData(32, 0, 0, 5, 10, 1200)]
	[InlineData(33, 150, 15, 0, 3, 0)]
	[InlineData(34, 300, 30, 15, 6, 0)]
	[InlineData(35, 600, 50, 30, 12, 300)]
	[InlineData(36, 600, 50, 30, 12, 300)]
	public void PaidPurchasePaysWhatTheProductGives(int product, int coins, int bucks, int tokens, int potions, int goldBars)
	{
		pUIShopReferences refs = OpenShop();
		// A queue of 3 potions and 15 bucks is left for the purchase to find.
		gSimulation.bundleItemsInBuyQueue = new[] { new mBundleItems { itemType = mBundleItems.ItemType.potion, value = 3 }, new mBundleItems { itemType = mBundleItems.ItemType.bucks, value = 15 } };
		// The prefs file is deleted so that its return proves the purchase saved PlayerPrefs.
		File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"));

		// World.Run lets the purchase's post reach the server, which is checked through
		// purchases[0].
		MSShopManager.PurchaseVerifiedCE(new MSIAPDetail { productID = cShop.productIds[product], receipt = "receipt" }, true);
		World.Run();

		cMasterPrefs prefs = cMasterPrefs.Instance;
		Assert.Equal(new[] { coins, bucks, tokens, potions, goldBars }, new[] { prefs.Coins, prefs.Dollars, prefs.SpinTokens, prefs.InstantKarmaCount, prefs.GoldBars });
		Assert.Equal(coins.ToString(), refs.lblCoins.text);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
		Assert.Equal(cShop.productIds[product], World.server.purchases[0]["pid"]);
		Assert.Contains("Analytics event: User Paid", World.Log);
		Assert.Contains("Analytics event: Bank IAP Success {\"product\":\"" + cShop.productIds[product], World.Log);
		Assert.Contains("Sound: Sounds/coinBuyComplete", World.Log);
	}

	[Fact]
	public void BronzeKeyRevealsAQuestCellAndOpensTheCard()
	{
		cQuest quest = World.Make<cQuest>();
		cUI.activeId = cUI.UI.mainMenu;
		cMasterPrefs.Instance.PaidUserEventSent = true;
		// With table 1 and current card 2, the bronze key (product 22) is expected to reveal a
		// cell under QuestCellsRevealed_1_2 and open card 3. Because PaidUserEventSent is already
		// set, no User Paid event is logged.
		cMasterPrefs.Instance.CurrentQuestCard = 2;
		cQuestCard.cardsTableId = 1;

		MSShopManager.PurchaseVerifiedCE(new MSIAPDetail { productID = cShop.productIds[22], receipt = "receipt" }, true);

		Assert.Equal(1, PlayerPrefs.GetInt("QuestCellsRevealed_1_2"));
		Assert.True(quest.cardView.activeSelf);
		Assert.Equal("Card 3", quest.cardLabel.text);
		Assert.DoesNotContain("User Paid", World.Log);
	}
}
