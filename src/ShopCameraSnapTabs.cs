/// <summary>
/// The shop tab that the shop's camera moves to when it opens, in tabTitles' order.
/// </summary>
public enum ShopCameraSnapTabs
{
	none = -1,
	coins,
	bucks,
	tokens,
	potions,
	goldBars
}
