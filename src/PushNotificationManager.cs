/*
 * Keeps push-notification state for the game on Android, using a Java helper class reached through
 * static handles that Awake creates, and does nothing native on other platforms. After login,
 * StartWork starts the push service. OnBind takes the JSON bind result, stores the ids and then
 * sets and deletes audience tags from the player's level, tutorial, VIP, NvN and payment state.
 * The Schedule* methods only record due times in pendingLocalNotification. Those times go to the
 * OS when the app pauses or quits, and every slot is cancelled on resume. Pending push extras in
 * Extra are polled every 200 frames.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;

public partial class PushNotificationManager : MonoBehaviour
{
	/// <summary>
	/// Each value doubles as a local notification id and as an index into NotificationBodyId. Max
	/// is 26, which is the number of slots that ClearLocalNotifications cancels.
	/// </summary>
	public enum NotificationId
	{
		CommandPoint,
		Shield,
		Gold,
		Wood,
		Metal,
		Soldier,
		CraftsmanPower,
		Vip,
		CpNoon0,
		CpNoon1,
		CpNoon2,
		CpNoon3,
		CpNoon4,
		CpNoon5,
		CpDusk0,
		CpDusk1,
		CpDusk2,
		CpDusk3,
		CpDusk4,
		CpDusk5,
		Nvn0,
		Nvn1,
		Nvn2,
		Nvn3,
		Nvn4,
		Nvn5,
		Max
	}

	/// <summary>
	/// Static so that every instance shares the one set of Java handles, which are built only on
	/// Android.
	/// </summary>
	private static AndroidJavaClass unityPlayer;

	private static AndroidJavaClass utils;

	private static AndroidJavaObject currentActivity;

	/// <summary>
	/// Singleton: the first instance to wake up claims this and survives scene loads.
	/// </summary>
	public static PushNotificationManager Active = null;

	/// <summary>
	/// Maps a notification id to its absolute local due time; an entry stays until it is cancelled,
	/// so every pause re-sends it with the time then remaining.
	/// </summary>
	public Dictionary<int, DateTime> pendingLocalNotification = new Dictionary<int, DateTime>();

	public static string KeyResponseParam = "response_params";

	public static string KeyAppId = "appid";

	public static string KeyChannelId = "channel_id";

	public static string KeyUserId = "user_id";

	public static string AppId;

	public static string ChannelId;

	public static string UserId;

	public static string PushTagNvnStart = "nvnstart";

	public static string PushTagLevel1to5 = "lv1to5";

	public static string PushTagLevel6to10 = "lv6to10";

	public static string PushTagLevel11to15 = "lv11to15";

	public static string PushTagLevel16to20 = "lv16to20";

	public static string PushTagLevel21to25 = "lv21to25";

	public static string PushTagLevel26to30 = "lv26to30";

	public static string PushTagTutorialDone = "tutorialdone";

	public static string PushTagInTutorial = "tutorialnotdone";

	public static string PushTagVip0 = "vip0";

	public static string PushTagVip1 = "vip1";

	public static string PushTagVip2 = "vip2";

	public static string PushTagVip3 = "vip3";

	public static string PushTagVip4 = "vip4";

	public static string PushTagVip5 = "vip5";

	public static string PushTagVip = "vip";

	public static string PushTagNvnParticipated = "nvnparticipated";

	public static string PushTagNvnNotParticipated = "nvnnotparticipated";

	public static string PushTagGooglePlay = "googleplay";

	public static string PushTagNaver = "naver";

	public static string PushTagTstore = "tstore";

	public static string PushTagOlleh = "olleh";

	public static string PushTagUplus = "uplus";

	public static string PushTagAppStore = "appstore";

	public static string PushTagChargeCount0 = "charge0";

	public static string PushTagChargeCount1 = "charge1";

	public static string PushTagChargeCount2 = "charge2";

	public static string PushTagChargeCount3to5 = "charge3to5";

	public static string PushTagChargeCount6to10 = "charge6to10";

	public static string PushTagChargeCount11up = "charge11up";

	public static string PushTagChargeUsd0to5 = "chargeusd0to5";

	public static string PushTagChargeUsd5to10 = "chargeusd5to10";

	public static string PushTagChargeUsd10to30 = "chargeusd10to30";

	public static string PushTagChargeUsd30to50 = "chargeusd30to50";

	public static string PushTagChargeUsd50to100 = "chargeusd50to100";

	public static string PushTagChargeUsd100to500 = "chargeusd100to500";

	public static string PushTagChargeUsd500to1000 = "chargeusd500to1000";

	public static string PushTagChargeUsd1000up = "chargeusd1000up";

	/// <summary>
	/// Push extras keyed by name; HandleExtra acts only on PushRewardKey, whose value must parse as
	/// an int.
	/// </summary>
	private static Dictionary<string, string> Extra = new Dictionary<string, string>();

	/// <summary>
	/// Indexed by notification id, so it has 26 entries and its order must match NotificationId.
	/// Each value is a string-table id passed to Global.GetString, and repeated values make several
	/// ids share one body text.
	/// </summary>
	public static int[] NotificationBodyId = new int[26]
	{
		4571, 4577, 4567, 4568, 4569, 4570, 4572, 4575, 4567, 4567,
		4567, 4567, 4567, 4567, 4567, 4567, 4567, 4567, 4567, 4567,
		4576, 4576, 4576, 4576, 4576, 4576
	};

	private static string PushRewardKey = "pushRewardIndex";

	public void OnLogin()
	{
		StartWork();
	}

	/// <summary>
	/// Builds two lists: tags the player now matches, and the opposite or previous tags to remove.
	/// Set runs before delete. Example, lord level 12: nvnstart and lv11to15 are set, and only
	/// lv6to10, the band just below, is deleted. Above level 30 no level tag is added.
	/// </summary>
	private void OnBindInGame()
	{
		PlayerPushInfo.SendPushInfo();
		CheckExtra();
		List<string> list = new List<string>();
		List<string> list2 = new List<string>();
		int lordLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
		if (lordLevel >= 5)
		{
			list.Add(PushTagNvnStart);
		}
		else
		{
			list2.Add(PushTagNvnStart);
		}
		if (lordLevel <= 5)
		{
			list.Add(PushTagLevel1to5);
		}
		else if (lordLevel <= 10)
		{
			list2.Add(PushTagLevel1to5);
			list.Add(PushTagLevel6to10);
		}
		else if (lordLevel <= 15)
		{
			list2.Add(PushTagLevel6to10);
			list.Add(PushTagLevel11to15);
		}
		else if (lordLevel <= 20)
		{
			list2.Add(PushTagLevel11to15);
			list.Add(PushTagLevel16to20);
		}
		else if (lordLevel <= 25)
		{
			list2.Add(PushTagLevel16to20);
			list.Add(PushTagLevel21to25);
		}
		else if (lordLevel <= 30)
		{
			list2.Add(PushTagLevel21to25);
			list.Add(PushTagLevel26to30);
		}
		if (Tutorial.TutorialFinished())
		{
			list.Add(PushTagTutorialDone);
			list2.Add(PushTagInTutorial);
		}
		else
		{
			list.Add(PushTagInTutorial);
			list2.Add(PushTagTutorialDone);
		}
		int currentEffectVipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
		// Loops over VIP levels 0-5, so PushTagVip + i produces the same strings as
		// PushTagVip0..5. At VIP 2, vip2 is set and the other five are deleted.
		for (int i = 0; i < 6; i++)
		{
			if (currentEffectVipLevel == i)
			{
				list.Add(PushTagVip + i);
			}
			else
			{
				list2.Add(PushTagVip + i);
			}
		}
		if (NVNTutorial.IsNVNTutorialEnd())
		{
			list.Add(PushTagNvnParticipated);
			list2.Add(PushTagNvnNotParticipated);
		}
		else
		{
			list.Add(PushTagNvnNotParticipated);
			list2.Add(PushTagNvnParticipated);
		}
		list.Add(GetChargeCountTag(LobbyNetworkManager.playerMisc.chargeCount));
		list.Add(GetChargeSumTag(LobbyNetworkManager.playerMisc.chargeSum));
		// In SetTags this empty entry becomes the bare server tag "<first>_<second>" in the
		// server-suffixed list.
		list.Add(string.Empty);
		SetTags(list);
		DelTags(list2);
	}

	private void Awake()
	{
		if (Active == null)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			Active = this;
		}
		else
		{
			// The duplicate object is destroyed, but the rest of this method still runs for it
			// this frame.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			utils = new AndroidJavaClass("com.walnut.baidupush.Utils");
			currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
		// Starts from an empty schedule, and the OS is cleared of all 26 slots so that no
		// notification left from an earlier run stays queued.
		pendingLocalNotification = new Dictionary<int, DateTime>();
		ClearLocalNotifications();
	}

	private void Update()
	{
		// Polls every 200th frame rather than every frame.
		if (Time.frameCount % 200 == 0)
		{
			CheckExtra();
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// Pausing hands the pending times to the OS. Resuming cancels them in the OS but keeps the
		// dictionary, so the next pause reschedules with the time remaining then.
		if (pause)
		{
			ScheduleLocalNotifications();
		}
		else
		{
			ClearLocalNotifications();
		}
	}

	private void OnApplicationQuit()
	{
		ScheduleLocalNotifications();
	}

	public void StartWork()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			utils.CallStatic("pushStartWork", currentActivity);
			Debug.Log("Push Start Work");
		}
	}

	public void ResumeWork()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			utils.CallStatic("pushResumeWork", currentActivity);
			Debug.Log("Push Resume Work");
		}
	}

	public void StopWork()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			utils.CallStatic("pushStopWork", currentActivity);
			Debug.Log("Push Stop Work");
		}
	}

	public bool IsPushEnabled()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return utils.CallStatic<bool>("isPushEnabled", new object[1] { currentActivity });
		}
		// Off Android this always reports push as disabled.
		return false;
	}

	/// <summary>
	/// Suffixes the saved server selection. "vip2" becomes "vip2_&lt;first&gt;_&lt;second&gt;", and
	/// an empty tag yields just "&lt;first&gt;_&lt;second&gt;".
	/// </summary>
	public string GetPushTagServerString(string tag = "")
	{
		string text = string.Empty;
		string text2 = string.Empty;
		PlayerSetting.LoadPlayerSelectServerId(ref text, ref text2);
		if (string.IsNullOrEmpty(tag))
		{
			return text + "_" + text2;
		}
		return tag + "_" + text + "_" + text2;
	}

	public void SetTag(string tag)
	{
		List<string> list = new List<string>();
		list.Add(tag);
		SetTags(list);
	}

	/// <summary>
	/// Each tag is sent twice to the plugin: once as given and once with the server suffix, so both
	/// plain and per-server audiences get it.
	/// </summary>
	public void SetTags(List<string> tags)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < tags.Count; i++)
		{
			list.Add(GetPushTagServerString(tags[i]));
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			utils.CallStatic("setPushTags", currentActivity, tags.ToArray());
			utils.CallStatic("setPushTags", currentActivity, list.ToArray());
		}
	}

	public void DelTag(string tag)
	{
		List<string> list = new List<string>();
		list.Add(tag);
		DelTags(list);
	}

	/// <summary>
	/// Mirrors SetTags, deleting both the plain and the server-suffixed form of each tag.
	/// </summary>
	public void DelTags(List<string> tags)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < tags.Count; i++)
		{
			list.Add(GetPushTagServerString(tags[i]));
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			utils.CallStatic("delPushTags", currentActivity, tags.ToArray());
			utils.CallStatic("delPushTags", currentActivity, list.ToArray());
		}
	}

	/// <summary>
	/// Negative counts match no bucket and return an empty string.
	/// </summary>
	public string GetChargeCountTag(int chargeCount)
	{
		if (chargeCount == 0)
		{
			return PushTagChargeCount0;
		}
		if (chargeCount == 1)
		{
			return PushTagChargeCount1;
		}
		if (chargeCount == 2)
		{
			return PushTagChargeCount2;
		}
		if (chargeCount >= 3 && chargeCount <= 5)
		{
			return PushTagChargeCount3to5;
		}
		if (chargeCount >= 6 && chargeCount <= 10)
		{
			return PushTagChargeCount6to10;
		}
		if (chargeCount >= 11)
		{
			return PushTagChargeCount11up;
		}
		return string.Empty;
	}

	/// <summary>
	/// Buckets are upper-inclusive, so 5 maps to 0to5 and 5.01 to 5to10; zero and negative sums
	/// land in 0to5. Only NaN fails every comparison and gets the empty string.
	/// </summary>
	public string GetChargeSumTag(float chargeSum)
	{
		if (chargeSum <= 5f)
		{
			return PushTagChargeUsd0to5;
		}
		if (chargeSum <= 10f)
		{
			return PushTagChargeUsd5to10;
		}
		if (chargeSum <= 30f)
		{
			return PushTagChargeUsd10to30;
		}
		if (chargeSum <= 50f)
		{
			return PushTagChargeUsd30to50;
		}
		if (chargeSum <= 100f)
		{
			return PushTagChargeUsd50to100;
		}
		if (chargeSum <= 500f)
		{
			return PushTagChargeUsd100to500;
		}
		if (chargeSum <= 1000f)
		{
			return PushTagChargeUsd500to1000;
		}
		if (chargeSum > 1000f)
		{
			return PushTagChargeUsd1000up;
		}
		return string.Empty;
	}

	/// <summary>
	/// Expects JSON with a "response_params" object holding appid, channel_id and user_id. Indexing
	/// a missing key throws before anything is stored.
	/// </summary>
	private void OnBind(string content)
	{
		Debug.Log("OnBind: " + content);
		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(content);
		Debug.Log("KeyAppId: " + jsonData[KeyResponseParam][KeyAppId]);
		Debug.Log("KeyChannelId: " + jsonData[KeyResponseParam][KeyChannelId]);
		Debug.Log("KeyUserId: " + jsonData[KeyResponseParam][KeyUserId]);
		string text = utils.CallStatic<string>("GetPushApiKey", new object[1] { currentActivity });
		// Only the presence of the API key is logged, never its value.
		Debug.Log("ApiKey: " + (string.IsNullOrEmpty(text) ? "none" : "received"));
		// Only the channel and user ids are stored; appid is logged but not kept.
		PlayerPushInfo.SetPushInfo(jsonData[KeyResponseParam][KeyChannelId].ToString(), jsonData[KeyResponseParam][KeyUserId].ToString(), 3, string.Empty, text);
		OnBindInGame();
	}

	private static void RemoveExtra(string key)
	{
		if (Extra.ContainsKey(key))
		{
			Extra.Remove(key);
		}
	}

	/// <summary>
	/// The poll: every pending push extra is handled again, so a reward claim is resent until the
	/// server's reply removes it.
	/// </summary>
	private void CheckExtra()
	{
		HandleExtra();
	}

	/// <summary>
	/// int.Parse throws if the reward value is not an integer.
	/// </summary>
	private void HandleExtra()
	{
		foreach (KeyValuePair<string, string> item in Extra)
		{
			Debug.Log("key: " + item.Key + ", value: " + item.Value);
			if (item.Key.Equals(PushRewardKey))
			{
				SendPushRewardRequest(int.Parse(item.Value));
			}
		}
	}

	private void ScheduleLocalNotifications()
	{
		foreach (KeyValuePair<int, DateTime> item in pendingLocalNotification)
		{
			// Duration() makes the gap absolute, so a due time 30 seconds in the past is scheduled
			// 30 seconds from now rather than being skipped.
			TimeSpan timeSpan = item.Value.Subtract(DateTime.Now).Duration();
			ScheduleLocalNotificationPlugin((int)timeSpan.TotalSeconds, item.Key);
		}
	}

	public void ClearLocalNotifications()
	{
		// Cancels every id from 0 to 25 whether or not it was scheduled.
		for (int i = 0; i < 26; i++)
		{
			CancelLocalNotificationPlugin(i);
		}
	}

	private void ScheduleLocalNotificationPlugin(int second, int notificationId)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			string text = "View Details";
			string text2 = "Notification cannot find body.";
			// Ids at or beyond the table length get the fixed fallback body instead of a lookup.
			if (notificationId < NotificationBodyId.Length)
			{
				text2 = Global.GetString(NotificationBodyId[notificationId]);
			}
			utils.CallStatic("ScheduleLocalNotification", currentActivity, notificationId, text, text2, second);
		}
	}

	public void CancelLocalNotificationPlugin(int notificationId)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			utils.CallStatic("cancelNotification", currentActivity, notificationId);
		}
	}

	/// <summary>
	/// Only records the due time, and a repeated id overwrites the earlier time. Nothing reaches
	/// the OS until the app pauses or quits.
	/// </summary>
	private void ScheduleLocalNotification(int second, int notificationId)
	{
		if (!pendingLocalNotification.ContainsKey(notificationId))
		{
			pendingLocalNotification.Add(notificationId, DateTime.Now.AddSeconds(second));
		}
		else
		{
			pendingLocalNotification[notificationId] = DateTime.Now.AddSeconds(second);
		}
	}

	/// <summary>
	/// Removes the id only from the in-memory schedule. A notification already handed to the OS
	/// stays until ClearLocalNotifications runs.
	/// </summary>
	public void CancelLocalNotification(int notificationId)
	{
		if (pendingLocalNotification.ContainsKey(notificationId))
		{
			pendingLocalNotification.Remove(notificationId);
		}
	}

	/// <summary>
	/// 3725 gives "1 hours 2 minutes 5 seconds", and 0 gives an empty string. Zero parts are left
	/// out.
	/// </summary>
	private string GetTimeString(int second)
	{
		string text = string.Empty;
		if (second / 3600 > 0)
		{
			text = text + second / 3600 + " hours ";
		}
		second %= 3600;
		if (second / 60 > 0)
		{
			text = text + second / 60 + " minutes ";
		}
		second %= 60;
		if (second > 0)
		{
			text = text + second + " seconds";
		}
		return text;
	}

	public void ScheduleCommandPointNotification()
	{
		int commandPoint = LobbyNetworkManager.playerInfo.CommandPoint;
		int maxCommandPoint = GlobalFunction.GetMaxCommandPoint();
		if (maxCommandPoint - commandPoint > 0)
		{
			Tab_LordLvAttribute lordAttribute = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
			if (lordAttribute != null)
			{
				// The delay until the points are full: 10 missing points with a CommandRestore of
				// 360 gives 3600 seconds. If the attribute row is missing, any earlier entry is
				// left as it was.
				int num = (maxCommandPoint - commandPoint) * lordAttribute.CommandRestore;
				ScheduleLocalNotification(num, 0);
				Debug.Log("Scheduling command point notification: " + GetTimeString(num));
			}
		}
		else
		{
			CancelLocalNotification(0);
			Debug.Log("Cancel command point notification");
		}
	}

	public void ScheduleShieldNotification()
	{
	}

	public void ScheduleResourcesNotification()
	{
	}

	public void ScheduleResourceNotification(PlayerRes.RES_TYPE type)
	{
	}

	public void ScheduleCraftsmanPowerNotification()
	{
	}

	public void ScheduleVipNotification()
	{
	}

	public void ScheduleCommandPointActivityNotification()
	{
		// Treats the server time as seconds since the Unix epoch and takes the seconds elapsed
		// since midnight of that day.
		int curServerTime = (int)Global.GetCurServerTime();
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
		dateTime = dateTime.AddSeconds(curServerTime);
		int num = (dateTime.Hour * 60 + dateTime.Minute) * 60 + dateTime.Second;
		ServerActivity serverActivity = LobbyNetworkManager.serverActivityManager.FindWithTypeNotCheckValid(14);
		if (serverActivity != null)
		{
			// param2 is read as an hour of the day, and int.Parse throws if it is not an integer.
			int num2 = int.Parse(serverActivity.param2);
			int num3 = num2 * 60 * 60;
			// At 10:00 (36000 s) with param2 "12", this gives 43200 - 36000 = 7200. Ids 8-13 then
			// fall at 7200 s and at each of the next five days. Once the hour has passed, nothing
			// is scheduled.
			int num4 = num3 - num;
			if (num4 > 0)
			{
				for (int i = 8; i <= 13; i++)
				{
					ScheduleLocalNotification(num4 + 86400 * (i - 8), i);
				}
			}
		}
		// Type 15 fills the dusk ids 14-19 in the same way. Its absence returns only after the
		// noon ids have been scheduled.
		ServerActivity serverActivity2 = LobbyNetworkManager.serverActivityManager.FindWithTypeNotCheckValid(15);
		if (serverActivity2 == null)
		{
			return;
		}
		int num5 = int.Parse(serverActivity2.param2);
		int num6 = num5 * 60 * 60;
		int num7 = num6 - num;
		if (num7 > 0)
		{
			for (int j = 14; j <= 19; j++)
			{
				ScheduleLocalNotification(num7 + 86400 * (j - 14), j);
			}
		}
	}

	/// <summary>
	/// Returns without changes while NvN is locked. Start hours outside 0-23 are ignored.
	/// </summary>
	public void ScheduleNvnNotification()
	{
		if (!GlobalFunction.CheckNvNUnlock())
		{
			return;
		}
		int curServerTime = (int)Global.GetCurServerTime();
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
		dateTime = dateTime.AddSeconds(curServerTime);
		int num = (dateTime.Hour * 60 + dateTime.Minute) * 60 + dateTime.Second;
		int nvnStartTime = GlobalFunction.GetNvnStartTime();
		if (nvnStartTime >= 0 && nvnStartTime <= 23)
		{
			int num2 = nvnStartTime * 60 * 60;
			int num3 = num2 - num;
			if (num3 > 0)
			{
				for (int i = 20; i <= 25; i++)
				{
					// Ids 20-25 cover today's start and the five days after it, one day (86400 s)
					// apart.
					ScheduleLocalNotification(num3 + 86400 * (i - 20), i);
				}
			}
		}
	}

	/// <summary>
	/// Must run before any reward request is sent, or the reply is never handled and the claim
	/// keeps repeating.
	/// </summary>
	public static void InitPushReward()
	{
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Push_Reward, HandlePushRewardRequest);
	}

	public static void SendPushRewardRequest(int index)
	{
		ISFSObject iSFSObject = SFSObject.NewInstance();
		iSFSObject.PutInt("index", index);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Push_Reward, iSFSObject, null);
	}

	public static void HandlePushRewardRequest(ISFSObject dt)
	{
		// Any reply ends the poll: the reward key is removed whatever the response holds.
		RemoveExtra(PushRewardKey);
	}
}
