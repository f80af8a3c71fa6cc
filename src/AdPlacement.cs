/// <summary>
/// Where a rewarded video or a gift was asked for.
/// </summary>
public enum AdPlacement
{
	HUD,
	GetMoreHUD,
	Fairy
}
