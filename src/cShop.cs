/*
 * Runs the in-app purchase shop as one static class that holds shared state for the open shop
 * screen. Initialize sets up the platform store and subscribes the purchase callbacks. OnOpen
 * binds the UI references and lays out sale flags, prices, bundles and scroll bounds. A Buy method
 * passes an entry of productIds and a list price to Purchase. The store later calls
 * PurchaseComplete, PurchaseFailed or PurchaseCanceled, and PurchaseComplete maps the id back to
 * rewards by the same hard-coded indices. Most methods read refs without a null check, so they
 * need OnOpen to have run and OnClose not yet to have cleared it.
 */
using System;
using UnityEngine;
using DebugUtility;
using Debug = DebugUtility.Debug;

public static class cShop
{
    /// <summary>
    /// Holds the id from the last Purchase call. The failure and cancel handlers send it to
    /// analytics, because their callbacks do not carry the product id.
    /// </summary>
    private static string currentPid = string.Empty;
    /// <summary>
    /// Holds the price given to the last Purchase call. This is the sale price when a sale variant
    /// was chosen. PurchaseComplete reports it to analytics.
    /// </summary>
    public static float currentItemPrice = 0.0f;
    /// <summary>
    /// Is set by OnOpen and set to null by OnClose. RefreshLabels and SnapCameraToTab check it for
    /// null, but most other methods dereference it directly.
    /// </summary>
    public static pUIShopReferences refs = null;

    /// <summary>
    /// Is read by OnOpen to choose the free-shop layout instead of the normal bundle layout.
    /// Initialize and OnClose reset it to false.
    /// </summary>
    public static bool isFreeShopRedirect = false;
    public static bool isFreeShopOpen = false;

    /// <summary>
    /// Holds balance thresholds for GetBundleType. Row 0 is checked before row 1. Columns follow
    /// the order potions, bucks, spin tokens, gold bars. A balance at or below a threshold makes
    /// that item a bundle candidate.
    /// </summary>
    public static int[,] itemsCheckValueLst = { { 0, 10, 0, 30 }, { 5, 100, 5, 200 } };
    /// <summary>
    /// Holds the quantity offered for each item type in the dynamic bundle, in the same column
    /// order as itemsCheckValueLst. For example, a potion is offered as 3.
    /// </summary>
    public static int[] itemsValueLst = { 3, 15, 8, 30 };
    public static bool isBundleEnabled = false;
    /// <summary>
    /// Holds the last result of GetBundleType. It is null or has two entries. BuyIBundle copies it
    /// into the purchase queue.
    /// </summary>
    public static mBundleItems[] bundleItems = null;

    /// <summary>
    /// Holds a pending one-shot scroll target. SnapCameraToTab uses it and then resets it to none.
    /// </summary>
    static ShopCameraSnapTabs shopCameraSnap = ShopCameraSnapTabs.none;
    /// <summary>
    /// Is written as a side effect of GetItemNamesFromUI. PurchaseCompletIBundle reads it right
    /// after that call.
    /// </summary>
    static int quantityFromUI = 0;

    /// <summary>
    /// Purchase logic uses fixed indices into this array. Coins are 0–8, bucks 9–15, tokens 16–21,
    /// bronze key 22, potions 23–26, gold bars 27–32 and bundles 33–36. The Buy methods pick the
    /// "_d20_" entries when isSale is true. Reordering or inserting entries changes which product
    /// each Buy method sells and what PurchaseComplete awards.
    /// </summary>
    public static string[] productIds = new string[] 
    {
        //coins
            "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d0_v50",
            "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d0_v300",
            "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d0_v650",
            "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d0_v1500",
            "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d0_v4000",
            "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d20_v300",
            "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d20_v650",
            "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d20_v1500",
            "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d20_v4000",
        //dollars
            "com.lorrevex.haunted.dozer.coin.pusher.google.partybucks_d0_v200",
            "com.lorrevex.haunted.dozer.coin.pusher.google.partybucks_d0_v30",
            "com.lorrevex.haunted.dozer.coin.pusher.google.partybucks_d0_v75",
            "com.lorrevex.haunted.dozer.coin.pusher.google.partybucks_d0_v10",
            "com.lorrevex.haunted.dozer.coin.pusher.google.partybucks_d20_v200",
            "com.lorrevex.haunted.dozer.coin.pusher.google.partybucks_d20_v30",
            "com.lorrevex.haunted.dozer.coin.pusher.google.partybucks_d20_v75",
        //token
            "com.lorrevex.haunted.dozer.coin.pusher.google.spintokens_d0_v100",
            "com.lorrevex.haunted.dozer.coin.pusher.google.spintokens_d0_v15",
            "com.lorrevex.haunted.dozer.coin.pusher.google.spintokens_d0_v35",
            "com.lorrevex.haunted.dozer.coin.pusher.google.spintokens_d20_v100",
            "com.lorrevex.haunted.dozer.coin.pusher.google.spintokens_d20_v15",
            "com.lorrevex.haunted.dozer.coin.pusher.google.spintokens_d20_v35",
        //bronze key
            "com.lorrevex.haunted.dozer.coin.pusher.google.bronzekey_d0_v1",
        //potion
            "com.lorrevex.haunted.dozer.coin.pusher.google.potions_d0_v1",
            "com.lorrevex.haunted.dozer.coin.pusher.google.potions_d0_v4",
            "com.lorrevex.haunted.dozer.coin.pusher.google.potions_d0_v15",
            "com.lorrevex.haunted.dozer.coin.pusher.google.potions_d20_v15",
        //golden bars
            "com.lorrevex.haunted.dozer.coin.pusher.google.gbars_d0_v200",
            "com.lorrevex.haunted.dozer.coin.pusher.google.gbars_d20_v200",
            "com.lorrevex.haunted.dozer.coin.pusher.google.gbars_d0_v500",
            "com.lorrevex.haunted.dozer.coin.pusher.google.gbars_d20_v500",
            "com.lorrevex.haunted.dozer.coin.pusher.google.gbars_d0_v1200",
            "com.lorrevex.haunted.dozer.coin.pusher.google.gbars_d20_v1200",
        //bundle
            "com.lorrevex.haunted.dozer.coin.pusher.google.ibundle",
            "com.lorrevex.haunted.dozer.coin.pusher.google.ebundle",
            "com.lorrevex.haunted.dozer.coin.pusher.google.bbundle",
            "com.lorrevex.haunted.dozer.coin.pusher.google.starterpack",
    };

