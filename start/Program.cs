// The start: does the engine's part at launch (data folder, the start scene's objects, frames), then logs in
// through the game's default-account path against the stand-in server and prints what the game logs.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Sfs2X;
using UnityEngine;
using VelbeRio.Table;

static class Program
{
	// A default account as the game saves it after registering (Global.Login_Default_Id_Length, with '#').
	const string DefaultId = "standin#0000000000000000000000001";
	const string DefaultPassword = "standin";

	static int Main()
	{
		EngineLoop.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

		// The game's own local-server setting: the lobby address becomes 127.0.0.1.
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Local", "1", "127.0.0.1", "9933");

		// The start scene's objects that run without inspector wiring.
		new GameObject("DataTables").AddComponent<DataTables>();
		_ = LobbyNetworkManager.Instance;
		EngineLoop.Tick();

		Console.WriteLine("GlobalConst loaded: " + (DataTables.GameConst != null));
		Console.WriteLine("Tables loaded: " + TableManager.InitTable());
		IDictionary handlers = (IDictionary)typeof(LobbyNetworkManager)
			.GetField("handlerResponse", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Console.WriteLine("Handlers registered: " + handlers.Count);

		// The play button's path for a saved default account (login platform 1).
		PlayerSetting.SavePlayerSelectLoginPlatform(1);
		PlayerSetting.SavePlayerDefaultAndPassword(DefaultId, DefaultPassword);
		UiGameLogo.ProcessLogin();
		for (int i = 0; i < 60 && (StandInServer.LastConnection == null || StandInServer.LastConnection.UserName == null); i++)
		{
			EngineLoop.Tick();
		}

		StandInConnection connection = StandInServer.LastConnection;
		bool loggedIn = connection != null && connection.UserName == DefaultId;
		Console.WriteLine("Login answered by the stand-in server: " + (loggedIn ? "LOGIN as " + connection.UserName : "no"));
		return loggedIn && EngineLoop.Exceptions.Count == 0 ? 0 : 1;
	}
}
