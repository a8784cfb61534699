using System.Collections.Generic;
using GarsaTro;
using Sfs2X;
using UnityEngine;
using Xunit;

// Control panel
public class GarsaTroPanelTests : GarsaTroTest
{
	[Fact]
	public void PanelAddsABotRowThenConnectsAndLogsInEveryBotAndCountsThem()
	{
		GameObject panel = BuildPanel();
		// The count label is read when Add Player runs; "1" adds one bot.
		PanelPart<UILabel>(panel, "addPlayerCount").text = "1";
		UIPopupList functions = PanelPart<UIPopupList>(panel, "functionList");
		UIButtonMessage doFunction = PanelPart<UIButtonMessage>(panel, "doFunction");
		// After this first tick the function list already shows "Add Player", which the next line
		// checks.
		EngineLoop.Tick();

		Assert.Equal("Add Player", functions.selection);
		Click(doFunction);
		EngineLoop.Tick();
		Assert.Equal(1, GarsaTroManager.Instance.PlayerCount());
		// In "UC:0/1" the first number rises only after login (see the later "UC:1/1"), and the
		// second is the number of bots added.
		Assert.Equal("UC:0/1", PanelPart<UILabel>(panel, "onlineUserCount").text);

		functions.selection = "Connect";
		Click(doFunction);
		EngineLoop.Tick();
		functions.selection = "Login";
		Click(doFunction);
		EngineLoop.Tick();
		// Two ticks are given after Login before the online count is read.
		EngineLoop.Tick();

		Assert.Equal("UC:1/1", PanelPart<UILabel>(panel, "onlineUserCount").text);
		// BotLogins keeps only connections whose user name ends in the bot account suffix, so
		// exactly one bot logged in.
		StandInConnection login = Assert.Single(BotLogins());
		Transform grid = PanelPart<UIGrid>(panel, "playerGrid").transform;
		Assert.Equal(1, grid.childCount);
		// The row is a copy of the inactive template, made active and filled from the bot's
		// settings.
		WalnutUiStructure row = grid.GetChild(0).GetComponent<WalnutUiStructure>();
		Assert.True(row.gameObject.activeSelf);
		Assert.Equal(login.UserName, row.GetObj<UILabel>("account").text);
		Assert.Equal("123456", row.GetObj<UILabel>("password").text);
		Assert.Equal("MySelf", row.GetObj<UILabel>("state").text);
		Assert.Equal("127.0.0.1", row.GetObj<UILabel>("ip").text);
		Assert.Equal("9933", row.GetObj<UILabel>("port").text);

		functions.selection = "Select Terrain";
		Click(doFunction);
		EngineLoop.Tick();
		// Select Terrain goes out on the bot's own connection, and Assert.Single shows it is the
		// only extension request there since login.
		Assert.Equal(GameMessageDefine.CMD_Client_C_S_Select_Terr, Assert.Single(login.ExtensionRequests).Command);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A bot row's own function button runs the function its picker shows on that bot.
	[Fact]
	public void ABotRowsFunctionButtonRunsTheChosenFunctionOnItsBot()
	{
		// The default count "1" and the default "Add Player" pick add one bot without any typing.
		GameObject panel = BuildPanel();
		EngineLoop.Tick();
		Click(PanelPart<UIButtonMessage>(panel, "doFunction"));
		EngineLoop.Tick();
		WalnutUiStructure function = PanelPart<UIGrid>(panel, "playerGrid").transform.GetChild(0)
			.GetComponent<WalnutUiStructure>().GetObj<WalnutUiStructure>("function");
		// The count is taken before the click, so a rise of exactly one shows that this row's
		// button opened one connection.
		int connections = StandInServer.Connections.Count;

		function.GetObj<UIPopupList>("functionList").selection = "Connect";
		Click(function.GetObj<UIButtonMessage>("doFunction"));
		EngineLoop.RunFrames(2);

		Assert.Equal(connections + 1, StandInServer.Connections.Count);
		Assert.True(StandInServer.LastConnection.IsOpen);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AddPlayerWithACountThatIsNotANumberAddsNoBot()
	{
		GameObject panel = BuildPanel();
		// A count that does not parse as a number must leave the manager, the grid and the
		// "UC:0/0" counter untouched.
		PanelPart<UILabel>(panel, "addPlayerCount").text = "three";
		EngineLoop.Tick();

		Click(PanelPart<UIButtonMessage>(panel, "doFunction"));
		EngineLoop.Tick();

		Assert.Equal(0, GarsaTroManager.Instance.PlayerCount());
		Assert.Equal(0, PanelPart<UIGrid>(panel, "playerGrid").transform.childCount);
		Assert.Equal("UC:0/0", PanelPart<UILabel>(panel, "onlineUserCount").text);
	}

	[Fact]
	public void PanelTakesTheSavedServerAndSavesANewChoice()
	{
		// The base constructor saved "Local Server", so the panel starts from it.
		GameObject panel = BuildPanel();
		UIPopupList servers = PanelPart<UIPopupList>(panel, "serverList");

		// The list holds the dictionary's keys in their enumeration order.
		Assert.Equal(new List<string>(GarsaTroConst.ServerDictionary.Keys), servers.items);
		Assert.Equal("Local Server", servers.selection);
		Assert.Equal(GarsaTroConst.ServerDictionary["Local Server"], GarsaTroManager.Instance.ServerIP);

		// Setting the selection is enough: the choice is saved and the manager's ServerIP follows
		// at once, with no button press.
		servers.selection = "Walnut Server";

		Assert.Equal("Walnut Server", PlayerPrefs.GetString(GarsaTroConst.SK_SelectServer));
		Assert.Equal(GarsaTroConst.ServerDictionary["Walnut Server"], GarsaTroManager.Instance.ServerIP);
	}

	[Theory]
	[InlineData("")]
	[InlineData("Retired Server")]
	public void PanelFallsBackToTheFirstServerWhenTheSavedOneIsNotListed(string saved)
	{
		// An empty name and a name missing from ServerDictionary both fall back to the first
		// listed server, and that fallback is saved back.
		PlayerPrefs.SetString(GarsaTroConst.SK_SelectServer, saved);

		GameObject panel = BuildPanel();

		UIPopupList servers = PanelPart<UIPopupList>(panel, "serverList");
		Assert.Equal(servers.items[0], servers.selection);
		Assert.Equal(GarsaTroConst.ServerDictionary[servers.items[0]], GarsaTroManager.Instance.ServerIP);
		Assert.Equal(servers.items[0], PlayerPrefs.GetString(GarsaTroConst.SK_SelectServer));
	}

	[Fact]
	public void SliderSetsTheReplayTickFactorAndItsLabel()
	{
		GameObject panel = BuildPanel();

		// The slider value passes straight into RandomTickFactor, and the label shows it through
		// float.ToString in the current culture.
		PanelPart<UISlider>(panel, "randomMessageTick").sliderValue = 0.5f;

		Assert.Equal(0.5f, GarsaTroPlayerAutoLogic.RandomTickFactor);
		Assert.Equal(0.5f.ToString(), PanelPart<UILabel>(panel, "randomMessageTickLabel").text);
	}
}