    /// <summary>
    /// Sets up the store for the current gSimulation.platform and then subscribes this class's
    /// handlers.
    /// </summary>
    public static void Initialize()
    {

        // The iOS, Amazon and Windows Universal paths register the product id list. Google gets
        // the key instead, and WP8 gets no arguments.
        if (gSimulation.platform == gSimulation.Platform.IOS)
            MSShopManager.InitializeIOS(productIds);
        else if (gSimulation.platform == gSimulation.Platform.Google)
            MSShopManager.InitializeGoogle(gSimulation.googleKey);
        else if (gSimulation.platform == gSimulation.Platform.Amazon)
            MSShopManager.InitializeAmazon(productIds);
        else if (gSimulation.platform == gSimulation.Platform.WP8)
            MSShopManager.InitializeWP8();
        else if (gSimulation.platform == gSimulation.Platform.WindowsUniversal)
            MSShopManager.InitializeWindows(productIds);

        // Handlers are added with +=. Calling Initialize twice would subscribe each handler twice,
        // and each store event would then run it twice.
        MSShopManager.networkUnavailableListeners += NetworkUnavailable;
        MSShopManager.purchasesDisabledListeners += PurchasesDisabled;
        MSShopManager.purchaseSuccessListeners += PurchaseComplete;
        MSShopManager.purchaseFailedListeners += PurchaseFailed;
        MSShopManager.purchaseCanceledListeners += PurchaseCanceled;

        isFreeShopRedirect = false;
    }

    /// <summary>
    /// Must run after the shop kit is instantiated, because every later step reads refs found here.
    /// </summary>
    public static void OnOpen(GameObject activeKit)
    {
        refs = activeKit.transform.FindChild("UIShopReferences").GetComponent<pUIShopReferences>();

        UpdateTabTitlesTextures();
        // RefreshLabels fills values only if cUI.activeId is already the shop.
        RefreshLabels();

        Resources.UnloadUnusedAssets();
        cLoadingView.Hide();

        cAnalyticsInterface.BankOpen();

        // A redirect opens the free-shop layout and skips SetBundlesData. In that case
        // isBundleEnabled keeps whatever value it had before.
        if (isFreeShopRedirect)
        {
            ShowFreeShopUI();
            isFreeShopOpen = true;
        }
        else
        {
            SetBundlesData();
            isFreeShopOpen = false;
        }

        // Runs after SetBundlesData, because the scroll bounds depend on isBundleEnabled.
        AdjustScrollAndPrices();

        if (shopCameraSnap != ShopCameraSnapTabs.none)
            SnapCameraToTab();

        // SetSale must run before UpdateTabsUI, since UpdateTabsUI reads the isSaleEnabled flags
        // to pick prices and banners.
        SetSale();
        UpdateTabsUI();
        cAnalyticsInterface.UIOpen("Coin Shop UI Open", null);
    }
    
