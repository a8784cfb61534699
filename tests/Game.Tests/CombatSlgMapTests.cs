using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J22 SLG map simulation
public class CombatSlgMapTests : CombatTest
{
	// BuildingBase/BattleAttribute row 7102: a building whose own function (NodeFunction 7102) heals up to 5
	// wounded of each unit of the owner's armies on the node every 10 s.
	const int Infirmary = 7102;
	const int Melee = 7201;
	const int HeroUnit = 7204;

	static NwSlgArmy Place(NwSlgArmy army, string owner)
	{
		SFSArray armies = new SFSArray();
		armies.AddSFSObject(army.ToSFSObject());
		SlgManager.InitNetWorkArmyData(armies, owner, army.ArmyOwnerType);
		NwSlgArmy placed = SlgManager.FindArmyDataById(army.ArmyOwnerType, army.m_armyId);
		placed.m_curFhId = army.m_curFhId;
		// The army's model on the map.
		ClientArmyData client = new GameObject("Army_" + army.m_armyId).AddComponent<ClientArmyData>();
		client.playerData = placed;
		placed.m_clientPlayer = client;
		return placed;
	}

	[Fact]
	public void TheMapSceneTicksTheBuildingsThatHealTheOwnersWounded()
	{
		new GameObject("DataTables").AddComponent<DataTables>();
		SetCity(Foothold(3, Infirmary));
		NwSlgArmy mine = Place(Army(1, 3, Melee, 20, 20, Hero(HeroUnit, 100)), "me");
		NwSlgArmy enemy = Place(Army(2, 3, Melee, 20, 20, Hero(HeroUnit, 100), Global.FthOwnerType.Forces_2), "them");
		new GameObject("SlgGame").AddComponent<SlgGame>();

		EngineLoop.RunFrames(25, 1f);

		Assert.Equal(30, mine.m_unit_1.unitCount);
		Assert.Equal(10, mine.m_unit_1.hurtCount);
		Assert.Equal(5, mine.m_clientPlayer.RESUME_HURT_NUM);
		Assert.Equal(20, enemy.m_unit_1.hurtCount);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The cooldown runs on the clock, so the periods that passed during the pause are all made up at once.
	[Fact]
	public void NothingIsHealedWhileTheMapIsPausedAndTheMissedPeriodsCountOnResume()
	{
		new GameObject("DataTables").AddComponent<DataTables>();
		SetCity(Foothold(3, Infirmary));
		NwSlgArmy mine = Place(Army(1, 3, Melee, 20, 20, Hero(HeroUnit, 100)), "me");
		new GameObject("SlgGame").AddComponent<SlgGame>();
		EngineLoop.Tick(0f);
		SlgManager.Pause();

		EngineLoop.RunFrames(25, 1f);
		Assert.Equal(20, mine.m_unit_1.hurtCount);

		SlgManager.Resume();
		EngineLoop.Tick(1f);
		Assert.Equal(10, mine.m_unit_1.hurtCount);
		Assert.Equal(30, mine.m_unit_1.unitCount);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
