/*
 * Fetches a common settings file and, if it names a fallback server, repoints every game server
 * URL at it and saves it to prefs. The request runs in a coroutine that gives up after 20000 ms of
 * summed frame time. On timeout or error, the last saved fallback is applied instead. Nothing is
 * fetched when the network check at Start fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonSettingsService : MonoBehaviour 
{
	float timeElapsed;
	private const float TIME_OUT = 20000f;

	private const string FallBackUrlKey = "url_fallback";

	private string fallbackUrl;

	void Start()
	{
		DownloadSettings();
	}
	
	void DownloadSettings()
	{
		if (cUtils.IsNetWorkAvailable())
		{
			string url = "https://settings.example/settings_common.txt";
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
				// Time.deltaTime is in seconds, so it is scaled to milliseconds to compare with
				// TIME_OUT; at 60 fps about 16.7 ms is added per frame.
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
			UpdateGameUrls();
		}
		
		else
		{
			Debug.LogError(request.error);
			
			LoadFromPrefsIfSaved();
		}
	}

	void LoadFromPrefsIfSaved ()
	{
		if (cMasterPrefs.Instance.FallBackUrl != string.Empty) 
		{
			fallbackUrl = cMasterPrefs.Instance.FallBackUrl;
			gConstants.BASE_URL = fallbackUrl;
			gConstants.SERVER_URL_USER = fallbackUrl + "/us/";
			gConstants.SERVER_URL_IAP = fallbackUrl + "/iap/ins_iap";
			gConstants.SERVER_URL_IAP_SUBMISSION = fallbackUrl + "/iap/credit_transaction";
			gConstants.SEND_DEVICE_TOKEN_URL = fallbackUrl + "/notificationsetting/save_device_token";
		}
	}
	
	void SettingsDownloadSuccess(WWW request)
	{
		Dictionary<string,object> responseTable = cUtils.GetResponseDict (request.text);
		if (responseTable != null)
		{
			if (responseTable.ContainsKey(FallBackUrlKey))
			{
				fallbackUrl = responseTable[FallBackUrlKey].ToString();
			}
		}
	}

	void UpdateGameUrls ()
	{
		if (!string.IsNullOrEmpty (fallbackUrl) && fallbackUrl.Equals (gConstants.BASE_URL) == false) 
		{
			gConstants.BASE_URL = fallbackUrl;
			gConstants.SERVER_URL_USER = fallbackUrl + "/us/";
			gConstants.SERVER_URL_IAP = fallbackUrl + "/iap/ins_iap";
			gConstants.SERVER_URL_IAP_SUBMISSION = fallbackUrl + "/iap/credit_transaction";
			gConstants.SEND_DEVICE_TOKEN_URL = fallbackUrl + "/notificationsetting/save_device_token";
			cMasterPrefs.Instance.FallBackUrl = fallbackUrl;
		}
	}
}
