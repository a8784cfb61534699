using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// Enter a battle
public class CombatBattleEntryTests : CombatTest
{
	const int Melee = 7201;
	const int Archer = 7203;
	const int HeroUnit = 7204;       // leadership 60 and max SP 100 from the unit row
	const int CombatTemplate = 7301; // MapTemplet row whose battle scene is BattleSence 7301 "CombatField"

	public CombatBattleEntryTests()
	{
		new GameObject("DataManager").AddComponent<DataManager>();
	}

	public override void Dispose()
	{
		SlgManager.IsInNewRaid = false;
		SlgManager.ClearBattleMark();
		base.Dispose();
	}

	[Fact]
	public void TheBattleTakesBothArmiesUnitsAndTheirHeroesLeadershipAndSp()
	{
		NwSlgArmy mine = Army(1, 4, Melee, 20, 5, Hero(HeroUnit, 40, 50));
		mine.m_unit_2.unitId = Archer;
		mine.m_unit_2.unitCount = 10;
		mine.m_heroSp.IntValue = 30;
		mine.m_newHeroList.Add(mine.m_newHero);
		NwSlgArmy enemy = Army(9, 4, Melee, 8, 0, Hero(HeroUnit), Global.FthOwnerType.Forces_2);
		enemy.m_newHeroList.Add(enemy.m_newHero);

		TroopInfo.InitBattleSceneTroopData(mine, enemy);

		TroopData myself = TroopInfo.GetMyselfTroopData();
		Assert.Equal(new[] { 0, 1 }, new System.Collections.Generic.List<int>(myself.m_ArmyUnitMap.Keys).ToArray());
		Assert.Equal(Melee, myself.m_ArmyUnitMap[0].id);
		Assert.Equal(Archer, myself.m_ArmyUnitMap[1].id);
		Assert.NotNull(TableManager.GetIconByID(myself.m_ArmyUnitMap[1].headIcon));
		Assert.Equal(100, myself.heroData.m_soldier);
		Assert.Equal(150f, myself.heroData.m_spMax);
		Assert.Equal(30f, myself.heroData.CurSp);
		Assert.Equal(0f, myself.CurSp);
		TroopData other = TroopInfo.GetEnemyTroopData();
		Assert.Single(other.m_ArmyUnitMap);
		Assert.Equal(60, other.heroData.m_soldier);
	}

	// Several heroes on one side (ladder battles): each hero's entry has its own leadership and SP limit.
	[Fact]
	public void EachHeroOfASideGetsItsOwnLimits()
	{
		NwSlgArmy mine = Army(1, 4, Melee, 20, 0, Hero(HeroUnit, 40, 50));
		mine.m_newHeroList.Add(mine.m_newHero);
		NwHero second = new NwHero();
		second.FromSFSObject(Hero(HeroUnit, 0, 20));
		mine.m_newHeroList.Add(second);

		TroopInfo.InitBattleSceneTroopData(mine, null);

		TroopData myself = TroopInfo.GetMyselfTroopData();
		Assert.Equal(2, myself.heroDataList.Count);
		Assert.Same(myself.heroDataList[0], myself.heroData);
		Assert.Equal(150f, myself.heroDataList[0].m_spMax);
		Assert.Equal(120f, myself.heroDataList[1].m_spMax);
		Assert.Equal(60, myself.heroDataList[1].m_soldier);
		Assert.Empty(TroopInfo.GetEnemyTroopData().m_ArmyUnitMap);
	}

	// A new player's territory entry starts the first battle: my army 1 against the tutorial's enemy hero, unit
	// 30000, an NPC hero that fights (the battle is won by beating it), with its portrait and its troop record (the NPC
	// heroes' DB_ArmyTroop_Save 9301), whose class, the knight, names its node in a fight on the map.
	[Fact]
	public void TheFirstBattleIsFoughtAgainstTheTutorialsEnemyHero()
	{
		Login();
		BuildWaitingOverlay();
		BuildBattleStartObjects();
		SFSObject dt = LoginTerritoryTests.InitData("Aldric", 0);
		dt.GetSFSObject("playerMisc").PutInt("tutorialProgress", (int)Tutorial.TutorialStep.FirstBattle);
		dt.PutSFSArray("playerArmy", Arr(Army(1, 4, Melee, 20, 0, Hero(HeroUnit)).ToSFSObject()));

		SwitchScene(() => Reply("Sc_Goto_Terr", dt));

		Assert.Equal("GreenDragonField", UiLoading.LOAD_SCENE_NAME);
		Assert.Equal(1, SlgManager.Attacker.m_armyId);
		NwHero enemy = SlgManager.BeAttacker.m_newHero;
		Assert.Equal(30000, enemy.UnitId);
		Assert.True(enemy.HeroNeedFight);
		Assert.Equal(TableManager.GetUnitAttributeByID(30000).LeaderPortrait, TroopInfo.GetEnemyTroopData().heroData.m_headIcon);
		Assert.NotNull(TableManager.GetIconByID(enemy.PortraitId));
		Assert.Equal((int)Global.TROOP_TYPE.KNIGHT, enemy.Race);
	}

	public enum Kind { Normal, NewRaid, FirstBattle, ExtraEnemy, BossRush }

	// Boss rush row 9401 names BattleSence 7301; the extra-enemy battle has row 3.
	[Theory]
	[InlineData(Kind.Normal, "CombatField")]
	[InlineData(Kind.NewRaid, "RaidField")]
	[InlineData(Kind.FirstBattle, "GreenDragonField")]
	[InlineData(Kind.ExtraEnemy, "ExtraEnemyField")]
	[InlineData(Kind.BossRush, "CombatField")]
	public void TheBattleSceneIsNamedByTheMapTemplateOrTheKindOfBattle(Kind kind, string scene)
	{
		SlgManager.IsInNewRaid = kind == Kind.NewRaid;
		SlgManager.isExtraBattle = kind == Kind.ExtraEnemy;
		SlgManager.isBossRushBattle = kind == Kind.BossRush;
		SlgManager.selBossRushId = 9401;
		if (kind == Kind.FirstBattle)
		{
			LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.FirstBattle;
		}

		Assert.Equal(scene, WeatherManager.Inst.GetBattleSceneNameBeforeLoadScene(CombatTemplate, WeatherUtil.DayOrNight.Day));
		Assert.Equal(scene + "Night", WeatherManager.Inst.GetBattleSceneNameBeforeLoadScene(CombatTemplate, WeatherUtil.DayOrNight.Night));
	}

	// A template the data lacks is logged and read as template 1: the desert map scene, the combat field.
	[Fact]
	public void AnUnknownTemplateTakesTheScenesOfTemplateOne()
	{
		Assert.Equal("CombatField", WeatherManager.Inst.GetBattleSceneNameBeforeLoadScene(9999, WeatherUtil.DayOrNight.Day));
		Assert.Equal("SlgDesertDay", WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(9999, WeatherUtil.DayOrNight.Day));
	}
}
