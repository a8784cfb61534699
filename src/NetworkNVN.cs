/*
 * Handles the client side of the NvN mode's lobby traffic. Static Send methods pack their
 * arguments into SFSObject payloads and post them through LobbyNetworkManager, and Init registers
 * one handler per server-to-client NvN command. The handlers write replies into the shared
 * serverNvnInfo cache, into LobbyNetworkManager's player NvN info, misc and resource records, and
 * into SlgManager state, then refresh whichever UI managers are active. Several in-match handlers
 * read SlgManager.NVN_MAP_ATLARS and NVN_MAP_WARINDEX, which this class sets only in the
 * go-to-battle reply. A successful force selection chains straight into the go-to-battle request,
 * and battle-army replies can be topped up with locally generated NPC battle entries.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using VelbeRio.Table;
using Sfs2X.Entities;
using System.Collections.Generic;
using Sfs2X.Core;

public class NetworkNVN : MonoBehaviour
{
    
	/// <summary>
	/// Per-atlas cache of server NvN world and node data, looked up by atlas id. HandleNvnGainInfo
	/// clears and refills it, and the go-to-battle, node-occupy, fight-info and all-info handlers
	/// update entries in place.
	/// </summary>
	public static ServerNvnInfo serverNvnInfo = new ServerNvnInfo();
    /// <summary>
    /// Running serial number for NwNvnBattleInfo entries. It is private, only incremented and never
    /// reset in this class. Server-sent entries and generated NPC entries share it, so each entry
    /// created here gets a distinct serialnumber.
    /// </summary>
    private static int count = 0;
    /// <summary>
    /// Maps each of the 16 NvN response commands to its handler. It must run before the matching
    /// requests are sent, so that their replies reach these methods.
    /// </summary>
    public static void Init()
    {
        
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GAIN_WORLD_INFO, new LobbyNetworkManager.HandleResponseDelegate(HandleNvnGainInfo));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_SELECT_FORCE_OK, new LobbyNetworkManager.HandleResponseDelegate(HandlerNvnSelectForceOK));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GOTO_BATTALE_OK, new LobbyNetworkManager.HandleResponseDelegate(HandlerNvnGoToBattleOK));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_ActivityAwardsOk, new LobbyNetworkManager.HandleResponseDelegate(HandleActivityAwardsOk));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_UpdatePlayerInfo, new LobbyNetworkManager.HandleResponseDelegate(HandlerUpdatePlayerInfo));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_ContributeAwardsOk, new LobbyNetworkManager.HandleResponseDelegate(HandlerContributeAwardOk));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_ContributeAwardsFalse, new LobbyNetworkManager.HandleResponseDelegate(HandlerContributeAwardsFalse));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_CheckActivityAwardsOk, new LobbyNetworkManager.HandleResponseDelegate(HandlerCheckActivityAwardOk));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GetNodeForceOccupyOk, new LobbyNetworkManager.HandleResponseDelegate(HandlerGetNodeForceOcuppy));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GetForceContributePalmOk, new LobbyNetworkManager.HandleResponseDelegate(HandlerForceContributePalmOk));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GetForceBattleArmyInfoOk, new LobbyNetworkManager.HandleResponseDelegate(HandlerForceGetBattleArmyInfoOk));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_CheckContributeAwardsOk, new LobbyNetworkManager.HandleResponseDelegate(HandlerCheckContributeAwardsOk));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GetAllInfoOk, new LobbyNetworkManager.HandleResponseDelegate(HandlerGetAllInfoOk));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GetFightInfoOk, new LobbyNetworkManager.HandleResponseDelegate(HandlerGetFightInfoOk));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_SHADOW_MESSAGE, new LobbyNetworkManager.HandleResponseDelegate(HandlerShadowMessage));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_CheckWinSteakAward, new LobbyNetworkManager.HandleResponseDelegate(HandlerWinStreakAward));
    }



    /// <summary>
    /// Requests the activity reward for level activityLv in one atlas and war. Replies of type
    /// ActivityAwardsOk are handled by HandleActivityAwardsOk.
    /// </summary>
    public static void SendNvnGainActivityAwrad(int atlarsId, int warIndex, int activityLv)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        dt.PutInt("activityLv", activityLv);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Gain_Activity_Award, dt);
    }

    /// <summary>
    /// Requests per-node fight values for one atlas and war. HandlerGetFightInfoOk stores what
    /// comes back.
    /// </summary>
    public static void SendNvnGetFightInfo(int atlarsId, int warIndex)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Get_Fight_Info, dt);
    }

    public static void SendNvnGetAllInfo(int atlarsId, int warIndex)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Get_All_Info, dt);
    }

    /// <summary>
    /// NeedNum is sent under the key "num". Entries from the reply are filtered by
    /// HandlerForceGetBattleArmyInfoOk, and AddNVNNpc may then add generated ones.
    /// </summary>
    public static void SendNvnGetBattleArmyInfo(int atlarsId, int warIndex, int forceId, int NeedNum)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        dt.PutInt("forceId", forceId);
        dt.PutInt("num", NeedNum);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Get_Force_Battle_Army_Info, dt);
    }
    
    public static void SendNvnGetForceContributePalm(int atlarsId, int warIndex, int forceId)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        dt.PutInt("forceId", forceId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Get_Force_Contribute_Palm, dt);
    }


    /// <summary>
    /// Requests the per-force occupancy values of one node. The reply is stored on that node's
    /// entry in serverNvnInfo.
    /// </summary>
    public static void SendNvnGetNodeForceOccupy(int atlarsId, int warIndex, int nodeId)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        dt.PutInt("nodeId", nodeId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Get_Node_Occupy, dt);
    }

    public static void SendNvnCheckActivityAward(int atlarsId, int warIndex,int checkLv)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        dt.PutInt("checkLv", checkLv);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Check_Activity_Award, dt);
    }


    /// <summary>
    /// Sends an empty payload. The server answers with the full world list that HandleNvnGainInfo
    /// rebuilds the cache from.
    /// </summary>
    public static void SendNvnGainWorldInfo()
    {
        SFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_GAIN_WORLD_INFO, dt);
    }


    public static void SendCheckContributeAward()
    {
        SFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Check_Contribute_Award, dt);
    }




    /// <summary>
    /// goodsId is sent under the key "GainLv", and isFinish is false. The isFinish flag is what
    /// separates this claim from SendNvnGainFinish, which uses the same command.
    /// </summary>
    public static void SendNvnContributeAward(int atlarsId, int warIndex, int goodsId, int itemCount)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        dt.PutInt("GainLv", goodsId);
        dt.PutInt("itemCount", itemCount);
        dt.PutBool("isFinish", false);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Contribute_Award, dt);

    }
    /// <summary>
    /// Uses the same command as SendNvnContributeAward but sets isFinish to true, with fixed values
    /// GainLv 0 and itemCount 1.
    /// </summary>
    public static void SendNvnGainFinish(int atlarsId, int warIndex)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        dt.PutInt("GainLv", 0);
        dt.PutInt("itemCount", 1);
        dt.PutBool("isFinish", true);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Contribute_Award, dt);
    }

    
    /// <summary>
    /// The force id goes out under the key "froceId", the same spelling HandlerNvnSelectForceOK and
    /// HandlerNvnGoToBattleOK read back.
    /// </summary>
    public static void SendNvnSelectForce(int atlarsId, int selectForceId,int warIndex)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("froceId", selectForceId);
        dt.PutInt("warIndex", warIndex);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_SELECT_FORCE, dt);

    }

    public static void SendNvnGotoBattleScene(int atlarsId, int selectForceId,int warIndex)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("froceId", selectForceId);
        dt.PutInt("warIndex", warIndex);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_GoTo_Battle, dt);

    }
    /// <summary>
    /// Sends nothing when fhId matches no foothold. On the tutorial map atlas the attack is
    /// resolved locally through NVNTutorial and no message goes out. Otherwise the payload also
    /// carries an NpcForceId worked out here.
    /// </summary>
    public static void SendNvnAttckNode(int atlarsId,int warIndex,int loactionId, int armyId,int fhId, int forceId,int templetId,int functionId, bool isDynamic,int u1c,int u2c,bool skip)
    {
        NwFoothold fh = SlgManager.FindFhDataById(fhId);
        if (fh != null)
        {
            if (SlgManager.NVN_MAP_ATLARS == NVNTutorial.NVNTutorialSceneMapAtlasId)
            {
                NVNTutorial.HandleNVNTutorialBattle(armyId, fhId, functionId);
            }
            else
            {
                SFSObject dt = new SFSObject();
                dt.PutInt("atlarsId", atlarsId);
                dt.PutInt("warIndex", warIndex);
                dt.PutInt("locationId", loactionId);
                dt.PutInt("armyId", armyId);

                // The army is looked up under my own force id, and GetCreateNpcArmyForceId
                // combines it with the foothold to pick the force id sent as NpcForceId.
                NwSlgArmy NpcDefendArmyData = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), armyId);
                int NpcForceId = GlobalFunction.GetCreateNpcArmyForceId(fh, NpcDefendArmyData);

                dt.PutInt("fhId", fhId);
                dt.PutInt("forceId", forceId);
                dt.PutInt("NpcForceId", NpcForceId);
                dt.PutInt("templetId", templetId);
                dt.PutInt("functionId", functionId);
                dt.PutBool("isDynamic", isDynamic);
                dt.PutInt("u1c", u1c);
                dt.PutInt("u2c", u2c);
                dt.PutBool("skip", skip);
                LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Attack_Node, dt); 
            }
        }
    }

	
    /// <summary>
    /// Rebuilds the world-info cache from the worldInfo array in the reply, then notifies tutorial,
    /// world map, billboard and remind UI in that order.
    /// </summary>
    private static void HandleNvnGainInfo(ISFSObject dt)
    {
		// Clearing first means atlases missing from this reply do not survive from an earlier one.
		serverNvnInfo.ClearServerNvnInfo();
        ISFSArray worldInfo = dt.GetSFSArray("worldInfo");
        for (int i = 0; i < worldInfo.Size(); i++)
        {
            ISFSObject sfsData = worldInfo.GetSFSObject(i);
            NwServerNvnInfo nwNvnInfo = new NwServerNvnInfo();
            nwNvnInfo.FormSfsObject(sfsData);
            // The tutorial atlas is never stored from server data. NVNTutorial.AddCurNVNInfo runs
            // after the clear and the loop, so the clear cannot undo what it does.
            if (nwNvnInfo.m_mapatlas != NVNTutorial.NVNTutorialSceneMapAtlasId)
            {
                serverNvnInfo.AddServerNvnInfo(nwNvnInfo);
            }
        }
        if (!NVNTutorial.IsNVNTutorialEnd())
        {
            NVNTutorial.AddCurNVNInfo();
        }

        // The world map and billboard refresh only when they exist. The billboard must also be
        // active in the hierarchy.
        if (UIWorldMapManager.Active)
        {
            UIWorldMapManager.Active.InitNvN();
        }

        if (UIBillboard.Inst && UIBillboard.Inst.gameObject.activeInHierarchy)
        {
            UIBillboard.Inst.UpdateNVNTop();
        }

        // Runs on every world-info reply, not only at first login.
        UIRemindManager.Active.OnLoginOK();

        ///// check if poral is self occupyed
        if (SlgManager.IsInSelfMode())
        {
            // In self mode, finds the first foothold of the portal building kind and refreshes its
            // owner's NvN trigger. Nothing happens when there is no such foothold or it has no
            // owner.
            NwFoothold fh = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.PortalBuildingKind);
            if (fh != null && fh.GetOwner() != null)
            {
                fh.GetOwner().UpdateNvNTrigger();
            }
        }

    }


    /// <summary>
    /// On success, applies the returned player NvN array and misc record, then immediately requests
    /// battle entry with the atlas and force id from the reply. A failed reply does nothing.
    /// </summary>
    public static void HandlerNvnSelectForceOK(ISFSObject dt)
    {
        bool IsOK = dt.GetBool("IsOK");
        if (IsOK)
        {
            ISFSArray sfsData = (ISFSArray)dt.GetSFSArray("nvnData");
			LobbyNetworkManager.playerNvnInfo.FormSfsArray(sfsData);

			ISFSObject sfsMisc = (ISFSObject)dt.GetSFSObject("playerMisc");
			LobbyNetworkManager.playerMisc.FromSFSObject(sfsMisc);

            int atlarsId = dt.GetInt("atlarsId");
            int selectForceId = dt.GetInt("froceId");
            // The war index comes from the world map's current selection, not from the reply. The
            // world map UI must still be active at this point.
            SendNvnGotoBattleScene(atlarsId, selectForceId, UIWorldMapManager.Active.GetSelectMapWarIndex());

        }
        else
        { 

        }

    }


    /// <summary>
    /// Handles battle entry. On success, it stores the node info for the atlas, switches scene
    /// according to state, and logs entry analytics.
    /// </summary>
    public static void HandlerNvnGoToBattleOK(ISFSObject dt)
    {
        bool IsOK = dt.GetBool("IsOK");
        if (IsOK)
        {
            int atlarsId = dt.GetInt("atlarsId");
            int forceId = dt.GetInt("froceId");
            int warIndex = dt.GetInt("warIndex");
            int state = dt.GetInt("state");
            int mapId = dt.GetInt("mapId");

  
            ISFSArray sfsData = (ISFSArray)dt.GetSFSArray("nodeInfo");
            // The current map atlas and war index, and the scene switch, are applied only when
            // UpdateServerNvnNodeInfo reports success for this atlas and war.
            if (serverNvnInfo.UpdateServerNvnNodeInfo(atlarsId, warIndex, sfsData))
            {
                SlgManager.NVN_MAP_ATLARS = atlarsId;
                SlgManager.NVN_MAP_WARINDEX= warIndex;
                // State 1 opens the NvN scene and state 2 the PVE scene with an undefined
                // day/night setting. Any other state leaves the scene as it is.
                if (state == 1)
                {
                    SlgManager.MyselfToNvNScene(mapId, forceId);
                }
                else if (state == 2)
                {
                    SlgManager.MyselfToPveScene(mapId, forceId, true, WeatherUtil.DayOrNight.UnDefine);
                }
            }
            // The entry event is logged on every successful reply, even when the node update
            // failed. The presence of the key td_nvn_firstEntry marks a first entry; its value is
            // not read.
            bool firstEntry = dt.ContainsKey("td_nvn_firstEntry");
            AnalyticsManager.LogEvent_Nvn_Entry(firstEntry);
            if (dt.ContainsKey("td_hc_firstChargeIntent"))
            {
                int firstChargeIntent = dt.GetInt("td_hc_firstChargeIntent");
                // The raw int from the reply is cast straight to the HC_FirstChargeIntent enum.
                AnalyticsManager.LogEvent_Hc_FirstChargeIntent(((AnalyticsManager.HC_FirstChargeIntent)firstChargeIntent));
            }
        }
        else
        { 
            
        }

    }


    /// <summary>
    /// The success key here is spelled "IsOk", while the select-force and go-to-battle replies use
    /// "IsOK". Each spelling has to match what the server sends for that command.
    /// </summary>
    public static void HandleActivityAwardsOk(ISFSObject dt)
    {
        bool IsOk = dt.GetBool("IsOk");
        if (IsOk)
        {
            int[] resId = dt.GetIntArray("resId");
            int[] resNum = dt.GetIntArray("resNum");
            int[] itemId = dt.GetIntArray("itemId");
            int[] itemNum = dt.GetIntArray("itemNum");
            int level = dt.GetInt("level");
            int atlasId = dt.GetInt("atlasId");
            
            AnalyticsManager.LogEvent_Nvn_ActivityAwards(level, resId, resNum, itemId, itemNum,atlasId);

            // pInfo and pRes are optional blocks. Each block that is present is applied to the
            // player record and its UI is refreshed; a missing block leaves that record unchanged.
            if (dt.ContainsKey("pInfo"))
            {
                LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
                LobbyNetworkManager.UpdatePlayerInfoUI();
            }

            if (dt.ContainsKey("pRes"))
            {
                LobbyNetworkManager.playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
                LobbyNetworkManager.UpdatePlayerResUI();
            }
        }

    }







    /// <summary>
    /// Checks no success flag. Reward arrays go to analytics first, then any optional pInfo and
    /// pRes blocks are applied, then open NvN panels show the item rewards.
    /// </summary>
    public static void HandlerContributeAwardOk(ISFSObject dt)
    {
        int[] resId = dt.GetIntArray("resId");
        int[] resNum = dt.GetIntArray("resNum");
        int[] itemId = dt.GetIntArray("itemId");
        int[] itemNum = dt.GetIntArray("itemNum");
        int atlasId = dt.GetInt("atlasId");
        int level = dt.GetInt("level");

        AnalyticsManager.LogEvent_Nvn_ContributeAwards(level,resId, resNum, itemId, itemNum,atlasId);

        int warIndexId = dt.GetInt("warIndexId");
        int mapId = dt.GetInt("mapId");
        float forcePercent = dt.GetFloat("forcePercent");

        if (dt.ContainsKey("pInfo"))
        {
            LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
            LobbyNetworkManager.UpdatePlayerInfoUI();
        }

        if (dt.ContainsKey("pRes"))
        {
            LobbyNetworkManager.playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
            LobbyNetworkManager.UpdatePlayerResUI();
        }

        // resNum and itemNum are read at the same positions as resId and itemId, so each pair of
        // arrays has to line up. Dictionary.Add throws on a repeated id. Example: itemId {5, 9}
        // with itemNum {2, 1} gives itemDic {5: 2, 9: 1}.
        Dictionary<int, int> resDic = new Dictionary<int, int>();
        Dictionary<int, int> itemDic = new Dictionary<int, int>();

        if (resId != null && resId.Length > 0)
        {
            for (int i = 0; i < resId.Length; i++)
            {
                resDic.Add(resId[i], resNum[i]);
            }
        }

        if (itemId != null && itemId.Length > 0)
        {
            for (int i = 0; i < itemId.Length; i++)
            {
                itemDic.Add(itemId[i], itemNum[i]);
            }
        }

        // Each of the two NvN panels that is open refreshes without the flag and shows the item
        // rewards. When both are open, both react to the same reply.
        if(UINVNInfoManager.Active && UINVNInfoManager.Active.gameObject.activeInHierarchy)
        {
            UINVNInfoManager.Active.RefreshUI(false);
            UINVNInfoManager.Active.ShowGainContributeRewardInfo(itemDic);
        }

        if(UINVNMessageManager.Active && UINVNMessageManager.Active.gameObject.activeInHierarchy)
        {
            UINVNMessageManager.Active.RefreshUI(false);
            UINVNMessageManager.Active.ShowGainContributeRewardInfo(itemDic);
        }
    }




    /// <summary>
    /// Registered for the contribute-failure command but takes no action. A failed claim therefore
    /// changes no state or UI here.
    /// </summary>
    public static void HandlerContributeAwardsFalse(ISFSObject dt)
    { 
    
        
    }


    /// <summary>
    /// Collects the end-of-war contribution summary and the top contributors, and queues the NvN
    /// result screen through UIShowSequence.
    /// </summary>
    public static void HandlerCheckContributeAwardsOk(ISFSObject dt)
    {
        UnityEngine.Debug.Log("HandlerCheckContributeAwardsOk");
        int atlarsId = dt.GetInt("atlarsId");
        int warIndex = dt.GetInt("warIndex");
        int mapTempId = dt.GetInt("mapTempId");
        int nodeScale = dt.GetInt("nodeScale");
        int forceId = dt.GetInt("forceId");
        int myforceNodeNum = dt.GetInt("myforceNodeNum");
        int totalCredits = dt.GetInt("totalCredits");
        int totalNodeNum = dt.GetInt("totalNodeNum");
        List<NwNvnPalmData> palmList = new List<NwNvnPalmData>();
        // Ranked entries arrive as separate keys top0, top1, and so on, up to
        // NVN_END_CONTRIBUTE_PALM_QUERY_SIZE - 1. Missing keys are skipped, so order is kept but
        // the list can be shorter. Example: with size 3 and only top0 and top2 present, palmList
        // holds 2 entries.
        for (int i = 0; i < Global.NVN_END_CONTRIBUTE_PALM_QUERY_SIZE; i++)
        {
            string str = "top" + i;
            if (dt.ContainsKey(str))
            {
                ISFSObject sfsData = dt.GetSFSObject(str);
                NwNvnPalmData palmData = new NwNvnPalmData();
                palmData.FromSFSObject(sfsData);
                palmList.Add(palmData);
            }
        }
        // The result screen is queued only in self mode, and only while the NvN message manager
        // exists but is not active in the hierarchy.
        if (SlgManager.IsInSelfMode() && UINVNMessageManager.Active && !UINVNMessageManager.Active.gameObject.activeInHierarchy)
        {
            UnityEngine.Debug.Log("UIShowSequenceStruct");
            UIShowSequenceStruct show = new UIShowSequenceStruct();
            show.id = UIInfo.REGION_NVN_END_NORMAL;
            // show.param is positional. Inserting or reordering an entry shifts every later index,
            // and palmList sits between totalCredits and totalNodeNum.
            show.param.Add(atlarsId);
            show.param.Add(warIndex);
            show.param.Add(mapTempId);
            show.param.Add(nodeScale);
            show.param.Add(forceId);
            show.param.Add(myforceNodeNum);
            show.param.Add(totalCredits);
            show.param.Add(palmList);
            show.param.Add(totalNodeNum);
            show.type = UIShowSequenceType.NVNResult;
            UIShowSequence.AddNewUI(show);
        }
    }

    /// <summary>
    /// Applies a pushed update of the player's NvN data. A final update only replaces the NvN
    /// array; otherwise old and new values are compared to drive change animations and panel
    /// refreshes.
    /// </summary>
    public static void HandlerUpdatePlayerInfo(ISFSObject dt)
    {
        // When isFinish is true, only the NvN array is replaced. Misc data and all UI are left
        // alone.
        bool isFinish = dt.GetBool("isFinish");
        if (isFinish)
        {
            LobbyNetworkManager.playerNvnInfo.FormSfsArray(dt.GetSFSArray("info"));
        }
        else
        {
            // The old values are sampled before the update so that deltas can be taken. They are
            // read for SlgManager.NVN_MAP_ATLARS and NVN_MAP_WARINDEX, not for any ids in the
            // reply.
            int oldActivity = LobbyNetworkManager.playerNvnInfo.GetActivityInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

            int oldCredits = LobbyNetworkManager.playerMisc.GetRemainCredits();

            int oldClaimCreditsInfo = LobbyNetworkManager.playerNvnInfo.GetGainActivityLvInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

            LobbyNetworkManager.playerNvnInfo.FormSfsArray(dt.GetSFSArray("info"));
            LobbyNetworkManager.playerMisc.FromSFSObject(dt.GetSFSObject("playerMisc"));

            int newActivity = LobbyNetworkManager.playerNvnInfo.GetActivityInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

            int newCredits = LobbyNetworkManager.playerMisc.GetRemainCredits();
            int newClaimCreditsInfo = LobbyNetworkManager.playerNvnInfo.GetGainActivityLvInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
            // The deltas are new minus old. Example: old activity 30 and new 50 gives tmpActivity
            // 20.
            int tmpActivity = newActivity - oldActivity;
            int tmpCredits = newCredits - oldCredits;

            string gainContributeName = dt.GetUtfString("gainContribute");
            if (SlgManager.IsInNVNMode())
            {
                // Any change in the claimed activity level plays the resource icon animation,
                // whatever its direction.
                if (newClaimCreditsInfo != oldClaimCreditsInfo)
                {
                    UiNVNManager.Active.TriggerResIconAnim();
                }

                if (tmpActivity > 0)
                {
                    UiNVNManager.Active.SetActivityChange(oldActivity, newActivity);
                }

                // A drop in activity plays the change from 0 up to the new value. Example: old 80
                // and new 20 gives tmpActivity -60 and SetActivityChange(0, 20), while old 20 and
                // new 80 gives SetActivityChange(20, 80).
                if (tmpActivity < 0)
                {
                    UiNVNManager.Active.SetActivityChange(0, newActivity);
                }

                // Credits animate only on a gain; a loss or no change shows nothing.
                if (tmpCredits > 0)
                {
                    UiNVNManager.Active.SetCreditsChange(oldCredits, newCredits);
                }

                // With battle skipping on, the contribute-reward check is triggered right away
                // from this update.
                if (UiSlgBaseManager.Active && UiSlgBaseManager.Active.SkipBattle)
                {
                    UiNVNManager.Active.CheckContributeRewardOK();   
                }
                
                
            }

            if (UiNVNManager.Active && UiNVNManager.Active.gameObject.activeInHierarchy)
            {
                UiNVNManager.Active.UpdateResInfo();
            }

            if (UINVNInfoManager.Active && UINVNInfoManager.Active.gameObject.activeInHierarchy)
            {
                UINVNInfoManager.Active.RefreshUI(true);
                // A non-empty gainContribute shows the alert string 4811 once for each open panel.
                // With both panels open, it appears twice.
                if (!string.IsNullOrEmpty(gainContributeName))
                {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4811),Color.green);
                }
            }

            if (UINVNMessageManager.Active && UINVNMessageManager.Active.gameObject.activeInHierarchy)
            {
                UINVNMessageManager.Active.RefreshUI(true);
                if (!string.IsNullOrEmpty(gainContributeName))
                {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4811), Color.green);
                }
            }
        }
        
    }

    /// <summary>
    /// Handles the activity reward check. checkLv is read before the success test, and only a
    /// successful reply feeds the reward arrays to the info panel.
    /// </summary>
    public static void HandlerCheckActivityAwardOk(ISFSObject dt)
    {
        bool IsOK = dt.GetBool("IsOK");
        int checkLv = dt.GetInt("checkLv");
        if (IsOK)
        {
            int[] resId = dt.GetIntArray("resId");
            int[] resNum = dt.GetIntArray("resNum");
            int[] itemId = dt.GetIntArray("itemId");
            int[] itemNum = dt.GetIntArray("itemNum");
            // The panel only needs to exist here; unlike the other handlers, it does not have to
            // be active in the hierarchy.
            if (UINVNInfoManager.Active)
            {
                UINVNInfoManager.Active.AddActivityAwardDic(resId, resNum, itemId, itemNum);
                UINVNInfoManager.Active.UpdateActiveRewardInfo(checkLv);
            }
        }
        else
        {

        }
    }

    
    

    /// <summary>
    /// Stores one node's per-force occupancy on its entry in the current atlas cache, then redraws
    /// that node.
    /// </summary>
    public static void HandlerGetNodeForceOcuppy(ISFSObject dt)
    {
        bool isOk = dt.GetBool("IsOk");
        int nodeId = dt.GetInt("nodeId");
        if (isOk)
        {
            int[] occupy = dt.GetIntArray("occupy");
            // Occupancy is stored only while the NvN UI is active. Otherwise the reply is dropped
            // and the cached value stays as it was.
            if (UiNVNManager.Active.gameObject.activeInHierarchy)
            { 
				NwServerNvnInfo info = serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
                // nodeInfoList is indexed by the node id from the reply, within the atlas in
                // SlgManager.NVN_MAP_ATLARS.
                NwServerNvnNodeInfo node = info.nodeInfoList[nodeId];
                node.forceOccupyvalue = occupy;
             
                // During the NVNActivityReward feature tutorial the data is stored but the node is
                // not redrawn.
                if (!FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.NVNActivityReward))
                {
                    UiNVNManager.Active.updateNodeOccpyState(nodeId, false);
                }
            }
        }
        else
        { 
        
        }
        

    }







    /// <summary>
    /// Builds the contributor ranking from the palm array, in server order, and applies the
    /// optional nvnData array.
    /// </summary>
    public static void HandlerForceContributePalmOk(ISFSObject dt)
    {
        bool IsOk = dt.GetBool("IsOk");
        if (IsOk)
        {
            ISFSArray sfsData = dt.GetSFSArray("palm");
            List<NwNvnPalmData> palmList = new List<NwNvnPalmData>();
            for (int i = 0; i < sfsData.Count; i++)
            {
                NwNvnPalmData palm = new NwNvnPalmData();
                palm.FromSFSObject(sfsData.GetSFSObject(i));
                palmList.Add(palm);
            }

            ISFSArray array = dt.GetSFSArray("nvnData");
            if (array != null)
            {
                LobbyNetworkManager.playerNvnInfo.FormSfsArray(array);
            }
            
            // Only the first matching target gets the ranking: first the info panel, then the NvN
            // UI, then the billboard in self mode. When none is open, the list is dropped.
            if (UINVNInfoManager.Active && UINVNInfoManager.Active.gameObject.activeInHierarchy)
            {
                UINVNInfoManager.Active.UpdateContributionRank(0, palmList,0);
            }
            else if (UiNVNManager.Active && UiNVNManager.Active.gameObject.activeInHierarchy)
            {
                UiNVNManager.Active.ShowTopNumDialog(palmList);
            }
            else if (SlgManager.IsInSelfMode() && UIBillboard.Inst &&
                     UIBillboard.Inst.gameObject.activeInHierarchy)
            {
                UIBillboard.Inst.UpdateNVNTopList(0, palmList);
            }

        }
        else
        { 
        
        }

    }






    /// <summary>
    /// Turns server battle reports into NvN battle entries for the nodes the player cares about,
    /// then tops the list up with generated NPC entries.
    /// </summary>
    public static void HandlerForceGetBattleArmyInfoOk(ISFSObject dt)
    {
        bool isOk = dt.GetBool("IsOk");
        if (isOk)
        {
            ISFSArray array = dt.GetSFSArray("infoList");
            int usedCount = 0;
            NwServerNvnInfo info = serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
            for (int i = 0; i < array.Count; i++)
            {
                NwNvnBattleInfo battleInfo = new NwNvnBattleInfo();
                ISFSObject sfsData = array.GetSFSObject(i);
                battleInfo.FromSFSObject(sfsData);
                // Reports whose fight node fails CheckNvnFhIsMyCare are skipped, and skipped
                // reports do not count toward usedCount.
                if (SlgManager.CheckNvnFhIsMyCare(info.nodeInfoList, battleInfo.fightNodeId))
                {
                    // An empty display name is filled from its localized string id. A name the
                    // server already sent is kept.
                    if (string.IsNullOrEmpty(battleInfo.attack_name))
                    {
                        battleInfo.attack_name = Global.GetString(battleInfo.attack_name_Id);
                    }

                    if (string.IsNullOrEmpty(battleInfo.beAttack_name))
                    {
                        battleInfo.beAttack_name = Global.GetString(battleInfo.beAttack_name_Id);
                    }

                    // The shared counter is post-incremented. Each accepted entry takes the
                    // current value and moves it on by one.
                    battleInfo.serialnumber = count++;
                    SlgManager.AddNvNBattleData(battleInfo);
                    usedCount++;
                }
            }
            // usedCount is the number of accepted server entries. AddNVNNpc starts counting from
            // it, so generated entries only fill the gap.
            AddNVNNpc(usedCount,info);
        }
        else
        { 
        
        }

    }


    /// <summary>
    /// Generates fake battle entries until there are NVN_PlayerRequireNumber in total. This runs
    /// only when the GameConst test flag is on and the game is in NvN mode.
    /// </summary>
    public static void AddNVNNpc(int usedCount,NwServerNvnInfo nwNvnInfo)
    {
        
        if(DataTables.GameConst.isNVNAddPlayerTest && SlgManager.IsInNVNMode())
        {
            List<int> forceIdList = new List<int>();
            List<int> playerNameIdList = new List<int>();
            GlobalFunction.GetNvnMapPlayerForceIdList(SlgManager.CUR_MAP_TEMPLET, ref forceIdList, ref playerNameIdList);
            // At least two forces are required, because the attacker index below starts at 1.
            if (forceIdList.Count > 1)
            {
                // The loop runs from usedCount up to the required number. Example: a required
                // number of 5 with 3 used generates entries for i = 3 and 4, while 5 or more used
                // generates none.
                for (int i = usedCount; i < DataTables.GameConst.NVN_PlayerRequireNumber; i++)
                {
                    NwNvnBattleInfo battleInfo = new NwNvnBattleInfo();
                    battleInfo.serialnumber = count++;

                    // Random.Range with int bounds excludes the upper bound, so the index runs
                    // from 1 to Count - 1 and forceIdList[0] is never the attacker. Example: with
                    // Count 3, the index is 1 or 2.
                    int tmpindex1 = UnityEngine.Random.Range(1, forceIdList.Count);
                    battleInfo.attack_froceId = forceIdList[tmpindex1];

                    List<NwFoothold> myfhlist = new List<NwFoothold>();
                    List<NwFoothold> allFhList = SlgManager.GetFootholdList();
                    // Candidate targets are footholds in the atlas's fight node list that pass
                    // CheckNvnFhIsMyCare and link to at least one foothold owned by the chosen
                    // attacker force.
                    for (int j = 0; j < allFhList.Count; j++)
                    {
                        NwFoothold fh = allFhList[j];
                        if (nwNvnInfo.fightNodeList.Contains(fh.m_id) && SlgManager.CheckNvnFhIsMyCare(nwNvnInfo.nodeInfoList, fh.m_id))
                        {
                            foreach (byte linkFtId in fh.m_linkFT)
                            {
                                NwFoothold fh2 = SlgManager.FindFhDataById(linkFtId);
                                if (fh2 != null && (int)fh2.m_currentOwnerType == battleInfo.attack_froceId)
                                {
                                    myfhlist.Add(fh);
                                    break;
                                }
                            }
                        }
                    }

                    // One candidate is picked at random. With no candidate, the attacker's
                    // entrance foothold is used; if that is also missing, fightNodeId keeps its
                    // initial value.
                    if (myfhlist.Count > 0)
                    {
                        battleInfo.fightNodeId = myfhlist[UnityEngine.Random.Range(0, myfhlist.Count)].m_id;
                    }
                    else
                    {
                        UnityEngine.Debug.Log("can't find suitable fight node!");
                        NwFoothold entranceFh = SlgManager.GetEntranceFh((Global.FthOwnerType)battleInfo.attack_froceId);
                        if (entranceFh != null)
                        {
                            battleInfo.fightNodeId = entranceFh.m_id;
                        }
                    }
                    
                    bool isPlayer1 = false;
                    bool isPlayer2 = false;
                    // playerNameIdList is indexed by the force id itself, not by its position in
                    // forceIdList. The call also reports whether that side counts as a player.
                    GlobalFunction.GetNvnNpcArmyNameAndUnitIdWithNodeId(playerNameIdList[battleInfo.attack_froceId],ref battleInfo.attack_name, ref battleInfo.attack_unit_Id, ref isPlayer1);
                    // The defending force is derived from the chosen fight node and this entry,
                    // the same way SendNvnAttckNode derives NpcForceId.
                    battleInfo.beAttack_froceId = GlobalFunction.GetCreateNpcArmyForceId(SlgManager.FindFhDataById(battleInfo.fightNodeId), battleInfo);

                    GlobalFunction.GetNvnNpcArmyNameAndUnitIdWithNodeId(playerNameIdList[battleInfo.beAttack_froceId], ref battleInfo.beAttack_name, ref battleInfo.beAttack_unit_Id, ref isPlayer2);

                    // When both sides or neither side are players, the result is random: Range(0,
                    // 10) < 5 holds for 5 of its 10 values, a 50% chance. Otherwise the player
                    // side wins.
                    if (!isPlayer1 && !isPlayer2 || (isPlayer1 && isPlayer2))
                    {
                        battleInfo.battleResult = UnityEngine.Random.Range(0, 10) < 5;
                    }
                    else if (isPlayer1)
                    {
                        battleInfo.battleResult = true;
                    }
                    else
                    {
                        battleInfo.battleResult = false;
                    }

                    // Entries are added only if their serial number is not already in
                    // m_serverNvNPlayerData, and the second argument marks them for
                    // AddNvNBattleData.
                    if (!SlgManager.m_serverNvNPlayerData.ContainsKey(battleInfo.serialnumber))
                    {
                        SlgManager.AddNvNBattleData(battleInfo,true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes one atlas's match and node data. On success it hands before and after snapshots to
    /// the game; on failure in NvN mode it checks whether war time has run out.
    /// </summary>
    public static void HandlerGetAllInfoOk(ISFSObject dt)
    {
        bool IsOk = dt.GetBool("IsOk");
        
        int atlarsId = dt.GetInt("atlarsId");
        int warIndex = dt.GetInt("warIndex");
        if (IsOk)
        {
			
			NwServerNvnInfo oldinfo = new NwServerNvnInfo();
			NwServerNvnInfo curinfo = new NwServerNvnInfo();

			// Clone copies the cached entry into the fresh objects, so oldinfo keeps the state
			// from before the update and curinfo the state after it.
			NwServerNvnInfo tmpinfo = serverNvnInfo.GetNwServerNvnInfo(atlarsId);
			tmpinfo.Clone(oldinfo);

            ISFSObject sdatNvNInfo = dt.GetSFSObject("nvnInfo");
            ISFSArray sdatNvNNodeInfo = dt.GetSFSArray("nodeInfo");

			
			tmpinfo.FormSfsObject(sdatNvNInfo);  // 更新阵营匹配信息
			serverNvnInfo.UpdateServerNvnNodeInfo(atlarsId, warIndex, sdatNvNNodeInfo); // 更新节点信息


			tmpinfo.Clone(curinfo);

            // UpdateAllNvNData gets both snapshots, so it can compare them, and is called only in
            // NvN mode.
            if (SlgManager.IsInNVNMode())
            {
				SlgGame.Active.UpdateAllNvNData(oldinfo, curinfo);
            }
        }
        else if (SlgManager.IsInNVNMode())
        {
            // The failure path uses SlgManager.NVN_MAP_ATLARS and NVN_MAP_ID, not the ids in the
            // reply.
            NwServerNvnInfo tmpinfo = serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
            Tab_Map map = TableManager.GetMapByID(SlgManager.NVN_MAP_ID);
            if (tmpinfo != null)
            {
                // Inside the tutorial scene, before judgement starts, the fight start time is
                // reset to now on each call, so the countdown stays full.
                if (NVNTutorial.IsInNvNTutorialScene() && !NVNTutorial.StartJudgement)
                {
                    tmpinfo.m_fighttime = (int)Global.GetCurServerTime();
                }
                // War time is in minutes and the elapsed time in seconds. Example: WarTime 30
                // gives 1800 s; if 1900 s have passed since m_fighttime, LeftCountDown is -100 and
                // the time-up UI opens.
                int LeftCountDown = map.WarTime*60 - ((int)Global.GetCurServerTime() - tmpinfo.m_fighttime);
                if (LeftCountDown <= 0)
                {
                    UIExploreControl.OpenOtherMsgUI(UIExploreControl.SUPER_UI_TYPE.NVN_TIME_UP);
                }
            }
        }
    }

    /// <summary>
    /// Shows a broadcast message about another player's action. It is only passed on while the
    /// broadcast UI exists and the game is in NvN mode; otherwise it is dropped.
    /// </summary>
    public static void HandlerShadowMessage(ISFSObject dt)
    {
        int type = dt.GetInt("Type");
        string attackName = dt.GetUtfString("playerName");
        int attackHeroTemId = dt.GetInt("heroId");
        int attackVipLevel = dt.GetInt("vipLevel");
        if (UiNvnBroadcast.Active && SlgManager.IsInNVNMode())
        {
            UiNvnBroadcast.Active.AddShadowMsg(type, attackHeroTemId, attackName, attackVipLevel);
        }
    }

    /// <summary>
    /// Writes each node's fight values into the cached atlas entry, then recomputes the hot nodes
    /// for my own force.
    /// </summary>
    public static void HandlerGetFightInfoOk(ISFSObject dt)
    {
        bool IsOK = dt.GetBool("IsOk");
        int atlarsId = dt.GetInt("atlarsId");
        int warIndex = dt.GetInt("warIndex");
        if (IsOK)
        {
			NwServerNvnInfo tmpinfo = serverNvnInfo.GetNwServerNvnInfo(atlarsId);
            ISFSArray dataObject = dt.GetSFSArray("allData");
            for (int i = 0; i < dataObject.Size(); i++)
            {
                ISFSObject data = dataObject.GetSFSObject(i);
                int nodeId = data.GetInt("nodeId");
                int[] fightInfo = data.GetIntArray("fightInfo");
                // Each node id in allData is used directly as an index into nodeInfoList of the
                // atlas named in the reply.
                tmpinfo.nodeInfoList[nodeId].forceFightvalue = fightInfo;
            }
            // Hot nodes are recomputed once, after all nodes are written, not after each node.
            SlgManager.ActiveNvNHotNode((int)SlgManager.GetMyForcesId());

        }
        else
        { 
        
        }

    }


    public static void SendNvnGainWinStreakAwrad(int atlarsId, int warIndex,int forceId)
    {
        SFSObject dt = new SFSObject();
        // forceId is sent as a single byte. The unchecked cast keeps only the low 8 bits, so 257
        // would be sent as 1.
        dt.PutByte("forceId", (byte)forceId);
        dt.PutInt("atlarsId", atlarsId);
        dt.PutInt("warIndex", warIndex);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Gain_WinStreak_Award, dt);
    }

    /// <summary>
    /// Applies a win-streak reward and passes the activity and total credit gains to the NvN UI.
    /// Unlike HandlerUpdatePlayerInfo, it uses the atlas and war ids from the reply.
    /// </summary>
    public static void HandlerWinStreakAward(ISFSObject dt)
    {
        bool IsOK = dt.GetBool("IsOk");
        int atlarsId = dt.GetInt("atlarsId");
        int warIndex = dt.GetInt("warIndex");
        if (IsOK)
        {
            // Totals are sampled before and after applying the reply. Example: credits going from
            // 100 to 160 passes a credit gain of 60 to UpdateStreakAward.
            int oldActivity = LobbyNetworkManager.playerNvnInfo.GetActivityInNvnAtlas(atlarsId, warIndex);
            int oldCredits = LobbyNetworkManager.playerMisc.GetTotalCredits(LobbyNetworkManager.playerNvnInfo, atlarsId, warIndex);
            LobbyNetworkManager.playerNvnInfo.FormSfsArray(dt.GetSFSArray("info"));
            LobbyNetworkManager.playerMisc.FromSFSObject(dt.GetSFSObject("playerMisc"));
            int newActivity = LobbyNetworkManager.playerNvnInfo.GetActivityInNvnAtlas(atlarsId, warIndex);
            int newCredits = LobbyNetworkManager.playerMisc.GetTotalCredits(LobbyNetworkManager.playerNvnInfo, atlarsId, warIndex);
            if (UiNVNManager.Active)
            {
                UiNVNManager.Active.UpdateStreakAward(newActivity-oldActivity,newCredits-oldCredits);
            }
        }
        else
        {
            
        }
    }
}
