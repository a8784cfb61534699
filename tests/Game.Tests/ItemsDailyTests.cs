using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Daily lottery and online reward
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

	// The misc update names online reward 2 with 600 s left: the territory's online reward list shows reward 1
	// had, 2 counting down and 3 locked with its online time, each with its gems (OnLineReward 1-3).
	[Fact]
	public void TheOnlineRewardListFollowsTheRewardTheServerNames()
	{
		UiSlgManager screen = CombatTest.BuildMapScreen<UiSlgManager>();
		// The online reward panel of the territory screen's prefab: a row per reward with its states.
		screen.onlineInfo = Child(screen.gameObject, "OnlineInfo");
		GameObject list = Child(screen.onlineInfo, "List");
		for (int i = 1; i <= 3; i++)
		{
			GameObject row = Child(list, "Reward_0" + i);
			Child(row, "Label_Num").AddComponent<UILabel>();
			foreach (string state in new[] { "Had", "Activating", "Collect", "Inactive" })
			{
				Child(Child(row, state), "Label").AddComponent<UILabel>();
			}
		}
		PlayerMisc misc = new PlayerMisc();
		misc.onlineAward = 2;
		misc.onlineAwardTime = 600;

		Reply("Sc_Update_PlayerMisc", Obj(("playerMisc", misc.ToSFSObject())));
		screen.OpenOnlineRewardInfo();

		string[] shown = new string[3];
		for (int i = 0; i < 3; i++)
		{
			Transform row = list.transform.GetChild(i);
			shown[i] = row.Find("Label_Num").GetComponent<UILabel>().text;
			foreach (string state in new[] { "Had", "Activating", "Collect", "Inactive" })
			{
				if (row.Find(state).gameObject.activeSelf)
				{
					shown[i] += " " + state + " " + row.Find(state + "/Label").GetComponent<UILabel>().text;
				}
			}
		}
		Assert.Equal(new[] { "5 Had ", "10 Activating " + GlobalFunction.GetTimeStr(600), "20 Inactive " + GlobalFunction.GetTimeStr(1800) }, shown);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
