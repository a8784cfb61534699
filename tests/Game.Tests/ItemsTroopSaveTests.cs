using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// J28/J31 Saved troops (DB_ArmyTroop_Save) and their skills on the troop skill screen
public class ItemsTroopSaveTests : ItemsTestBase
{
	// Unit_Attribute 2801 names saved troop 2810, whose first auto-skill slot holds skill 3131. Item 3131 is
	// that skill ("Volley") at level 1; ReinforcedItem 3121 makes it 3132, the same skill at level 2.
	const int TroopUnit = 2801;
	const int Troop = 2810;

	static ISFSObject Skills(params int[] ids)
	{
		return Obj(("skill", ids));
	}

	static List<int> AutoSkillsShown()
	{
		List<int> auto = new List<int>();
		List<int> command = new List<int>();
		UIUnitSkillControl.GetSkillDataByAttribute(ref auto, ref command, TableManager.GetUnitAttributeByID(TroopUnit));
		Assert.Empty(command);
		return auto;
	}

	[Fact]
	public void TheShippedUnitsNameTheirSavedTroops()
	{
		foreach (int unit in new[] { 7201, 7202, 7203 })
		{
			Tab_DBArmyTroopSave melee = TableManager.GetDBArmyTroopSaveByID(TableManager.GetUnitAttributeByID(unit).DBSaveId);
			Assert.Equal(7201, melee.Id);
			Assert.Equal((int)Global.TROOP_TYPE.KNIGHT, melee.UnitSaveId);
			Assert.Equal(7201, melee.UnitAttributeId);
			Assert.Equal("Knights", Global.GetString(melee.Name));
		}

		Tab_DBArmyTroopSave troop = TableManager.GetDBArmyTroopSaveByID(TableManager.GetUnitAttributeByID(TroopUnit).DBSaveId);
		Assert.Equal(Troop, troop.Id);
		// The troop's class is the one its skill and relic books (ItemBook 3101, 3102) name.
		Assert.Equal(TableManager.GetItemBookByID(3101).ClassType, troop.UnitSaveId);
		Assert.Equal((int)Global.TROOP_TYPE.DWARF, troop.UnitSaveId);
		Assert.Equal(TroopUnit, troop.UnitAttributeId);
		Assert.Equal("Dwarf gunners", Global.GetString(troop.Name));
		Assert.Equal(3131, troop.GetAutoSkillItembyIndex(0));
		Assert.Equal(GlobalFunction.GetCorpsIdViaClassId(TroopUnit), troop.UnitSaveId);
	}

	// The skill screen shows the troop's skill in its first slot at the level the player holds: 3131 (level 1,
	// reinforced by recipe 3121), then 3132 (level 2, the last) once reinforced.
	[Fact]
	public void TheSkillScreenShowsTheTroopsSkillAtTheLevelHeld()
	{
		Reply("Sc_Item_Skill", Skills(3131));
		Assert.Equal(new[] { 3131 }, ItemLogic.m_jobSkillMap[Troop].m_skillList.ConvertAll(s => s.id));

		Assert.Equal(new List<int> { 3131 }, AutoSkillsShown());
		Tab_Item level1 = TableManager.GetItemByID(3131);
		Assert.Equal("Volley", Global.GetString(level1.Name));
		Assert.Equal((int)ArmyTroopEquipType.AutoSkill, level1.EquipEffectType);
		Assert.Equal(1, GlobalFunction.GetSkillLv(3131));
		Assert.Equal(3132, level1.ItemNextLv);
		Assert.Equal(3121, UIUnitSkillControl.GetReinforceId(3131));

		Reply("Sc_Item_Skill", Skills(3132));

		Assert.Equal(new List<int> { 3132 }, AutoSkillsShown());
		Assert.Equal("Volley", Global.GetString(TableManager.GetItemByID(3132).Name));
		Assert.Equal(2, GlobalFunction.GetSkillLv(3132));
		Assert.Equal(0, TableManager.GetItemByID(3132).ItemNextLv);
		Assert.Equal(2, TableManager.GetItemByID(3132).MaxLv);
		Assert.Equal(0, UIUnitSkillControl.GetReinforceId(3132));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Holding both levels of the skill, the slot shows the higher one.
	[Fact]
	public void BothLevelsHeldShowTheHigherOne()
	{
		Reply("Sc_Item_Skill", Skills(3131, 3132));

		Assert.Equal(new[] { 3131, 3132 }, ItemLogic.m_jobSkillMap[Troop].m_skillList.ConvertAll(s => s.id));
		Assert.Equal(new List<int> { 3132 }, AutoSkillsShown());
		Assert.Empty(EngineLoop.Exceptions);
	}
}
