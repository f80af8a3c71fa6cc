/// <summary>
/// The five kinds of reward that flying boxes and ad impressions name.
/// </summary>
public enum RewardType
{
	Coins,
	Bucks,
	GoldBars,
	SpinTokens,
	Potions
}
