/*
 * Exercises the item, relic, troop skill and costume traffic. Each test either calls a NetworkItem
 * or NetworkCostume sender and checks the single request it produced, or feeds a server reply
 * through Reply. It then checks what landed in the troop list, in PlayerItem.Inst or in
 * ItemLogic's per-job maps. The static helpers build the SFS payloads these replies embed. Tests
 * that reply also require EngineLoop.Exceptions to stay empty, so a handler that throws fails the
 * test even when the state looks right.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Items, relics, troop skills, costumes
public class ItemsItemTests : ItemsTestBase
{
	/// <summary>
	/// A troop entry with the given id, unit attribute id and relic (itemSacristyId); en and trid
	/// are fixed at 1 and 3.
	/// </summary>
	static ISFSObject Troop(byte id, short unitAttributeId, int relic)
	{
		return Obj(("id", id), ("en", (byte)1), ("trid", (short)3), ("uaid", unitAttributeId), ("itemSacristyId", relic));
	}

	/// <summary>
	/// A one-element array of itemId/itemCount pairs, the shape used both for materials and for
	/// relic counts (sacristycount).
	/// </summary>
	static ISFSArray Materials(int itemId, int count)
	{
		return Arr(Obj(("itemId", itemId), ("itemCount", count)));
	}

	[Fact]
	public void TroopEquipItemIsSentAndTheReplyUpdatesTheTroop()
	{
		// Troop 4 starts with relic 0, so a 3150 read afterwards can only have come from the
		// reply's troop.
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(4, 2801, 0)));

		NetworkItem.ArmyTroopEquipItem(4, ArmyTroopEquipType.PassiveSkill, 3150);
		ISFSObject sent = SentOnce("Cs_Army_Troop_EquipItem");
		Assert.Equal(4, sent.GetInt("armytroopid"));
		Assert.Equal((int)ArmyTroopEquipType.PassiveSkill, sent.GetInt("type"));
		Assert.Equal(3150, sent.GetInt("itemid"));

		// The reply carries troop 4 again, now with relic 3150, under result Ok.
		Reply("Sc_Army_Troop_EquipItem", Obj(("result", (int)ArmyTroopEquipResult.Ok), ("armytroopId", 4),
			("armytroop", Troop(4, 2801, 3150))));

		Assert.Equal(3150, LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(4).itemSacristyId);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Ok and Item replies carry the troop; any other result leaves it as it was.
	[Theory]
	[InlineData((int)ArmyTroopEquipResult.Item, 3150)]
	[InlineData(0, 0)]
	public void OnlySuccessfulEquipRepliesUpdateTheTroop(int result, int relicAfter)
	{
		// The reply below always carries relic 3150, so relicAfter shows whether the handler
		// applied it: result Item gives 3150, result 0 leaves the seeded 0.
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(4, 2801, 0)));

		Reply("Sc_Army_Troop_EquipItem", Obj(("result", result), ("armytroopId", 4), ("armytroop", Troop(4, 2801, 3150))));

		Assert.Equal(relicAfter, LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(4).itemSacristyId);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The troop screens list troop 28's skills and relics from ItemLogic's maps (ItemBook 3101, 3102).
	[Fact]
	public void ItemInfoFillsEveryPartOfTheItems()
	{
		// Fills every part at once; relic 3141 is held 4 times and material 3170 12 times.
		Reply("Sc_Item_Info", Obj(
			("sacristy", new[] { 3141 }), ("sacristycount", Materials(3141, 4)),
			("skill", new[] { 3131, 3132 }), ("treasure", new[] { 3160 }),
			("material", Materials(3170, 12)),
			("model", new[] { 3180 }), ("modelEffectTime", new[] { 0 }),
			("lottery", Obj(("lottery_job_count", 2)))));

		PlayerItem items = PlayerItem.Inst;
		Assert.Equal(new[] { 3141 }, items.GetSacristy());
		Assert.Equal(4, items.GetSacristyCount(3141));
		Assert.Equal(new[] { 3131, 3132 }, items.GetSkill());
		Assert.Equal(new[] { 3160 }, items.GetTreasure());
		Assert.Equal(12, items.GetMaterialNumByID(3170));
		Assert.Equal(0, items.GetEffectTimeByModelId(3180));
		Assert.Equal(2, items.lottery.lottery_job_count);
		// Skills 3131 and 3132 and relic 3141 all land under job 28.
		Assert.Equal(new[] { 3131, 3132 }, ItemLogic.m_jobSkillMap[28].m_skillList.ConvertAll(s => s.id));
		Assert.Equal(new[] { 3141 }, ItemLogic.m_jobSacristyMap[28].m_relickList.ConvertAll(r => r.id));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void PartRepliesReplaceOnlyTheirPart()
	{
		Reply("Sc_Item_Info", Obj(
			("sacristy", new[] { 3141 }), ("sacristycount", Materials(3141, 4)),
			("skill", new[] { 3131 }), ("treasure", new int[0]), ("material", Materials(3170, 12)),
			("model", new int[0]), ("modelEffectTime", new int[0]), ("lottery", Obj(("lottery_job_count", 2)))));

		// Each part reply replaces its whole part, so material 3170 falls to 0 once only 3171 is
		// sent.
		Reply("Sc_Item_Material", Obj(("material", Materials(3171, 5))));
		Reply("Sc_Item_Skill", Obj(("skill", new[] { 3133 })));
		// The relic reply nests each part one level deeper, under a key of its own name.
		Reply("Sc_Item_Sacristy", Obj(("sacristy", Obj(("sacristy", new[] { 3142 }))),
			("sacristycount", Obj(("sacristycount", Materials(3142, 1))))));

		PlayerItem items = PlayerItem.Inst;
		Assert.Equal(0, items.GetMaterialNumByID(3170));
		Assert.Equal(5, items.GetMaterialNumByID(3171));
		Assert.Equal(new[] { 3133 }, items.GetSkill());
		Assert.Equal(new[] { 3142 }, items.GetSacristy());
		// Relic 3141's count of 4 goes with the old relic list.
		Assert.Equal(0, items.GetSacristyCount(3141));
		// No part reply carried the lottery, so the count of 2 from Sc_Item_Info stands.
		Assert.Equal(2, items.lottery.lottery_job_count);
		// With skill 3133 and relic 3142, job 28 has no entry in either map, so the maps follow
		// the new lists rather than adding to the old ones.
		Assert.False(ItemLogic.m_jobSkillMap.ContainsKey(28));
		Assert.False(ItemLogic.m_jobSacristyMap.ContainsKey(28));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void LotteryIsSentAndItsReplySetsTheLotteryState()
	{
		NetworkItem.Lottery(LotteryType.Class, 1, false);
		ISFSObject sent = SentOnce("Cs_Item_Lottery");
		Assert.Equal((int)LotteryType.Class, sent.GetInt("lotteryid"));

		Reply("Sc_Item_Lottery", Obj(("result", 0), ("hcCost", 0), ("lottery", Obj(("lottery_job_count", 3)))));

		Assert.Equal(3, PlayerItem.Inst.lottery.lottery_job_count);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ReinforceIsSentAndItsReplyAppliesThePlayerInfo()
	{
		NetworkItem.ReinforcedItem(3131, 3121, 2, true);
		ISFSObject sent = SentOnce("Cs_Item_Reinforced");
		Assert.Equal(3131, sent.GetInt("targetId"));
		Assert.Equal(3121, sent.GetInt("reinforcedid"));
		Assert.Equal(2, sent.GetInt("targetgroup"));
		Assert.True(sent.GetBool("isHeroSkill"));

		// The player's HC is taken from pInfo's 470 as sent.
		Reply("Sc_Item_Reinforced", Obj(("result", 1), ("hcCost", 30), ("pInfo", Obj(("hc", 470)))));

		Assert.Equal(470, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Buying a costume sends equip false with the timed flag; wearing one sends equip true and no timed flag.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CostumeBuyAndWearGoAsOneRequestToldApartByEquip(bool wear)
	{
		if (wear)
		{
			NetworkCostume.EquipCostume(3180);
		}
		else
		{
			NetworkCostume.BuyCostume(3180, true);
		}

		// Buying and wearing both go out as one Cs_Costume request.
		ISFSObject sent = SentOnce("Cs_Costume");
		Assert.Equal(3180, sent.GetInt("id"));
		Assert.Equal(wear, sent.GetBool("equip"));
		// The wear path leaves the isTimedBuy key out entirely, so its presence is checked rather
		// than its value.
		Assert.Equal(!wear, sent.ContainsKey("isTimedBuy"));
	}
}
