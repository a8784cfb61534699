using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Tutorials and scripted map missions
public class CombatTutorialTests : CombatTest
{
	public override void Dispose()
	{
		FeatureTutorial.ClearData();
		LobbyNetworkManager.playerMisc.funTutorialState.Clear();
		base.Dispose();
	}

	// BuildingBase row 7103: the city (kind 1011).
	const int City = 7103;

	/// <summary>The city's model, SlgRes/Building/City, as its art is: an animation viewer with the head point
	/// that the tutorial's foothold indicator stands by.</summary>
	static void CityModelArt()
	{
		GameObject model = (GameObject)Resources.Load("SlgRes/Building/City");
		model.AddComponent<AnimationAndBindViewer>().BoxAndPointList.Add(new BoxAndBindPoint
			{ type = BoxAndBindPoint.TYPE.POINT, Name = Global.NodeHeadName, go = Child(model, Global.NodeHeadName) });
	}

	/// <summary>The tutorial arrow that the host holds at SlgRes/SlgResMode/UI_RES/UI_TutorialArrow (UI art), with the
	/// arrow and the full-screen background collider that the art carries.</summary>
	static void TutorialArrowArt()
	{
		GameObject art = HostArt("SlgRes/SlgResMode/UI_RES/UI_TutorialArrow");
		art.AddComponent<UITutorialArrow>().m_BGCollider = art.AddComponent<BoxCollider>();
	}

	// The territory's start begins the tutorial of the player's step: at the city upgrade the map is locked to the
	// city, to which the explore dialog (window 14, NodeFunction 1718) points the player; a tap on the other foothold
	// opens nothing, and the city's tap (the tutorial's Step1) closes the dialog and opens its build bar, where the
	// tutorial points at the upgrade button. The territory screen's start, which clears the locks left from an earlier
	// scene, may come after the map's start (as it does again after a battle's result or the world map): it begins the
	// step again.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EnteringTheTerritoryAtTheCityUpgradeStepLocksTheMapToTheCity(bool screenStartsAfterTheMap)
	{
		Login();
		UIExploreControl dialog = ItemsHeroTests.BuildTutorialDialog();
		HoldWindow(UIInfo.EXPLORE_UI, dialog.gameObject);
		UiSlgManager screen = BuildMapScreen<UiSlgManager>();
		// The upgrade button's tutorial arrow, as the screen's prefab wires it.
		screen.upgradBtnArrow = Child(screen.gameObject, "UpgradeArrow");
		CityModelArt();
		TutorialArrowArt();
		CombatSlgMapTests.EnterTwoTappableNodes(Tutorial.TutorialStep.UpgradCity, City);
		if (screenStartsAfterTheMap)
		{
			TerritoryScreenStartParts(screen);
			screen.InitUIData(0, 0);
		}
		ClientFoothold city = SlgGame.Active.FindFhWithID(1);
		Assert.True(dialog.panelTutorialWait.activeSelf);
		Assert.Equal("Tap your city to upgrade it.", dialog.contentTutorialWait.text);

		CombatSlgMapTests.Tap(SlgGame.Active.FindFhWithID(2).transform.position);
		Assert.Null(screen.CFH);

		CombatSlgMapTests.Tap(city.transform.position);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Same(city, screen.CFH);
		Assert.True(screen.IsBuildUiActive());
		Assert.True(screen.upgradBtnArrow.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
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
