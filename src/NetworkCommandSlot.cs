/*
 * Registers the handler for the server's command-slot reply and sends the requests that finish a
 * slot early or ask for slot data again. When a reply arrives, the handler clears the manager's
 * pending flag, applies updated player info for early finishes, and replaces the cached slot list.
 * It then decodes the completed slot and picks the troop, building or equipment handler by its
 * type. Last, it records the slot as finished and refreshes the order UIs. Building upgrades that
 * arrive while no new-city game is running are stored in ToAddUpgradeModelIds instead of getting a
 * model right away.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class NetworkCommandSlot
{	
	//--------------------------------
	//处理城建等级升级后需要添加模型的城建
	//--------------------------------
	public static List<int> ToAddUpgradeModelIds = new List<int>();

	//------------------------------
	// 注册相关RPC
	//------------------------------
	public static void Init()
	{
		// Every reply with this command id goes to HandleCommandSlot, so this must run before the
		// first command-slot reply can arrive.
		LobbyNetworkManager.RegisterResponseHandler (GameMessageDefine.CMD_Lobby_S_C_Command_Slot, HandleCommandSlot);
	}
	//------------------------------
	public static void SendCommandSlotHCFinish(int slotIndex)
	{
		ISFSObject inData = new SFSObject ();
		// The payload carries only the slot index; the client sends no cost or duration of its
		// own.
		inData.PutInt ("slotIndex", slotIndex);
		LobbyNetworkManager.SendSfsMessage (GameMessageDefine.CMD_Client_C_S_Command_Slot_HC_Finish, inData);
	}

	public static void SendCommandSlot()
	{
		// The command needs no arguments, so an empty object is sent.
		LobbyNetworkManager.SendSfsMessage (GameMessageDefine.CMD_Client_C_S_Command_Slot, new SFSObject ());
	}

	//------------------------------
	public static void HandleCommandSlot(ISFSObject dt)
	{
		// The flag is reset before isOK is read, so a failed reply also clears the pending state.
		LobbyNetworkManager.Instance.ResetCmdSlotFlag ();
		bool isOK = dt.GetBool ("isOK");
		if (isOK) 
		{
			bool isHCFinish = dt.GetBool("isHCFinish");
			if(isHCFinish)
			{
				// Only replies with isHCFinish carry pInfo here. It is applied and the player info
				// UI refreshed before the slot list changes.
				LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
				LobbyNetworkManager.UpdatePlayerInfoUI();
				//-------------------
				// 日志sdk
				AnalyticsManager.LogEvent_Hc_ExchangeIntent(AnalyticsManager.HC_ExchangeIntent.Cd);
			}
			ISFSArray cmdSlotArray = dt.GetSFSArray("playerCommandSlot");
			// The whole cached slot list is rebuilt from the reply instead of patching the one
			// finished slot.
			LobbyNetworkManager.playerCommandSlot.FromSFSArray(cmdSlotArray);
			CommandSlot curProcessSlot = new CommandSlot();
			// The finished slot is decoded on its own from "commandSlot" so its type can choose
			// the follow-up. A type with no case still falls through to AddFinishedOrder below.
			curProcessSlot.FromSFSObject(dt.GetSFSObject("commandSlot"));
			switch((Global.CommandSlotType)curProcessSlot.type)
			{
			case Global.CommandSlotType.None:
				break;
			case Global.CommandSlotType.TroopLevelUp:
				HandleTroopLevelUp(dt);
				break;
			case Global.CommandSlotType.BuildLevelUp:
				HandleBuildingLevelUp(dt);
				break;
			case Global.CommandSlotType.EquipRefine:
				// Only the equipment branch reads "playerEquip" here; HandleEquipmentRefine logs
				// an error if the reply lacks it.
				ISFSObject equipObj = dt.GetSFSObject("playerEquip");
				HandleEquipmentRefine(equipObj);
				break;
			}
			//-------------------
			LobbyNetworkManager.playerCommandSlot.AddFinishedOrder(curProcessSlot);
			// The UI refresh runs after AddFinishedOrder, so the order list and counter already
			// include the finished slot.
			if(UiOrder.Active)
			{
				UiOrder.Active.RefreshOrderInfo();
				UiOrder.Active.RefreshOrderList();
			}
			if(UiSlgManager.Active)
			{
				UiSlgManager.Active.RefreshOrderNum();
			}
		}
	}

	private static void HandleEquipmentRefine(ISFSObject equipObj)
	{
		if(equipObj != null)
		{
			LobbyNetworkManager.playerEquip.FromSFSObject(equipObj);
			if(UIEquipment.Active && UIEquipment.Active.gameObject.activeInHierarchy)
			{
				UIEquipment.Active.RefreshEquipmentItemAfterRefineEnd();
			}
		}
		else
		{
			Debug.LogError("HandleEquipmentRefine false");
		}
	}

	/// <summary>
	/// Updates the city data first, then the map and foothold model, then any open UI, tutorials
	/// and analytics.
	/// </summary>
	private static void HandleBuildingLevelUp(ISFSObject dt)
	{
		int fhId = dt.GetInt("fid");
		int buildId = dt.GetInt("bid");

		ISFSObject footholdObj = dt.GetSFSObject("fhf");
		// The cached city is updated before the map step below, which reads the same foothold id,
		// building id and "fhf" data.
		LobbyNetworkManager.playerCity.UpdateFhBuild(fhId, buildId, footholdObj);
		if (SlgManager.IsNewCityMap())
		{
			SlgManager.ProcessFootholdChange(fhId, buildId, footholdObj);
		}

		//-------------------------
		if(SlgGame.Active && SlgManager.IsNewCityMap())
		{
			ClientFoothold clientFh = SlgGame.Active.FindFhWithID(fhId);
			if(clientFh != null)
			{
				clientFh.AddUpgradeModel();
				clientFh.HideBuildProgress();
				// If the upgraded foothold is the one selected in UiSlgManager, its building info
				// panel and selection highlight are rebuilt.
				if(UiSlgManager.Active.CFH != null && clientFh.data.m_id == UiSlgManager.Active.CFH.data.m_id)
				{
					UiSlgManager.Active.InitBuildInfo();
					clientFh.RefreshSelect();
				}

				if(clientFh.data.m_id == LobbyNetworkManager.TerrCoreBuildId)
				{
					VelbeRio.Table.Tab_BuildingBase buildingInfo = VelbeRio.Table.TableManager.GetBuildingBaseByID(clientFh.data.m_currentBuildId);
					// The guild notice fires only when the main city level exactly equals the
					// configured condition, with 0 as the default. For example, with a condition
					// of 10, an upgrade to level 10 notifies the first guild-building foothold's
					// owner, but an upgrade to 11 does not.
					int guildCond = (int)Global.GetGameConfig(Global.GameConfigType.GuildCondition, 0);
					if (guildCond == GlobalFunction.GetMainCityLv())
					{
						NwFoothold firstTerritoryFh = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.GuildBuildingKind);
						if (firstTerritoryFh != null)
						{
							//发送驻扎地流程变化消息
							firstTerritoryFh.GetOwner().UpdateBuildingChange();
						}
					}

					// Sends the core-building level-up data with the player's current values.
					// int.Parse throws a FormatException if serverId is not an integer string.
					SdkLjManager.Active.SetExtData(SdkLjManager.ExtData_IdLevelUp
					                               , SdkLjManager.Active.Uid
					                               , LobbyNetworkManager.playerInfo.GetNickName()
					                               , LobbyNetworkManager.playerInfo.GetLordLevel()
					                               , int.Parse(LobbyNetworkManager.serverId)
					                               , LobbyNetworkManager.zoneName
					                               , LobbyNetworkManager.playerInfo.GetHc()
					                               , LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel()
					                               , SdkLjManager.ExtData_PartyName);
				}
			}
		}
		else
		{
			// This branch runs whenever there is no active SlgGame or the map is not the new city
			// map.
			ToAddUpgradeModelIds.Add(fhId);
		}
		//----------
		if(UiOrder.Active)
		{
			// The refreshes below run for every building upgrade, whether or not the model was
			// added above.
			UiOrder.Active.RefreshTerritoryList();
		}
		//----
		if(UIAssistantSkill.Active && UIAssistantSkill.Active.gameObject.activeInHierarchy)
		{
			UIAssistantSkill.Active.RefeshAssistantSkillUI(fhId);
		}
		if(UIItemShop.Active && UIItemShop.Active.gameObject.activeInHierarchy)
		{
			UIItemShop.Active.RefeshUI();
		}
		//----
		FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradBarrack, FeatureTutorial.Step.Step4);
		FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradCity, FeatureTutorial.Step.Step4);
		//--------------
		// 日志sdk
		if(dt.ContainsKey(TalkingDataEvent.td_other_mainCityUp))
		{
			// The analytics keys act as flags: only whether they exist in the reply matters, not
			// their values.
			int mainCityLevel = GlobalFunction.GetMainCityLv();
			AnalyticsManager.LogEvent_MainCityLevelDistribution(mainCityLevel);
		}
		//----
		if(dt.ContainsKey(TalkingDataEvent.td_armyTroop_barrackUp))
		{
			bool isFirstBarrackUp = dt.ContainsKey(TalkingDataEvent.td_armyTroop_firstBarrackUp);
			AnalyticsManager.LogEvent_ArmyTroop_BarrackUp(isFirstBarrackUp);
		}
	}

	/// <summary>
	/// Applies a finished troop upgrade: it decodes the changed troop and optionally the whole
	/// army, logs analytics, updates cached and map data, then refreshes open training UIs.
	/// </summary>
	private static void HandleTroopLevelUp(ISFSObject dt)
	{
		NwArmyTroop changedArmyTroop = new NwArmyTroop();
		changedArmyTroop.FromSFSObject(dt.GetSFSObject("armyTroop"));
		// "playerArmy" is optional; without it the cached army stays as it was, and UpdateArmyData
		// still runs with it.
		if (dt.ContainsKey("playerArmy"))
		{
			LobbyNetworkManager.playerArmy.FromSFSArray(dt.GetSFSArray("playerArmy"));
		}

		int unitId = dt.GetInt("unitId");
		// If the unit id has no table row, both the upgrade analytics and the class-upgrade marker
		// are skipped.
		VelbeRio.Table.Tab_UnitAttribute unitAttrInfo = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitId);
		if (unitAttrInfo != null)
		{
			AnalyticsManager.LogEventClassUpgrade(unitAttrInfo.DBSaveId, unitAttrInfo.Level);
		}

		// The troop and army caches are updated before the UI and mesh refreshes below, which read
		// them.
		LobbyNetworkManager.playerArmyTroop.UpdateArmyTroop(changedArmyTroop);
		SlgManager.UpdateArmyData(Global.FthOwnerType.Forces_1, LobbyNetworkManager.playerArmy);


		if (UITrainControl.Active && UITrainControl.Active.gameObject.activeInHierarchy)
		{
			UITrainControl.Active.HandleLevelUp(changedArmyTroop);
		}
		if (UIUnitGeneral.Active && UIUnitGeneral.Active.gameObject.activeInHierarchy)
		{
			UIUnitGeneral.Active.RefreshTroop();
		}

		SlgManager.UpdateArmyMesh(false);

		//------------
		if (unitAttrInfo != null)
		{
			PlayerSetting.SetClassUpgradNew(unitAttrInfo.DBSaveId, 1);
		}
	}
}
