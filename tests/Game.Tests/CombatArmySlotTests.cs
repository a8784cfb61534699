using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// J22 The army slots of the map screens: as many lead slots as the lord level's LordLvAttribute row gives
// heroes (1 at levels 1-2, 2 at 3-5, 3 at 6-8, 4 at 9-10), the further ones locked.
public class CombatArmySlotTests : CombatTest
{
	public override void Dispose()
	{
		UiSlgBaseManager.Active = null;
		base.Dispose();
	}

	static void Lord(int level)
	{
		SFSObject info = new SFSObject();
		info.PutInt("lordLv", level);
		LobbyNetworkManager.playerInfo.FromSFSObject(info);
	}

	/// <summary>The army list of a map screen as its prefab wires it: four slots in a grid, each with its looks.</summary>
	static UiSlgBaseManager ArmyList()
	{
		GameObject go = new GameObject("UiSlgBaseManager");
		go.SetActive(false);
		UiSlgBaseManager screen = go.AddComponent<UiSlgBaseManager>();
		screen.enabled = false;
		screen.ArmyListUiObj = Child(go, "ArmyList");
		GameObject grid = Child(screen.ArmyListUiObj, "Grid");
		grid.AddComponent<UIGrid>();
		screen.UIArmyList = new List<UICheckbox>();
		for (int i = 0; i < 4; i++)
		{
			GameObject slot = Child(grid, "Army" + i);
			foreach (string part in new[] { "Default", "Selected", "Lead", "Locked" })
			{
				Child(slot, part);
			}
			screen.UIArmyList.Add(slot.AddComponent<UICheckbox>());
		}
		go.SetActive(true);
		return screen;
	}

	static string Look(UICheckbox slot)
	{
		if (!slot.gameObject.activeSelf)
		{
			return "hidden";
		}
		return slot.transform.FindChild("Lead").gameObject.activeSelf ? "lead" : slot.transform.FindChild("Locked").gameObject.activeSelf ? "locked" : "other";
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(2, 1)]
	[InlineData(3, 2)]
	[InlineData(5, 2)]
	[InlineData(6, 3)]
	[InlineData(8, 3)]
	[InlineData(9, 4)]
	[InlineData(10, 4)]
	public void EachLordLevelGivesItsHeroSlots(int level, int slots)
	{
		Lord(level);
		Assert.Equal(slots, GlobalFunction.GetMyHeroSlotNum());
	}

	// The level that first gives a number of slots, as the locked slot tells it.
	[Theory]
	[InlineData(1, 1)]
	[InlineData(2, 3)]
	[InlineData(3, 6)]
	[InlineData(4, 9)]
	public void ASlotUnlocksAtTheFirstLevelGivingIt(int slots, int level)
	{
		Assert.Equal(level, GlobalFunction.GetMyHeroSlotUnlockLv(slots));
	}

	// In the own territory the free slots up to the hero slot count ask for a leader; with more than one
	// slot the rest show locked, with one they are hidden.
	[Theory]
	[InlineData(1, new[] { "lead", "hidden", "hidden", "hidden" })]
	[InlineData(3, new[] { "lead", "lead", "locked", "locked" })]
	[InlineData(6, new[] { "lead", "lead", "lead", "locked" })]
	[InlineData(10, new[] { "lead", "lead", "lead", "lead" })]
	public void TheArmyListShowsTheLordLevelsSlots(int level, string[] looks)
	{
		Lord(level);
		Assert.True(SlgManager.IsInSelfMode());
		UiSlgBaseManager screen = ArmyList();

		screen.ShowArmyUi();

		Assert.Equal(looks, screen.UIArmyList.ConvertAll(Look).ToArray());
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Each level's row gives the caps, command points and costs the screens read.
	[Fact]
	public void TheLordLevelsFillTheirCapsAndCommandPoints()
	{
		for (int level = 1; level <= 10; level++)
		{
			Lord(level);
			Tab_LordLvAttribute row = DataTables.GetLordAttribute(level);
			Assert.Equal(level, row.LvID);
			Assert.Equal(10000 * level, GlobalFunction.GetResMaxNum(level, PlayerRes.RES_TYPE.GOLD));
			Assert.Equal(5000 * level, GlobalFunction.GetResMaxNum(level, PlayerRes.RES_TYPE.METAL));
			Assert.Equal(1000 * level, GlobalFunction.GetResMaxNum(level, PlayerRes.RES_TYPE.SOLDIER));
			Assert.Equal(100 * level, GlobalFunction.GetResMaxNum(level, PlayerRes.RES_TYPE.LORD_EXP));
			Assert.Equal(20 + 2 * (level - 1), GlobalFunction.GetMaxCommandPoint());
			Assert.Equal(10 * level, row.HeroLevelLimit);
			Assert.True(row.CommandRestore > 0);
			Assert.True(row.CraftsmanPower > 0);
		}
	}
}
