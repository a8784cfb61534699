using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J30 Equipment
public class ItemsEquipTests : ItemsTestBase
{
	static ISFSObject Equipment(params string[] uuids)
	{
		SFSArray items = new SFSArray();
		foreach (string uuid in uuids)
		{
			EquipItem item = new EquipItem();
			item.equipUuid = uuid;
			items.AddSFSObject(item.ToSFSObject());
		}
		return Obj(("equipItemArray", items));
	}

	[Fact]
	public void WearIsSentAndTheReplyReplacesTheHeroes()
	{
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2901)));

		NetworkEquip.SendEquipWear("eq-1", 2910);
		ISFSObject sent = SentOnce("Cs_Equip_Wear");
		Assert.Equal("eq-1", sent.GetUtfString("equipUuid"));
		Assert.Equal(2910, sent.GetInt("heroSaveId"));
		Assert.True(sent.GetBool("isWear"));

		Reply("Sc_Equip_Wear", Obj(("playerHero", Arr(Hero(2910, 2901, "1,eq-1")))));

		Assert.Equal(2910, LobbyNetworkManager.playerHero.FindHeroDbSaveIdWhoEquip("eq-1"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// jobs.md §5 item 11: unwear goes out as the wear request with isWear false, and its own reply is handled.
	[Fact]
	public void UnwearIsSentAsWearWithIsWearFalseAndItsReplyReplacesTheHeroes()
	{
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2901, "1,eq-1")));

		NetworkEquip.SendEquipUnWear("eq-1", 2910);
		Assert.False(SentOnce("Cs_Equip_Wear").GetBool("isWear"));
		Assert.Empty(Sent("Cs_Equip_UnWear"));

		Reply("Sc_Equip_UnWear", Obj(("playerHero", Arr(Hero(2910, 2901)))));

		Assert.False(LobbyNetworkManager.playerHero.CheckSomeHeroUseEquip("eq-1"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData("Sc_Equip_Wear")]
	[InlineData("Sc_Equip_UnWear")]
	public void AWearReplyWithoutHeroesLeavesTheHeroesAlone(string reply)
	{
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2901, "1,eq-1")));

		Reply(reply, Obj(("playerHero", Arr())));

		Assert.True(LobbyNetworkManager.playerHero.CheckSomeHeroUseEquip("eq-1"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void EnforceSendsTheMaterialsAndTheReplyReplacesTheEquipment()
	{
		LobbyNetworkManager.playerEquip.FromSFSObject(Equipment("eq-1", "m-1", "m-2"));
		PlayerEquip equip = LobbyNetworkManager.playerEquip;

		NetworkEquip.SendEquipEnforce(equip.GetEquipItemByUuid("eq-1"),
			new List<EquipItem> { equip.GetEquipItemByUuid("m-1"), equip.GetEquipItemByUuid("m-2") }, true);
		ISFSObject sent = SentOnce("Cs_EquipEnforce");
		Assert.Equal("eq-1", sent.GetUtfString("equipUuid"));
		Assert.Equal(new[] { "m-1", "m-2" }, sent.GetUtfStringArray("extraUuid"));
		Assert.True(sent.GetBool("auto"));

		Reply("Sc_EquipEnforce", Obj(("auto", true), ("playerEquip", Equipment("eq-1"))));

		Assert.Single(LobbyNetworkManager.playerEquip.GetEquipList());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData("Sc_PlayerEquip_Update")]
	[InlineData("Sc_Equip_Decompose")]
	public void EquipmentRepliesReplaceTheEquipment(string reply)
	{
		LobbyNetworkManager.playerEquip.FromSFSObject(Equipment("eq-1", "eq-2"));

		Reply(reply, Obj(("playerEquip", Equipment("eq-2", "eq-3"))));

		Assert.Null(LobbyNetworkManager.playerEquip.GetEquipItemByUuid("eq-1"));
		Assert.NotNull(LobbyNetworkManager.playerEquip.GetEquipItemByUuid("eq-3"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void RefineReplySetsTheEquipmentAndItsCommandSlot()
	{
		LobbyNetworkManager.playerEquip.FromSFSObject(Equipment("eq-1"));
		LobbyNetworkManager.playerCommandSlot.FromSFSArray(Arr(Obj(("slotIndex", 1))));

		Reply("Sc_Equip_Refine", Obj(("playerEquip", Equipment("eq-1", "eq-4")),
			("commandSlot", Obj(("slotIndex", 1), ("isUse", 1), ("strParam1", "eq-1")))));

		Assert.NotNull(LobbyNetworkManager.playerEquip.GetEquipItemByUuid("eq-4"));
		Assert.Equal("eq-1", LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(1).strParam1);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ARefineReplyWithoutItsCommandSlotChangesNoEquipment()
	{
		LobbyNetworkManager.playerEquip.FromSFSObject(Equipment("eq-1"));

		Reply("Sc_Equip_Refine", Obj(("playerEquip", Equipment("eq-4"))));

		Assert.NotNull(LobbyNetworkManager.playerEquip.GetEquipItemByUuid("eq-1"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData("decompose", "Cs_Equip_Decompose")]
	[InlineData("refine", "Cs_Equip_Refine")]
	[InlineData("notNew", "Cs_EquipNotNew")]
	[InlineData("recast", "Cs_EquipRecast")]
	public void EquipmentOrdersNameTheEquipment(string order, string cmd)
	{
		switch (order)
		{
			case "decompose": NetworkEquip.SendEquipDecompose("eq-9"); break;
			case "refine": NetworkEquip.SendEquipRefine("eq-9"); break;
			case "notNew": NetworkEquip.SendEquipNotNew("eq-9"); break;
			default: NetworkEquip.SendEquipRecast("eq-9", 2910, true); break;
		}

		Assert.Equal("eq-9", SentOnce(cmd).GetUtfString("equipUuid"));
	}
}