    /// <summary>
    /// Only ever turns sale flags on. It never clears them, so tabs start from whatever state the
    /// prefab gives them.
    /// </summary>
    public static void SetSale()
    {
        // A value of 0 means weekend sales are off, so only an active event sale marks every tab
        // of all five kinds.
        switch(cSaleSettings.isWeekendSale)
        {
            case 0:
                if (cEventsManager.IsEventSaleValid())
                {
                    for (int i = 0; i < refs.coinsTabs.Length; i++)
                    {    
                        refs.coinsTabs[i].isSaleEnabled = true;
                        refs.coinsTabs[i].buyBtnValues.isSale = true;
                    }
                    for (int i = 0; i < refs.bucksTabs.Length; i++)
                    {
                        refs.bucksTabs[i].isSaleEnabled = true;
                        refs.bucksTabs[i].buyBtnValues.isSale = true;
                    }
                    for (int i = 0; i < refs.potionsTabs.Length; i++)
                    {
                        refs.potionsTabs[i].isSaleEnabled = true;
                        refs.potionsTabs[i].buyBtnValues.isSale = true;
                    }
                    for (int i = 0; i < refs.TokensTabs.Length; i++)
                    {
                        refs.TokensTabs[i].isSaleEnabled = true;
                        refs.TokensTabs[i].buyBtnValues.isSale = true;
                    }
                    for (int i = 0; i < refs.goldBarsTabs.Length; i++)
                    {
                        refs.goldBarsTabs[i].isSaleEnabled = true;
                        refs.goldBarsTabs[i].buyBtnValues.isSale = true;
                    }
                }
                break;
            // Any other value allows a sale on weekends or during an event. Which half of each tab
            // list goes on sale depends on whether the first-payment event has been recorded.
            default:
                if (IsWeekend || cEventsManager.IsEventSaleValid())
                {
                    // For a user who has never paid, the sale covers the upper half, from Length /
                    // 2 to the end. With 5 tabs that is indices 2, 3 and 4.
                    if (cMasterPrefs.Instance.PaidUserEventSent == false)
                    {
                        for (int i = refs.coinsTabs.Length / 2; i < refs.coinsTabs.Length; i++)
                        {
                            refs.coinsTabs[i].isSaleEnabled = true;
                            refs.coinsTabs[i].buyBtnValues.isSale = true;
                        }
                        for (int i = refs.bucksTabs.Length / 2; i < refs.bucksTabs.Length; i++)
                        {
                            refs.bucksTabs[i].isSaleEnabled = true;
                            refs.bucksTabs[i].buyBtnValues.isSale = true;
                        }
                        for (int i = refs.potionsTabs.Length / 2; i < refs.potionsTabs.Length; i++)
                        {
                            refs.potionsTabs[i].isSaleEnabled = true;
                            refs.potionsTabs[i].buyBtnValues.isSale = true;
                        }
                        for (int i = refs.TokensTabs.Length / 2; i < refs.TokensTabs.Length; i++)
                        {
                            refs.TokensTabs[i].isSaleEnabled = true;
                            refs.TokensTabs[i].buyBtnValues.isSale = true;
                        }
                        for (int i = refs.goldBarsTabs.Length / 2; i < refs.goldBarsTabs.Length; i++)
                        {
                            refs.goldBarsTabs[i].isSaleEnabled = true;
                            refs.goldBarsTabs[i].buyBtnValues.isSale = true;
                        }
                    }
                    else
                    {
                        // For a paying user, the sale covers the lower half. Length / 2 is integer
                        // division before the float cast, so with 5 tabs the bound is 2 and
                        // indices 0 and 1 go on sale.
                        for (int i = 0; i < Mathf.CeilToInt((float)(refs.coinsTabs.Length / 2)); i++)
                        {
                            refs.coinsTabs[i].isSaleEnabled = true;
                            refs.coinsTabs[i].buyBtnValues.isSale = true;
                        }
                        for (int i = 0; i < Mathf.CeilToInt((float)(refs.bucksTabs.Length / 2)); i++)
                        {
                            refs.bucksTabs[i].isSaleEnabled = true;
                            refs.bucksTabs[i].buyBtnValues.isSale = true;
                        }
                        for (int i = 0; i < Mathf.CeilToInt((float)(refs.potionsTabs.Length / 2)); i++)
                        {
                            refs.potionsTabs[i].isSaleEnabled = true;
                            refs.potionsTabs[i].buyBtnValues.isSale = true;
                        }
                        for (int i = 0; i < Mathf.CeilToInt((float)(refs.TokensTabs.Length / 2)); i++)
                        {
                            refs.TokensTabs[i].isSaleEnabled = true;
                            refs.TokensTabs[i].buyBtnValues.isSale = true;
                        }
                        for (int i = 0; i < Mathf.CeilToInt((float)(refs.goldBarsTabs.Length / 2)); i++)
                        {
                            refs.goldBarsTabs[i].isSaleEnabled = true;
                            refs.goldBarsTabs[i].buyBtnValues.isSale = true;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Stores the tab to scroll to. The scroll happens on the next OnOpen, or when SnapCameraToTab
    /// is called directly.
    /// </summary>
    public static void SetCameraSnap(ShopCameraSnapTabs snap_)
    {
        shopCameraSnap = snap_;
    }

    /// <summary>
    /// Leaves the snap pending if the shop is not the active UI or the references are missing.
    /// </summary>
    public static void SnapCameraToTab()
    {
        if (cUI.activeId != cUI.UI.shop ||
            refs == null || refs.tabTitles == null ||
                refs.dragComp == null)
            return;

        // The enum value is used directly as an index into tabTitles, so enum order must match the
        // tab order in the UI.
        int tab = (int)shopCameraSnap;
        if (tab < 0 || tab >= refs.tabTitles.Length)
            return;

        Vector3 pos_cur = refs.dragComp.gameObject.transform.position;

        // Stops the drag target slightly below the tab title's y, 0.6 world units lower.
        float camera_tab_pos_adj = -0.6f;
        float dest_Y = refs.tabTitles[tab].transform.position.y + camera_tab_pos_adj;

        Vector3 pos_new = new Vector3(pos_cur.x, dest_Y, pos_cur.z);

        // Animates toward the target with a spring of strength 2. ignoreTimeScale lets it move
        // even when the game's time scale is zero.
        SpringPosition sp = SpringPosition.Begin(refs.dragComp.gameObject, pos_new, 2.0f);
        sp.ignoreTimeScale = true;
        sp.worldSpace = true;

        // Clears the request so the snap happens only once per SetCameraSnap.
        shopCameraSnap = ShopCameraSnapTabs.none;
    }

    /// <summary>
    /// Writes price labels, sale visuals and an "% Extra" bonus label for each tab. The same steps
    /// repeat for five item kinds, differing only in the units-per-dollar base.
    /// </summary>
    private static void UpdateTabsUI()
    {
        for (int i = 0; i < refs.coinsTabs.Length; i++)
        {
            float price_shop = refs.coinsTabs[i].price;
            NGUITools.SetActive(refs.coinsTabs[i].cutPrice, false);
            if (refs.coinsTabs[i].isSaleEnabled)
            {
                // The sale price is 20% off the tab's list price. For example, 4.99 becomes 4.99 −
                // 0.998 = 3.992, shown as "$3.99".
                price_shop -= ((price_shop / 100) * 20f);
                NGUITools.SetActive(refs.coinsTabs[i].cutPrice, true);
            }

            NGUITools.SetActive(refs.coinsTabs[i].saleBanner, refs.coinsTabs[i].isSaleEnabled);

            refs.coinsTabs[i].priceLbl.text = "$" + price_shop.ToString("F2");
            // The baseline is 50 coins per whole dollar, with the price rounded up. Take a
            // 300-coin tab at 4.99: the base is 50 × 5 = 250, so (300 − 250) / 250 gives "20%
            // Extra". On sale at 3.992, the base is 50 × 4 = 200, which gives "50% Extra".
            int CoinCountFrom1Dollar = 50 * (int)Mathf.Ceil(price_shop);

            float res = ((float)(refs.coinsTabs[i].Qunatity - CoinCountFrom1Dollar) / CoinCountFrom1Dollar) * 100;
            refs.coinsTabs[i].percentageExtraLabel.text = (int)res + "% Extra";
        }

        for (int i = 0; i < refs.bucksTabs.Length; i++)
        {
            float price_shop = refs.bucksTabs[i].price;
            NGUITools.SetActive(refs.bucksTabs[i].cutPrice, false);
            if (refs.bucksTabs[i].isSaleEnabled)
            {
                price_shop -= ((price_shop / 100) * 20f);
                NGUITools.SetActive(refs.bucksTabs[i].cutPrice, true);
            }

            NGUITools.SetActive(refs.bucksTabs[i].saleBanner, refs.bucksTabs[i].isSaleEnabled);

            refs.bucksTabs[i].priceLbl.text = "$" + price_shop.ToString("F2");
            // The bucks baseline is 5 per whole dollar of the rounded-up price.
            int BucksCountFrom1Dollar = 5 * (int)Mathf.Ceil(price_shop);

            float res = ((float)(refs.bucksTabs[i].Qunatity - BucksCountFrom1Dollar) / BucksCountFrom1Dollar) * 100;
            refs.bucksTabs[i].percentageExtraLabel.text = (int)res + "% Extra";
        }

        for (int i = 0; i < refs.TokensTabs.Length; i++)
        {
            float price_shop = refs.TokensTabs[i].price;
            NGUITools.SetActive(refs.TokensTabs[i].cutPrice, false);
            if (refs.TokensTabs[i].isSaleEnabled)
            {
                price_shop -= ((price_shop / 100) * 20f);
                NGUITools.SetActive(refs.TokensTabs[i].cutPrice, true);
            }

            NGUITools.SetActive(refs.TokensTabs[i].saleBanner, refs.TokensTabs[i].isSaleEnabled);

            refs.TokensTabs[i].priceLbl.text = "$" + price_shop.ToString("F2");
            // The token baseline is 3 per whole dollar of the rounded-up price.
            int TokenCountFrom1Dollar = 3 * (int)Mathf.Ceil(price_shop);

            float res = ((float)(refs.TokensTabs[i].Qunatity - TokenCountFrom1Dollar) / TokenCountFrom1Dollar) * 100;
            refs.TokensTabs[i].percentageExtraLabel.text = (int)res + "% Extra";           
        }

        for (int i = 0; i < refs.potionsTabs.Length; i++)
        {
            float price_shop = refs.potionsTabs[i].price;
            NGUITools.SetActive(refs.potionsTabs[i].cutPrice, false);
            if (refs.potionsTabs[i].isSaleEnabled)
            {
                price_shop -= ((price_shop / 100) * 20f);
                NGUITools.SetActive(refs.potionsTabs[i].cutPrice, true);
            }

            NGUITools.SetActive(refs.potionsTabs[i].saleBanner, refs.potionsTabs[i].isSaleEnabled);

            refs.potionsTabs[i].priceLbl.text = "$" + price_shop.ToString("F2");
            // The potion baseline is 1 per whole dollar of the rounded-up price. For example, 15
            // potions at 4.99 show (15 − 5) / 5 = 200% extra.
            int PortionCountFrom1Dollar = 1 * (int)Mathf.Ceil(price_shop);

            float res = ((float)(refs.potionsTabs[i].Qunatity - PortionCountFrom1Dollar) / PortionCountFrom1Dollar) * 100;
            refs.potionsTabs[i].percentageExtraLabel.text = (int)res + "% Extra";
        }

        for (int i = 0; i < refs.goldBarsTabs.Length; i++)
        {
            float price_shop = refs.goldBarsTabs[i].price;
            NGUITools.SetActive(refs.goldBarsTabs[i].cutPrice, false);
            if (refs.goldBarsTabs[i].isSaleEnabled)
            {
                price_shop -= ((price_shop / 100) * 20f);
                NGUITools.SetActive(refs.goldBarsTabs[i].cutPrice, true);
            }

            NGUITools.SetActive(refs.goldBarsTabs[i].saleBanner, refs.goldBarsTabs[i].isSaleEnabled);

            refs.goldBarsTabs[i].priceLbl.text = "$" + price_shop.ToString("F2");
            // The gold bar baseline is 30 per whole dollar of the rounded-up price. For example,
            // 200 bars at 4.99 show (200 − 150) / 150 = 33% extra after truncation to int.
            int GoldCountFrom1Dollar = 30 * (int)Mathf.Ceil(price_shop);

            float res = ((float)(refs.goldBarsTabs[i].Qunatity - GoldCountFrom1Dollar) / GoldCountFrom1Dollar) * 100;
            refs.goldBarsTabs[i].percentageExtraLabel.text = (int)res + "% Extra";
        }
    }

    /// <summary>
    /// Chooses texture names by cMasterPrefs.Instance.TableId. Table 0 returns before touching
    /// refs.
    /// </summary>
    private static void UpdateTabTitlesTextures()
    {
        string coinTexture = string.Empty;
        string backButtonTexture = string.Empty;
        switch (cMasterPrefs.Instance.TableId)
        {
            case 0: return;
            case 1:
                coinTexture = "j_main_title_all_four_tabs_bg";
                backButtonTexture = "back_button_jungle";
                break;
        }
        foreach (var go in refs.tabTitles)
        {
        }
    }

    /// <summary>
    /// Chooses between the fixed event bundle and the balance-driven bundle, and sets
    /// isBundleEnabled to match.
    /// </summary>
    public static void SetBundlesData()
    {
        // On weekends or during an event sale, shows the fixed bundle. Its labels match what
        // PurchaseCompletEBundle grants, and its $9.99 matches the price BuyEBundle passes.
        // bundleItems is left untouched on this path.
        if (IsWeekend || cEventsManager.IsEventSaleValid())
        {
            isBundleEnabled = true;
            refs.eBundleItemLblCoins.text = 300.ToString();
            refs.eBundleItemLblBucks.text = 30.ToString();
            refs.eBundleItemLblPotions.text = 6.ToString();
            refs.eBundleItemLblTokens.text = 15.ToString();
            refs.eBundleItemLblPrice.text = "$" + 9.99f.ToString("F2");
            NGUITools.SetActive(refs.eBundle, true);
        }
        else
        {
            // Otherwise asks GetBundleType for two items based on the player's current balances.
            // Fewer than two matches hide both bundle panels.
            bundleItems = GetBundleType();
            if (bundleItems != null && bundleItems.Length >= 2 && bundleItems[0] != null && bundleItems[1] != null)
            {
                isBundleEnabled = true;
                // The dynamic bundle is shown only while the normal scroll UI is active, so it
                // stays hidden in the free-shop layout.
                NGUITools.SetActive(refs.iBundle, refs.scrollUI.activeSelf);

                refs.iBundleItemLbl2.text = bundleItems[0].value.ToString();
                refs.iBundleItemLbl3.text = bundleItems[1].value.ToString();

                string nameReference = string.Empty;
                for (int i = 0; i < 2; i++)
                {
                    // These sprite names must match the strings GetItemNamesFromUI maps back to
                    // item types. The purchase path reads them when no queued items exist. An item
                    // type outside these four keeps the previous name.
                    if (bundleItems[i].itemType == mBundleItems.ItemType.bucks)
                        nameReference = "bottom_buck_icon";
                    else if (bundleItems[i].itemType == mBundleItems.ItemType.goldBars)
                        nameReference = "goldbar_bottom";
                    else if (bundleItems[i].itemType == mBundleItems.ItemType.potion)
                        nameReference = "potion_bottom";
                    else if (bundleItems[i].itemType == mBundleItems.ItemType.spinToken)
                        nameReference = "bottom_token_icon";

                    if (i == 0)
                        refs.iBundleItemImg2.spriteName = nameReference;
                    else
                        refs.iBundleItemImg3.spriteName = nameReference;
                }

                refs.iBundleItemImg2.MakePixelPerfect();
                refs.iBundleItemImg3.MakePixelPerfect();
            }
            else
            {
                isBundleEnabled = false;
                NGUITools.SetActive(refs.iBundle, false);
                NGUITools.SetActive(refs.eBundle, false);
            }
        }
    }

    /// <summary>
    /// Starts a store purchase and records which product and price are in flight. The result
    /// arrives later through one of the subscribed handlers.
    /// </summary>
    public static void Purchase(string pid, float price)
    {
        currentItemPrice = price;
        Debug.Log("purchase called From shop" + pid);
        cAnalyticsInterface.BankIAPTry(pid);
        currentItemPrice = price;
        currentPid = pid;
        // Shows a waiting indicator. PurchaseComplete and PurchaseCanceled call DisableWaiter.
        cHudDialogs.EnableWaiter();
        MSShopManager.StartPurchase(pid);
    }

    public static void NetworkUnavailable()
    {
        cHudDialogs.ShowNetworkDialog();
    }

    /// <summary>
    /// Shows a dialog only on iOS. Other platforms ignore this event.
    /// </summary>
    public static void PurchasesDisabled()
    {
        if (gSimulation.platform == gSimulation.Platform.IOS)
            cHudDialogs.ShowEnableIOSPaymentsDialog();
    }

    public static void PurchaseFailed(MSShopTranResult result)
    {
        cAnalyticsInterface.BankIAPFailed(currentPid);
        // Error code 3 gets a Google login error dialog. Every other code gets the generic error
        // dialog.
        if (result.errorCode == 3)
            cHudDialogs.ShowGoogleLoginError();
        else
            cHudDialogs.ShowErrorDialog();
    }

    public static void PurchaseCanceled()
    {
        cAnalyticsInterface.BankIAPCancel(currentPid);
        cHudDialogs.DisableWaiter();
    }

    /// <summary>
    /// Grants the rewards for a completed product, saves the prefs, reports to the server and
    /// analytics, and refreshes bundle offers.
    /// </summary>
    public static void PurchaseComplete(MSShopTranResult result, string receipt, string signature)
    {
        bool isResultNull = System.Object.Equals(result, null);
        Debug.Log("isResultNull : " + isResultNull.ToString());
        // A null result is reported to the server, and the method returns before disabling the
        // waiter, saving or granting anything.
        if (isResultNull == true)
        {
            String nullMessage = string.Empty;
            if (isResultNull)
                nullMessage = "MSShopTranResult object is null";
            Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.InAppNullExceptionError, nullMessage);
            return;
        }


        // Sends the first-payment analytics event once and persists the flag. The same flag
        // switches SetSale to discounting the lower half of the tabs.
        if (cMasterPrefs.Instance.PaidUserEventSent == false)
        {
            cAnalyticsInterface.UserPaid();
            cMasterPrefs.Instance.PaidUserEventSent = true;
        }

        string pid = result.productId;
        cHudDialogs.DisableWaiter();
        Debug.Log("result.productId : " + pid);

        int CountToSend = 0;

        // Each branch matches both the normal and the sale id of a pack, so both grant the same
        // amount. The second argument to the Add methods is the list price rounded up, for example
        // 4.99 → 5. It accumulates into the IAP spend totals.
        if (pid == productIds[0] || pid == "com.lorrevex.haunted.dozer.coin.pusher.google.coins_d20_v50")
        {
            CountToSend = 50;
            // Besides productIds[0], this also accepts a literal id that is not in productIds.
            AddCoins(50, (int)Math.Ceiling(0.99f));
        }
        else if (pid == productIds[1] || pid == productIds[5])
        {
            CountToSend = 300;
            AddCoins(300, (int)Math.Ceiling(4.99f));
        }
        else if (pid == productIds[2] || pid == productIds[6])
        {
            CountToSend = 650;
            AddCoins(650, (int)Math.Ceiling(9.99f));
        }
        else if (pid == productIds[3] || pid == productIds[7])
        {
            CountToSend = 1500;
            AddCoins(1500, (int)Math.Ceiling(19.99f));
        }
        else if (pid == productIds[4] || pid == productIds[8])
        {
            CountToSend = 4000;
            AddCoins(4000, (int)Math.Ceiling(49.99f));
            // Bonus items pass a price of 0. They count toward the item totals but add no spend.
            AddPotions(5, 0);
            AddGoldBars(25, 0);
        }
        else if (pid == productIds[9] || pid == productIds[9 + 4]) // 200 bucks 
        {
            CountToSend = 200;
            AddBucks(200, (int)Math.Ceiling(19.99f));
            AddPotions(10, 0);
            AddCoins(250, 0);
        }
        else if (pid == productIds[9 + 2] || pid == productIds[9 + 6]) // 75 bucks 
        {
            CountToSend = 75;
            AddBucks(75, (int)Math.Ceiling(9.99f));
        }
        else if (pid == productIds[9 + 1] || pid == productIds[9 + 5]) // 30 bucks 
        {
            CountToSend = 30;
            AddBucks(30, (int)Math.Ceiling(4.99f));
        }
        else if (pid == productIds[9 + 3]) // 10 bucks 
        {
            CountToSend = 10;
            AddBucks(10, (int)Math.Ceiling(1.99f));
        }
        else if (pid == productIds[16] || pid == productIds[16 + 3]) // 100 tokens 
        {
            CountToSend = 100;
            AddTokens(100, (int)Math.Ceiling(19.99f));
            AddPotions(5, 0);
            AddGoldBars(100, 0);
        }
        else if (pid == productIds[16 + 2] || pid == productIds[16 + 5]) // 35 tokens 
        {
            CountToSend = 35;
            AddTokens(35, (int)Math.Ceiling(9.99f));
        }
        else if (pid == productIds[16 + 1] || pid == productIds[16 + 4]) // 15 tokens 
        {
            CountToSend = 15;
            AddTokens(15, (int)Math.Ceiling(4.99f));
        }
        else if (pid == productIds[23])
        {
            CountToSend = 1;
            AddPotions(1, (int)Math.Ceiling(0.99f));
        }
        else if (pid == productIds[24])
        {
            CountToSend = 4;
            AddPotions(4, (int)Math.Ceiling(1.99f));
        }
        else if (pid == productIds[26] || pid == productIds[25])
        {
            CountToSend = 15;
            AddPotions(15, (int)Math.Ceiling(4.99f));
        }
        // golden bars
        else if (pid == productIds[27] || pid == productIds[27 + 1])
        {
            CountToSend = 200;
            AddGoldBars(CountToSend, (int)Math.Ceiling(4.99f));
        }
        else if (pid == productIds[27 + 2] || pid == productIds[27 + 3])
        {
            CountToSend = 500;
            AddGoldBars(CountToSend, (int)Math.Ceiling(9.99f));
        }
        else if (pid == productIds[27 + 4] || pid == productIds[27 + 5])
        {
            CountToSend = 1200;
            AddGoldBars(CountToSend, (int)Math.Ceiling(19.99f));
            AddPotions(10, 0);
            AddTokens(5, 0);
        }
        else if (pid == productIds[22]) // bronze Key
        {
            cQuestCard.isCellPurchased = true;
            int tId = cMasterPrefs.Instance.CurrentQuestCard;
            cQuestCard.RevealCell(cQuestCard.cardsTableId);
            cQuest.OpenCard(tId);
        }
        else if (pid == productIds[33]) //iBundle 
        {
            PurchaseCompletIBundle();
        }
        else if (pid == productIds[34]) //eBundle 
        {
            PurchaseCompletEBundle();
        }
        else if (pid == productIds[35]) //bBundle 
        {
            PurchaseCompletBBundle();
        }
        else if (pid == productIds[36]) //StarterBundle
            PurchaseCompletSBundle();

        // Saves balances right after granting, before server and analytics calls.
        cMasterPrefs.Instance.WriteToDisk();

        Singleton<cServerController>.Instance.SetIAPData(pid);
        cAnalyticsInterface.BankIAPSuccess(result.productId, currentItemPrice, CountToSend, receipt, signature);
        cAudio.PlaySound(cAudio.Sound.coinBuyComplete);
        // Balances have changed, so the dynamic bundle choice and the scroll layout are recomputed
        // if the shop is open.
        RecalculateBundle();
    }

    /// <summary>
    /// Always grants 150 coins, then two item slots. Each slot is resolved in one of three ways:
    /// the items BuyIBundle queued, the sprites currently in the shop UI, or a fixed fallback.
    /// </summary>
    static void PurchaseCompletIBundle()
    {
        int quantity = 150;
        cData.AddCoins(150);// iBundle should contain 150coins by default so no need to send analytices.

        for (int i = 0; i < 2; i++)
        {
            // The queue, gSimulation.bundleItemsInBuyQueue, is set by BuyIBundle before the store
            // purchase starts.
            if (gSimulation.bundleItemsInBuyQueue != null && gSimulation.bundleItemsInBuyQueue[i] != null)
            {
                mBundleItems.ItemType type = gSimulation.bundleItemsInBuyQueue[i].itemType;
                quantity = gSimulation.bundleItemsInBuyQueue[i].value;
                AwardUserBundleItem(type, quantity);
            }
            else if (cUI.activeId == cUI.UI.shop && refs != null && refs.iBundleItemImg2 != null)
            {
                // GetItemNamesFromUI also sets quantityFromUI. The next line depends on that call
                // having run first.
                string imgName = (i == 0) ? refs.iBundleItemImg2.spriteName : refs.iBundleItemImg3.spriteName;
                mBundleItems.ItemType type = GetItemNamesFromUI(imgName);
                AwardUserBundleItem(type, quantityFromUI);
            }
            else
            {
                // The fallback grants all four item types and returns at once. If slot 0 was
                // already granted from the queue or UI, those amounts come in addition to it.
                cData.AddDollars(15);
                cData.AddGoldbars(30);
                cData.AddPotions(5);
                cData.AddSpinTokens(8);
                RefreshLabels();
                return;
            }
        }

        RefreshLabels();
    }

    /// <summary>
    /// Maps a bundle sprite name back to an item type and stores its quantity in quantityFromUI:
    /// bucks 15, gold bars 30, potions 5, tokens 8. An unknown name is treated as 8 spin tokens.
    /// </summary>
    static mBundleItems.ItemType GetItemNamesFromUI(string imgName) // to get the name of the item bought in case of previous builds
    {
        mBundleItems.ItemType type = mBundleItems.ItemType.none;
        if (imgName == "bottom_buck_icon")
        {
            type = mBundleItems.ItemType.bucks;
            quantityFromUI = 15;
        }
        else if (imgName == "goldbar_bottom")
        {
            type = mBundleItems.ItemType.goldBars;
            quantityFromUI = 30;
        }
        else if (imgName == "potion_bottom")
        {
            quantityFromUI = 5;
            type = mBundleItems.ItemType.potion;
        }
        else if (imgName == "bottom_token_icon")
        {
            quantityFromUI = 8;
            type = mBundleItems.ItemType.spinToken;
        }
        else
        {
            quantityFromUI = 8;
            type = mBundleItems.ItemType.spinToken;
        }
        return type;
    }

    /// <summary>
    /// Adds the quantity to the matching balance through cData. ItemType.none or any other value
    /// grants nothing.
    /// </summary>
    static void AwardUserBundleItem(mBundleItems.ItemType type, int quantity)
    {
        if (type == mBundleItems.ItemType.bucks)
            cData.AddDollars(quantity);
        else if (type == mBundleItems.ItemType.goldBars)
            cData.AddGoldbars(quantity);
        else if (type == mBundleItems.ItemType.potion)
            cData.AddPotions(quantity);
        else if (type == mBundleItems.ItemType.spinToken)
            cData.AddSpinTokens(quantity);
    }

    /// <summary>
    /// Grants a fixed set of five currencies. It then refreshes whichever UI is active: shop
    /// labels, or the main menu's dialog and HUD counters.
    /// </summary>
    static void PurchaseCompletSBundle()// Golden Bars, Gold coins, bucks, instant karma
    {
        Debug.Log("Hello i am in S purchase complete S bundle");
        cData.AddGoldbars(300);
        cData.AddCoins(600);
        cData.AddDollars(50);
        cData.AddPotions(12);
        cData.AddSpinTokens(30);

        // The HUD coin text is set only when the menu dialog is closed. When it is open, the
        // dialog is re-shown instead.
        if (cUI.activeId == cUI.UI.shop)
            RefreshLabels();
        else if (cUI.activeId == cUI.UI.mainMenu)
        {
            if (gSimulation.isMenuOpened)
            {
                cMainMenu.ShowMenuDialog();
                cHud.UpdatePotionCount();
            }
            else
            { 
                cHud.UpdatePotionCount();
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
            }
        }
    }

    /// <summary>
    /// Grants coins, bucks, potions and tokens in the amounts SetBundlesData shows on the event
    /// bundle, then refreshes the active UI the same way as the other fixed bundles.
    /// </summary>
    static void PurchaseCompletEBundle() // Gold coins, bucks, instant karma
    {
        cData.AddCoins(300);
        cData.AddDollars(30);
        cData.AddPotions(6);
        cData.AddSpinTokens(15);

        if (cUI.activeId == cUI.UI.shop)
            RefreshLabels();
        else if (cUI.activeId == cUI.UI.mainMenu)
        {
            if (gSimulation.isMenuOpened)
            {
                cMainMenu.ShowMenuDialog();
                cHud.UpdatePotionCount();
            }
            else
            { 
                cHud.UpdatePotionCount();
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
            }
        }
    }

    /// <summary>
    /// Grants the same amounts as PurchaseCompletSBundle.
    /// </summary>
    static void PurchaseCompletBBundle() // Golden bars, gold coins, bucks
    {
        cData.AddGoldbars(300);
        cData.AddCoins(600);
        cData.AddDollars(50);
        cData.AddPotions(12);
        cData.AddSpinTokens(30);

        if (cUI.activeId == cUI.UI.shop)
            RefreshLabels();
        else if (cUI.activeId == cUI.UI.mainMenu)
        {
            if (gSimulation.isMenuOpened)
            {
                cMainMenu.ShowMenuDialog();
                cHud.UpdatePotionCount();
            }
            else
            { 
                cHud.UpdatePotionCount();
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
            }
        }
    }

    /// <summary>
    /// Does nothing unless the shop is the active UI, because SetBundlesData and
    /// AdjustScrollAndPrices dereference refs.
    /// </summary>
    static void RecalculateBundle()
    {
        if (cUI.activeId == cUI.UI.shop)
        {
            SetBundlesData();
            AdjustScrollAndPrices();
        }
    }

    /// <summary>
    /// Clears the free-shop flags and the current dialog id, and drops refs. Methods that need the
    /// shop UI must not run after this until the next OnOpen.
    /// </summary>
    public static void OnClose()
    {
        isFreeShopOpen = false;
        isFreeShopRedirect = false;
        cHudDialogs.currentDialogId = mHudDialogs.DialogId.none;
        refs = null;
    }

    /// <summary>
    /// Makes room for the bundle row when it is visible. The scroll's lower bound is higher and the
    /// start position lower when a bundle is shown, compared with when none is.
    /// </summary>
    private static void AdjustScrollAndPrices()
    {
        if (isBundleEnabled)
        {
            refs.bottomRightBound.transform.localPosition = new Vector3(258f, -228f, 0f);
            refs.dragComp.transform.localPosition = new Vector3(refs.dragComp.transform.localPosition.x, 301f,0f);
        }
        else if (!isBundleEnabled)
        {
            refs.bottomRightBound.transform.localPosition = new Vector3(258f, -381f, 0f);
            refs.dragComp.transform.localPosition = new Vector3(refs.dragComp.transform.localPosition.x, 225f,0f);
        }
    }

    /// <summary>
    /// Switches the screen to the free-shop layout. It disables dragging and the normal scroll
    /// content, recolors the camera and glow, swaps the title sprite, and then hands off to
    /// cFreeShop.
    /// </summary>
    public static void ShowFreeShopUI()
    {
        isFreeShopOpen = true;
        refs.dragComp.enabled = false;
        refs.scrollDetector.SetActive(false);
        refs.countsGroup.SetActive(false);
        NGUITools.SetActive(refs.offerWallUI, true);
        NGUITools.SetActive(refs.banner20, false);
        NGUITools.SetActive(refs.scrollUI, false);

        refs.camera.GetComponent<Camera>().backgroundColor = new Color(9f / 255f, 38f / 255f, 46f / 255f);
        refs.glow_right.color = new Color(15f / 255f, 68f / 255f, 77f / 255f);

        refs.title.spriteName = "Free_shop_title";
        refs.title.MakePixelPerfect();
        cFreeShop.OnOpen();
    }

    /// <summary>
    /// Restores the normal shop layout, mostly reversing ShowFreeShopUI.
    /// </summary>
    public static void HideFreeShopUI()
    {
        isFreeShopOpen = false;
        refs.countsGroup.SetActive(true);
        NGUITools.SetActive(refs.offerWallUI, false);
        NGUITools.SetActive(refs.scrollUI, true);
        // update bundle visibility and price of bundle if any other bundle is purchased in free shop UI
        RecalculateBundle();

        // The camera background color is reset to its normal value.
        refs.camera.GetComponent<Camera>().backgroundColor = new Color(0 / 255f, 62 / 255f, 57 / 255f);
        refs.dragComp.enabled = true;
        refs.scrollDetector.SetActive(true);
        refs.countsGroup.transform.localPosition = new Vector3(refs.countsGroup.transform.localPosition.x, 345f,0f);
        refs.glow_right.color = new Color(0 / 255f, 135 / 255f, 107 / 255f);
        refs.title.spriteName = "title";
        refs.title.MakePixelPerfect();
    }

    /// <summary>
    /// Does nothing unless the shop is the active UI and its references exist. Callers can
    /// therefore call it from any screen.
    /// </summary>
    public static void RefreshLabels()
    {
        if (cUI.activeId == cUI.UI.shop && refs != null && refs.lblBucks != null)
        {
            refs.lblBucks.text = cMasterPrefs.Instance.Dollars.ToString();
            refs.lblCoins.text = cMasterPrefs.Instance.Coins.ToString();
            refs.lblTokens.text = cMasterPrefs.Instance.SpinTokens.ToString();
            refs.lblPotion.text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
            refs.lblGoldBars.text = cMasterPrefs.Instance.GoldBars.ToString();
            refs.lblfreeShopCoins.text = cMasterPrefs.Instance.Coins.ToString();
        }
    }

    public static void SetFreeShopDefaultBanner(bool enable)
    {
        NGUITools.SetActive(refs.freeShopDefaultBanner, enable);
    }

    /// <summary>
    /// Every Add method follows the same pattern. It adds to the balance, then records the amount,
    /// the rounded-up price, and the running total spend in cMasterPrefs.
    /// </summary>
    public static void AddCoins(int amount, int price)
    {
        // cData.AddCoins returns the new coin total, which is what the main-menu HUD displays.
        int quantity = cData.AddCoins(amount);
        cMasterPrefs.Instance.IapCoinsCount += amount;
        cMasterPrefs.Instance.IapCoinsPrice += price;
        cMasterPrefs.Instance.TotalIAPCount += price;
        if (cUI.activeId == cUI.UI.mainMenu)
            cHud.SetCoinText(quantity.ToString());
        RefreshLabels();
    }

    public static void AddBucks(int amount, int price)
    {
        cData.AddDollars(amount);
        cMasterPrefs.Instance.IapBucksCount += amount;
        cMasterPrefs.Instance.IapBucksPrice += price;
        cMasterPrefs.Instance.TotalIAPCount += price;
        RefreshLabels();
    }

    public static void AddTokens(int amount, int price)
    {
        cData.AddSpinTokens(amount);
        cMasterPrefs.Instance.IapTokenCount += amount;
        cMasterPrefs.Instance.IapTokenPrice += price;
        cMasterPrefs.Instance.TotalIAPCount += price;
        RefreshLabels();
    }

    public static void AddPotions(int amount, int price)
    {
        cData.AddPotions(amount);
        cMasterPrefs.Instance.IapPotionsCount += amount;
        cMasterPrefs.Instance.IapPotionsPrice += price;
        cMasterPrefs.Instance.TotalIAPCount += price;
        // On the main menu, refreshes the potion counter and the karma dialog's buy button. In the
        // shop, it refreshes labels instead.
        if (cUI.activeId == cUI.UI.mainMenu)
        {
            cHud.UpdatePotionCount();
            cHudDialogs.UpdateKarmaDlgBuyBtn();
        }
        if (cUI.activeId == cUI.UI.shop)
            RefreshLabels();
    }

    public static void AddGoldBars(int amount, int price)
    {
        cData.AddGoldbars(amount);
        cMasterPrefs.Instance.IapGoldbarsCount += amount;
        cMasterPrefs.Instance.IapGoldbarsPrice += price;
        cMasterPrefs.Instance.TotalIAPCount += price;
        RefreshLabels();
    }

    /// <summary>
    /// Each Buy method picks the sale or normal product id and passes the matching list price.
    /// PurchaseComplete maps both ids to the same reward.
    /// </summary>
    public static void Buy4000Coins(bool isSale)
    {
        if(isSale == true)
            Purchase(productIds[8], 39.99f);
        else
            Purchase(productIds[4], 49.99f);
    }
    public static void Buy1500Coins(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[7], 15.99f);
        else
            Purchase(productIds[3], 19.99f);
    }
    public static void Buy650Coins(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[6], 7.99f);
        else
            Purchase(productIds[2], 9.99f);
    }
    public static void Buy300Coins(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[5], 3.99f);
        else
            Purchase(productIds[1], 4.99f);
    }
    public static void Buy50Coins()
    {
        Purchase(productIds[0], 0.99f);
    }

    public static void Buy200Bucks(bool isSale)
    {
        if(isSale == true)
            Purchase(productIds[9 + 4], 15.99f);
        else
            Purchase(productIds[9], 19.99f);
    }
    public static void Buy75Bucks(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[9 + 6], 7.99f);
        else
            Purchase(productIds[9 + 2], 9.99f);
    }
    public static void Buy30Bucks(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[9 + 5], 3.99f);
        else
            Purchase(productIds[9 + 1], 4.99f);
    }
    public static void Buy10Bucks()
    {
        Purchase(productIds[9 + 3], 1.99f);
    }

    public static void Buy35Tokens(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[16 + 5], 7.99f);
        else
            Purchase(productIds[16 + 2], 9.99f);
    }
    public static void Buy15Tokens(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[16 + 4], 3.99f);
        else
            Purchase(productIds[16 + 1], 4.99f);
    }
    public static void Buy100Tokens(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[16 + 3], 15.99f);
        else
            Purchase(productIds[16], 19.99f);
    }
    public static void BuyBronzeKey()
    {
        Purchase(productIds[22], 4.99f);
    }
    public static void Buy15Potions(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[26], 3.99f);
        else
            Purchase(productIds[25], 4.99f);
    }
    public static void Buy4Potions()
    {
        Purchase(productIds[24], 1.99f);
    }
    /// <summary>
    /// Unlike the other Buy methods, it also records the potion UI as the sender and logs a
    /// bank-open event before purchasing.
    /// </summary>
    public static void Buy1Potions()
    {
        cUI.sender = cUI.UI.potion;
        cAnalyticsInterface.BankOpen();
        Purchase(productIds[23], 0.99f);
    }
    public static void Buy1200GoldeBars(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[27 + 5], 15.99f);
        else
            Purchase(productIds[27 + 4], 19.99f);
    }
    public static void Buy500GoldeBars(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[27 + 3], 7.99f);
        else
            Purchase(productIds[27 + 2], 9.99f);
    }
    public static void Buy200GoldeBars(bool isSale)
    {
        if (isSale == true)
            Purchase(productIds[27 + 1], 3.99f);
        else
            Purchase(productIds[27], 4.99f);
    }

    /// <summary>
    /// Buys the dynamic bundle only if GetBundleType produced two items. Otherwise it hides both
    /// bundle panels and resets the layout.
    /// </summary>
    public static void BuyIBundle()
    {
        if (bundleItems != null && bundleItems.Length >= 2 && bundleItems[0] != null && bundleItems[1] != null)
        {
            // Copies the items into new objects for the purchase queue. The grant then uses its
            // own copies, independent of later changes to bundleItems.
            mBundleItems[] bundlItms = new mBundleItems[2];
            bundlItms[0] = new mBundleItems();
            bundlItms[0].itemType = bundleItems[0].itemType;
            bundlItms[0].value = bundleItems[0].value;
            bundlItms[1] = new mBundleItems();
            bundlItms[1].itemType = bundleItems[1].itemType;
            bundlItms[1].value = bundleItems[1].value;

            gSimulation.bundleItemsInBuyQueue = bundlItms;
            Purchase(productIds[33], 4.99f);
        }
        else
        {
            isBundleEnabled = false;
            NGUITools.SetActive(refs.iBundle, false);
            NGUITools.SetActive(refs.eBundle, false);
            AdjustScrollAndPrices();
        }
    }

    public static void BuyEBundle()
    {
        Purchase(productIds[34], 9.99f);
    }

    public static void BuyBBundle()
    {
        Purchase(productIds[35], 19.99f);
    }

    public static void BuyStarterBundle()
    {
        cAnalyticsInterface.StarterBundlePurchased();
        Purchase(productIds[36], 9.99f);
    }

    /// <summary>
    /// Picks up to two distinct item types whose balance is at or below a threshold. It scans
    /// threshold row 0 and then row 1, and returns null if fewer than two are found.
    /// </summary>
    public static mBundleItems[] GetBundleType()
    {
        int prev = -1;
        int flag = 0;

        int[] shopValueStored = { cMasterPrefs.Instance.InstantKarmaCount, cMasterPrefs.Instance.Dollars, cMasterPrefs.Instance.SpinTokens, cMasterPrefs.Instance.GoldBars };
        mBundleItems.ItemType[] itemTypesRef = { mBundleItems.ItemType.potion, mBundleItems.ItemType.bucks, mBundleItems.ItemType.spinToken, mBundleItems.ItemType.goldBars };

        mBundleItems[] storeBundleItems = new mBundleItems[2];
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < shopValueStored.Length; i++)
            {
                // prev blocks picking the same item again, so one item cannot fill both slots.
                // Trace with potions 0, bucks 50, tokens 3, bars 500. Row 0 picks potions, since 0
                // ≤ 0. Row 1 skips potions because of prev, then picks bucks, since 50 ≤ 100. The
                // result is potions at 3 and bucks at 15.
                if ((shopValueStored[i] <= itemsCheckValueLst[j, i]) && prev != i)
                {
                    flag++;
                    prev = i;
                    storeBundleItems[flag - 1] = new mBundleItems();
                    storeBundleItems[flag - 1].itemType = itemTypesRef[i];
                    storeBundleItems[flag - 1].value = itemsValueLst[i];
                    // Returns as soon as the second slot is filled, so later candidates are never
                    // considered.
                    if (flag == storeBundleItems.Length)
                        return storeBundleItems;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Uses local device time. Saturday and Sunday count as the weekend for sales and the event
    /// bundle.
    /// </summary>
    static bool IsWeekend
    {
        get
        {
            return (DateTime.Now.DayOfWeek == DayOfWeek.Saturday) || (DateTime.Now.DayOfWeek == DayOfWeek.Sunday);
        }
    }
}
