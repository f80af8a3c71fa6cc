/*
 * Boot and scene-change tests. Each test builds or boots the start scene, drives frames through
 * Engine or World, and then checks the log, the ads manager and the settings read from the game
 * server. xUnit makes a new instance of the class for every test, so the constructor's World.Reset
 * runs before each one.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	public BootTests()
	{
		World.Reset();
	}

	[Fact]
	public void ReleaseBuildLoadsTheLoadingSceneAtOnceAndItsObjectsStart()
	{
		Program.BuildScene("SceneStart");
		World.Run();

		Assert.Contains("Scene SceneLoading", World.Log);
		Assert.True(cAdsManager.Instance.isVideoAdsAvailable());
		Assert.Contains("AdMob: rewarded video requested", World.Log);
		Assert.Equal("http://fallback.gameserver.example/cp_v3/cp_gs/index.php", gConstants.BASE_URL);
		Assert.Equal(1, cSaleSettings.isWeekendSale);
		Assert.Equal(5, cMasterPrefs.Instance.CrossPromoFrequency);
	}

	[Theory]
	[InlineData("LiveClicked", 1)]
	[InlineData("StagingClicked", 2)]
	public void DebugBuildWaitsForTheEnvironmentPicker(string click, int environment)
	{
		// A debug build waits on the start scene for a click. With BUILD_ENVIRONMENT_ID at 0, two
		// frames still leave no AdsManager. The StartScene object is expected to go only once
		// LiveClicked or StagingClicked sets the id to 1 or 2.
		Debug.isDebugBuild = true;
		gConstants.BUILD_ENVIRONMENT_ID = 0;
		Program.BuildScene("SceneStart");
		Engine.Frame();
		Engine.Frame();
		Assert.Null(GameObject.Find("AdsManager"));

		GameObject.Find("StartScene").SendMessage(click);
		Engine.Frame();

		Assert.Equal(environment, gConstants.BUILD_ENVIRONMENT_ID);
		Assert.NotNull(GameObject.Find("AdsManager"));
		Assert.Null(GameObject.Find("StartScene"));
	}

	[Theory]
	[InlineData("SceneShop", true)]
	[InlineData("SceneJungle", true)]
	[InlineData("SceneSlot", true)]
	[InlineData("SceneWheel", true)]
	[InlineData("SceneStart", false)]
	public void SceneSwitchRequestsAVideoInTheFourPlayScenes(string scene, bool requested)
	{
		Debug.isDebugBuild = true;
		World.Boot();
		// This show uses up the video that boot preloaded, so the check after the scene change
		// tells whether the switch asked for a new one. Only SceneStart is expected not to.
		cAdsManager.Instance.ShowAds(AdPlacement.HUD, RewardType.Coins);
		Assert.False(cAdsManager.Instance.isVideoAdsAvailable());

		Application.LoadLevel(scene);
		Engine.Frame();

		Assert.Equal(requested, cAdsManager.Instance.isVideoAdsAvailable());
	}
}
