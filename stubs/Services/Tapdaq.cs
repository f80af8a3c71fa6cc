// Stand-in for the Tapdaq cross-promotion plug-in (an ad network, not rebuilt here): its events,
// which a test may raise itself, and an interstitial that shows at once. When the settings
// component starts, the network reports one interstitial available.
using System;
using UnityEngine;

public static class Tapdaq
{
	public static Action<string> hasInterstitialsAvailableForOrientation;
	public static Action willDisplayInterstitial;
	public static Action didDisplayInterstitial;
	public static Action didCloseInterstitial;
	public static Action didClickInterstitial;
	public static Action didFailToLoadInterstitial;
	public static Action hasNoInterstitialsAvailable;

	public static void ShowInterstitial()
	{
		Debug.Log("Tapdaq: interstitial shown");
		if (willDisplayInterstitial != null)
		{
			willDisplayInterstitial();
		}
		if (didDisplayInterstitial != null)
		{
			didDisplayInterstitial();
		}
	}
}

public class TapdaqSettings : MonoBehaviour
{
	public string ios_applicationID;
	public string ios_clientKey;
	public int frequency;
	public int duration;

	void Start()
	{
		if (Tapdaq.hasInterstitialsAvailableForOrientation != null)
		{
			Tapdaq.hasInterstitialsAvailableForOrientation("portrait");
		}
	}
}
