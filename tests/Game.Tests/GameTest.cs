using System;
using System.IO;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: every test starts on an empty engine (no objects, PlayerPrefs, time 0), with the
/// shipped data folder and a stand-in server holding no records.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		EngineLoop.Reset();
		EngineLoop.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
		StandInServer.Reset();
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
	}

	/// <summary>Runs frames until the condition holds or the frames run out.</summary>
	protected static bool RunUntil(Func<bool> condition, int frames = 120)
	{
		for (int i = 0; i < frames && !condition(); i++)
		{
			EngineLoop.Tick();
		}
		return condition();
	}

	/// <summary>A child object of parent, as a scene or prefab nests it.</summary>
	internal static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A window as the UI manager holds it: the root of that id's group, loaded and kept hidden.</summary>
	internal static UIManager HoldWindow(int id, GameObject root)
	{
		UIManager manager = new GameObject("UIManager").AddComponent<UIManager>();
		UIManager.UIGroup group = new UIManager.UIGroup();
		group.id = id;
		group.rootObjList.Add(root);
		manager.m_groupList.Add(group);
		return manager;
	}

	/// <summary>The screen opened as UIManager opens a window id: the manager holds it as that id's group.</summary>
	protected static void OpenWindow(int id, GameObject screen)
	{
		HoldWindow(id, screen).SetUIActive(id, false, true);
	}

	/// <summary>The lobby client, pointed at the stand-in server through the game's local-server setting.</summary>
	internal static void PointLobbyAtStandIn()
	{
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Local", "1", "127.0.0.1", "9933");
		_ = LobbyNetworkManager.Instance;
	}

	/// <summary>
	/// The play button's path for a saved default account (login platform 1), run until the stand-in server
	/// answers LOGIN on a new connection (those of earlier tests' clients stay open); returns that connection.
	/// </summary>
	protected static StandInConnection LogInDefaultAccount(string id, string password)
	{
		StandInConnection before = StandInServer.LastConnection;
		PlayerSetting.SavePlayerSelectLoginPlatform(1);
		PlayerSetting.SavePlayerDefaultAndPassword(id, password);
		UiGameLogo.ProcessLogin();
		Assert.True(RunUntil(() => StandInServer.LastConnection != before && StandInServer.LastConnection.UserName == id, 60));
		return StandInServer.LastConnection;
	}

	/// <summary>The waiting overlay as the scene wires it (its Awake needs the panel objects).</summary>
	protected static UIWaiting BuildWaitingOverlay()
	{
		GameObject go = new GameObject("UIWaiting");
		go.SetActive(false);
		UIWaiting waiting = go.AddComponent<UIWaiting>();
		waiting.tipPanelGo = Child(go, "Panel");
		waiting.BackgroundCollider = Child(go, "Collider");
		waiting.tipAnimationGo = Child(go, "Animation");
		waiting.uilTip = Child(go, "Tip").AddComponent<UILabel>();
		waiting.uilTimeoutTip = Child(go, "TimeoutTip").AddComponent<UILabel>();
		go.SetActive(true);
		return waiting;
	}

	protected static SFSArray Arr(params ISFSObject[] items)
	{
		SFSArray a = new SFSArray();
		foreach (ISFSObject item in items)
		{
			a.AddSFSObject(item);
		}
		return a;
	}
}
