/*
 * Runs the GM tool's SmartFoxServer connection from a persistent Unity object: Awake builds the
 * client, FixedUpdate pumps its event queue and quitting tears it down. ConnectToLobbyServer
 * stores the credentials and either logs in at once or connects first, leaving the login to
 * OnConnection. Extension replies reach OnExtensionResponse, which matches the command name
 * against GmDefine and passes the payload to a handler that shows an alert or switches UiGm
 * screens. The static Send methods pack their arguments into an SFSObject under fixed keys; none
 * is sent while the shared client is null.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// Listeners registered in CreateSmart are only dispatched when FixedUpdate calls ProcessEvents, so
/// this object must stay alive and enabled for any reply to be handled.
/// </summary>
public class NetworkGm : MonoBehaviour
{
	/// <summary>
	/// Filled only by the Instance getter; Awake does not set it, so a NetworkGm placed in a scene
	/// another way leaves it null and the getter then creates a second object.
	/// </summary>
	private static NetworkGm mInstance;
	
	/// <summary>
	/// Host for non-local connects; HandleLoginOk also compares it with UiGm.PushServerName to
	/// choose the first screen after login.
	/// </summary>
	public static string serverName=string.Empty;
	public static int serverPort=9933;
	public static string zoneDesc=string.Empty;
	public static string serverId = string.Empty;
	
	/// <summary>
	/// Zone name sent with every LoginRequest.
	/// </summary>
	public static string zone = "BasicExamples";
	
	/// <summary>
	/// One client shared by all static methods; it is null between DestroySmart and the next
	/// CreateSmart, and every sender checks for that.
	/// </summary>
	private static SmartFox smartFox;

	/// <summary>
	/// Stored by ConnectToLobbyServer because the login is often sent later, from OnConnection, and
	/// must reuse the last credentials given.
	/// </summary>
	private static string username = string.Empty;
	private static string userPassword = string.Empty;

	
	private void Awake() 
	{
		// Keeps the client, its socket and its listeners alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
		
		// Lets FixedUpdate keep pumping network events while the application is unfocused.
		Application.runInBackground = true;
		
		CreateSmart();
		
	}
	
	private void Start () 
	{
	}

	private void Update () 
	{
	}
	
	private void OnApplicationQuit()
	{
		DestroySmart();
	}
	
	/// <summary>
	/// When already connected the login goes out at once; otherwise only a connect is started and
	/// OnConnection sends the login on success. With smartFox null nothing is sent, though the
	/// credentials are still stored.
	/// </summary>
	public static void ConnectToLobbyServer(string userName, string password)
	{
		username = userName;
		userPassword = password;
		
		if (smartFox != null) 
		{
			if(smartFox.IsConnected)
			{
				SendGmLogin();
			}
			else
			{
				// Local mode replaces the host with loopback but keeps serverPort.
				if(DebugController.Inst.IsLocalServer) 
				{
					smartFox.Connect("127.0.0.1", serverPort);
				} 
				else 
				{
				    Debug.Log("smartFox: " + smartFox + ", serverName: " + serverName + ", serverPort: " + serverPort);
					smartFox.Connect(serverName, serverPort);
				}
			}
			
		}
	}

	public static NetworkGm Instance
    {
        get
        {
            // AddComponent runs Awake immediately on the new active object, so the client exists
            // before the getter returns.
            if (mInstance == null)
            {
                mInstance = new GameObject("NetworkGm").AddComponent<NetworkGm>();
            }
            return mInstance;
        }
    }
	
	/// <summary>
	/// Builds a new client and hooks six handlers; it runs from Awake and again after a failed
	/// connect, each time replacing the static reference.
	/// </summary>
	private void CreateSmart()
	{
		// The client is created whatever the policy prefetch returns.
		if(Application.isWebPlayer || Application.isEditor)
		{
			if(!Security.PrefetchSocketPolicy(serverName, serverPort, 500))
			{
			}
		}

		smartFox = new SmartFox(false);

		// BlueBox, SmartFox's HTTP tunnelling fallback, is off, so only a direct socket connection
		// is tried.
		smartFox.UseBlueBox = false;

		smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);

		smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
		smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
		smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);

		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	
	/// <summary>
	/// Listeners go first so that the disconnect below does not reach OnConnectionLost and trigger
	/// a UI logout.
	/// </summary>
	private void DestroySmart()
	{
		if (smartFox != null)
		{
			smartFox.RemoveAllEventListeners();
			
			Disconnect();
			
			// If the graceful disconnect left the client joining, connecting or connected,
			// KillConnection forces it down before the reference is dropped.
			if (smartFox.IsJoining || smartFox.IsConnecting || smartFox.IsConnected)
			{
				smartFox.KillConnection();
			}
			
			smartFox = null;
		}
	}
	
	public static void Disconnect()
	{
		if (smartFox != null)
		{
			smartFox.Disconnect();
		}
	}
	
	/// <summary>
	/// Events are processed at the fixed timestep rather than each rendered frame, so reply latency
	/// follows Time.fixedDeltaTime.
	/// </summary>
	private void FixedUpdate () 
	{
		if (smartFox != null)
		{
			smartFox.ProcessEvents();
		}
	}
	
	public void OnDebugMessage(BaseEvent evt)
	{
		string message = (string) evt.Params["message"];
		Debug.Log("[SFS DEBUG] " + message);
	}
	
	/// <summary>
	/// On failure the client is rebuilt rather than reused, and the user is alerted and returned to
	/// the login screen; trying again needs a new ConnectToLobbyServer call.
	/// </summary>
	public void OnConnection(BaseEvent evt)
	{
		bool success = (bool) evt.Params["success"];
		string error = (string) evt.Params["errorMessage"];

		Debug.Log("On Connection callback got: " + success + " (error : <" + error + ">)");

		if (success)
		{
			SendGmLogin();
		}
		else
		{
			// DestroySmart must come first: CreateSmart overwrites the static reference without
			// unhooking or closing the old client.
			DestroySmart();
			CreateSmart();
			
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101003));
			if(UiGm.Active)
			{
				UiGm.Active.ShowLogin();
			}
		}
	}

	/// <summary>
	/// No reconnect is attempted here; the UI is simply logged out.
	/// </summary>
	public void OnConnectionLost(BaseEvent evt)
	{
		Debug.Log("OnConnectionLost:" + evt);
		if(UiGm.Active)
		{
			UiGm.Active.OnLogout();
		}
	}

	/// <summary>
	/// Only logs; the screen change waits for the Sc_GM_Login_Ok extension reply handled by
	/// HandleLoginOk.
	/// </summary>
	public void OnLogin(BaseEvent evt)
	{
		Debug.Log("OnLogin:" + evt);
	}

	/// <summary>
	/// Uses the same alert string as a failed connect, then logs the UI out.
	/// </summary>
	public void OnLoginError(BaseEvent evt)
	{
		Debug.Log("OnLoginError:" + evt);
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101003));
		if(UiGm.Active)
		{
			UiGm.Active.OnLogout();
		}
	}

	public void OnLogout(BaseEvent evt)
	{
		Debug.Log("OnLogout:" + evt);
		if(UiGm.Active)
		{
			UiGm.Active.ShowLogin();
		}
	}
	
	/// <summary>
	/// Dispatches on exact, case-sensitive string equality; a command matching none of the branches
	/// is dropped without logging.
	/// </summary>
	public void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string) evt.Params["cmd"];
		ISFSObject dt = (SFSObject) evt.Params["params"];
		
		if(cmd.Equals(GmDefine.CMD_Lobby_S_C_GM_Login_Elsewhere))
		{
			HandleKickout(dt);
		}	
		else if(cmd.Equals(GmDefine.CMD_Lobby_S_C_GM_Login_Ok))
		{
			HandleLoginOk(dt);
		}
		else if(cmd.Equals(GmDefine.CMD_Lobby_S_C_GM_Send_Push_Response))
		{
			HandleSendPushResponse(dt);
		}
        else if (cmd.Equals(GmDefine.CMD_Lobby_S_C_Push_Scan)) 
        {
            HandlePushScan(dt);
        }
        else if (cmd.Equals(GmDefine.CMD_Lobby_S_C_Push_Scan_Status))
        {
            HandlePushScanStatus(dt);
        }
		else if(cmd.Equals(GmDefine.CMD_Lobby_S_C_GM_Ban_User_Response))
		{
			HandleBanUserResponse(dt);
		}
		else if(cmd.Equals(GmDefine.CMD_Lobby_S_C_GM_Start_Event_Response))
		{
			HandleStartEventResponse(dt);
		}
		else if(cmd.Equals(GmDefine.CMD_Lobby_S_C_GM_Stop_Event_Response))
		{
			HandleStopEventResponse(dt);
		}
		else if(cmd.Equals(GmDefine.CMD_Lobby_S_C_GM_Send_Gift_Response))
		{
			HandleSendGiftResponse(dt);
		}
		else if(cmd.Equals(GmDefine.CMD_Lobby_S_C_GM_Player_Stats_Response))
		{
			HandlePlayerStatsResponse(dt);
		}
		else if(cmd.Equals(GmDefine.CMD_Lobby_S_C_GM_Order_Inquiry_Response))
		{
			HandleOrderInquiryResponse(dt);
		}
	}
	
	private void HandleKickout(ISFSObject dt)
	{
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101001));
		if(UiGm.Active)
		{
			UiGm.Active.OnLogout();
		}
	}
	
	/// <summary>
	/// Logging into the server named by UiGm.PushServerName opens the push scanner; any other
	/// server opens the main GM screen. The alert shows in both cases.
	/// </summary>
	private void HandleLoginOk(ISFSObject dt)
	{
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101002));
		if(serverName.Equals(UiGm.PushServerName))
		{
			if(UiGm.Active)
			{
				UiGm.Active.ShowPushScanner();
			}
		}
		else 
		{
			if(UiGm.Active)
			{
				UiGm.Active.ShowMain();
			}
		}
	}
	
	private void HandleSendPushResponse(ISFSObject dt)
	{
		bool isOk = dt.GetBool("ok");
		if(isOk)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101006), Color.cyan);
		} 
		else 
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101007), Color.red);
		}
	}

    /// <summary>
    /// isRunning picks the scanning view when true and the start-scan view when false; nothing
    /// changes if no UiGm is active.
    /// </summary>
    private void HandlePushScanStatus(ISFSObject dt)
    {
        bool isRunning = dt.GetBool("isRunning");
        if (UiGm.Active)
        {
            if (isRunning)
            {
                UiGm.Active.ShowPushScannerScanning();
            }
            else
            {
                UiGm.Active.ShowPushScannerStartScan();
            }
        }
    }

    /// <summary>
    /// A successful start or stop request is followed by a status query, whose reply then refreshes
    /// the scanner through HandlePushScanStatus; on failure nothing is shown.
    /// </summary>
    private void HandlePushScan(ISFSObject dt) 
    {
        bool isOk = dt.GetBool("isOk");
        if (isOk)
        {
            SendRequestPushScanStatus();
        }
    }

	private void HandleBanUserResponse(ISFSObject dt)
	{
		bool isOk = dt.GetBool("ok");
		if(isOk)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101013), Color.green);
		} 
		else 
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101014), Color.red);
		}
	}
	
	private void HandleStartEventResponse(ISFSObject dt)
	{
		bool isOk = dt.GetBool("ok");
		if(isOk)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101024), Color.green);
		} 
		else 
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101025), Color.red);
		}
	}
	
	private void HandleStopEventResponse(ISFSObject dt)
	{
		bool isOk = dt.GetBool("ok");
		if(isOk)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101039), Color.green);
		} 
		else 
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101040), Color.red);
		}
	}
	
	/// <summary>
	/// A null or empty invalidName counts as success; otherwise the failure text is followed by a
	/// colon and the rejected name.
	/// </summary>
	private void HandleSendGiftResponse(ISFSObject dt)
	{
		string invalidName = dt.GetUtfString("invalidName");
		if(string.IsNullOrEmpty(invalidName))
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101026), Color.green);
		} 
		else 
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101027) + ": " + invalidName, Color.red);
		}
	}
	
	/// <summary>
	/// Each page of rows becomes a fresh list for the view and is also appended to the matching
	/// UiGm export list, which this code never clears, so export lists accumulate every page
	/// received.
	/// </summary>
	private void HandlePlayerStatsResponse(ISFSObject dt)
	{
		GmDefine.GameLogType logType = (GmDefine.GameLogType)dt.GetInt("logType");
		ISFSArray tempListData = dt.GetSFSArray("result");
		int curPage = dt.GetInt("curPageNum");
		// rowNum arrives as a long and is narrowed to int for the view calls.
		long rowNum = dt.GetLong("rowNum");
		// A logType outside the five cases builds nothing and leaves the view unchanged.
		switch(logType)
		{
		case GmDefine.GameLogType.RES_ITEM_CONSUME:
		{
			List<GmDefine.HCResItemConsumeLog> dataList = new List<GmDefine.HCResItemConsumeLog>();
			foreach(ISFSObject itemData in tempListData)
			{
				GmDefine.HCResItemConsumeLog info = new GmDefine.HCResItemConsumeLog();
				info.uuid = itemData.GetUtfString("uuid");
				info.nickName = itemData.GetUtfString("nickName");
				info.opType = itemData.GetInt("opType");
				info.detailInfo = itemData.GetUtfString("detailInfo");
				info.resList = itemData.GetUtfString("resList");
				info.itemList = itemData.GetUtfString("itemList");
				// Integer division by 1000 drops the remainder: 5999 becomes 5.
				info.time = itemData.GetLong("time") / 1000;
				dataList.Add(info);
				UiGm.Active.exportResConsumeInfoList.Add(info);
			}
			UiGm.Active.ShowHCItemResConsumeResult(dataList, curPage, (int)rowNum);
		}
			break;
		case GmDefine.GameLogType.HC_CHARGE:
		{
			List<GmDefine.HCChargeLog> dataList = new List<GmDefine.HCChargeLog>();
			foreach(ISFSObject itemData in tempListData)
			{
				GmDefine.HCChargeLog info = new GmDefine.HCChargeLog();
				info.uuid = itemData.GetUtfString("uuid");
				info.nickName = itemData.GetUtfString("nickName");
				info.storeName = itemData.GetUtfString("storeName");
				info.shopId = itemData.GetInt("shopId");
				info.hcNum = itemData.GetInt("hcNum");
				info.time = itemData.GetLong("time") / 1000;
				dataList.Add(info);
				UiGm.Active.exportHCChargeInfoList.Add(info);
			}
			UiGm.Active.ShowHCChargeResult(dataList, curPage, (int)rowNum);
	
		}
			break;
		case GmDefine.GameLogType.HC_CONSUME:
		{
			List<GmDefine.HCConsumeLog> dataList = new List<GmDefine.HCConsumeLog>();
			foreach(ISFSObject itemData in tempListData)
			{
				GmDefine.HCConsumeLog info = new GmDefine.HCConsumeLog();
				info.uuid = itemData.GetUtfString("uuid");
				info.nickName = itemData.GetUtfString("nickName");
				info.hcCost = itemData.GetInt("hcCost");
				info.opType = itemData.GetInt("opType");
				info.detailInfo = itemData.GetUtfString("detailInfo");
				info.time = itemData.GetLong("time") / 1000;
				dataList.Add(info);
				UiGm.Active.exportHCConcumeInfoList.Add(info);
			}
			UiGm.Active.ShowHCConsumeResult(dataList, curPage, (int)rowNum);
	
		}
			break;
		case GmDefine.GameLogType.ARMY_INFO:
		{
			List<GmDefine.ArmyOperator> dataList = new List<GmDefine.ArmyOperator>();
			foreach(ISFSObject itemData in tempListData)
			{
				GmDefine.ArmyOperator info = new GmDefine.ArmyOperator();
				info.uuid = itemData.GetUtfString("uuid");
				info.nickName = itemData.GetUtfString("nickName");
				info.opType = itemData.GetInt("opType");
				info.detailInfo = itemData.GetUtfString("detailInfo");
				info.time = itemData.GetLong("time") / 1000;
				dataList.Add(info);
				UiGm.Active.exportArmyInfoList.Add(info);
			}
			UiGm.Active.ShowArmyOperatorResult(dataList, curPage, (int)rowNum);
		}
			break;
		case GmDefine.GameLogType.RAID_INFO:
		{
			List<GmDefine.RaidLogInfo> dataList = new List<GmDefine.RaidLogInfo>();
			foreach(ISFSObject itemData in tempListData)
			{
				GmDefine.RaidLogInfo info = new GmDefine.RaidLogInfo();
				info.uuid = itemData.GetUtfString("uuid");
				info.nickName = itemData.GetUtfString("nickName");
				info.opType = itemData.GetInt("opType");
				info.detailInfo = itemData.GetUtfString("detailInfo");
				info.time = itemData.GetLong("time") / 1000;
				dataList.Add(info);
				UiGm.Active.exportRaidInfoList.Add(info);
			}
			UiGm.Active.ShowRaidInfoResult(dataList, curPage, (int)rowNum);
		}
			break;
		}
	}
	
	/// <summary>
	/// No paging here, and time is copied as the server's string instead of being divided.
	/// </summary>
	private void HandleOrderInquiryResponse(ISFSObject dt)
	{
		GmDefine.OrderInquiryType inquiryType = (GmDefine.OrderInquiryType)dt.GetInt("inquiryType");
		ISFSArray tmepListData = dt.GetSFSArray("result");
		List<GmDefine.IAPInfo> dataList = new List<GmDefine.IAPInfo>();
		foreach(ISFSObject itemData in tmepListData)
		{
			GmDefine.IAPInfo info = new GmDefine.IAPInfo();
			info.uuid = itemData.GetUtfString("uuid");
			info.nickName = itemData.GetUtfString("nickName");
			info.orderNumber = itemData.GetUtfString("orderNumber");
			info.productId = itemData.GetUtfString("productId");
			info.hcNum = itemData.GetInt("hcNum");
            info.type = itemData.GetInt("type");
            Debug.Log(itemData.GetUtfString("time"));
			info.time = itemData.GetUtfString("time");
			dataList.Add(info);
			UiGm.Active.exportOrderInfoList.Add(info);
		}
		UiGm.Active.ShowIapInfResult(dataList);
	}
	
	/// <summary>
	/// A null room sends the request to the zone-level extension; while smartFox is null the
	/// request is dropped without notice.
	/// </summary>
	public static void SendSfsMessage(string _message, ISFSObject _data, Room room = null)
	{
		if (smartFox != null)
		{
			smartFox.Send(new ExtensionRequest(_message, _data, room));
		}
	}
	
	/// <summary>
	/// The password travels twice, as the LoginRequest password and under ps in the params,
	/// alongside mode 10 and the login command name from LobbyNetworkManager.
	/// </summary>
	public static void SendGmLogin()
	{
		if (smartFox != null)
		{
			ISFSObject _inData = new SFSObject();
			_inData.PutByte("mode", (byte)10);
			_inData.PutUtfString("ps", userPassword); 
			_inData.PutUtfString("cm", LobbyNetworkManager.Login_Command); 
			smartFox.Send(new LoginRequest(username, userPassword, zone, _inData));
		}
	}

	/// <summary>
	/// Every key is written on each call, with empty award strings and hour 24 unless given, so the
	/// server sees the same shape for all push types.
	/// </summary>
	public static void SendPush(GmDefine.PushType type, string content, string nickname, string tag, string awardTitle="", string awardDesc="", string awards="", float hour=24)
	{
		ISFSObject dt = SFSObject.NewInstance();
		dt.PutInt("type", (int) type);
		dt.PutUtfString("content", content);		
		dt.PutUtfString("nickname", nickname);
		dt.PutUtfString("tag", tag);
		
		
		dt.PutUtfString("title", awardTitle);		
		dt.PutUtfString("description", awardDesc);		
		dt.PutUtfString("awards", awards);		
		dt.PutFloat("hour", hour);
		SendSfsMessage(GmDefine.CMD_Client_C_S_GM_Send_Push, dt);
	}

    /// <summary>
    /// Empty payload; the reply is handled by HandlePushScanStatus.
    /// </summary>
    public static void SendRequestPushScanStatus()
    {
        ISFSObject dt = SFSObject.NewInstance();

        SendSfsMessage(GmDefine.CMD_Client_C_S_Push_Scan_Status, dt);
    }

    /// <summary>
    /// forceReset defaults to false; the reply comes back as Sc_Push_Scan.
    /// </summary>
    public static void SendPushScan(bool isStart, bool forceReset = false)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutBool("start", isStart);
        dt.PutBool("forceReset", forceReset);
        SendSfsMessage(GmDefine.CMD_Client_C_S_Push_Scan, dt);
    }

	public static void SendBanUser(string nickname, string reason, int hour, bool login, bool broadcast)
	{
		ISFSObject dt = SFSObject.NewInstance();
		dt.PutUtfString("nickname", nickname);
		dt.PutUtfString("reason", reason);
		dt.PutInt("hour", hour);
		dt.PutBool("login", login);
		dt.PutBool("broadcast", broadcast);
		SendSfsMessage(GmDefine.CMD_Client_C_S_GM_Ban_User, dt);
	}
	
	/// <summary>
	/// endTime is startTime plus the duration in seconds: startTime 1000 with lastMinute 30 gives
	/// 2800. The multiplication is unchecked int arithmetic, so lastMinute above 35,791,394 wraps
	/// around.
	/// </summary>
	public static void SendStartEvent(GmDefine.EventType type, int startTime, int lastMinute, int eventId, string name="", string desc="", string giftTitle="", string giftDesc="", string giftList="", string slogen="", int groupId=0)
	{
		ISFSObject dt = SFSObject.NewInstance();
		dt.PutInt("type", (int)type);
		dt.PutInt("startTime", startTime);
		dt.PutInt("endTime", startTime + lastMinute * 60);
		dt.PutInt("eventId", eventId);
		dt.PutUtfString("name", name);
		dt.PutUtfString("desc", desc);
		dt.PutUtfString("giftTitle", giftTitle);
		dt.PutUtfString("giftDesc", giftDesc);
		dt.PutUtfString("giftList", giftList);
		dt.PutUtfString("slogen", slogen);
		dt.PutInt("groupId", groupId);
		SendSfsMessage(GmDefine.CMD_Client_C_S_GM_Start_Event, dt);
	}
	
	/// <summary>
	/// Carries four gift sets instead of one, fixes eventId at 0, omits slogen and groupId, and
	/// adds interval as the duration in seconds, so 90 minutes sends 5400.
	/// </summary>
	public static void SendStartEvent(GmDefine.EventType type, int startTime, int lastMinute,
			string name,
			string desc,
			string giftTitle1,
			string giftDesc1,
			string giftList1,
			string giftTitle2,
			string giftDesc2,
			string giftList2,
			string giftTitle3,
			string giftDesc3,
			string giftList3,
			string giftTitle4,
			string giftDesc4,
			string giftList4)
	{
		ISFSObject dt = SFSObject.NewInstance();
		dt.PutInt("type", (int)type);
		dt.PutInt("startTime", startTime);
		dt.PutInt("endTime", startTime + lastMinute * 60);
		dt.PutInt("eventId", 0);
		dt.PutUtfString("name", name);
		dt.PutUtfString("desc", desc);
		dt.PutInt("interval", lastMinute * 60);
		dt.PutUtfString("giftTitle1", giftTitle1);
		dt.PutUtfString("giftDesc1", giftDesc1);
		dt.PutUtfString("giftList1", giftList1);
		dt.PutUtfString("giftTitle2", giftTitle2);
		dt.PutUtfString("giftDesc2", giftDesc2);
		dt.PutUtfString("giftList2", giftList2);
		dt.PutUtfString("giftTitle3", giftTitle3);
		dt.PutUtfString("giftDesc3", giftDesc3);
		dt.PutUtfString("giftList3", giftList3);
		dt.PutUtfString("giftTitle4", giftTitle4);
		dt.PutUtfString("giftDesc4", giftDesc4);
		dt.PutUtfString("giftList4", giftList4);
		SendSfsMessage(GmDefine.CMD_Client_C_S_GM_Start_Event, dt);
	}

	/// <summary>
	/// Only the event type is sent; the reply shows through HandleStopEventResponse.
	/// </summary>
	public static void SendStopEvent(GmDefine.EventType type)
	{
		ISFSObject dt = SFSObject.NewInstance();
		dt.PutInt("type", (int)type);
		SendSfsMessage(GmDefine.CMD_Client_C_S_GM_Stop_Event, dt);
	}

	/// <summary>
	/// The reply's invalidName, if any, is shown by HandleSendGiftResponse.
	/// </summary>
	public static void SendSendGift(string nickname, string giftTitle, string giftDesc, string giftList)
	{
		ISFSObject dt = SFSObject.NewInstance();
		dt.PutUtfString("nickname", nickname);
		dt.PutUtfString("giftTitle", giftTitle);
		dt.PutUtfString("giftDesc", giftDesc);
		dt.PutUtfString("giftList", giftList);
		SendSfsMessage(GmDefine.CMD_Client_C_S_GM_Send_Gift, dt);
	}
	
	/// <summary>
	/// Paging and time range are passed through unchanged; HandlePlayerStatsResponse decodes the
	/// reply by its logType.
	/// </summary>
	public static void SendGetPlayerStats(string playerName, int logType, int type, int startTime, int endTime, int startPage, int maxPrePage)
	{
		ISFSObject dt = SFSObject.NewInstance();
		dt.PutUtfString("playerName", playerName);
		dt.PutInt("logtype", logType);
		dt.PutInt("type", type);
		dt.PutInt("startTime", startTime);
		dt.PutInt("endTime", endTime);
		dt.PutInt("startPage", startPage);
		dt.PutInt("maxPrePage", maxPrePage);
		SendSfsMessage(GmDefine.CMD_Client_C_S_GM_Player_Stats, dt);
	}
	
	/// <summary>
	/// Both playerName and orderNumber are always sent, whichever inquiryType is chosen.
	/// </summary>
	public static void SendOrderInquiry(string playerName, string orderNumber, int inquiryType, int type)
	{
		ISFSObject dt = SFSObject.NewInstance();
		dt.PutUtfString("playerName", playerName);
		dt.PutUtfString("orderNumber", orderNumber);
		dt.PutInt("inquiryType", inquiryType);
		dt.PutInt("type", type);
		SendSfsMessage(GmDefine.CMD_Client_C_S_GM_Order_Inquiry, dt);
	}
}
