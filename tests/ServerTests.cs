/*
 * Tests of the game-server traffic: common and sale settings, cross-promo settings, XP and state
 * sync, IAP data, device tokens, receipts and the tournament leaderboard. Requests go through WWW
 * to World.server, whose users and purchases tables the tests fill and read. Each request is
 * followed by World.Run before anything is checked. World.ServerDown and World.ServerSilent make
 * the server fail. Error paths are checked through the error report in the log and the cHudDialogs
 * text. Each test starts signed in to Facebook as u1, Ann.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class ServerTests
{
	/// <summary>
	/// The base address that the common settings are expected to hand back.
	/// </summary>
	const string Fallback = "http://fallback.gameserver.example/cp_v3/cp_gs/index.php";
	readonly cHudDialogs dialogs;
	readonly cServerController server;

	public ServerTests()
	{
		World.Reset();
		dialogs = World.Make<cHudDialogs>();
		server = Singleton<cServerController>.Instance;
		FB.IsLoggedIn = true;
		FB.UserId = "u1";
		FB.UserName = "Ann";
	}

	/// <summary>
	/// Puts a user row straight into the server's table. xp and data (the JSON state) are taken as
	/// given, level is fixed at 3, the score is stored as text and fb_username is set to the id.
	/// </summary>
	static void AddUser(string id, string xp, string data, int score = 0)
	{
		World.server.users[id] = new NameValueCollection { { "xp", xp }, { "level", "3" }, { "data", data }, { "score", score.ToString() }, { "fb_username", id } };
	}

	/// <summary>
	/// Both strings are searched in the whole log, so a report from earlier in the same test can
	/// satisfy a later check.
	/// </summary>
	static void AssertReported(string report)
	{
		Assert.Contains("Game server: error report", World.Log);
		Assert.Contains(report, World.Log);
	}

	[Fact]
	public void CommonSettingsMoveEveryUrlToTheFallback()
	{
		World.Make<CommonSettingsService>();
		World.Run();

		// Every URL is rebuilt on the fallback base: BASE_URL is the base itself, and each of the
		// others appends its own path.
		Assert.Equal(new[] { Fallback, Fallback + "/us/", Fallback + "/iap/ins_iap", Fallback + "/iap/credit_transaction", Fallback + "/notificationsetting/save_device_token" },
			new[] { gConstants.BASE_URL, gConstants.SERVER_URL_USER, gConstants.SERVER_URL_IAP, gConstants.SERVER_URL_IAP_SUBMISSION, gConstants.SEND_DEVICE_TOKEN_URL });
		Assert.Equal(Fallback, cMasterPrefs.Instance.FallBackUrl);
	}

	[Fact]
	public void FailedCommonSettingsUseTheSavedFallbackOrKeepTheBuiltInUrls()
	{
		// The built-in user URL is read before any call. After a failed call it must be unchanged,
		// but once a FallBackUrl is saved, a failed call builds "/us/" on the saved address
		// instead.
		string builtIn = gConstants.SERVER_URL_USER;
		World.ServerDown();
		World.Make<CommonSettingsService>();
		World.Run();
		Assert.Equal(builtIn, gConstants.SERVER_URL_USER);

		cMasterPrefs.Instance.FallBackUrl = "http://saved.example";
		World.Make<CommonSettingsService>();
		World.Run();
		Assert.Equal("http://saved.example/us/", gConstants.SERVER_URL_USER);
	}

	[Fact]
	public void SaleSettingsAreReadOrKeptFromTheLastRun()
	{
		World.Make<cSaleSettings>();
		World.Run();
		Assert.Equal(1, cSaleSettings.isWeekendSale);
		Assert.Equal(1, cMasterPrefs.Instance.SaleServerCheck);
		Assert.Equal("http://settings.example/images/fb_levelup.png", FBConstants.LEVELUP_SHARE_IMAGE_LINK);
		Assert.Equal("http://settings.example/images/vs_score.jpg", FBConstants.SCORE_SHARE_IMAGE_LINK);

		// With the server down, isWeekendSale comes from the SaleServerCheck saved by the last
		// good run. The value 2 shows it came from prefs and not from the server's 1.
		World.ServerDown();
		cMasterPrefs.Instance.SaleServerCheck = 2;
		World.Make<cSaleSettings>();
		World.Run();
		Assert.Equal(2, cSaleSettings.isWeekendSale);
	}

	[Fact]
	public void CrossPromotionSettingsAreReadOrTakenFromPrefs()
	{
		World.Boot();
		World.Run();
		cMasterPrefs prefs = cMasterPrefs.Instance;
		Assert.Equal(new object[] { true, "tapdaq", "YOUR_TAPDAQ_APP_ID", "YOUR_TAPDAQ_CLIENT_KEY", 5, 3 }, new object[] { prefs.ShowCrossPromoAds, prefs.CrossPromoType, prefs.TapdaqiOSAppID, prefs.TapdaqiOSClientKey, prefs.CrossPromoFrequency, prefs.CrossPromoInterval });

		World.Reset();
		// With the server down, the cross-promo settings are expected to be read from prefs: the
		// saved id, a frequency of 7 and a duration of 0, with the log saying so.
		World.ServerDown();
		prefs.TapdaqiOSAppID = "saved-id";
		prefs.CrossPromoFrequency = 7;
		World.Boot();
		World.Run();
		TapdaqSettings settings = Object.FindObjectOfType(typeof(TapdaqSettings)) as TapdaqSettings;
		Assert.Contains("TAPDAQ Loaded From Prefs", World.Log);
		Assert.Equal(new object[] { "saved-id", 7, 0 }, new object[] { settings.ios_applicationID, settings.frequency, settings.duration });
	}

	[Fact]
	public void XpSyncCreatesLoadsOrSavesTheUser()
	{
		// Three rounds for u1. The first finds no user, so u1 is created with score 0 and the
		// Facebook name. The second finds a server XP of 50, above the local 10, and loads the
		// server data (Coins 99) and score 7. The third has a local XP of 80, above the server's
		// 50, so 80 is written to the server.
		server.GetServerXp("u1");
		World.Run();
		Assert.Equal("0", World.server.users["u1"]["score"]);
		Assert.Equal("Ann", World.server.users["u1"]["fb_username"]);
		Assert.Equal("u1", cMasterPrefs.Instance.UserFbId);

		AddUser("u1", "50", "{\"Coins\":99,\"XP\":50}", 7);
		cMasterPrefs.Instance.XP = 10;
		server.GetServerXp("u1");
		World.Run();
		Assert.Equal(99, cMasterPrefs.Instance.Coins);
		Assert.Equal(7, cMasterPrefs.Instance.TournamentLBPlayers.Find(x => x.fbId == "u1").score);

		cMasterPrefs.Instance.XP = 80;
		server.GetServerXp("u1");
		World.Run();
		Assert.Equal("80", World.server.users["u1"]["xp"]);
		Assert.Equal(80, cMasterPrefs.Instance.ServerXp);
	}

	[Fact]
	public void XpSyncReportsAnUnusableAnswerAndSendsNothingSignedOut()
	{
		// The xp value "many" is not a number, so the answer is reported and an Error! dialog is
		// shown.
		AddUser("u1", "many", "{}");
		server.GetServerXp("u1");
		World.Run();
		Assert.Equal("Error!", dialogs.messageTitle.text);
		AssertReported("Exception at parsing server response on GetServerXp");

		// When signed out, GetServerXp starts no request, so the engine has nothing to run.
		FB.IsLoggedIn = false;
		server.GetServerXp("u1");
		Assert.False(Engine.IsBusy);
	}

	[Fact]
	public void LoadStateAppliesUserDataOrReportsWhyNot()
	{
		World.Make<cLoadingView>();
		AddUser("u1", "5", "{\"Dollars\":12}");
		// Both requests go out before a single World.Run. Applying the state is expected to remove
		// the cLoadingView.
		server.GetServerState("u1");
		server.SetDeviceTokenToServer("token-1", "1.0.0", "u1", "Google", "");
		World.Run();
		Assert.Equal(12, cMasterPrefs.Instance.Dollars);
		Assert.Equal("token-1", cMasterPrefs.Instance.OldUserDeviceToken);
		Assert.Null(Object.FindObjectOfType(typeof(cLoadingView)));

		// An empty data string and an unknown user each give their own report.
		AddUser("u1", "5", string.Empty);
		server.GetServerState("u1");
		World.Run();
		AssertReported("Server sent empty response in GetUser");

		server.GetServerState("nobody");
		World.Run();
		AssertReported("Error in server response on GetState");

		dialogs.messageDialog.SetActive(false);
		World.ServerDown();
		server.GetServerState("u1");
		World.Run();
		Assert.Equal("Unable to connect VelvomexStudios!", dialogs.messageText.text);
	}

	[Fact]
	public void SaveStatePostsTheStateAndHandlesEachAnswer()
	{
		cMasterPrefs.Instance.XP = 40;
		server.SetCurrentStateOnServer("u1", "Ann", "", 0, "Ann", 3);
		World.Run();
		NameValueCollection saved = World.server.users["u1"];
		// The stored key must equal Md5Sum of MD5_KEY followed by the data exactly as stored.
		Assert.Equal(cMasterPrefs.Instance.GetStateJsonForServer(), saved["data"]);
		Assert.Equal(cUtils.Md5Sum(gConstants.MD5_KEY + saved["data"]), saved["key"]);
		Assert.Equal(new[] { "40", "3", "CP_Haunted", "Google" }, new[] { saved["xp"], saved["score"], saved["app_id"], saved["platform"] });
		Assert.Equal(40, cMasterPrefs.Instance.ServerXp);

		// In these calls a fourth argument of 0 is answered as a creation and 1 as an update. An
		// update error (E10) keeps the user signed in. A creation error (E11, since u1 already
		// exists) signs them out and shows the internal-error text.
		server.SetCurrentStateOnServer("u2", "Bo", "", 1, "Bo", 0);
		World.Run();
		AssertReported("Server error on user updation error : E10");
		Assert.True(FB.IsLoggedIn);

		server.SetCurrentStateOnServer("u1", "Ann", "", 0, "Ann", 3);
		World.Run();
		AssertReported("Server error on user creation error : E11 =status: S3");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("Internal server error occurred while saving your state. Try again later.", dialogs.messageText.text);

		FB.IsLoggedIn = true;
		// The request is sent to the silent listener, and frames run for 11 seconds of Time.time,
		// with 20 ms sleeps, while it goes unanswered. Then WWW_BASE_URL points every request back
		// at the test server, and a save with XP 41 must arrive.
		TcpListener silent = World.ServerSilent();
		server.SetCurrentStateOnServer("u1", "Ann", "", 1, "Ann", 3);
		for (float end = Time.time + 11; Time.time < end; Thread.Sleep(20))
		{
			Engine.Frame();
		}
		silent.Stop();
		World.Run();
		System.Environment.SetEnvironmentVariable(WWW.BaseUrlSetting, World.serverUrl);
		cMasterPrefs.Instance.XP = 41;
		server.SetCurrentStateOnServer("u1", "Ann", "", 1, "Ann", 3);
		World.Run();
		Assert.Equal("41", World.server.users["u1"]["xp"]);
	}

	[Fact]
	public void FailedCreationSignsTheUserOut()
	{
		// With the server down, a creation call signs the user out just as an E11 answer does.
		World.ServerDown();
		server.SetCurrentStateOnServer("u1", "Ann", "", 0, "Ann", 0);
		World.Run();
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void IapDataAndDeviceTokenArePostedAndErrorAnswersReported()
	{
		server.SetIAPData("coins");
		World.Run();
		server.SetDeviceTokenToServer("token-1", "1.0.0", "u1", "Google", "");
		World.Run();
		Assert.Equal("coins", World.server.purchases[0]["pid"]);
		Assert.Equal("token-1", cMasterPrefs.Instance.OldUserDeviceToken);

		// Blank ids draw E3 answers, and the stored device token stays token-1.
		server.SetIAPData(" ");
		World.Run();
		server.SetDeviceTokenToServer(" ", "1.0.0", "u1", "Google", "token-1");
		World.Run();
		AssertReported("Server error on setting IAPData : E3 =status: S2");
		AssertReported("Error in Response from server. Error Message ::E3");
		Assert.Equal("token-1", cMasterPrefs.Instance.OldUserDeviceToken);
	}

	[Fact]
	public void ReceiptsAreRefusedUnlessATestConfirmsThem()
	{
		List<string> verified = new List<string>();
		// The listeners record each product's outcome. An unconfirmed receipt is refused; once the
		// server confirms receipts, the next one is paid.
		MSShopManager.purchaseFailedListeners = result => verified.Add("refused " + result.productId);
		MSShopManager.purchaseSuccessListeners = (result, receipt, signature) => verified.Add("paid " + result.productId);
		server.VerifyReceipt(new MSIAPDetail { productID = "coins", receipt = "r1", transID = "t1" });
		World.Run();
		AssertReported("Invalid Receipt. Error Message ::E12");

		World.server.confirmReceipts = true;
		server.VerifyReceipt(new MSIAPDetail { productID = "bucks", receipt = "r2", transID = "t2" });
		World.Run();
		// Submitting the same receipt again is expected to draw an E12 error.
		server.SubmitReceipt(new MSIAPDetail { productID = "bucks", receipt = "r2" });
		World.Run();
		Assert.Equal(new[] { "refused coins", "paid bucks" }, verified);
		AssertReported("Error in Response from server. Error Message ::E12");
	}

	[Fact]
	public void TournamentLeaderboardRaisesTheScoreOrMarksASyncOnFinish()
	{
		cHud hud = World.Make<cHud>();
		AddUser("u1", "5", "{}", 500);
		AddUser("u2", "5", "{}", 900);
		// The local score of 100 is below u1's 500 on the server, so it is raised to 500, and u2's
		// 900 sorts first. With the end time an hour ahead no sync on finish is marked; with it
		// set to 0, one is marked.
		cMasterPrefs.Instance.TournamentScore = 100;
		cMasterPrefs.Instance.TournamentEndTime = cUtils.ConvertFromTimeToUnix(System.DateTime.Now) + 3600;
		server.GetTournamentLB();
		World.Run();
		Assert.Equal("u2", cMasterPrefs.Instance.TournamentLBPlayers[0].fbId);
		Assert.Equal(500, cMasterPrefs.Instance.TournamentScore);
		Assert.Equal("500", hud.tournamentScoreLabel.text);
		Assert.False(cMasterPrefs.Instance.LeaderboardSyncOnFinish);

		cMasterPrefs.Instance.TournamentEndTime = 0;
		server.GetTournamentLB();
		World.Run();
		Assert.True(cMasterPrefs.Instance.LeaderboardSyncOnFinish);
	}
}
