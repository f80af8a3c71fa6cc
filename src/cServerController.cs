/*
 * Sends player state, XP queries, purchase receipts, device tokens and error reports to the game's
 * HTTP server with Unity WWW requests, then routes each reply to the game managers. Each public
 * method builds a URL or form and stores a start time and a millisecond timeout in shared fields.
 * It then starts a coroutine that registers the request with its deadline in currentRequests,
 * waits for it, and calls a success or failure handler. Update drops overdue requests from that
 * dictionary, and a coroutine whose request was dropped exits without calling any handler. Success
 * handlers read the error and status codes from the JSON reply, and unexpected replies or parse
 * exceptions are reported through SendBadData.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reached through Singleton&lt;cServerController&gt;.Instance, which the static handlers use to
/// call SendBadData.
/// </summary>
public class cServerController : Singleton<cServerController>
{
	
	/// <summary>
	/// Path segment added to user URLs. With userId "42", GetServerXp requests SERVER_URL_USER +
	/// "get_xp/42", then this segment, then GET_APP_ID.
	/// </summary>
	private string GET_RELEASE_VERSION = "/" + gSimulation.releaseVersion;
	private string GET_APP_ID = "/CP_Haunted";
	/// <summary>
	/// Timeouts are in milliseconds. The coroutines divide them by 1000, so 10000 gives a 10 second
	/// deadline and TIME_OUT_GET_STATE gives 20 seconds.
	/// </summary>
	private const float TIME_OUT_GET_XP = 10000f;
	private const float TIME_OUT_GET_STATE = 20000f;
	private const float TIME_OUT_SET_STATE = 10000f;
	/// <summary>
	/// Set while a state upload is outstanding. SetCurrentStateOnServer ignores calls until
	/// SetState clears it after the response arrives.
	/// </summary>
	private bool isSetServerStateInProgress = false;
	private const float TIME_OUT_SET_IADATA = 10000f;
	/// <summary>
	/// Read only by SendBadState, which compares it directly with elapsed Time.time seconds.
	/// </summary>
	private const float TIME_OUT_ERROR_LOG = 10000f;
	
	/// <summary>
	/// Each request still waited for, with the time (in seconds) at which it times out.
	/// </summary>
	private Dictionary<WWW, float> currentRequests = new Dictionary<WWW, float>();
	/// <summary>
	/// Each request starter writes startTime and timeOutTime just before StartCoroutine. Unity runs
	/// a coroutine up to its first yield inside StartCoroutine, so each deadline is computed from
	/// the values just set.
	/// </summary>
	private float startTime = 0f;
	private float timeOutTime = 0f;
	/// <summary>
	/// Stamped by SendBadData so that SendBadState can measure elapsed time, which leaves startTime
	/// unchanged by error reports.
	/// </summary>
	private float startTimeErroLog = 0f;
	
	
	/// <summary>
	/// Guards SetDeviceTokenToServer. Calls made while a token upload is pending are dropped rather
	/// than queued.
	/// </summary>
	private bool isSetDeviceTokenInProgress = false;
	
	public void GetServerXp(string userId)
	{
		// When no user is logged in, nothing is sent and no handler runs.
		if(cFBStateManager.IsUserLoggedIn())
		{
			string url = gConstants.SERVER_URL_USER + "get_xp/" + userId + this.GET_RELEASE_VERSION + this.GET_APP_ID;
			WWW www = new WWW(url);
			this.startTime = Time.time;
			this.timeOutTime = TIME_OUT_GET_XP;
			StartCoroutine(this.GetXp(www));
		}
    }
	
	private IEnumerator GetXp(WWW www)
	{
		// Deadline in Time.time seconds. A request started at 5.0 with TIME_OUT_GET_XP gets 5.0 +
		// 10000 / 1000 = 15.0.
		this.currentRequests[www] = this.startTime + this.timeOutTime / 1000f;
		yield return www;
		// Once the deadline passes, Update removes the entry, but the coroutine still resumes when
		// the download finishes. A missing entry therefore means the request timed out, and
		// neither handler runs.
		if(!this.currentRequests.ContainsKey(www))
		{
			yield break;
		}
		this.currentRequests.Remove(www);
		if(www.error == null)
		{
			GetXpCallbackSuccess(www);
		}
		else
		{
			GetXpCallbackFail(www);
		}
	}
	
	public void GetServerState(string userId)
	{
		if(cFBStateManager.IsUserLoggedIn())
		{
			string url = gConstants.SERVER_URL_USER + "get_u/" + userId + this.GET_RELEASE_VERSION + this.GET_APP_ID;
			WWW www = new WWW(url);
			this.startTime = Time.time;
			this.timeOutTime = TIME_OUT_GET_STATE;
			StartCoroutine(this.GetState(www));
		}
    }
	
	private IEnumerator GetState(WWW www)
	{
		// Same deadline scheme, with a 20 second window.
		this.currentRequests[www] = this.startTime + this.timeOutTime / 1000f;
		yield return www;
		if(!this.currentRequests.ContainsKey(www))
		{
			yield break;
		}
		this.currentRequests.Remove(www);
		if(www.error == null)
		{
			GetServerStateCallbackSuccess(www);
		}
		else
		{
			GetServerStateCallbackFail(www);
		}
	}

	public void SetCurrentStateOnServer(string userId, string userName, string email, int queryType, string fbUserName, int tournamentScore)
	{
		// Drops the call when the user is logged out or a previous upload is still pending. The
		// call is not queued, so its state is simply not sent.
		if(cFBStateManager.IsUserLoggedIn() && isSetServerStateInProgress == false)
		{
			isSetServerStateInProgress = true;
			string dataToSend = cMasterPrefs.Instance.GetStateJsonForServer();
			// The key is the MD5 of gConstants.MD5_KEY followed by the exact data string. Any
			// change to dataToSend after this line makes the key and the data field disagree.
			string key = cUtils.Md5Sum(gConstants.MD5_KEY + dataToSend);
			
//save this state
			WWWForm form = new WWWForm();
			form.AddField("data", dataToSend);
			form.AddField("key", key);
			form.AddField("xp", cMasterPrefs.Instance.XP.ToString());
			form.AddField("level", cMasterPrefs.Instance.Level.ToString());
			form.AddField("email", email);
			form.AddField("username", userName);
			form.AddField("app_version", gSimulation.releaseVersion);
			form.AddField("fb_username", fbUserName);
			form.AddField("app_id", "CP_Haunted");
			form.AddField("platform", gSimulation.platform.ToString());
			form.AddField("score", tournamentScore.ToString());
			// queryType is placed in the URL path and passed to the handlers, where the value 0
			// makes failures log the user out.
			string url = gConstants.SERVER_URL_USER + "ins_u/"+userId+"/"+queryType;
			WWW www = new WWW(url, form);
			startTime = Time.time;
			timeOutTime = TIME_OUT_SET_STATE;
			StartCoroutine(SetState(www, queryType));
		}
	}
	
	private IEnumerator SetState(WWW www, int queryType)
	{
		this.currentRequests[www] = this.startTime + this.timeOutTime / 1000f;
		yield return www;
		// Cleared before the timeout check, so a timed-out upload still frees the flag once its
		// download finishes. Until then, new uploads are ignored.
		isSetServerStateInProgress = false;
		if(!this.currentRequests.ContainsKey(www))
		{
			yield break;
		}
		this.currentRequests.Remove(www);
		if(www.error == null)
		{
			SetServerStateCallbackSuccess(www, queryType);
		}
		else
		{
			SetServerStateCallbackFail(www, queryType);
		}
	}

	//set IAP Data
	
	public void SetIAPData(string productId)
	{
		// A null or empty stored id becomes gConstants.UNKNOWN. Unlike in VerifyReceipt, that
		// value is both sent and hashed.
		string fbId = string.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId)?gConstants.UNKNOWN:cMasterPrefs.Instance.UserFbId;
		string url = gConstants.SERVER_URL_IAP;
		// The hash covers the fbId, product id and platform strings sent in the form, in this
		// order.
		string key  = cUtils.Md5Sum(gConstants.MD5_KEY + fbId + productId + gSimulation.platform.ToString());
		
		WWWForm form = new WWWForm();
		form.AddField("pid", productId);
		form.AddField("key", key);
		form.AddField("platform", gSimulation.platform.ToString());
		form.AddField("fb_id", fbId);
		form.AddField("app_id", "CP_Haunted");
		WWW www = new WWW(url, form);
		startTime = Time.time;
		timeOutTime = TIME_OUT_SET_IADATA;
		StartCoroutine(SetData(www));
	}
	
	/// <summary>
	/// Error reports bypass currentRequests and the in-progress flags, so several can be in flight
	/// at once.
	/// </summary>
	public void SendBadData(gConstants.ErrorCodes errorCode, string data)
	{
        Debug.Log("send bad data error:" + data);
		WWWForm form = new WWWForm();
		form.AddField("type", (int)errorCode);
		form.AddField("data", data);
		form.AddField("platform", gSimulation.platform.ToString());
		form.AddField("os", SystemInfo.operatingSystem);
		form.AddField("version", gSimulation.releaseVersion);
		form.AddField("device", SystemInfo.deviceModel);
		form.AddField("fb_id", cMasterPrefs.Instance.UserFbId);
		form.AddField("app_id", "CP_Haunted");
		this.startTimeErroLog = Time.time;
		WWW www = new WWW("http://errors.example:8888/CoinPartyHauntedClientErrors", form);
		StartCoroutine(SendBadState(www, errorCode));
	}

	private IEnumerator SendBadState(WWW www, gConstants.ErrorCodes errorCode)
	{
		// This check runs once, before waiting. If the request is already done or
		// TIME_OUT_ERROR_LOG is exceeded, the coroutine ends without logging the outcome.
		if(www.isDone || Time.time - this.startTimeErroLog > TIME_OUT_ERROR_LOG)
		{
			yield break;
		}
		yield return www;
		
		if(www.error == null)
		{
			Debug.Log("error report sent success : " + www.text + " type: " + errorCode);
		}
		else
		{
			Debug.Log("error report error : " + www.error);
		}
	}
	
	private IEnumerator SetData(WWW www)
	{
		this.currentRequests[www] = this.startTime + this.timeOutTime / 1000f;
		yield return www;
		
		if(!this.currentRequests.ContainsKey(www))
		{
			yield break;
		}
		this.currentRequests.Remove(www);
		if(www.error == null)
		{
			SetIAPDataCallbackSuccess(www);
		}
		else
		{
			SetIAPDataCallbackFail(www);
		}
	}
	
	private void Update()
	{
		// Iterates over a copy of the keys, because removing from a Dictionary while enumerating
		// its Keys throws InvalidOperationException.
		foreach(WWW request in new List<WWW>(this.currentRequests.Keys))
		{
			// Removes a request only when it is unfinished and Time.time is past its deadline.
			// With a deadline of 15.0, a request survives a frame at exactly 15.0 and is dropped
			// on the first frame after it.
			if(!(request.isDone || Time.time <= this.currentRequests[request]))
			{
				this.currentRequests.Remove(request);
			}
		}
	}
	
	private void GetXpCallbackSuccess(WWW request)
	{
		// These defaults never reach getServerXpCallback, which only runs after both values are
		// parsed from the reply.
		int xp = -1;
		int level = 1;
		try
		{
			Dictionary<string,object> ResponseDict = GetResponseDict(request.text);	
			string error = ResponseDict["error"].ToString();
			string status = ResponseDict["status"].ToString();
			// Error E10 triggers user creation on the server instead of reading XP, and its status
			// is not checked.
			if(error.Equals("E10"))
			{
				//create user.
				cFBStateManager.CreateUserOnServer();
			}
			else if(error.Equals(string.Empty) && status.Equals("S1"))
			{
				Dictionary<string,object> data = ResponseDict["data"] as Dictionary<string,object>;
                // Convert.ToInt32 throws on non-numeric text, which lands in the catch and is
                // reported as a parse exception.
                xp = Convert.ToInt32(data["u_xp"].ToString());
				level = Convert.ToInt32(data["u_level"].ToString());
				//Leaderboard
				if(data.ContainsKey("leaderboard"))
				{
					// Each entry must be a Dictionary<string, object>. Any other element makes the
					// cast throw, sending control to the catch before getServerXpCallback runs.
					List<object> lbDataList = (List<object>)(data["leaderboard"]);
					List<Dictionary<string, object>> lbDataListDict = new List<Dictionary<string, object>>();
					foreach(object lbData in lbDataList)
					{
						lbDataListDict.Add((Dictionary<string, object>)lbData);
					}
					//save LB Data
					cMasterPrefs.Instance.SaveTournamentLBPlayers(lbDataListDict);
				}
				cFBStateManager.getServerXpCallback(xp, level);
			}
			else
			{
				// Any other combination of error and status shows the dialog and reports the whole
				// reply text.
				cHudDialogs.ShowFBErrorDialog(gConstants.ErrorCodes.InvalidServerResponseGetXp.ToString() + "\nUnable to connect VelvomexStudios!", "Error!");
				Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.InvalidServerResponseGetXp, "invalid server response on GetServerXp. Server response is : " + request.text);
			}
		}
		catch(Exception e)
		{
			cHudDialogs.ShowFBErrorDialog(gConstants.ErrorCodes.InvalidServerResponseGetXp.ToString() + "\nUnable to connect VelvomexStudios!", "Error!");
			Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ParseExceptionInServerResponseGetXp, "Exception at parsing server response on GetServerXp. Server response is : " + request.text + "\n exception::" + e.Message);
		}
	}
	
	private void GetXpCallbackFail(WWW request)
	{
	}
	
	/// <summary>
	/// Only an empty error field counts as success. Status is read but never compared, so any
	/// status with an empty error is passed to ServerStateIsJson.
	/// </summary>
	private static void GetServerStateCallbackSuccess(WWW request)
	{
		string badErrorReport = string.Empty;
		// dataType only labels the text of the exception report.
		string dataType = "xml";
		try
		{
			Dictionary<string,object> ResponseDict = GetResponseDict(request.text);
			string error = ResponseDict["error"].ToString();
			string status = ResponseDict["status"].ToString();
			if(error.Equals(string.Empty))
			{
				Dictionary<string,object> data = ResponseDict["data"] as Dictionary<string,object>;
				ServerStateIsJson(data);
			}
			else
			{
				badErrorReport = "Error in server response on GetState. Server response is : " + request.text;
				GetServerStateFailued(gConstants.ErrorCodes.ErrorInServerResponseGetState, badErrorReport);
			}
		}
		catch(Exception e)
		{
			badErrorReport = "Exception at parsing server" + dataType + " response on GetServerState. Server response is : " + request.text + "\n exception::" + e.Message;
			GetServerStateFailued(gConstants.ErrorCodes.ParseExceptionInServerResponseGetState, badErrorReport);
		}
	}
	
	/// <summary>
	/// Deserializes user_data as XML into mPlayerJson with DTD processing prohibited and no
	/// resolver, so a document containing a DOCTYPE throws XmlException instead of loading.
	/// </summary>
	private static void ServerStateIsXml(Dictionary<string, object> data)
	{
		string userDataString = data["user_data"].ToString();
		XmlSerializer serializer = new XmlSerializer(typeof(mPlayerJson));
		StringReader reader = new StringReader(userDataString);
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		XmlReader xmlReader = XmlReader.Create(reader, settings);
		mPlayerJson _stateJson = (mPlayerJson)serializer.Deserialize(xmlReader);
		
		// A missing player or playerExt, or an xp below 2, is reported through
		// GetServerStateFailued instead of being passed on.
		if(_stateJson == null || _stateJson.player == null || _stateJson.playerExt == null)
		{
			string badErrorReport = "Null Reference Error after Deserializeing GetUser server response with user id :" + cFBStateManager.fbId;
			GetServerStateFailued(gConstants.ErrorCodes.ErrorServerLoadStateNull, badErrorReport);
		}
		else if(_stateJson.player.xp < 2)
		{
			string badErrorReport = "Xp less than two in GetUser server response with user id :" + cFBStateManager.fbId;
			GetServerStateFailued(gConstants.ErrorCodes.ErrorServerLoadStateXpLessThanTwo, badErrorReport);
		}
		else
		{
			cFBStateManager.GetServerStateCallbackSuccessXml(_stateJson, data);
		}
	}
	
	/// <summary>
	/// Hands the raw user_data string to cFBStateManager without parsing it. A null value makes
	/// ToString throw into the caller's catch.
	/// </summary>
	private static void ServerStateIsJson(Dictionary<string, object> data)
	{
		string userDataString = data["user_data"].ToString();
		
		// An empty string is reported as ParseExceptionInServerResponseGetState rather than
		// loaded.
		if (string.IsNullOrEmpty(userDataString))
		{
			string badErrorReport = "Server sent empty response in GetUser" + cFBStateManager.fbId;
			GetServerStateFailued(gConstants.ErrorCodes.ParseExceptionInServerResponseGetState, badErrorReport);
		}
		else
		{
			cFBStateManager.GetServerStateCallbackSuccessJson(userDataString);
		}
	}
	
	/// <summary>
	/// Shared failure path for state loading: it hides the loading view, shows the dialog and sends
	/// the report, so callers only supply the code and text.
	/// </summary>
	public static void GetServerStateFailued (gConstants.ErrorCodes errorType, string badErrorReport)
	{
		cLoadingView.Hide ();
		cHudDialogs.ShowFBErrorDialog ( "Internal server error occurred while getting your state. Try again later.", "Error!");
		Singleton<cServerController>.Instance.SendBadData (errorType, badErrorReport);
	}
	
	/// <summary>
	/// Transport errors only hide the loader and show a dialog; no error report is sent.
	/// </summary>
	private void GetServerStateCallbackFail(WWW request)
	{
		cLoadingView.Hide ();
		cHudDialogs.ShowFBErrorDialog("Unable to connect VelvomexStudios!", "Error!");
	}

	private void SetServerStateCallbackSuccess(WWW request, int queryType)
	{
		try
		{
			Dictionary<string,object> ResponseDict = GetResponseDict(request.text);	
			string error = ResponseDict["error"].ToString();
			string status = ResponseDict["status"].ToString();
			// Checked first, so a non-empty error with status S3, S4, S5 or S6 counts as a
			// creation failure. A non-empty error with any other status falls through to
			// UserUpdationFailed.
			if(IsUserCreationError(error, status))
			{
				UserCreationFailed(error, status);
			}
			else if(error.Equals(string.Empty) && status.Equals("S1"))
			{
				cFBStateManager.UpdateServerXpVariable();
			}
			else
			{
				UserUpdationFailed( error, status);
			}
		}
		catch(Exception e)
		{
			// queryType 0 is the only value for which a parse failure logs the user out. The
			// dialog and report follow for every value.
			if(queryType == 0)
			{
				cFBStateManager.LogoutUserOnError();
			}
			cHudDialogs.ShowFBErrorDialog("Internal server error occurred while saving your state.", "Error!");
			string badErrorReport = "Exception at parsing server response on SetState. Server response is : " + request.text + "\n exception::" + e.Message;
			Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ErrorSetStateResponseParsing, badErrorReport);
		}
	}
	
	private bool IsUserCreationError(string error, string status)
	{
		// True only when error is non-empty and status is one of four codes. An empty error with
		// status S4 gives false.
		return !error.Equals(string.Empty) && (status.Equals("S6") || status.Equals("S3") || status.Equals("S4") || status.Equals("S5"));
	}
	
	/// <summary>
	/// Logs the user out before reporting, whatever the query type.
	/// </summary>
	static void UserCreationFailed(string error, string status)
	{
		cFBStateManager.LogoutUserOnError();
		cHudDialogs.ShowFBErrorDialog("Internal server error occurred while saving your state. Try again later.", "Error!");
        string badErrorReport = "Server error on user creation error : " + error + " =status: " + status;
        Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ErrorSetStateCreate, badErrorReport);
	}
	
	/// <summary>
	/// Only reports; the user stays logged in and no dialog is shown.
	/// </summary>
	static void UserUpdationFailed(string error, string status)
	{
        string badErrorReport = "Server error on user updation error : " + error + " =status: " + status;
        Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ErrorSetStateUpdate, badErrorReport);
	}
	
	private void SetServerStateCallbackFail(WWW request, int queryType)
	{
		// Transport failures for other query types produce no dialog, logout or report.
		if(queryType == 0)
		{
			cFBStateManager.LogoutUserOnError();
			cHudDialogs.ShowFBErrorDialog("Internal server error occurred while saving your state. Try again later.", "Error!");
		}
	}
	
	
	private void SetIAPDataCallbackSuccess(WWW request)
	{
		try
		{
			Dictionary<string,object> ResponseDict = GetResponseDict(request.text);	
			string error = ResponseDict["error"].ToString();
			string status = ResponseDict["status"].ToString();
			// Only status S2 is reported. Any other status, even with a non-empty error, is
			// ignored.
			if(status.Equals("S2"))
			{
				string badErrorReport = "Server error on setting IAPData : " + error + " =status: " + status;
				SendIAPDataBadReport(badErrorReport);
			}
		} 
		catch(Exception e)
		{
			string badErrorReport = "Exception on parsing SetIAPData Exception::" + e.Message;
			SendIAPDataBadReport(badErrorReport);
		}
	}
	
	
	static void SendIAPDataBadReport(string errorString)
	{
		Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.ErrorSetIAPData, errorString);
	}
	
	private void SetIAPDataCallbackFail(WWW request)
	{
	}
	
	/// <summary>
	/// Callers index error and status directly, so a malformed body or a missing key throws into
	/// their catch blocks.
	/// </summary>
	static private Dictionary<string, object> GetResponseDict(string serverResponse)
	{
		return JSONPlatformHelper.Deserialize<Dictionary<string, object>>(serverResponse);
	}
	
	
	public void SetDeviceTokenToServer(string deviceToken, string gameVerison, string fbID, string platform, string oldDeviceToken)
	{
		
		if(isSetDeviceTokenInProgress == false)
		{
			isSetDeviceTokenInProgress = true;
			
			WWWForm form = new WWWForm();
			form.AddField("device_token", deviceToken);
			form.AddField("fb_id", fbID);
			form.AddField("game_version", gameVerison);
			form.AddField("platform", platform);
			form.AddField("old_device_token", oldDeviceToken);
			form.AddField("app_id", "CP_Haunted");
			string url = gConstants.SEND_DEVICE_TOKEN_URL;
			WWW www = new WWW(url, form);
			startTime = Time.time;
			// Reuses the state-upload timeout of 10 seconds.
			timeOutTime = TIME_OUT_SET_STATE;
			StartCoroutine(SetDeviceToken(www, deviceToken));
		}
	}
	
	private IEnumerator SetDeviceToken(WWW www, string deviceToken)
	{
		this.currentRequests[www] = this.startTime + this.timeOutTime / 1000f;
		yield return www;
		// Cleared before the timeout check, as in SetState, so a late reply still frees the flag.
		isSetDeviceTokenInProgress = false;
		if(!this.currentRequests.ContainsKey(www))
		{
			yield break;
		}
		this.currentRequests.Remove(www);
		if(www.error == null)
		{
			SetDeviceTokenCallbackSuccess(www, deviceToken);
		}
		else
		{
			SetDeviceTokenCallbackFail(www);
		}
	}
	
	private void SetDeviceTokenCallbackFail(WWW request)
	{
		// Reports the transport error text and leaves the stored old token unchanged.
		string badErrorReport = "Failed to register device token to server. Response From server is :: " + request.error;
		this.SendBadData(gConstants.ErrorCodes.DeviceTokenExceptionError, badErrorReport);
	}
	
	private void SetDeviceTokenCallbackSuccess(WWW request, string deviceToken)
	{
		try
		{
			Dictionary<string,object> ResponseDict = GetResponseDict(request.text);	
			string error = ResponseDict["error"].ToString();
			string status = ResponseDict["status"].ToString();
			if(error.Equals(string.Empty) && status.Equals("S1"))
			{
				// Only a reply with an empty error and status S1 records this token as
				// OldUserDeviceToken.
				cMasterPrefs.Instance.OldUserDeviceToken = deviceToken;
			}
			else
			{
				string badErrorReport = "Error in Response from server. Error Message ::" + error;
				this.SendBadData(gConstants.ErrorCodes.DeviceTokenExceptionError, badErrorReport);
			}
		}
		catch(Exception e)
		{
			string badErrorReport = "request.text:: " + request.text + "\n exception::" + e.Message;
			this.SendBadData(gConstants.ErrorCodes.DeviceTokenExceptionError, badErrorReport);
		}
	}
	/// <summary>
	/// Guards VerifyReceipt; calls made while a verification is pending are dropped.
	/// </summary>
	bool isIAPVerficationInProgress = false;
	
	public void VerifyReceipt(MSIAPDetail iapDetail)
	{
		if(isIAPVerficationInProgress == false)
		{
			isIAPVerficationInProgress = true;
			string fbID = string.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId)?gConstants.UNKNOWN:cMasterPrefs.Instance.UserFbId;
			
			string url = gConstants.SERVER_URL_IAP;
			// A missing stored id becomes UNKNOWN above and then an empty string here, so fb_id
			// and the hash both use the empty value.
			if(fbID == null || fbID == gConstants.UNKNOWN)
			{
				fbID = string.Empty;
			}
			// Null or empty transaction id, receipt and product id are replaced by a single space,
			// so the key and the form carry identical values. iapDetail is changed in place, and
			// the caller sees the spaces.
			if(string.IsNullOrEmpty(iapDetail.transID))
			{
				iapDetail.transID = " ";
			}
			if(string.IsNullOrEmpty(iapDetail.receipt))
			{
				iapDetail.receipt = " ";
			}
			if(string.IsNullOrEmpty(iapDetail.productID))
			{
				iapDetail.productID = " ";
			}
			// Concatenation order is prefix, fbID, product id, platform, receipt, then transaction
			// id; reordering changes the key.
			string key  = cUtils.Md5Sum(gConstants.MD5_KEY + fbID + iapDetail.productID + gSimulation.platform.ToString() + iapDetail.receipt + iapDetail.transID);
			WWWForm form = new WWWForm();
			form.AddField("platform", gSimulation.platform.ToString());
			form.AddField("fb_id", fbID);
			form.AddField("pid", iapDetail.productID);
			form.AddField("app_version", gSimulation.releaseVersion);
			form.AddField("receipt", iapDetail.receipt);
			form.AddField("tran_id", iapDetail.transID);
			form.AddField("key", key);
			form.AddField("app_id", "CP_Haunted");
			
			// Replaces the URL read from gConstants.SERVER_URL_IAP with a fixed one.
			url = "http://203.0.113.10/cp_v3/cp_gs/index.php/iap/ins_iap";
			WWW www = new WWW(url, form);
			startTime = Time.time;
			timeOutTime = TIME_OUT_SET_IADATA;
			StartCoroutine(VerifyIAPReceipt(www, iapDetail));
		}
	}
	
	private IEnumerator VerifyIAPReceipt(WWW www, MSIAPDetail iapDetail)
	{
		this.currentRequests[www] = this.startTime + this.timeOutTime / 1000f;
		yield return www;
		isIAPVerficationInProgress = false;
		if(!this.currentRequests.ContainsKey(www))
		{
			yield break;
		}
		this.currentRequests.Remove(www);
		if(www.error == null)
		{
			IAPVerifyCallbackSuccess(www, iapDetail);
		}
		else
		{
			IAPVerifyCallbackFail(www);
		}
	}
	
	private void IAPVerifyCallbackFail(WWW request)
	{
		string badErrorReport = "Failed to Verify IAP From server. Error Response is :: " + request.error;
		this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
	}
	
	private void IAPVerifyCallbackSuccess(WWW request, MSIAPDetail iapDetail)
	{
		try
		{
			Dictionary<string,object> ResponseDict = GetResponseDict(request.text);	
			string error = ResponseDict["error"].ToString();
			string status = ResponseDict["status"].ToString();
			// S1 with an empty error confirms the purchase. E3 only sends a report and never calls
			// PurchaseVerifiedCE. E12, E13 and any other error mark the purchase as unverified and
			// report it.
			if(error.Equals(string.Empty) && status.Equals("S1"))
			{
				MSShopManager.PurchaseVerifiedCE(iapDetail, true);
			}
			else if(error.Equals("E3"))
			{
				string badErrorReport = "Error in Response from server. ERROR in Parameters. Error Message ::" + error;
				this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
			}
			else if(error.Equals("E12"))
			{
				MSShopManager.PurchaseVerifiedCE(iapDetail, false);
				string badErrorReport = "Error in Response from server. Invalid Receipt. Error Message ::" + error;
				this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
			}
			else if(error.Equals("E13"))
			{
				MSShopManager.PurchaseVerifiedCE(iapDetail, false);
				string badErrorReport = "Error in Response from server. Reciept is Duplicated. Error Message ::" + error;
				this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
			}
			else
			{
				MSShopManager.PurchaseVerifiedCE(iapDetail, false);
				string badErrorReport = "Error in Response from server. Error Message ::" + error;
				this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
			}
		}
		catch(Exception e)
		{
			// A parse exception also leaves the purchase without any PurchaseVerifiedCE call.
			string badErrorReport = "request.text:: " + request.text + "\n exception::" + e.Message;
			this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
		}
	}
	
	bool isIAPSubmissionInProgress = false;
	
	public void SubmitReceipt(MSIAPDetail iapDetail)
	{
		if(isIAPSubmissionInProgress == false)
		{
			isIAPSubmissionInProgress = true;
			string fbID = string.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId)?gConstants.UNKNOWN:cMasterPrefs.Instance.UserFbId;
			string url = gConstants.SERVER_URL_IAP;
			if(fbID == null || fbID == gConstants.UNKNOWN)
			{
				fbID = string.Empty;
			}
			// This key covers only the prefix, platform and receipt, in that order.
			string key  = cUtils.Md5Sum(gConstants.MD5_KEY + gSimulation.platform.ToString() + iapDetail.receipt);
			
			WWWForm form = new WWWForm();
			form.AddField("platform", gSimulation.platform.ToString());
			form.AddField("app_version", gSimulation.releaseVersion);
			form.AddField("receipt", iapDetail.receipt);
			form.AddField("key", key);
			form.AddField("app_id", "CP_Haunted");
			
			url = "http://203.0.113.10/cp_v3/cp_gs/index.php/iap/credit_transaction";
			WWW www = new WWW(url, form);
			startTime = Time.time;
			timeOutTime = TIME_OUT_SET_IADATA;
			StartCoroutine(SubmitIAPReceipt(www, iapDetail));
		}
	}
	
	private IEnumerator SubmitIAPReceipt(WWW www, MSIAPDetail iapDetail)
	{
		this.currentRequests[www] = this.startTime + this.timeOutTime / 1000f;
		yield return www;
		isIAPSubmissionInProgress = false;
		if(!this.currentRequests.ContainsKey(www))
		{
			yield break;
		}
		this.currentRequests.Remove(www);
		if(www.error == null)
		{
			IAPSubmissionCallbackSuccess(www, iapDetail);
		}
		else
		{
			IAPSubmissionCallbackFail(www);
		}
	}
	
	private void IAPSubmissionCallbackFail(WWW request)
	{
		string badErrorReport = "Failed to Verify IAP From server. Error Response is :: " + request.error;
		this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
	}
	
	private void IAPSubmissionCallbackSuccess(WWW request, MSIAPDetail iapDetail)
	{
		try
		{
			Dictionary<string,object> ResponseDict = GetResponseDict(request.text);	
			string error = ResponseDict["error"].ToString();
			string status = ResponseDict["status"].ToString();
			// A success reply takes no action. Every other error only sends a report, and only E3
			// gets its own message text.
			if(error.Equals(string.Empty) && status.Equals("S1"))
			{
			}
			else if(error.Equals("E3"))
			{
				string badErrorReport = "Error in Response from server. ERROR in Parameters. Error Message ::" + error;
				this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
			}
			else if(error.Equals("E1"))
			{
				string badErrorReport = "Error in Response from server. Error Message ::" + error;
				this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
			}
			else if(error.Equals("E2"))
			{
				string badErrorReport = "Error in Response from server. Error Message ::" + error;
				this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
			}
			else
			{
				string badErrorReport = "Error in Response from server. Error Message ::" + error;
				this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
			}
		}
		catch(Exception e)
		{
			string badErrorReport = "request.text:: " + request.text + "\n exception::" + e.Message;
			this.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
		}
	}

	public void GetTournamentLB()
	{
		// Skipped entirely when no network is available.
		if(cUtils.IsNetWorkAvailable())
		{
			string url = "http://gameserver.example/cp_v3/cp_gs/index.php/tournament/tournament_leaderboard/CP_Haunted";
			WWW www = new WWW(url);
			this.startTime = Time.time;
			// 10000 milliseconds, which GetLB compares against elapsed seconds multiplied by 1000.
			this.timeOutTime = 10000f;
			StartCoroutine(GetLB(www));
		}
	}
	/// <summary>
	/// Polls once per frame instead of using currentRequests, reading startTime and timeOutTime on
	/// every iteration, so another request started meanwhile resets this timer. Started at 3.0, it
	/// gives up on the first frame at or after 13.0.
	/// </summary>
	private IEnumerator GetLB(WWW request)
	{
		bool isTimedOut = false;
		
		while(!request.isDone)
		{
			if((Time.time - this.startTime) * 1000f < timeOutTime)
			{
				yield return 0;
			}
			else
			{
				Debug.LogError("ERROR!! tournament leaderboard call timed out");
				isTimedOut = true;
				// A timeout ends the coroutine here without calling GetLBFailed; only the error
				// log above records it.
				yield break;
			}
		}
		
		if(!isTimedOut && request.error == null)
		{
			try
			{
				// Parses with Newtonsoft.Json, so nested values arrive as JToken objects rather
				// than plain dictionaries.
				Dictionary<string, object> ResponseDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(request.text);
				string status = cUtils.GetString(ResponseDict, "status");
				string error = cUtils.GetString(ResponseDict, "error");
				if(status.Equals("S1") && string.IsNullOrEmpty(error))
				{
					GetLBSuccess(ResponseDict);
				}
				else
				{
					GetLBFailed(error);
				}
			}
			catch(Exception e)
			{
				GetLBFailed(e.Message);
			}
		}
		else
		{
			Debug.LogError(request.error);
			GetLBFailed(request.error);
		}
	}
	
	private void GetLBSuccess(Dictionary<string, object> ResponseDict)
	{
		if(ResponseDict != null && ResponseDict.ContainsKey("data"))
		{
			// The data JToken is turned back into JSON text with ToString and parsed again as a
			// list of dictionaries before saving.
			List<Dictionary<string, object>> ResponseLBPlayers = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(ResponseDict["data"].ToString());
			cMasterPrefs.Instance.SaveTournamentLBPlayers(ResponseLBPlayers);
			if(cTournamentController.IsTournamentActive() && cTournamentController.IsTournamentValid())
			{
				// Raises the local tournament score only when the saved leaderboard entry for
				// cFBStateManager.fbId is higher, so a lower server score never lowers it.
				if(cMasterPrefs.Instance.TournamentLBPlayers.Find(x => x.fbId == cFBStateManager.fbId).score > cMasterPrefs.Instance.TournamentScore && cTournamentController.IsTournamentValid())
				{
					cMasterPrefs.Instance.TournamentScore = cMasterPrefs.Instance.TournamentLBPlayers.Find(x => x.fbId == cFBStateManager.fbId).score;
					cHud.UpdateTornamentScore();
				}
			}
			else
			{
				// With no active, valid tournament, only this flag is set and the score is left
				// alone.
				cMasterPrefs.Instance.LeaderboardSyncOnFinish = true;
			}
		}
	}
	
	private void GetLBFailed(string error)
	{
		// Failures are only logged; nothing is retried or shown to the player.
		Debug.LogError("Error getting tournament leaderboard: " + error);
	}
}
