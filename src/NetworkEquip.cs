/*
 * Registers the handlers for equipment decompose, refine, enhance, update, wear, unwear and recast
 * replies, and builds the requests for those actions. Most handlers replace the cached playerEquip
 * or playerHero data from the reply, then refresh the equipment UI only while that screen is
 * active in the hierarchy. Decompose, enhance and non-dummy recast also call
 * RemoveCommandSlotWherEquipNotExistOrRecast and refresh the order reminder. Refine instead
 * updates its command slot in place to get the remaining time. Dummy recast only shows a preview
 * item built from the reply.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;
using VelbeRio.Table;

public class NetworkEquip
{
	//------------------------------
	// 注册相关RPC
	//------------------------------
	public static void Init()
	{
		LobbyNetworkManager.RegisterResponseHandler (GameMessageDefine.CMD_Lobby_S_C_EquipDecompose, HandleEquipDecompose);
		LobbyNetworkManager.RegisterResponseHandler (GameMessageDefine.CMD_Lobby_S_C_EquipRefine, HandleEquipRefine);
		LobbyNetworkManager.RegisterResponseHandler (GameMessageDefine.CMD_Lobby_S_C_EquipEnforce, HandleEquipEnforce);
		LobbyNetworkManager.RegisterResponseHandler (GameMessageDefine.CMD_Lobby_S_C_PlayerEquip_Update, HandleEquipUpdate);
		LobbyNetworkManager.RegisterResponseHandler (GameMessageDefine.CMD_Lobby_S_C_EquipWear, HandleEquipWear);
		LobbyNetworkManager.RegisterResponseHandler (GameMessageDefine.CMD_Lobby_S_C_EquipUnWear, HandleEquipUnWear);
		LobbyNetworkManager.RegisterResponseHandler (GameMessageDefine.CMD_Lobby_S_C_EquipRecast, HandleEquipRecast);
	}
	//--------------------------
	public static void HandleEquipUpdate(ISFSObject dt)
	{
		ISFSObject equipObj = dt.GetSFSObject ("playerEquip");
		// The uuid may be absent. The cached equipment is still replaced, but no item is selected.
		string newEquipUuid = dt.GetUtfString ("newEquipUuid");
		if(equipObj != null)
		{
			LobbyNetworkManager.playerEquip.FromSFSObject(equipObj);
			//-------
			if(!string.IsNullOrEmpty(newEquipUuid))
			{
				// Both the info and the message screens select the new item if they are active in
				// the hierarchy.
				if(UINVNInfoManager.Active && UINVNInfoManager.Active.gameObject.activeInHierarchy)
				{
					UINVNInfoManager.Active.SetCurrentEquipmentItem(newEquipUuid);
				}
				if(UINVNMessageManager.Active && UINVNMessageManager.Active.gameObject.activeInHierarchy)
				{
					UINVNMessageManager.Active.SetCurrentEquipmentItem(newEquipUuid);
				}
			}
		}
	}
	//---------------------------
	public static void HandleEquipDecompose(ISFSObject dt)
	{
		ISFSObject equipObj = dt.GetSFSObject ("playerEquip");
		if(equipObj != null)
		{
			LobbyNetworkManager.playerEquip.FromSFSObject(equipObj);
			//-------
			if(UIEquipment.Active && UIEquipment.Active.gameObject.activeInHierarchy)
			{
				UIEquipment.Active.RefreshEquipmentItemAfterDecompose();
			}
			//--------
			if(UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
			{
				LobbyNetworkManager.playerCommandSlot.RemoveCommandSlotWherEquipNotExistOrRecast();
				//-------
				if(UiSlgManager.ActiveNewCity)
				{
					UiSlgManager.ActiveNewCity.RefreshOrderReminder();
				}
			}
		}
		else
		{
			Debug.Log("HandleEquipDecompose false");
		}
	}
	//--------------------------
	public static void HandleEquipRefine(ISFSObject dt)
	{
		Debug.Log ("HandleEquipRefine");
		ISFSObject equipObj = dt.GetSFSObject ("playerEquip");
		ISFSObject commandSlotObj = dt.GetSFSObject ("commandSlot");
		// Both objects are required. If either is missing, nothing is updated, but the analytics
		// event below is still logged.
		if (equipObj != null
			&& commandSlotObj != null)
		{
			LobbyNetworkManager.playerEquip.FromSFSObject(equipObj);
			//-------
			CommandSlot curOrder = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex (commandSlotObj.GetInt ("slotIndex"));
			curOrder.FromSFSObject (commandSlotObj);
			//-------
			if(UIEquipment.Active && UIEquipment.Active.gameObject.activeInHierarchy)
			{
				// The remaining time comes from the slot just updated, so the UI uses the server's
				// timer.
				UIEquipment.Active.RefreshEquipmentItemAfterRefine(curOrder.GetLeftTimeFixed());
			}
			//--------
			if(UiOrder.Active)
			{
				UiOrder.Active.RefreshOrderList();
				UiOrder.Active.HideOrderSelect();
			}
			if(UiSlgManager.Active)
			{
				UiSlgManager.Active.RefreshOrderNum();
			}
		}
		else
		{
			Debug.Log("HandleEquipRefine false");
		}
		//--------------
		// 日志sdk
		bool isFistEquipRefine = dt.ContainsKey(TalkingDataEvent.td_hero_firstEquipRefine);
		AnalyticsManager.LogEvent_Hero_EquipRefine(isFistEquipRefine);
	}
	//---------------------------
	public static void HandleEquipWear(ISFSObject dt)
	{
		ISFSArray heroArray = dt.GetSFSArray ("playerHero");
		// An empty hero array counts as a failure, the same as a missing one, and leaves the
		// cached heroes unchanged.
		if (heroArray != null
			&& heroArray.Size() > 0)
		{
			LobbyNetworkManager.playerHero.FromSFSArray(heroArray);
			//-------
			if(UIEquipment.Active && UIEquipment.Active.gameObject.activeInHierarchy)
			{
				UIEquipment.Active.RefreshEquipmentItemAfterWear();
			}
		}
		else
		{
			Debug.Log("Wear equipment false");
		}
	}
	//--------------------------
	public static void HandleEquipUnWear(ISFSObject dt)
	{
		ISFSArray heroArray = dt.GetSFSArray ("playerHero");
		if (heroArray != null
			&& heroArray.Size() > 0)
		{
			LobbyNetworkManager.playerHero.FromSFSArray(heroArray);
			//-------
			if(UIEquipment.Active && UIEquipment.Active.gameObject.activeInHierarchy)
			{
				UIEquipment.Active.RefreshEquipmentItemAfterUnWear();
			}
		}
		else
		{
			Debug.Log("UnWear equipment false");
		}
	}
	//---------------------------
	public static void HandleEquipRecast(ISFSObject dt)
	{
		Debug.Log ("HandleEquipRecast");
		ISFSObject equipObj = dt.GetSFSObject ("playerEquip");
		bool isDummay = dt.GetBool("isDummy");
		// The handler continues with either real equipment data or dummy mode. A failed real
		// recast falls to the log below.
		if (equipObj != null || isDummay)
		{
			string equipUuid = dt.GetUtfString("equipUuid");
			// All of the recast work, including updating the caches, happens only while the
			// equipment screen is active in the hierarchy.
			if(UIEquipment.Active && UIEquipment.Active.gameObject.activeInHierarchy)
			{
				bool isNeedUnWear = dt.GetBool("isNeedUnWear");
				if(isDummay)
				{
					// Dummy mode shows a preview built from "dummyItem" and leaves the cached
					// equipment, heroes and slots untouched.
					EquipItem item = new EquipItem();
					item.FromSFSObject(dt.GetSFSObject("dummyItem"));
					UIEquipment.Active.ShowRecastDummyItem(item);
				}
				else
				{
					LobbyNetworkManager.playerEquip.FromSFSObject(equipObj);
					ISFSArray heroArray = dt.GetSFSArray ("playerHero");
					if (heroArray != null
					    && heroArray.Size() > 0)
					{
						Debug.Log("RefreshEquipmentItemAfterUnWear");
						LobbyNetworkManager.playerHero.FromSFSArray(heroArray);
						// The unwear refresh needs both a non-empty hero array and isNeedUnWear.
						// RefreshEquipmentItemAfterRecast still receives the flag either way.
						if(isNeedUnWear)
						{
							UIEquipment.Active.RefreshEquipmentItemAfterUnWear();
						}
					}
					//-------
					UIEquipment.Active.RefreshEquipmentItemAfterRecast(equipUuid, isNeedUnWear);
					//--------
					LobbyNetworkManager.playerCommandSlot.RemoveCommandSlotWherEquipNotExistOrRecast();
					if(UiSlgManager.ActiveNewCity)
					{
						UiSlgManager.ActiveNewCity.RefreshOrderReminder();
					}
				}
			}
		}
		else
		{
			Debug.Log("HandleEquipRecast false");
		}
		//--------------
		// 日志sdk
		if (!isDummay) 
		{
			// Any reply that is not in dummy mode is logged, including a failed one.
			AnalyticsManager.LogEvent_Hero_EquipRecast ();
		}
	}
	//-----------------------------
	public static void HandleEquipEnforce(ISFSObject dt)
	{
		ISFSObject equipObj = dt.GetSFSObject ("playerEquip");
		// The auto flag from the reply is passed to the UI refresh, which receives the reply's
		// value rather than the one that was sent.
		bool isAutoStrengthen = dt.GetBool("auto");
		Debug.Log("isAutoStrengthen:" + isAutoStrengthen);
		if (equipObj != null)
		{
			LobbyNetworkManager.playerEquip.FromSFSObject(equipObj);
			if(UIEquipment.Active && UIEquipment.Active.gameObject.activeInHierarchy)
			{
				UIEquipment.Active.RefreshEquipmentItemAfterStrengthen(isAutoStrengthen);
			}
			//--------
			if(UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
			{
				LobbyNetworkManager.playerCommandSlot.RemoveCommandSlotWherEquipNotExistOrRecast();
				//-------
				if(UiSlgManager.ActiveNewCity)
				{
					UiSlgManager.ActiveNewCity.RefreshOrderReminder();
				}
			}
		}
		else
		{
			Debug.Log("strengthen false");
		}
		//--------------
		// 日志sdk
		if(dt.ContainsKey(TalkingDataEvent.td_hero_equipEnhance))
		{
			bool isFirstEquipEnhance = dt.ContainsKey(TalkingDataEvent.td_hero_firstEquipEnhance);
			AnalyticsManager.LogEvent_Hero_EquipEnhance(isFirstEquipEnhance);
		}
	}

	//---------------------------------
	public static void SendEquipEnforce(EquipItem currentEquipItem, List<EquipItem> selectedMaterials, bool isAutoStrengthen)
	{
		ISFSObject inData = SFSObject.NewInstance();
		inData.PutUtfString("equipUuid", currentEquipItem.equipUuid);
		// Only the uuids of the chosen materials are sent; an empty selection sends an empty
		// array.
		List<string> materialUuids = new List<string>();
		for(int i = 0; i < selectedMaterials.Count; i++)
		{
			materialUuids.Add(selectedMaterials[i].equipUuid);
		}
		inData.PutUtfStringArray("extraUuid", materialUuids.ToArray());
		inData.PutBool("auto", isAutoStrengthen);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_EquipEnforce, inData);
	}

	public static void SendEquipDecompose(string equipUuid)
	{
		ISFSObject inData = SFSObject.NewInstance();
		inData.PutUtfString("equipUuid", equipUuid);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_EquipDecompose, inData);
	}

	public static void SendEquipRefine(string equipUuid)
	{
		ISFSObject inData = SFSObject.NewInstance();
		inData.PutUtfString("equipUuid", equipUuid);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_EquipRefine, inData);
	}

	/// <summary>
	/// SendEquipUnWear calls this with isWear set to false, so wearing and removing both use the
	/// EquipWear command.
	/// </summary>
	public static void SendEquipWear(string equipUuid, int heroSaveId, bool isWear = true)
	{
		ISFSObject inData = SFSObject.NewInstance();
		inData.PutUtfString("equipUuid", equipUuid);
		inData.PutInt ("heroSaveId", heroSaveId);
		inData.PutBool ("isWear", isWear);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_EquipWear, inData);
	}

	public static void SendEquipUnWear(string equipUuid, int heroSaveId)
	{
		SendEquipWear (equipUuid, heroSaveId, false);
	}

	public static void SendEquipNotNew(string equipUuid)
	{
		ISFSObject inData = SFSObject.NewInstance();
		inData.PutUtfString("equipUuid", equipUuid);
		LobbyNetworkManager.SendSfsMessage (GameMessageDefine.CMD_Client_C_S_EquipNotNew, inData);
	}

	/// <summary>
	/// isDummy defaults to false; passing true asks for a preview that HandleEquipRecast shows
	/// without changing cached data.
	/// </summary>
	public static void SendEquipRecast(string equipUuid, int heroDbSaveId, bool isDummy = false)
	{
		ISFSObject inData = SFSObject.NewInstance();
		inData.PutUtfString("equipUuid", equipUuid);
		inData.PutInt("heroDbSaveId", heroDbSaveId);
		inData.PutBool("isDummy", isDummy);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_EquipRecast, inData);
	}
}
