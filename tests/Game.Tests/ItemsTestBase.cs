using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Base of the "items" tests (J28–J36): the lobby client logged in on the stand-in server as the game's
/// default-account path does it, replies queued to it, requests read back from the server's record.
/// </summary>
public abstract class ItemsTestBase : GameTest
{
	const string DefaultId = "standin#0000000000000000000000001";
	const string DefaultPassword = "standin";

	readonly SlgManager.SlgMode savedMode = SlgManager.GetSlgMode();
	readonly bool savedLocalServer = DebugController.Inst.IsLocalServer;

	protected ItemsTestBase()
	{
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Local", "1", "127.0.0.1", "9933");
		new GameObject("DataTables").AddComponent<DataTables>();
		LobbyNetworkManager lobby = LobbyNetworkManager.Instance;
		EngineLoop.Tick();
		LogInDefaultAccount(DefaultId, DefaultPassword);
		StandInServer.Reset();
	}

	public override void Dispose()
	{
		SlgManager.SetSlgMode(savedMode);
		DebugController.Inst.IsLocalServer = savedLocalServer;
		base.Dispose();
	}

	/// <summary>Queues a reply to the lobby client and runs frames until its FixedUpdate has handled it.</summary>
	protected static void Reply(string cmd, ISFSObject data)
	{
		StandInServer.QueueExtensionResponse(cmd, data);
		EngineLoop.RunFrames(2);
	}

	/// <summary>Runs frames so queued requests reach the server, then returns those with the command.</summary>
	protected static List<ExtensionCall> Sent(string cmd)
	{
		EngineLoop.RunFrames(2);
		return StandInServer.ExtensionRequests.FindAll(c => c.Command == cmd);
	}

	/// <summary>The one request with the command (fails when there is not exactly one).</summary>
	protected static ISFSObject SentOnce(string cmd)
	{
		List<ExtensionCall> calls = Sent(cmd);
		Xunit.Assert.Single(calls);
		return calls[0].Parameters;
	}

	protected static ISFSObject Obj(params (string key, object value)[] entries)
	{
		SFSObject o = new SFSObject();
		foreach (var e in entries)
		{
			switch (e.value)
			{
				case int i: o.PutInt(e.key, i); break;
				case short h: o.PutShort(e.key, h); break;
				case byte y: o.PutByte(e.key, y); break;
				case bool b: o.PutBool(e.key, b); break;
				case string s: o.PutUtfString(e.key, s); break;
				case int[] a: o.PutIntArray(e.key, a); break;
				case ISFSObject so: o.PutSFSObject(e.key, so); break;
				case ISFSArray sa: o.PutSFSArray(e.key, sa); break;
				default: throw new System.ArgumentException(e.key);
			}
		}
		return o;
	}

	/// <summary>A hero as the server sends it in "playerHero" (DB_Hero_Save rows 2910, 2920; Unit_Attribute 2901 is level 1, 2902 level 5).</summary>
	protected static ISFSObject Hero(int dbSaveId, int unitId, string equipMap = "")
	{
		return Obj(("heroDbSaveId", dbSaveId), ("unitId", unitId), ("initialSkillMap", ""), ("bookSkillMap", ""), ("equipMap", equipMap));
	}

	/// <summary>The sound and analytics managers the scene carries (replies end with a sound and report to analytics).</summary>
	protected static void ManagersInScene()
	{
		GameObject go = new GameObject("SoundManager");
		go.SetActive(false);
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.soundClipList = go.AddComponent<SoundClipList>();
		sound.backgroundMusicList = go.AddComponent<SoundClipList>();
		go.SetActive(true);
		new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
	}

	/// <summary>A full player misc object as the server sends it under "pMisc".</summary>
	protected static ISFSObject Misc(int chargeCount = 0)
	{
		PlayerMisc misc = new PlayerMisc();
		misc.chargeCount = chargeCount;
		return misc.ToSFSObject();
	}
}
