/*
 * Registers the handlers for daily award, daily lottery, gacha, gacha reset and VIP collect
 * replies, and builds the matching requests. Online awards use one command, where the
 * IsCheckActivity flag separates GetOnlineAward from CheckOnlineAward. A VIP collect reply
 * refreshes whichever of player info, resources and daily sign-in data it includes, then plays the
 * exchange animation. The lottery reply decides the next scene: the lottery scene when a draw is
 * available, otherwise the player's city scene.
 */
using UnityEngine;

using Sfs2X.Entities.Data;
using Sfs2X.Util;
using static DataTables;
using VelbeRio.Table;


public class NetworkDailyAward
{
	public static void Init()
	{
		// Replies to the online-award command, sent by GetOnlineAward or CheckOnlineAward, go to
		// AfterGetHc.
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_DailyAward, AfterGetHc);
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_DailyLottery_Begin_Result, HandleBeginExtractDailyLottery);
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Gacha, HandleGacha);
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Gacha_Reset, HandleGachaReset);
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Vip_Collect, HandleVipCollect);

    }

	public static void SendVipCollect(int selectIndex, int selectType)
	{
		ISFSObject inData = SFSObject.NewInstance();
		inData.PutInt("selectIndex", selectIndex);
		inData.PutInt("selectType", selectType);		
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Vip_Collect, inData);
	}
	
	public static void HandleVipCollect(ISFSObject dt)
	{
		// This handler reads "IsOk", while HandleCommandSlot reads "isOK"; the key must match the
		// reply exactly.
		bool isOk = dt.GetBool("IsOk");
		if(isOk)
		{
			// Each block is optional; a missing key leaves that cached data and its UI unchanged.
			if(dt.ContainsKey("pInfo"))
			{
				LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
				LobbyNetworkManager.UpdatePlayerInfoUI();
			}
			if(dt.ContainsKey("pRes"))
			{
				LobbyNetworkManager.playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
				LobbyNetworkManager.UpdatePlayerResUI();
			}
			if(dt.ContainsKey("pDailySign"))
			{
				LobbyNetworkManager.playerDailySignIn.FromSFSObject(dt.GetSFSObject("pDailySign"));
			}
			//播放动画
			if(UIExchangeMetal.Active)
			{
				UIExchangeMetal.Active.PlayFinishedAnimation();
			}
			//------
			if(dt.ContainsKey(TalkingDataEvent.td_hc_firstChargeIntent))
			{
				int firstChargeIntent = dt.GetInt(TalkingDataEvent.td_hc_firstChargeIntent);
				// The integer is cast straight to the enum; C# allows values with no named member.
				AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)firstChargeIntent);
			}
		}
		
	}

    public static void GetOnlineAward()
    {
        ISFSObject args = SFSObject.NewInstance();
        // GetOnlineAward and CheckOnlineAward differ only in this flag: false here, true in
        // CheckOnlineAward.
        args.PutBool("IsCheckActivity", false);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_DailyAward, args);
    }

    public static void CheckOnlineAward()
    {
        ISFSObject args = SFSObject.NewInstance();
        args.PutBool("IsCheckActivity", true);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_DailyAward, args);
    }

    public static void AfterGetHc(ISFSObject dt)
    {
        int hc = dt.GetInt("hc");
        // A zero or negative amount shows and logs nothing.
        if (hc > 0)
        {
			if(UiWorldActivity.Active)
			{
				UiWorldActivity.Active.AfterGetOnlineReward(hc);
			}
            AnalyticsManager.HardCurrencyReward(hc, "online_bonus");
        }
    }

	public static void SendBeginExtractDailyLottery()
	{
		ISFSObject inData = SFSObject.NewInstance ();
		LobbyNetworkManager.SendSfsMessage (GameMessageDefine.CMD_Client_C_S_DailyLottery, inData);
	}

	private static void HandleBeginExtractDailyLottery(ISFSObject dt)
	{
		bool isDailyLotteryAvaliable = dt.GetBool ("IsOk");
		if (isDailyLotteryAvaliable)
		{
			LobbyNetworkManager.playerMisc.FromSFSObject(dt.GetSFSObject("pMisc"), false);
			// Each entry in dailyAwardGainData is treated as a lottery event id. Ids with no table
			// row, or with a non-Hc event type, are skipped.
			for (int i = 0; i < LobbyNetworkManager.playerMisc.dailyAwardGainData.Count; i++)
			{
				Tab_LotteryEvent lotteryEvent = TableManager.GetLotteryEventByID(LobbyNetworkManager.playerMisc.dailyAwardGainData[i]);
				if (lotteryEvent != null)
				{
					if (lotteryEvent.EventType == (int)Global.LotteryEventType.Hc)
					{
						// The amount is the first probability field parsed as an integer. For
						// example, "50" logs a reward of 50, while a non-numeric field makes
						// int.Parse throw.
						int hc = int.Parse(lotteryEvent.GetProbyIndex(0));
						if (hc > 0)
						{
							AnalyticsManager.HardCurrencyReward(hc, "daily_bonus");
						}
					}
				}
			}
			// The lottery scene loads only after all reward logging above is done.
			GlobalFunction.LoadScene(Global.LotteryScene, LoadingBGType.Normal);
		}
		else
		{
			int playerModelId = LobbyNetworkManager.playerInfo.GetTemplateId();
			// When no draw is available, the city scene is chosen from the player's template id,
			// with the time of day left undefined.
			string cityScene = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(playerModelId, WeatherUtil.DayOrNight.UnDefine);
			GlobalFunction.LoadScene(cityScene, LoadingBGType.Normal);
		}
	}

	public static void SendLotteryFinished()
	{
		ISFSObject inData = new SFSObject ();
		LobbyNetworkManager.SendSfsMessage (GameMessageDefine.CMD_Client_C_S_DailyLottery_Finished, inData);
	}

	public static void SendGacha(bool isConsecutive)
	{
		ISFSObject inData = SFSObject.NewInstance();
		inData.PutBool("isConsecutive", isConsecutive);
		
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Gacha, inData);
	}

	private static void HandleGacha(ISFSObject dt)
	{
		
	}

	public static void SendGachaReset(int type)
	{
		ISFSObject inData = SFSObject.NewInstance();
		inData.PutInt("type", type);
		
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GachaReset, inData);
	}

	private static void HandleGachaReset(ISFSObject dt)
	{
		
	}
}
