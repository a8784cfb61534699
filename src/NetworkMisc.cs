/*
 * Collects miscellaneous lobby traffic: player misc state, tutorial progress, function-tutorial
 * and tips flags, month card, daily sign-in, share award, exit analytics and viewing another
 * player's profile. Handlers registered in Init copy server objects into the shared
 * LobbyNetworkManager stores. The Update methods change local state first and then post it.
 * TempPlayerData is the container used to show another player's lord info.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// Notes: misc + tutorial
/// </summary>
public class NetworkMisc
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_UpdatePlayerMisc, HandleMiscUpdate);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Tutorial, HandleTutorialUpdate);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_FunTutorial, HandleFunTutorialUpdate);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GetAnyPlayerInfo, HandleGetAnyPlayerInfo);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_MonthCard, HandleMonthCardUpdate);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_DailySignIn, HandleDailySignInUpdate);
    }

    private static void HandleMiscUpdate(ISFSObject dt)
    {
        ISFSObject misc = dt.GetSFSObject("playerMisc");
        LobbyNetworkManager.playerMisc.FromSFSObject(misc,false);
        // Online award data is refreshed right after the misc state is replaced.
        UiSlgManager.RefreshOnlineAwardData();
    }
    private static void HandleTutorialUpdate(ISFSObject dt)
    {

    }

    private static void HandleGetAnyPlayerInfo(ISFSObject dt)
    {
        string isLoadOk = dt.GetUtfString("isLoadOk");
        // Only the exact string "yes" counts as a successful load. Any other value, including
        // empty or missing, leaves the UI untouched.
        if (!string.IsNullOrEmpty(isLoadOk)
            && isLoadOk == "yes")
        {
            TempPlayerData anotherInfo = new TempPlayerData();
            anotherInfo.FromSFSObject(dt);
            // The hero attribute window is closed first. Lord info is then shown only if the hero
            // info window exists and is active in the hierarchy; otherwise the parsed data is
            // dropped.
            GlobalFunction.GetUIManager().SetUIActive(UIInfo.Window_HeroAttributeInfo, false, true);
            if (UIHeroInfo.Active != null)
            {
                if (UIHeroInfo.Active.gameObject.activeInHierarchy)
                {
                    UIHeroInfo.Active.ShowLordInfo(anotherInfo);
                }
            }
        }
    }

    /// <summary>
    /// 发送进度id
    /// </summary>
    public static void UpdateTutorialProgress(int tutorial)
    {
        // Progress only moves forward. For example, with stored progress 5, a call with 3 returns
        // early, while a call with 7 logs an analytics step, stores 7 and sends it. Negative
        // values are ignored.
        if (tutorial >= 0)
        {
            // In tutorialTest mode the forward-only check is skipped, so progress can be set back,
            // but no message is sent to the server.
            if (!DebugController.Inst.tutorialTest && 
                (int)LobbyNetworkManager.playerMisc.TutorialProgress >= tutorial)
            {
                return;
            }
			if((int)LobbyNetworkManager.playerMisc.TutorialProgress < tutorial)
			{
				AnalyticsManager.LogEventUpgradeTutorial((Tutorial.TutorialStep)tutorial);
			}
            // ignoreTutorial replaces the requested step with TutorialFinished, and the stored
            // value, not the argument, is what gets sent.
            if (DebugController.Inst.ignoreTutorial)
            {
                LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.TutorialFinished;
            }
            else
            {
                LobbyNetworkManager.playerMisc.TutorialProgress = (Tutorial.TutorialStep)tutorial;
            }
            ISFSObject dt = SFSObject.NewInstance();
            dt.PutInt("tutorial", (int)LobbyNetworkManager.playerMisc.TutorialProgress);
            if (!DebugController.Inst.tutorialTest)
            {
                LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Tutorial, dt);
            }

            //引导修改之后需要刷新主臂开战按钮的状态
            if (UiSlgManager.Active)
            {
                UiSlgManager.Active.CheckShowOnlineBtn();
            }
        }
    }


    /// <summary>
    /// 新手引导进度发送数据
    /// </summary>
    public static void UpdateNvnTutorialProgress(NVNTutorial.NvNTutorialStep tutorial)
    {
        UpdateNvnTutorialProgress((int) tutorial);
    }

    /// <summary>
    /// 新手引导进度发送数据
    /// </summary>
    public static void UpdateNvnTutorialProgress(int tutorial)
    {
        // Unlike UpdateTutorialProgress, there is no forward-only check: any non-negative step
        // replaces nvnTutorProgress, and only nvnTutorialTest stops the send.
        if (tutorial >= 0)
        {
            ISFSObject dt = SFSObject.NewInstance();
            dt.PutInt("tutorial", tutorial);
            LobbyNetworkManager.playerMisc.nvnTutorProgress = tutorial;
            if (!DebugController.Inst.nvnTutorialTest)
            {
                LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_NVN_Tutorial, dt);
            }
        }
    }


    /// <summary>
    /// 功能开启，玩家有没有玩过
    /// </summary>
    public static void UpdateFunTutorialState(List<int> funSatteList)
    {
        ISFSObject dt = SFSObject.NewInstance();
        //注意S与C的发送类型不同
        dt.PutIntArray("funTutorialState", funSatteList.ToArray());
        // The state is sent under "funTutorialState", while the server's push is read under
        // "funTutorial" in HandleFunTutorialUpdate.
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Function_Tutorial, dt);
    }


    private static void HandleFunTutorialUpdate(ISFSObject dt)
    {
        int[] funState = dt.GetIntArray("funTutorial");
        // The local list is cleared and rebuilt, so the server's array fully replaces it instead
        // of merging.
        LobbyNetworkManager.playerMisc.funTutorialState.Clear();
        for (int i = 0; i < funState.Length; i++)
        {
            LobbyNetworkManager.playerMisc.funTutorialState.Add(funState[i]);
        }
    }



    /// <summary>
    /// 玩家看了TIPS或没看TIPS
    /// </summary>
    public static void UpdateTipsState(List<int> tipsList)
    {
        ISFSObject dt = SFSObject.NewInstance();
        //注意S与C的发送类型不同
        dt.PutIntArray("tipsState", tipsList.ToArray());
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Tips_State, dt);
    }
    /// <summary>
    /// 更新月卡信息
    /// </summary>
    private static void HandleMonthCardUpdate(ISFSObject dt)
    {
        // The month card and daily sign-in objects are replaced only when their key is present.
        // Otherwise the current data is kept.
        if (dt.ContainsKey("playerMonthCard"))
        { 
            LobbyNetworkManager.playerMonthCard.FromSFSObject(dt.GetSFSObject("playerMonthCard"));
        }
    }
    private static void HandleDailySignInUpdate(ISFSObject dt)
    {
        if (dt.ContainsKey("playerDailySignIn"))
        {
            LobbyNetworkManager.playerDailySignIn.FromSFSObject(dt.GetSFSObject("playerDailySignIn"));
        }
    }
    public static void SendDailySignIn()
    {
        // Both this request and the share-award request carry an empty object, so the command id
        // alone says what is asked.
        SFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_DailySignIn, dt);
    }
    public static void SendShareAward()
    {
        SFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_ShareAward, dt);
    }
    /// <summary> 获取任意玩家数据 </summary>
    public static void SendGetAnyPlayerInfo(string uuid)
    {
        ISFSObject dt = new SFSObject();
        dt.PutUtfString("uuid", uuid);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GetAnyPlayerInfo, dt);
    }

    /// <summary>
    /// 退出游戏发送统计数据
    /// </summary>
    public static void SendAnalyticsWhenExit()
    {
        ISFSObject dt = new SFSObject();
        // Only the current command point value is reported on exit.
        dt.PutInt("commandPoint", LobbyNetworkManager.playerInfo.CommandPoint);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Analytics_WhenExit, dt);
    }
}

/// <summary>
/// Holds another player's data for display. The constructor allocates every part so FromSFSObject
/// can fill them in place, and the private setters mean only this class can reassign them.
/// </summary>
public class TempPlayerData
{
    public TempPlayerData()
    {
        Info = new PlayerInfo();
        Guild = new PlayerGuild();
        Hero = new PlayerHero();
        Equip = new PlayerEquip();
        Army = new PlayerArmy();
        Privilege = new PlayerPrivilege();
        ladderRank = 0;
    }

    public int ladderRank { get; private set; }
    public PlayerInfo Info { get; private set; }
    public PlayerGuild Guild { get; private set; }
    public PlayerHero Hero { get; private set; }
    public PlayerEquip Equip { get; private set; }
    public PlayerArmy Army { get; private set; }
    public PlayerPrivilege Privilege { get; private set; }
    /// <summary>
    /// HandleGetAnyPlayerInfo passes in the same reply object that carried isLoadOk, so every part
    /// is read from its top level.
    /// </summary>
    public void FromSFSObject(ISFSObject dt)
    {
        Info.FromSFSObject(dt.GetSFSObject("playerInfo"));
        Guild.FromSFSObject(dt.GetSFSObject("playerGuild"));
        Hero.FromSFSArray(dt.GetSFSArray("playerHero"));
        Equip.FromSFSObject(dt.GetSFSObject("playerEquip"));
        Army.FromSFSArray(dt.GetSFSArray("playerArmy"));
        Privilege.FromSFSObject(dt.GetSFSObject("playerPrivilege"));
        ladderRank = dt.GetInt("ladderRank");
    }
}
