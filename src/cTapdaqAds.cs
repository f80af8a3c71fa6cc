/*
 * Drives Tapdaq cross-promo interstitials. OnEnable copies the app ID, client key, frequency and
 * interval from prefs into TapdaqSettings, seeding defaults the first time, and subscribes to
 * Tapdaq events. Start then downloads the platform settings file, stores its live_ops block in
 * prefs and pays any reward pending from an earlier click through cAdsManager. Because OnEnable
 * runs before Start, downloaded values only reach TapdaqSettings at the next enable. On failure,
 * LoadFromPrefsIfSaved reapplies the saved ones. An interstitial is shown at most once per
 * component instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cTapdaqAds : MonoBehaviour 
{
	/// <summary>
	/// Reset to zero for each request and advanced by ExecuteRequest.
	/// </summary>
	float timeElapsed;
	/// <summary>
	/// In milliseconds: each loop pass waits one frame and adds that frame's time.
	/// </summary>
	private const float TIME_OUT = 20000f;

	private const string LIVE_OPS_KEY = "live_ops";
	private const string CAMPAIGN_IS_ACTIVE_KEY = "campaign_is_active";
	private const string PROMO_TYPE_KEY = "promo_type";
	private const string TAPDAQ_APP_ID_KEY = "tap_daq_app_id";
	private const string TAPDAQ_CLIENT_KEY = "tap_daq_client_key";
	private const string FREQUENCY_KEY = "frequency";
	private const string INTERVAL_KEY = "interval";

	/// <summary>
	/// Set after showing or on a click and never cleared here, which limits display to once per
	/// instance.
	/// </summary>
	bool hasShowedInterstitial = false;
	
	TapdaqSettings m_settings;

	void Start()
	{
		DownloadSettings();
		// Runs right after the download starts, not after it finishes, since the download is a
		// coroutine.
		cAdsManager.Instance.GivePendingReward();
	}

	void OnEnable()
	{
		SetKeys();
		// Subscriptions mirror OnDisable, so these handlers are called only while this component
		// is enabled.
		Tapdaq.hasInterstitialsAvailableForOrientation += DisplayInterstitialWhenAvailable;
		Tapdaq.willDisplayInterstitial += WillDisplayInterstitial;
		Tapdaq.didDisplayInterstitial += DidDisplayInterstitial;
		Tapdaq.didCloseInterstitial += DidCloseInterstitial;
		Tapdaq.didClickInterstitial += DidClickInterstitial;
		Tapdaq.didFailToLoadInterstitial += DidFailToLoadInterstitial;
		Tapdaq.hasNoInterstitialsAvailable += HasNoInterstitialsAvailable;


	}

	void OnDisable()
	{
		Tapdaq.hasInterstitialsAvailableForOrientation -= DisplayInterstitialWhenAvailable;
		Tapdaq.willDisplayInterstitial -= WillDisplayInterstitial;
		Tapdaq.didDisplayInterstitial -= DidDisplayInterstitial;
		Tapdaq.didCloseInterstitial -= DidCloseInterstitial;
		Tapdaq.didClickInterstitial -= DidClickInterstitial;
		Tapdaq.didFailToLoadInterstitial -= DidFailToLoadInterstitial;
		Tapdaq.hasNoInterstitialsAvailable -= HasNoInterstitialsAvailable;

	}

	#region Interstitial callbacks

	void DisplayInterstitialWhenAvailable(string orientation)
	{
		Debug.Log ("............DisplayInterstitialWhenAvailable............");
			// Shows only when the campaign is active, the promo type is exactly "tapdaq" and
			// nothing has been shown yet.
			if (cMasterPrefs.Instance.ShowCrossPromoAds && cMasterPrefs.Instance.CrossPromoType == "tapdaq" &&!hasShowedInterstitial)
			{
				cAnalyticsInterface.CrossPromoEvents ("TAPDAQ Impressions");
				Debug.Log ("............ShowInterstitial............");
				Tapdaq.ShowInterstitial();
				hasShowedInterstitial=true;
			}	
	}

	void WillDisplayInterstitial()
	{
		Debug.Log ("............WillDisplayInterstitial............");
	}

	void DidDisplayInterstitial()
	{
		Debug.Log ("............DidDisplayInterstitial............");
	}

	void DidCloseInterstitial()
	{
		Debug.Log ("............DidCloseInterstitial............");
	}

	void DidClickInterstitial()
	{
		cAnalyticsInterface.CrossPromoEvents ("TAPDAQ Clicked");
		Debug.Log ("............DidClickInterstitial............");
		// The flag lives in prefs, so cAdsManager.GivePendingReward pays the coins at the next
		// Start of this component.
		hasShowedInterstitial = true;
		cMasterPrefs.Instance.GiveTapdaqReward = true;
		cMasterPrefs.Instance.UserClickedCrossPromoAds = true;
	}

	void DidFailToLoadInterstitial()
	{
		Debug.Log ("............DidFailToLoadInterstitial............");
	}

	void HasNoInterstitialsAvailable()
	{
		Debug.Log ("............HasNoInterstitialsAvailable............");
	}

	#endregion	

	void SetKeys ()
	{
		m_settings = GetComponent<TapdaqSettings>();

		if (!cMasterPrefs.Instance.ShowCrossPromoAds)
		{
			cMasterPrefs.Instance.UserClickedCrossPromoAds=false;
		}
		// On the first run, with no app ID stored, placeholder IDs, promo type "tapdaq", frequency
		// 10 and interval 2 are written to prefs before being copied below.
		if (cMasterPrefs.Instance.TapdaqiOSAppID == string.Empty) 
		{
			cMasterPrefs.Instance.CrossPromoType="tapdaq";
			cMasterPrefs.Instance.TapdaqiOSAppID = "YOUR_TAPDAQ_APP_ID";
			cMasterPrefs.Instance.TapdaqiOSClientKey = "YOUR_TAPDAQ_CLIENT_KEY";
			cMasterPrefs.Instance.CrossPromoFrequency = 10;
			cMasterPrefs.Instance.CrossPromoInterval = 2;
		}

		m_settings.ios_applicationID = cMasterPrefs.Instance.TapdaqiOSAppID;
		m_settings.ios_clientKey = cMasterPrefs.Instance.TapdaqiOSClientKey;	
		m_settings.frequency = cMasterPrefs.Instance.CrossPromoFrequency;
		// The prefs interval is copied into the duration setting.
		m_settings.duration = cMasterPrefs.Instance.CrossPromoInterval;
	}

	void DownloadSettings()
	{
		if (cUtils.IsNetWorkAvailable())
		{
			string url = "https://settings.example/haunted/settings_" + gSimulation.platform + ".txt";
			WWW request = new WWW(url);
			timeElapsed = 0;
			StartCoroutine (ExecuteRequest(request));
		}
	}
	
	/// <summary>
	/// Same polling loop as the other settings loaders; on timeout request.error may still be null,
	/// yet the fallback path is taken because isTimedOut is set.
	/// </summary>
	IEnumerator ExecuteRequest(WWW request)
	{
		bool isTimedOut = false;
		while(!request.isDone)
		{
			if(timeElapsed < TIME_OUT)
			{
				timeElapsed += Time.deltaTime * 1000f;
				yield return 0;
			}
			else
			{
				Debug.LogError("ERROR!! TAPDAQ settings call timed out");
				isTimedOut = true;
				break;
			}
		}

		if(!isTimedOut && request.error == null)
		{
			SettingsDownloadSuccess(request);
		}
		
		else
		{
			Debug.LogError(request.error);

			LoadFromPrefsIfSaved();
		}
	}



	void LoadFromPrefsIfSaved ()
	{
		// Checks only for null; an empty stored ID is still copied.
		if (cMasterPrefs.Instance.TapdaqiOSAppID != null) 
		{
			m_settings.ios_applicationID = cMasterPrefs.Instance.TapdaqiOSAppID;
		}
		if (cMasterPrefs.Instance.TapdaqiOSClientKey != null) 
		{
			m_settings.ios_clientKey = cMasterPrefs.Instance.TapdaqiOSClientKey;
		}

		m_settings.frequency = cMasterPrefs.Instance.CrossPromoFrequency;
		m_settings.duration = cMasterPrefs.Instance.CrossPromoInterval;

		Debug.Log (" .......TAPDAQ Loaded From Prefs");
	}
	
	void SettingsDownloadSuccess(WWW request)
	{
		Debug.Log (".......TAPDAQ SettingsDownloadSuccess");

		Dictionary<string,object> responseTable = cUtils.GetResponseDict (request.text);
		if (responseTable != null)
		{
			if (responseTable.ContainsKey(LIVE_OPS_KEY))
			{
				// A missing live_ops key leaves all prefs unchanged.
				ParsekeyDictionary(responseTable[LIVE_OPS_KEY] as Dictionary<string,object>);
			}
	}
	}
	
	void ParsekeyDictionary (Dictionary<string,object> keyDic)
	{
		// Each key is optional and only present keys overwrite prefs; campaign_is_active goes
		// through an int, so 1 or "1" becomes true and 0 becomes false.
		if (keyDic.ContainsKey (CAMPAIGN_IS_ACTIVE_KEY)) {
			cMasterPrefs.Instance.ShowCrossPromoAds = System.Convert.ToBoolean (System.Convert.ToInt32 (keyDic [CAMPAIGN_IS_ACTIVE_KEY]));
		}
		if (keyDic.ContainsKey (PROMO_TYPE_KEY)) {
			cMasterPrefs.Instance.CrossPromoType = System.Convert.ToString (keyDic [PROMO_TYPE_KEY]);
		}

		if (keyDic.ContainsKey (TAPDAQ_APP_ID_KEY)) {
			cMasterPrefs.Instance.TapdaqiOSAppID = System.Convert.ToString (keyDic [TAPDAQ_APP_ID_KEY]);
		}

		if (keyDic.ContainsKey (TAPDAQ_CLIENT_KEY)) {
			cMasterPrefs.Instance.TapdaqiOSClientKey = System.Convert.ToString (keyDic [TAPDAQ_CLIENT_KEY]);
		}

		if (keyDic.ContainsKey (FREQUENCY_KEY)) {
			cMasterPrefs.Instance.CrossPromoFrequency = System.Convert.ToInt32 (keyDic [FREQUENCY_KEY]);
		}

		if (keyDic.ContainsKey (INTERVAL_KEY)) {
			cMasterPrefs.Instance.CrossPromoInterval = System.Convert.ToInt32 (keyDic [INTERVAL_KEY]);
		}
	}
}
