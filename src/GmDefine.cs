/// <summary>
/// Defines the names and shapes shared by the GM tool and the lobby server: extension command
/// strings, enums whose integer values travel in payloads, and record classes that NetworkGm fills
/// from response rows. Cs_ strings name outgoing requests and Sc_ strings are matched in
/// OnExtensionResponse, so each must equal the server's name exactly. Because the enums cross the
/// wire as ints, member order is part of the protocol.
/// </summary>
public class GmDefine
{
	/// <summary>
	/// A mismatched Sc_ name raises no error: OnExtensionResponse has no fallback branch, so that
	/// reply is silently ignored.
	/// </summary>
	public static string CMD_Client_C_S_GM_Send_Push = "Cs_GM_Send_Push";
	public static string CMD_Lobby_S_C_GM_Send_Push_Response = "Sc_GM_Send_Push_Response";
	public static string CMD_Lobby_S_C_Push_Scan = "Sc_Push_Scan";
	public static string CMD_Lobby_S_C_Push_Scan_Status = "Sc_Push_Scan_Status";
	public static string CMD_Client_C_S_Push_Scan = "Cs_Push_Scan";
	public static string CMD_Client_C_S_Push_Scan_Status = "Cs_Push_Scan_Status";
	public static string CMD_Lobby_S_C_GM_Login_Elsewhere = "Sc_GM_Login_Elsewhere";
	public static string CMD_Lobby_S_C_GM_Login_Ok = "Sc_GM_Login_Ok";
	public static string CMD_Client_C_S_GM_Ban_User = "Cs_GM_Ban_User";
	public static string CMD_Lobby_S_C_GM_Ban_User_Response = "Sc_GM_Ban_User_Response";
	public static string CMD_Client_C_S_GM_Start_Event = "Cs_GM_Start_Event";
	public static string CMD_Lobby_S_C_GM_Start_Event_Response = "Sc_GM_Start_Event_Response";
	public static string CMD_Client_C_S_GM_Stop_Event = "Cs_GM_Stop_Event";
	public static string CMD_Lobby_S_C_GM_Stop_Event_Response = "Sc_GM_Stop_Event_Response";
	public static string CMD_Client_C_S_GM_Send_Gift = "Cs_GM_Send_Gift";
	public static string CMD_Lobby_S_C_GM_Send_Gift_Response = "Sc_GM_Send_Gift_Response";
	public static string CMD_Client_C_S_GM_Player_Stats = "Cs_GM_Player_Stats";
	public static string CMD_Lobby_S_C_GM_Player_Stats_Response = "Sc_GM_Player_Stats_Response";
	public static string CMD_Client_C_S_GM_Order_Inquiry = "Cs_GM_Order_Inquiry";
	public static string CMD_Lobby_S_C_GM_Order_Inquiry_Response = "Sc_GM_Player_Order_Inquiry";

	public enum OrderInquiryType
	{
		SearchByName,
		SearchByOrderNumber	
	}
	
	/// <summary>
	/// Cast to int for the type key of event requests; Unknown is 0 and End is 25, so inserting a
	/// member shifts every later value the server receives.
	/// </summary>
	public enum EventType : int
	{
		Unknown = 0,
		Code,
		Slogen,
		Friend,
		Walnutriums,
		Resources,
		KeepingOnline,
		Gacha,
		RaidBoss,
		BossRush,
		HcNum1,
		HcNum2,
		HcNum3,
		HcNum4,
		MoreCpNoon,
		MoreCpDusk,
		MoreExp,
		MoreTicket,
		MoreScore,
		FriendNumNew1,
		FriendNumNew2,
		FriendNumNew3,
		FriendNumNew4,
		FirstCharge,
		ServerStop,

		End		
	}
	
	/// <summary>
	/// HandlePlayerStatsResponse casts the received logType to this enum to pick a record class;
	/// any value outside 0 to 6 matches no case.
	/// </summary>
	public enum GameLogType : int
	{
		RES_ITEM_CONSUME,
		HC_CHARGE,
		HC_CONSUME,
		ARMY_INFO,
		RAID_INFO,
		NVN_INFO,
		PVE_INFO
	}
	
	/// <summary>
	/// All comes last, so its value equals the number of members before it: 13 here, 17 in the HC
	/// cost list, 4 for army and 2 for raid.
	/// </summary>
	public enum GameLogResItemOpType : int
	{
		Relic_LevelUp,
		Relic_Charge,
		Skill_Reinforced,
		Create_TempGuild,
		Conscribe_Army,
		Soul_Burst,
		Army_LevelUp,
		Build_LevelUp,
		Build_Rebuild,
		Soul_BuyMode,
		RaidByOther,
		RaidSearch,
		ResetGacha,
		All
	}
	
	public enum GameLogHcCostOpType : int
	{
		BuyVip,
		BuyNormalPrivilege,
		BuyRes,
		BuyCommond,
		BuyShield,
		ExRes,
		ExCommond,
		ExPhysicalstrength,
		SkillLevelUpCost,
		SkillExtractCost,
		GachaExtractCost,
		ExMaterial,
		NodeOpenCost,
		ArmyLevelUp,
		BattleRetry,
		BuyHeroSlot,
		GachaResetCost,
		All
	}
	
	public enum GameLogArmyOperate : int
	{
		Conscribe_Army,
		Dismiss_Army,
		ArmyLevelUp,
		ArmyBattle,
		All
	}
	
	public enum GameLogRaidInfo : int
	{
		Attack,
		Defend,
		All
	}
	
	/// <summary>
	/// Sent as the int type key by SendPush.
	/// </summary>
	public enum PushType : int
	{
		Unicast,
		Tag,
		Broadcast,
		BroadcastWithAward
	}


	public enum StoreType : int
	{
	    GooglePlay,
	    IOS,
	    LgStore,
	    NStore,
	    OllehStore,
	    TStore
	}


	/// <summary>
	/// time holds the server's long divided by 1000 with integer division, as in every log class
	/// here except IAPInfo.
	/// </summary>
	public class HCResItemConsumeLog
	{
		public string uuid;
		public string nickName;
		public int opType;
		public string resList;
		public string itemList;
		public string detailInfo;
		public long time;
	}
	
	public class HCChargeLog
	{
		public string uuid;
		public string nickName;
		public string storeName;
		public int shopId;
		public int hcNum;
		public long time;
	}
	
	public class HCConsumeLog
	{
		public string uuid;
		public string nickName;
		public int hcCost;
		public int opType;
		public string detailInfo;
		public long time;
	}
	
	public class ArmyOperator
	{
		public string uuid;
		public string nickName;
		public int opType;
		public string detailInfo;
		public long time;
	}
	
	public class RaidLogInfo
	{
		public string uuid;
		public string nickName;
		public int opType;
		public string detailInfo;
		public long time;
	}
	
	/// <summary>
	/// time stays the raw string from the order reply, with no division applied.
	/// </summary>
	public class IAPInfo
	{
		public string uuid;
		public string nickName;
		public string orderNumber;
		public string productId;
		public int hcNum;
		public string time;
        public int type; // GmDefine.StoreType
	}
}
