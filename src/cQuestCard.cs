using UnityEngine;

/// <summary>
/// The cells of the quest cards; a bought cell is revealed on the current card.
/// </summary>
public static class cQuestCard
{
	public static bool isCellPurchased = false;
	public static int cardsTableId = 0;

	/// <summary>
	/// A bought cell adds one revealed cell to the table's current card.
	/// </summary>
	public static void RevealCell(int tableId)
	{
		if (isCellPurchased)
		{
			string key = "QuestCellsRevealed_" + tableId + "_" + cMasterPrefs.Instance.CurrentQuestCard;
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
			isCellPurchased = false;
		}
	}
}
