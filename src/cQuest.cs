using UnityEngine;

public class cQuest : MonoBehaviour
{
	public GameObject cardView;
	public UILabel cardLabel;

	/// <summary>
	/// Shows the card view for that card.
	/// </summary>
	public static void OpenCard(int cardId)
	{
		cQuest quest = FindObjectOfType(typeof(cQuest)) as cQuest;
		if (quest != null)
		{
			quest.cardLabel.text = "Card " + (cardId + 1);
			NGUITools.SetActive(quest.cardView, true);
		}
	}
}
