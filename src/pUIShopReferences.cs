using UnityEngine;

/// <summary>
/// Holds the shop's scene references, set in the inspector.
/// </summary>
public class pUIShopReferences : MonoBehaviour
{
	/// <summary>
	/// Each array keeps its tabs in the order they were assigned; an empty array means no tabs of
	/// that kind.
	/// </summary>
	public pShopTab[] coinsTabs;
	public pShopTab[] bucksTabs;
	public pShopTab[] TokensTabs;
	public pShopTab[] potionsTabs;
	public pShopTab[] goldBarsTabs;
	public UISprite[] tabTitles;

	public UIDraggableCamera dragComp;
	public GameObject bottomRightBound;
	public GameObject scrollDetector;
	public GameObject scrollUI;
	public GameObject countsGroup;
	public GameObject camera;

	public GameObject eBundle;
	public UILabel eBundleItemLblCoins;
	public UILabel eBundleItemLblBucks;
	public UILabel eBundleItemLblPotions;
	public UILabel eBundleItemLblTokens;
	public UILabel eBundleItemLblPrice;
	public GameObject iBundle;
	public UILabel iBundleItemLbl2;
	public UILabel iBundleItemLbl3;
	public UISprite iBundleItemImg2;
	public UISprite iBundleItemImg3;

	public GameObject offerWallUI;
	public GameObject banner20;
	public GameObject freeShopDefaultBanner;
	public UISprite glow_right;
	public UISprite title;

	public UILabel lblCoins;
	public UILabel lblBucks;
	public UILabel lblTokens;
	public UILabel lblPotion;
	public UILabel lblGoldBars;
	public UILabel lblfreeShopCoins;
}
