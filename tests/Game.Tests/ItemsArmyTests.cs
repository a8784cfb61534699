using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Army and troops
public class ItemsArmyTests : ItemsTestBase
{
	// Troop 28's units: 2801 (level 1) and 2802 (level 2); troop 21's unit 7201.
	static ISFSObject Troop(byte id, byte enable, short unitAttributeId, int relic = 0, int relicCount = 0)
	{
		return Obj(("id", id), ("en", enable), ("trid", (short)3), ("uaid", unitAttributeId),
			("itemSacristyId", relic), ("itemSacristyCount", relicCount));
	}

	static bool TroopMarkedNew(int dbSaveId)
	{
		return PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Troop, dbSaveId.ToString());
	}

	/// <summary>
	/// The training screen (window 1) as its prefab wires it, with the parts its opening on troop class 20 reaches (as
	/// the barracks' test builds them), the costume panel and stock, the preview roots, the medal parts, the troop type
	/// selector (its buttons, cover, animation and tips), the detail panel's parts and the costume button, which calls
	/// OpenCostume.
	/// </summary>
	static UITrainControl BuildTrainingScreen()
	{
		UITrainControl screen = CombatBuildingUpgradeTests.BuildTrainingScreen();
		GameObject root = screen.gameObject;
		screen.costumePanel = Child(root, "CostumePanel");
		screen.stockNum = Child(screen.costumePanel, "Stock").AddComponent<UILabel>();
		screen.upgradeModelPreviewRoot = Child(root, "UpgradePreview");
		screen.costumePreviewRoot = Child(root, "CostumePreview");
		screen.medalRoot = Child(root, "Medal");
		screen.medalTipRoot = Child(root, "MedalTip");
		UITrainControlTypeChange types = screen.trainControlTypeChange = Child(root, "TypeChange").AddComponent<UITrainControlTypeChange>();
		types.Button_Out = Child(types.gameObject, "Button_Out");
		types.Button_In = Child(types.gameObject, "Button_In");
		types.BlackCover = Child(types.gameObject, "BlackCover");
		types.AnimationObj = Child(types.gameObject, "Animation");
		types.AnimationObj.AddComponent<Animation>();
		types.Loading_Tips = Child(types.gameObject, "Loading_Tips");
		types.unitList = new List<UITrainControlTypeChangeUnit>();
		screen.normalNode = Child(root, "Normal");
		screen.detailAtrributeOther = Child(root, "DetailOther");
		screen.detailAttributeCloseBtn = Child(root, "DetailClose");
		screen.detailAttributeInfoBtn = Child(root, "DetailInfo");
		UIButtonMessage open = Child(root, "CostumeButton").AddComponent<UIButtonMessage>();
		open.target = root;
		open.functionName = "OpenCostume";
		return screen;
	}

	/// <summary>
	/// The costume screen (window 31) as its prefab wires it: the info panel with its animation, the confirm (its OK calls
	/// OnConfirm) and close, the previous and next arrows, the costume's name, stock and gem labels, the buy button (which
	/// calls OnEnableButton), the owned, learn (with its skill icon), gem and equip parts, the panel's up and down buttons,
	/// the unlock and lock panels (the lock under its trigger) and the timed-buy labels.
	/// </summary>
	static UIArmyTroopCostume BuildCostumeScreen()
	{
		GameObject go = new GameObject("ArmyTroopCostume");
		go.SetActive(false);
		UIArmyTroopCostume screen = go.AddComponent<UIArmyTroopCostume>();
		screen.Property_Normal = Child(go, "Property_Normal");
		screen.Property_Normal.AddComponent<Animation>();
		screen.Confirm = Child(go, "Confirm");
		screen.buttonClose = Child(go, "Close");
		screen.exchangeProgress = Child(go, "ExchangeProgress");
		GameObject arrows = Child(screen.Property_Normal, "Arrows");
		screen.prevButton = Child(arrows, "Prev");
		screen.nextButton = Child(arrows, "Next");
		screen.costumeName = Child(screen.Property_Normal, "Name").AddComponent<UILabel>();
		screen.inStock = Child(screen.Property_Normal, "InStock").AddComponent<UILabel>();
		screen.gemNeed = Child(screen.Property_Normal, "GemNeed").AddComponent<UILabel>();
		screen.gemNeedDisable = Child(screen.Property_Normal, "GemNeedDisable").AddComponent<UILabel>();
		screen.hpPlus = Child(screen.Property_Normal, "HpPlus").AddComponent<UILabel>();
		screen.powerPlus = Child(screen.Property_Normal, "PowerPlus").AddComponent<UILabel>();
		UIButtonMessage confirm = Child(screen.Confirm, "OK").AddComponent<UIButtonMessage>();
		confirm.target = go;
		confirm.functionName = "OnConfirm";
		screen.buttonEnable = Child(screen.Property_Normal, "Buy");
		UIButtonMessage buy = screen.buttonEnable.AddComponent<UIButtonMessage>();
		buy.target = go;
		buy.functionName = "OnEnableButton";
		screen.buttonDisable = Child(screen.Property_Normal, "BuyDisabled");
		screen.equipedGo = Child(screen.Property_Normal, "Equiped");
		screen.learnGo = Child(screen.Property_Normal, "Learn");
		Child(screen.learnGo, "Skill").AddComponent<UISprite>();
		screen.gemGo = Child(screen.Property_Normal, "Gem");
		screen.equipGo = Child(screen.Property_Normal, "Equip");
		screen.buttonUp = Child(screen.Property_Normal, "Up");
		screen.buttonDown = Child(screen.Property_Normal, "Down");
		screen.disableCollider = Child(go, "DisableCollider");
		screen.hideAnim = Child(go, "HideAnim");
		screen.unlockPanel = Child(screen.Property_Normal, "Unlock");
		screen.lockPanel = Child(Child(Child(screen.Property_Normal, "Hide_Trigger"), "Medal"), "Lock");
		screen.effectTime1 = Child(screen.Property_Normal, "EffectTime");
		Child(screen.effectTime1, "Label").AddComponent<UILabel>();
		screen.effectTime2 = Child(screen.Property_Normal, "EffectTimeLeft").AddComponent<UILabel>();
		return screen;
	}

	/// <summary>
	/// Troop 28 (unlocked or not) on its training screen, whose costume button has opened the costume screen; its unit
	/// 2801's look, ActorPrefab 8801, is art the host holds, with its body, collider and UI pivot (the model the preview
	/// shows).
	/// </summary>
	static (UITrainControl screen, UIArmyTroopCostume costumes) OpenTroopTwentyEightsCostumes(byte enable)
	{
		Actor look = CombatTest.ActorArt("DwarfGunner");
		look.gameObject.AddComponent<Rigidbody>();
		look.gameObject.AddComponent<BoxCollider>();
		look.m_uiPivotPrefab = new GameObject("UIPivot");
		look.m_uiPivotPrefab.AddComponent<AnimationAndBindViewer>();
		look.m_uiPivotPrefab.transform.parent = look.transform.parent;
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(28, enable, 2801)));
		UITrainControl screen = BuildTrainingScreen();
		UIArmyTroopCostume costumes = BuildCostumeScreen();
		UIManager manager = HoldWindow(1, screen.gameObject);
		manager.m_groupList.Add(new UIManager.UIGroup { id = 31, rootObjList = { costumes.gameObject } });
		manager.SetUIActive(0, 28, 1, false, true);
		screen.transform.FindChild("CostumeButton").GetComponent<UIButtonMessage>().OnClick();
		return (screen, costumes);
	}

	// Troop 28, held and not yet unlocked: the costume button opens the costume screen on the troop's one costume, its
	// own look, named Dwarf Gunner (Languages 8202) in its colour, with no arrows to other costumes.
	[Fact]
	public void TroopTwentyEightsCostumeButtonOpensItsCostumeListWithItsOwnLook()
	{
		(UITrainControl screen, UIArmyTroopCostume costumes) = OpenTroopTwentyEightsCostumes(0);

		Assert.True(costumes.gameObject.activeSelf);
		Assert.True(screen.costumePanel.activeSelf);
		Assert.Equal("[ffffff]Dwarf Gunner[-]", costumes.costumeName.text);
		Assert.False(costumes.prevButton.activeSelf || costumes.nextButton.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Troop 28, unlocked: its costume screen shows the troop's command skill (Item 38701's icon), the gem stock and the
	// costume's timed price (free) with the buy button, and the buy's confirm sends the costume's timed purchase. The
	// training screen's frame update places the actor, which is art, so it stands disabled.
	[Fact]
	public void AHeldTroopsCostumeScreenShowsItsPriceAndTheBuysConfirmSendsThePurchase()
	{
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.SOUL_GEM, 40);
		(UITrainControl screen, UIArmyTroopCostume costumes) = OpenTroopTwentyEightsCostumes(1);
		screen.enabled = false;

		Assert.Equal("Icon_VolleyFire", costumes.learnGo.transform.FindChild("Skill").GetComponent<UISprite>().spriteName);
		Assert.Equal("In stock:40", costumes.inStock.text);
		Assert.Equal("0", costumes.gemNeed.text);
		Assert.True(costumes.buttonEnable.activeSelf);
		costumes.buttonEnable.GetComponent<UIButtonMessage>().OnClick();
		costumes.Confirm.transform.FindChild("OK").GetComponent<UIButtonMessage>().OnClick();

		ISFSObject sent = SentOnce("Cs_Costume");
		Assert.Equal(8801, sent.GetInt("id"));
		Assert.True(sent.GetBool("isTimedBuy"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TroopLevelUpIsSentAndTheReplySetsGoldAndTheCommandSlot()
	{
		SlgManager.SetSlgMode(SlgManager.SlgMode.Network_Myself_Terr_Mode);
		LobbyNetworkManager.playerCommandSlot.FromSFSArray(Arr(Obj(("slotIndex", 2))));

		LobbyNetworkManager.SendArmyTroopLevelUp(12);
		Assert.Equal((short)12, SentOnce("Cs_Army_Troop_LevelUp").GetShort("uid"));

		Reply("Sc_Army_Troop_LevelUpOk", Obj(("isOK", true), ("goldNum", 777),
			("commandSlot", Obj(("slotIndex", 2), ("isUse", 1), ("id", 12)))));

		Assert.Equal(777, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		CommandSlot slot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(2);
		Assert.Equal(1, slot.isUse);
		Assert.Equal(12, slot.id);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ARefusedTroopLevelUpChangesNoGold()
	{
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 50);

		Reply("Sc_Army_Troop_LevelUpOk", Obj(("isOK", false), ("goldNum", 777)));

		Assert.Equal(50, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Troop orders go out only on the player's own map; unit changes also in NvN; the hero change always.
	[Theory]
	[InlineData("levelUp", SlgManager.SlgMode.Network_NVN_Mode, false)]
	[InlineData("transfer", SlgManager.SlgMode.Network_PVE_Mode, false)]
	[InlineData("clearSp", SlgManager.SlgMode.Network_NONE, false)]
	[InlineData("addNum", SlgManager.SlgMode.Network_NVN_Mode, true)]
	[InlineData("addNum", SlgManager.SlgMode.Network_Attack_Terr_Mode, false)]
	[InlineData("dismiss", SlgManager.SlgMode.Network_NVN_Mode, true)]
	[InlineData("heroChange", SlgManager.SlgMode.Network_NONE, true)]
	public void ArmyOrdersAreSentOnlyInTheirModes(string order, SlgManager.SlgMode mode, bool sent)
	{
		SlgManager.SetSlgMode(mode);
		string cmd;
		switch (order)
		{
			case "levelUp": LobbyNetworkManager.SendArmyTroopLevelUp(1); cmd = "Cs_Army_Troop_LevelUp"; break;
			case "transfer": LobbyNetworkManager.SendArmyTroopTransfer(1, 2, 3); cmd = "Cs_Army_Troop_Transfer"; break;
			case "clearSp": LobbyNetworkManager.SendClearAllSpWithArmy(); cmd = GameMessageDefine.CMD_Client_C_S_Army_Clear_All_Sp; break;
			case "addNum": LobbyNetworkManager.SendArmyAddNum(1, 1, 5); cmd = GameMessageDefine.CMD_Client_C_S_Army_Add_Num; break;
			case "dismiss": LobbyNetworkManager.SendDismissArmy(1, 1); cmd = GameMessageDefine.CMD_Client_C_S_Army_Dismiss; break;
			default: LobbyNetworkManager.SendArmyHeroChange(1, 7); cmd = GameMessageDefine.CMD_Client_C_S_Army_Hero_Change; break;
		}
		Assert.Equal(sent ? 1 : 0, Sent(cmd).Count);
	}

	[Fact]
	public void TransferCarriesFootholdCoreAndTransferId()
	{
		SlgManager.SetSlgMode(SlgManager.SlgMode.Network_Myself_Terr_Mode);

		LobbyNetworkManager.SendArmyTroopTransfer(4, 2802, 9);

		ISFSObject sent = SentOnce("Cs_Army_Troop_Transfer");
		Assert.Equal((byte)4, sent.GetByte("fid"));
		Assert.Equal((byte)9, sent.GetByte("cid"));
		Assert.Equal(2802, sent.GetInt("tid"));
	}

	[Fact]
	public void AVipBuyOfATroopIsSentAndItsReplyAppliesThePlayerInfo()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500)));

		NetworkShop.SendVipBuyHeroOrArmy(2, 21);
		ISFSObject sent = SentOnce("Cs_Vip_Buy_HeroOrArmy");
		Assert.Equal(2, sent.GetInt("modeId"));
		Assert.Equal(21, sent.GetInt("dbSaveId"));

		Reply("Sc_Vip_Buy_HeroOrArmy_Finished", Obj(("IsOk", true), ("pInfo", Obj(("hc", 350)))));

		Assert.Equal(350, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void UnlockReplacesTheTroopsAndMarksOnlyNewlyEnabledOnesNew()
	{
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(1, 1, 2801), Troop(2, 0, 7201)));

		Reply("Sc_Army_Troop_Unlock", Obj(("armytroop", Arr(Troop(1, 1, 2801), Troop(2, 1, 7201)))));

		Assert.Equal(1, LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(2).m_enable);
		Assert.True(TroopMarkedNew(21));
		Assert.False(TroopMarkedNew(28));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SkillUpdateReplacesTheTroopAndTheArmiesWhenSent()
	{
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(1, 1, 2801)));
		NwSlgArmy army = new NwSlgArmy();
		army.m_armyId = 6;

		Reply("Sc_Army_Troop_Skill_Update", Obj(("armyTroop", Troop(1, 1, 2802)), ("playerArmy", Arr(army.ToSFSObject()))));

		Assert.Equal(2802, LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(1).m_UnitAttributeid);
		Assert.NotNull(LobbyNetworkManager.playerArmy.GetArmy(6));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void RelicCountUpdateSetsTroopAndItemCountsAndQueuesTheBrokenPopupOnce()
	{
		UIPopupMsgManager popup = new GameObject("PopupMsgManager").AddComponent<UIPopupMsgManager>();
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(1, 1, 2801, 501, 2), Troop(2, 1, 7201, 502, 3)));

		Reply("S_c_Army_Troop_SacristyCount_Update", Obj(
			("armytroops", Arr(Troop(1, 1, 2801, 501, 0), Troop(2, 1, 7201, 502, 1))),
			("sacristycount", Obj(("sacristycount", Arr(Obj(("itemId", 502), ("itemCount", 1))))))));

		Assert.Equal(0, LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(1).itemSacristyCount);
		Assert.Equal(1, PlayerItem.Inst.GetSacristyCount(502));
		Assert.Single(popup.relicList);
		Assert.Equal(2801, popup.relicList[501]);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Two troops carrying the same relic both lose it in one update: the relic's broken popup is queued once and both
	// troops are updated.
	[Fact]
	public void TwoTroopsLosingTheSameRelicQueueItsPopupOnceAndBothAreUpdated()
	{
		UIPopupMsgManager popup = new GameObject("PopupMsgManager").AddComponent<UIPopupMsgManager>();
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(1, 1, 2801, 501, 2), Troop(2, 1, 7201, 501, 2)));

		Reply("S_c_Army_Troop_SacristyCount_Update", Obj(
			("armytroops", Arr(Troop(1, 1, 2801, 501, 0), Troop(2, 1, 7201, 501, 0))),
			("sacristycount", Obj(("sacristycount", Arr())))));

		Assert.Equal(0, LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(2).itemSacristyCount);
		Assert.Single(popup.relicList);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ArmyUpdateReplacesResourcesAndArmies()
	{
		Tutorial.TutorialStep saved = LobbyNetworkManager.playerMisc.TutorialProgress;
		try
		{
			LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.TutorialFinished;
			NwSlgArmy army = new NwSlgArmy();
			army.m_armyId = 3;
			PlayerRes res = new PlayerRes();
			res.SetResNum(PlayerRes.RES_TYPE.WOOD, 4321);

			Reply("Sc_Army_Update", Obj(("playerRes", res.ToSFSObject()), ("playerArmy", Arr(army.ToSFSObject()))));

			Assert.Equal(4321, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.WOOD));
			Assert.Equal(1, LobbyNetworkManager.playerArmy.GetArmyNum());
			Assert.NotNull(LobbyNetworkManager.playerArmy.GetArmy(3));
			Assert.Empty(EngineLoop.Exceptions);
		}
		finally
		{
			LobbyNetworkManager.playerMisc.TutorialProgress = saved;
		}
	}

	[Fact]
	public void InTheFirstTutorialBattleArmyUpdateFillsOnlyTheTutorialCache()
	{
		Tutorial.TutorialStep saved = LobbyNetworkManager.playerMisc.TutorialProgress;
		PlayerArmy savedCache = Tutorial.playerArmyCache;
		try
		{
			LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.FirstBattle;
			LobbyNetworkManager.playerArmy.FromSFSArray(Arr());
			Tutorial.playerArmyCache = new PlayerArmy();
			NwSlgArmy army = new NwSlgArmy();
			army.m_armyId = 1;

			Reply("Sc_Army_Update", Obj(("playerArmy", Arr(army.ToSFSObject()))));

			Assert.Equal(1, Tutorial.playerArmyCache.GetArmyNum());
			Assert.Equal(0, LobbyNetworkManager.playerArmy.GetArmyNum());
			Assert.Empty(EngineLoop.Exceptions);
		}
		finally
		{
			LobbyNetworkManager.playerMisc.TutorialProgress = saved;
			Tutorial.playerArmyCache = savedCache;
		}
	}
}
