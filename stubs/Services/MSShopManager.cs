// Stand-in for the platform store plug-in (billing, not rebuilt here). The store answers unpaid:
// a purchase is refused, or reported as a network failure when offline. Only a call of
// PurchaseVerifiedCE(detail, true), which a test makes itself, reports a paid purchase.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class MSIAPDetail
{
	public string transID;
	public string receipt;
	public string productID;
}

public class MSShopTranResult
{
	public string productId;
	public int errorCode;
}

public static class MSShopManager
{
	public static Action networkUnavailableListeners;
	public static Action purchasesDisabledListeners;
	public static Action<MSShopTranResult, string, string> purchaseSuccessListeners;
	public static Action<MSShopTranResult> purchaseFailedListeners;
	public static Action purchaseCanceledListeners;

	public static void InitializeIOS(string[] productIds)
	{
		Debug.Log("Store: initialized for iOS");
	}

	public static void InitializeGoogle(string key)
	{
		Debug.Log("Store: initialized for Google");
	}

	public static void InitializeAmazon(string[] productIds)
	{
		Debug.Log("Store: initialized for Amazon");
	}

	public static void InitializeWP8()
	{
		Debug.Log("Store: initialized for WP8");
	}

	public static void InitializeWindows(string[] productIds)
	{
		Debug.Log("Store: initialized for Windows");
	}

	public static void StartPurchase(string productId)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			networkUnavailableListeners();
			return;
		}
		Debug.Log("Store: purchase of " + productId + " refused, nothing was paid");
		purchaseFailedListeners(new MSShopTranResult { productId = productId });
	}

	public static void PurchaseVerifiedCE(MSIAPDetail detail, bool verified)
	{
		MSShopTranResult result = new MSShopTranResult { productId = detail.productID };
		if (verified)
		{
			string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(detail.receipt)));
			purchaseSuccessListeners(result, detail.receipt, signature);
		}
		else
		{
			purchaseFailedListeners(result);
		}
	}
}
