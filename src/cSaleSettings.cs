/*
 * Keeps the weekend sale flag in the static isWeekendSale. Start first takes the value saved in
 * prefs, then downloads the platform settings file. If its general_settings block holds
 * is_weekend_sale, that value replaces the flag and is saved, and the block is handed to cFBPost
 * for share image links. On timeout, error or no network, the saved value stays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cSaleSettings : MonoBehaviour 
{
	float timeElapsed;
	private const float TIME_OUT = 20000f;
	
	private const string GENERAL_SETTINGS_KEY="general_settings";

	private const string Key_Is_Weekend_Sale = "is_weekend_sale";

	public static int isWeekendSale=0;

	void Start()
	{
		isWeekendSale = cMasterPrefs.Instance.SaleServerCheck;
		DownloadSettings();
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
	
	IEnumerator ExecuteRequest(WWW request)
	{
		bool isTimedOut = false;
		while(!request.isDone)
		{
			if(timeElapsed < TIME_OUT)
			{
				// Milliseconds of frame time, against the same 20000 ms limit as the other
				// settings loaders.
				timeElapsed += Time.deltaTime * 1000f;
				yield return 0;
			}
			else
			{
				Debug.LogError("ERROR!! Sale settings call timed out");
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
		isWeekendSale = cMasterPrefs.Instance.SaleServerCheck;
		Debug.Log ("Loaded From Prefs");
	}
	
	void SettingsDownloadSuccess(WWW request)
	{
		Debug.Log ("SettingsDownloadSuccess");

		Dictionary<string,object> responseTable = cUtils.GetResponseDict (request.text);
		if (responseTable != null)
		{
			if (responseTable.ContainsKey(GENERAL_SETTINGS_KEY))
			{
				ParsekeyDictionary(responseTable[GENERAL_SETTINGS_KEY] as Dictionary<string,object>);
			}
		}
	}
	
	void ParsekeyDictionary (Dictionary<string,object> keyDic)
	{
		if (keyDic.ContainsKey (Key_Is_Weekend_Sale))
        {
			// Convert.ToInt32 accepts a number or a numeric string, so 1 or "1" both become 1.
			isWeekendSale = System.Convert.ToInt32 (keyDic [Key_Is_Weekend_Sale]);
			cMasterPrefs.Instance.SaleServerCheck = isWeekendSale;
		}

		// Runs whether or not the sale key is present.
		Singleton<cFBPost>.Instance.SetShareImagesLinks (keyDic);
	}
}
