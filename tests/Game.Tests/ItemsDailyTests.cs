using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J36 Daily lottery and online reward
public class ItemsDailyTests : ItemsTestBase
{
	readonly string savedScene = UiLoading.LOAD_SCENE_NAME;

	public override void Dispose()
	{
		UiLoading.LOAD_SCENE_NAME = savedScene;
		base.Dispose();
	}

	[Fact]
	public void TheDailyLotteryIsAskedForAndAnAvailableOneLoadsTheLotteryScene()
	{
		LobbyNetworkManager.playerMisc.FromSFSObject(Misc());
		UiLoading.LOAD_SCENE_NAME = "";
		PlayerMisc misc = new PlayerMisc();
		misc.dailyAwardGainData.Add(3301);

		NetworkDailyAward.SendBeginExtractDailyLottery();
		Assert.Single(Sent("Cs_DailyLottery"));

		Reply("Sc_DailyLottery_Begin_Resut", Obj(("IsOk", true), ("pMisc", misc.ToSFSObject())));

		Assert.Equal(new[] { 3301 }, LobbyNetworkManager.playerMisc.dailyAwardGainData);
		Assert.Equal("Velberio2Lottery", UiLoading.LOAD_SCENE_NAME);
		// The loading screen that then switches scenes is scene-wired (UiLoading); the stand-in has none.
		Assert.All(EngineLoop.Exceptions, e => Assert.Contains("GlobalFunction.LoadScene", e.StackTrace));
	}

	[Fact]
	public void TheLotteryEndIsReported()
	{
		NetworkDailyAward.SendLotteryFinished();

		Assert.Single(Sent("Cs_DailyLottery_Finished"));
	}

	// One request both checks (IsCheckActivity true) and claims (false) the online reward.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheOnlineRewardIsCheckedOrClaimedByOneRequest(bool check)
	{
		if (check)
		{
			NetworkDailyAward.CheckOnlineAward();
		}
		else
		{
			NetworkDailyAward.GetOnlineAward();
		}

		Assert.Equal(check, SentOnce("Cs_DailyAward").GetBool("IsCheckActivity"));
	}
}
