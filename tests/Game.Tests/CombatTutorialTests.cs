using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J27 Tutorials and scripted map missions
public class CombatTutorialTests : CombatTest
{
	public override void Dispose()
	{
		FeatureTutorial.ClearData();
		LobbyNetworkManager.playerMisc.funTutorialState.Clear();
		base.Dispose();
	}

	[Fact]
	public void TutorialProgressOnlyMovesForwardAndIsSentToTheServer()
	{
		Login();
		LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.WeaponEquip;

		NetworkMisc.UpdateTutorialProgress((int)Tutorial.TutorialStep.UpgradCity);
		NetworkMisc.UpdateTutorialProgress((int)Tutorial.TutorialStep.StartRaid);
		NetworkMisc.UpdateTutorialProgress(-1);

		Assert.Equal(Tutorial.TutorialStep.UpgradCity, LobbyNetworkManager.playerMisc.TutorialProgress);
		Assert.Equal((int)Tutorial.TutorialStep.UpgradCity, SentOnce("Cs_Tutorial").GetInt("tutorial"));
	}

	[Fact]
	public void AFeatureTutorialAdvancesOneStepAtATimeAndIsFinishedOnce()
	{
		Login();
		LobbyNetworkManager.playerMisc.funTutorialState.Clear();
		Assert.True(FeatureTutorial.CheckTutorail(FeatureTutorial.Type.UpgradCity));
		int steps = 0;
		FeatureTutorial.StartTutorial(FeatureTutorial.Type.UpgradCity);
		FeatureTutorial.NextStep += () => steps++;

		FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradCity, FeatureTutorial.Step.Step2);
		FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradBarrack, FeatureTutorial.Step.Step1);
		Assert.Equal(0, steps);
		FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradCity, FeatureTutorial.Step.Step1);
		Assert.Equal(1, steps);
		FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradCity, FeatureTutorial.Step.Step1);
		Assert.Equal(1, steps);

		FeatureTutorial.EndTutorial(FeatureTutorial.Type.UpgradCity);
		FeatureTutorial.EndTutorial(FeatureTutorial.Type.UpgradCity);

		Assert.False(FeatureTutorial.CheckIsInFeatureTutorial());
		Assert.False(FeatureTutorial.CheckTutorail(FeatureTutorial.Type.UpgradCity));
		Assert.Equal(new[] { (int)FeatureTutorial.Type.UpgradCity }, SentOnce("Cs_Fun_Tutorial").GetIntArray("funTutorialState"));
	}

	[Fact]
	public void TheServersFeatureTutorialListReplacesTheClients()
	{
		Login();
		LobbyNetworkManager.playerMisc.funTutorialState.Clear();
		LobbyNetworkManager.playerMisc.funTutorialState.Add((int)FeatureTutorial.Type.Gacha);

		SFSObject reply = new SFSObject();
		reply.PutIntArray("funTutorial", new[] { (int)FeatureTutorial.Type.PVE, (int)FeatureTutorial.Type.Recruit });
		Reply("Sc_FunTutorial", reply);

		Assert.Equal(new List<int> { (int)FeatureTutorial.Type.PVE, (int)FeatureTutorial.Type.Recruit }, LobbyNetworkManager.playerMisc.funTutorialState);
		Assert.True(FeatureTutorial.CheckTutorail(FeatureTutorial.Type.Gacha));
		Assert.False(FeatureTutorial.CheckTutorail(FeatureTutorial.Type.PVE));
		Assert.Empty(EngineLoop.Exceptions);
	}
}
