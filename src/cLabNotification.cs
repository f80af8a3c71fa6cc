/*
 * Shows a reward notice such as "+50 Coins", built from the amount and the RewardType name, on the
 * loaded notification label. Does nothing when no label is loaded.
 */
using UnityEngine;

public class cLabNotification : MonoBehaviour
{
	public UILabel label;

	/// <summary>
	/// Shows "+amount type".
	/// </summary>
	public static void showOfferNotification(int amount, RewardType type)
	{
		cLabNotification notification = FindObjectOfType(typeof(cLabNotification)) as cLabNotification;
		if (notification != null)
		{
			notification.label.text = "+" + amount + " " + type;
			NGUITools.SetActive(notification.label.gameObject, true);
		}
	}
}
