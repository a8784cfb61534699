/*
 * Runs the built start scene through the splash and the loading screen. The tests check which
 * cameras are on, which level is loaded, when UiLoading.isLoadingUI turns off, and what the
 * loading screen shows for the lord level. Dispose forgets the singletons the built objects
 * registered and restores the player records.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Cold start (splash to login), scene switch with loading screen
public class StartupSceneTests : GameTest
{
	readonly StartupFreshPlayer player = new StartupFreshPlayer();

	public override void Dispose()
	{
		base.Dispose();
		StartupStage.Forget();
		player.Restore();
	}

	[Fact]
	public void ColdStartShowsTheSplashThenLoadsTheLoginSceneBehindTheLoadingScreen()
	{
		StartupStartScene.Build(true);

		// Half a second in, the splash shows and loading has not begun.
		EngineLoop.RunFrames(30);
		Assert.True(StartupStartScene.Logo.WalnutLogo.activeSelf);
		Assert.False(UiLoading.isLoadingUI);

		Assert.True(RunUntil(() => UiLoading.isLoadingUI, 60));
		Assert.False(StartupStartScene.Logo.UiCamera.gameObject.activeSelf);
		Assert.True(RunUntil(() => Application.loadedLevelName == Global.LoginScene, 60));
		Assert.True(RunUntil(() => !UiLoading.isLoadingUI, 120));
		// Unity's overloaded == reports the destroyed splash as null.
		Assert.True(StartupStartScene.Logo == null);
		Assert.False(StartupStartScene.Loading.UiCamera.gameObject.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void LoadScenePassesThroughTheLoadingSceneToTheTarget()
	{
		StartupStartScene.InGameScene("StartupSlgScene");

		GlobalFunction.LoadScene(Global.LotteryScene, LoadingBGType.Normal);

		// The loading flag and camera go on at once, before any frame runs.
		Assert.True(UiLoading.isLoadingUI);
		Assert.True(StartupStartScene.Loading.UiCamera.gameObject.activeSelf);
		// The loading scene comes first, then the target.
		Assert.True(RunUntil(() => Application.loadedLevelName == Global.LoadingScene, 30));
		Assert.True(RunUntil(() => Application.loadedLevelName == Global.LotteryScene, 60));
		Assert.True(UiLoading.isLoadingUI);
		Assert.True(RunUntil(() => !UiLoading.isLoadingUI, 120));
		// The slider is left full when the load ends.
		Assert.Equal(1f, StartupStartScene.Loading.m_slider.sliderValue);
		Assert.False(StartupStartScene.Loading.UiCamera.gameObject.activeSelf);
		Assert.True(UIManager.Active != null);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Tips 1400-1418: each lord level opens four more.
	[Theory]
	[InlineData(0, 1400, 1400)]
	[InlineData(9, 1400, 1418)]
	public void LoadingTipsWidenWithTheLordLevel(int lordLevel, int firstTip, int lastTip)
	{
		SFSObject info = new SFSObject();
		info.PutInt("lordLv", lordLevel);
		LobbyNetworkManager.playerInfo.FromSFSObject(info);
		StartupStartScene.InGameScene("StartupSlgScene");

		GlobalFunction.LoadScene(Global.LotteryScene, LoadingBGType.Normal);

		Assert.Equal(Global.GetString(391), StartupStartScene.Loading.m_Title.text);
		Assert.StartsWith("Loading tip ", StartupStartScene.Loading.m_Tips.text);
		// Substring(12) drops the 12 characters of "Loading tip " and parses the tip id.
		Assert.InRange(int.Parse(StartupStartScene.Loading.m_Tips.text.Substring(12)), firstTip, lastTip);
	}
}
