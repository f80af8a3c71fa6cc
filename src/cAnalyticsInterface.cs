/*
 * Reports game events to Unity Analytics as custom events. Most public methods pass a flat list of
 * alternating names and values to Send, which pairs them into the event's data dictionary. UIOpen
 * hands a dictionary the caller built straight to Analytics.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Each call sends one named event with its values.
/// </summary>
public static class cAnalyticsInterface
{
	static void Send(string eventName, params object[] namesAndValues)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		// Names and values must come in pairs, because namesAndValues[i + 1] is read for each even
		// i. A repeated name keeps its last value.
		for (int i = 0; i < namesAndValues.Length; i += 2)
		{
			data[(string)namesAndValues[i]] = namesAndValues[i + 1];
		}
		Analytics.CustomEvent(eventName, data);
	}

	public static void AdImpression(AdPlacement placement, RewardType rewardType)
	{
		Send("Ad Impression", "placement", placement.ToString(), "type", rewardType.ToString());
	}

	public static void CrossPromoEvents(string eventName)
	{
		Send(eventName);
	}

	public static void UIOpen(string uiName, Dictionary<string, object> data)
	{
		Analytics.CustomEvent(uiName, data);
	}

	public static void BankOpen()
	{
		// The sender is the screen that cUI last recorded as having sent the player on.
		Send("Bank Open", "sender", cUI.sender.ToString());
	}

	public static void BankIAPTry(string productId)
	{
		Send("Bank IAP Try", "product", productId);
	}

	public static void BankIAPFailed(string productId)
	{
		Send("Bank IAP Failed", "product", productId);
	}

	public static void BankIAPCancel(string productId)
	{
		Send("Bank IAP Cancel", "product", productId);
	}

	public static void BankIAPSuccess(string productId, float price, int count, string receipt, string signature)
	{
		Send("Bank IAP Success", "product", productId, "price", price, "count", count, "receipt", receipt, "signature", signature);
	}

	public static void UserPaid()
	{
		Send("User Paid");
	}

	public static void StarterBundlePurchased()
	{
		Send("Starter Bundle Purchased");
	}
}
