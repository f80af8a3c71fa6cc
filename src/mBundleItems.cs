/// <summary>
/// One bundle item: its kind, none by default, and its value, 0 by default.
/// </summary>
public class mBundleItems
{
	public enum ItemType
	{
		none,
		potion,
		bucks,
		spinToken,
		goldBars
	}

	public ItemType itemType = ItemType.none;
	public int value = 0;
}
