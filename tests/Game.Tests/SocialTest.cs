using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Base of the social and game-mode tests: the lobby client logged in to the stand-in server
/// from the login scene, as the play button leaves it, so the in-game heartbeat and idle kick stay off;
/// replies go in through the stand-in server and LobbyNetworkManager's own handlers.
/// </summary>
public abstract class SocialTest : GameTest
{
	const string DefaultId = "social#00000000000000000000000001";

	readonly PlayerInfo savedPlayerInfo = LobbyNetworkManager.playerInfo;
	readonly ServerActivityManager savedActivities = LobbyNetworkManager.serverActivityManager;

	protected SocialTest()
	{
		LobbyNetworkManager.serverActivityManager = new ServerActivityManager();
		// A player with no armies until a test gives them (the global UI sums their power every frame).
		LobbyNetworkManager.playerArmy.FromSFSArray(new SFSArray());
		Application.LoadLevel(Global.LoginScene);
		// No scene switch under way (the loading screen's start reads its target).
		UiLoading.LOAD_SCENE_NAME = string.Empty;
		new GameObject("DataTables").AddComponent<DataTables>();
	}

	/// <summary>No handler the engine called may have thrown.</summary>
	public override void Dispose()
	{
		List<System.Exception> thrown = new List<System.Exception>(EngineLoop.Exceptions);
		LobbyNetworkManager.playerInfo = savedPlayerInfo;
		LobbyNetworkManager.serverActivityManager = savedActivities;
		UIManager.Active = null;
		base.Dispose();
		Xunit.Assert.Empty(thrown);
	}

	/// <summary>The lobby client, connected and logged in with the default account.</summary>
	protected static void LogIn()
	{
		PointLobbyAtStandIn();
		LogInDefaultAccount(DefaultId, "social");
	}

	/// <summary>
	/// The UI scene's remind manager, through the OnLogin that the login snapshot (ProcessInitDataFromServer)
	/// calls: it reads the Remind table's rows.
	/// </summary>
	protected static void AddRemindManager()
	{
		new GameObject("UIRemindManager").AddComponent<UIRemindManager>().OnLogin();
	}

	/// <summary>The stand-in server sends the reply; the client takes it in at its next frames.</summary>
	protected static void Reply(string cmd, ISFSObject parameters)
	{
		StandInServer.QueueExtensionResponse(cmd, parameters);
		EngineLoop.RunFrames(2);
	}

	/// <summary>What the client sent last under the command (the frames after the send hand it over), or null.</summary>
	protected static ISFSObject Sent(string cmd)
	{
		EngineLoop.RunFrames(2);
		ISFSObject found = null;
		foreach (ExtensionCall call in StandInServer.ExtensionRequests)
		{
			if (call.Command == cmd)
			{
				found = call.Parameters;
			}
		}
		return found;
	}

	protected static int SentCount(string cmd)
	{
		EngineLoop.RunFrames(2);
		return StandInServer.ExtensionRequests.FindAll(c => c.Command == cmd).Count;
	}

	/// <summary>
	/// The global UI manager as the UI scene wires it, with only its alert part: an alert prefab whose
	/// Camera/Anchor holds the alert labels. Returns those labels (Texts reads what they show).
	/// </summary>
	protected static List<UILabel> AddAlerts()
	{
		GameObject prefab = new GameObject("Alert");
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = prefab.transform;
		GameObject anchor = new GameObject("Anchor");
		anchor.transform.parent = camera.transform;
		for (int i = 0; i < 3; i++)
		{
			GameObject label = new GameObject("Label" + i);
			label.transform.parent = anchor.transform;
			label.AddComponent<UILabel>();
		}
		GameObject pts = new GameObject("Anchor_BattlePts");
		pts.transform.parent = camera.transform;
		pts.AddComponent<WalnutUiStructure>();
		new GameObject("addObj").transform.parent = pts.transform;
		prefab.SetActive(false);

		GameObject holder = new GameObject("UIGlobalManager");
		holder.SetActive(false);
		UIGlobalManager manager = holder.AddComponent<UIGlobalManager>();
		manager.m_alertPrefab = prefab;
		manager.m_nvnBoardCastPrefab = new GameObject("NvnBoardCast");
		holder.SetActive(true);
		// Only the alert part is wired: the per-frame dialog and AFK checks need the warning prefab.
		manager.enabled = false;
		return new List<UILabel>(holder.GetComponentsInChildren<UILabel>(true));
	}

	protected static List<string> Texts(List<UILabel> labels)
	{
		List<string> texts = new List<string>();
		foreach (UILabel label in labels)
		{
			if (!string.IsNullOrEmpty(label.text))
			{
				texts.Add(label.text);
			}
		}
		return texts;
	}

	protected static SFSObject Obj(params object[] keyValues)
	{
		SFSObject o = new SFSObject();
		for (int i = 0; i < keyValues.Length; i += 2)
		{
			string key = (string)keyValues[i];
			object v = keyValues[i + 1];
			if (v is int) o.PutInt(key, (int)v);
			else if (v is bool) o.PutBool(key, (bool)v);
			else if (v is string) o.PutUtfString(key, (string)v);
			else if (v is byte) o.PutByte(key, (byte)v);
			else if (v is short) o.PutShort(key, (short)v);
			else if (v is long) o.PutLong(key, (long)v);
			else if (v is int[]) o.PutIntArray(key, (int[])v);
			else if (v is string[]) o.PutUtfStringArray(key, (string[])v);
			else if (v is ISFSObject) o.PutSFSObject(key, (ISFSObject)v);
			else if (v is ISFSArray) o.PutSFSArray(key, (ISFSArray)v);
			else throw new System.ArgumentException(key);
		}
		return o;
	}

	/// <summary>The VIP panel (window 58) as its prefab holds it, hidden; its content label holds its text as the prefab does.</summary>
	protected static GameObject BuildVipPanel(out UILabel content)
	{
		GameObject panel = new GameObject("WarningPanel");
		panel.SetActive(false);
		UIWarningPanel warning = panel.AddComponent<UIWarningPanel>();
		warning.title = Child(panel, "title").AddComponent<UILabel>();
		warning.order = Child(panel, "order").AddComponent<WalnutUiStructure>();
		warning.vip = Child(panel, "vip").AddComponent<WalnutUiStructure>();
		content = Child(warning.vip.gameObject, "content").AddComponent<UILabel>();
		content.text = "Needs {0}";
		Child(warning.vip.gameObject, "needVipLv").AddComponent<UILabel>();
		return panel;
	}

	/// <summary>The player the prefs are kept for (PlayerSetting prefixes them with uuid and start time).</summary>
	protected static void SetPlayer(string uuid, string nickName)
	{
		LobbyNetworkManager.playerInfo = new PlayerInfo();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj("uuid", uuid, "nickName", nickName));
	}
}
