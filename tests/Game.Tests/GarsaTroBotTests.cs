/*
 * Tests of one bot's network logic against StandInServer. Most tests get a connected or logged-in
 * bot from a helper, queue server extension replies on its connection, and run one Tick so the bot
 * handles them. They then check the bot's GarsaTroWalnutPlayerInfo, or what the connection
 * recorded as the login and the requests. When several replies are queued before one Tick, the
 * assertions expect them to be applied in queue order.
 */
using System.Text.RegularExpressions;
using GarsaTro;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Bot player
public class GarsaTroBotTests : GarsaTroTest
{
	[Fact]
	public void AddedBotLogsInOnTheSavedServerWithItsAccount()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);

		GarsaTroWalnutPlayerInfo info = bot.PlayerInfo();
		// The account is the bot's name followed by a fixed suffix, and the name is digits only.
		Assert.Matches(new Regex("^" + Regex.Escape(info.Name) + "@garsatro\\.example$"), info.Account);
		Assert.Matches("^[0-9]+$", info.Name);
		Assert.Equal("123456", info.Password);
		Assert.Equal(GarsaTroConst.PlayerType.AutoCreate, info.PlayerType);
		Assert.Same(bot, GarsaTroManager.Instance.GetPlayer(info.Name));

		Assert.Equal(GarsaTroConst.PlayerState.MySelf, info.PlayerState);
		Assert.Equal(1, GarsaTroManager.Instance.OnlinePlayerCount);
		Assert.Equal(info.Account, connection.UserName);
		Assert.Equal("123456", connection.Login.Password);
		Assert.Equal(GarsaTroConst.SERVER_ZONE, connection.Login.ZoneName);
		// Login uses mode 1 and the LOGIN_COMMAND under "cm". Register, tested next, uses mode 0.
		Assert.Equal((byte)1, connection.Login.Parameters.GetByte("mode"));
		Assert.Equal(GarsaTroConst.LOGIN_COMMAND, connection.Login.Parameters.GetUtfString("cm"));
		Assert.Equal(GarsaTroConst.SERVER_PORT, connection.Port);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void RegisterSendsAnEmptyNameSoItIsRefusedYetCountedOnline()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = ConnectedBot(out connection);
		Assert.Equal(GarsaTroConst.PlayerState.Connected, bot.PlayerInfo().PlayerState);

		StandInServer.RefuseNextLogin("Login refused");
		Logic(bot).Register();
		// The state changes to Registering at once, before any frame runs.
		Assert.Equal(GarsaTroConst.PlayerState.Registering, bot.PlayerInfo().PlayerState);
		EngineLoop.Tick();

		// Register sends an empty user name, mode 0 and the password under "ps". After the refusal
		// the connection has no user name and the bot is in LoginError, yet OnlinePlayerCount
		// still counts it.
		Assert.Equal(string.Empty, connection.Login.UserName);
		Assert.Equal((byte)0, connection.Login.Parameters.GetByte("mode"));
		Assert.Equal("123456", connection.Login.Parameters.GetUtfString("ps"));
		Assert.Null(connection.UserName);
		Assert.Equal(GarsaTroConst.PlayerState.LoginError, bot.PlayerInfo().PlayerState);
		Assert.Equal(1, GarsaTroManager.Instance.OnlinePlayerCount);
	}

	[Fact]
	public void RegisterAndLoginBeforeConnectingSendNothing()
	{
		UseSavedServer();
		IGarsaTroPlayer bot = GarsaTroManager.Instance.AddPlayer(false);
		// The connection count is taken here so the test can show that neither call opened a new
		// connection.
		int connections = StandInServer.Connections.Count;

		Logic(bot).Register();
		Logic(bot).Login();
		EngineLoop.Tick();

		// Without a connection, both calls leave the bot in Disconnect and the online count at 0.
		Assert.Equal(GarsaTroConst.PlayerState.Disconnect, bot.PlayerInfo().PlayerState);
		Assert.Equal(connections, StandInServer.Connections.Count);
		Assert.Equal(0, GarsaTroManager.Instance.OnlinePlayerCount);
	}

	[Fact]
	public void LostConnectionMovesBotToConnectError()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);

		// Killing the client's connection makes the bot hear a connection loss on the next Tick.
		connection.Client.KillConnection();
		EngineLoop.Tick();

		Assert.Equal(GarsaTroConst.PlayerState.ConnectError, bot.PlayerInfo().PlayerState);
		Assert.Equal(GarsaTroConst.NetworkState.Disconnect, bot.Network().GetState());
	}

	[Fact]
	public void RemovedBotClosesItsConnectionAndLeavesTheCounts()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);
		string name = bot.PlayerInfo().Name;

		// Removal is checked against the connection, the Unity-null bot, the name lookup and both
		// counts.
		GarsaTroManager.Instance.RemovePlayer(bot);
		EngineLoop.Tick();

		Assert.False(connection.IsOpen);
		Assert.True(bot == null);
		Assert.Null(GarsaTroManager.Instance.GetPlayer(name));
		Assert.Equal(0, GarsaTroManager.Instance.PlayerCount());
		Assert.Equal(0, GarsaTroManager.Instance.OnlinePlayerCount);
		// The listeners go before the connection closes, so the bot never hears it as lost.
		Assert.Equal(GarsaTroConst.PlayerState.MySelf, bot.PlayerInfo().PlayerState);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void GotoTerrainAndDefaultIdRepliesFillTheBotAndTheNextLoginUsesTheNewAccount()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);

		ISFSObject playerInfo = new SFSObject();
		playerInfo.PutUtfString("nickName", "Walnut");
		ISFSObject playerEquip = new SFSObject();
		playerEquip.PutSFSArray("equipItemArray", new SFSArray());
		ISFSObject hero = new SFSObject();
		hero.PutInt("heroDbSaveId", 7);
		hero.PutUtfString("initialSkillMap", "");
		hero.PutUtfString("bookSkillMap", "");
		hero.PutUtfString("equipMap", "");
		ISFSArray heroes = new SFSArray();
		heroes.AddSFSObject(hero);
		ISFSObject terrain = new SFSObject();
		terrain.PutSFSObject("playerInfo", playerInfo);
		terrain.PutSFSObject("playerEquip", playerEquip);
		terrain.PutSFSArray("playerHero", heroes);
		ISFSObject idPw = new SFSObject();
		// The id and pw in this reply replace the bot's account and password. The Login at the end
		// of the test shows that the next login sends them.
		idPw.PutUtfString("id", "standin#000000000000000000000042");
		idPw.PutUtfString("pw", "standinpw");

		// Both replies are queued before the single Tick, so the terrain data and the new account
		// arrive in one frame.
		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_Goto_Terr, terrain);
		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_Default_Login_Id_And_Password, idPw);
		EngineLoop.Tick();

		GarsaTroWalnutPlayerInfo info = bot.PlayerInfo();
		Assert.Equal("Walnut", info.playerInfo.GetNickName());
		Assert.True(info.playerHero.IsHasHeroByHeroDbSaveId(7));
		Assert.Empty(info.playerEquip.GetEquipList());
		Assert.Equal("standin#000000000000000000000042", info.Account);
		Assert.Equal("standinpw", info.Password);
		Assert.Empty(EngineLoop.Exceptions);

		Logic(bot).Login();
		EngineLoop.Tick();
		Assert.Equal("standin#000000000000000000000042", connection.UserName);
		Assert.Equal("standinpw", connection.Login.Password);
	}

	[Fact]
	public void SelectTerrainSendsNickIdAndAHero()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);

		Logic(bot).SelectTerrain();
		EngineLoop.Tick();

		ExtensionCall call = Assert.Single(connection.ExtensionRequests);
		Assert.Equal(GameMessageDefine.CMD_Client_C_S_Select_Terr, call.Command);
		Assert.Equal(bot.PlayerInfo().Name, call.Parameters.GetUtfString("nick"));
		// The id byte is 2 here. heroid must lie between 1 and the hero attribute count, and the
		// upper bound is kept at 1 or more when the table is empty.
		Assert.Equal((byte)2, call.Parameters.GetByte("id"));
		Assert.InRange(call.Parameters.GetByte("heroid"), (byte)1, (byte)System.Math.Max(1, VelbeRio.Table.TableManager.GetHeroAttributeCount()));
	}

	[Fact]
	public void NvnGotoBattleIsTakenOnlyWhenIsOKIsSet()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);
		ISFSObject refused = new SFSObject();
		refused.PutBool("IsOK", false);
		refused.PutInt("atlarsId", 9);
		ISFSObject ok = new SFSObject();
		ok.PutBool("IsOK", true);
		ok.PutInt("atlarsId", 3);
		ok.PutInt("froceId", 2);
		ok.PutInt("warIndex", 5);

		// The refused reply carries atlarsId 9, but with IsOK false nvnAtlasId stays 0. The ok
		// reply then fills the atlas, force and war index from atlarsId, froceId and warIndex.
		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_NVN_GOTO_BATTALE_OK, refused);
		EngineLoop.Tick();
		Assert.Equal(0, bot.PlayerInfo().nvnAtlasId);

		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_NVN_GOTO_BATTALE_OK, ok);
		EngineLoop.Tick();
		Assert.Equal(3, bot.PlayerInfo().nvnAtlasId);
		Assert.Equal(2, bot.PlayerInfo().nvnForceId);
		Assert.Equal(5, bot.PlayerInfo().nvnWarIndex);
	}

	[Fact]
	public void NvnWorldInfoTakesTheLastOpenWar()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);
		ISFSArray world = new SFSArray();
		// Statuses are 1, 0 and 1. The third entry is both the last entry and one with status 1,
		// so the expected atlas 3 and war 30 come from it.
		world.AddSFSObject(War(1, 10, 1));
		world.AddSFSObject(War(2, 20, 0));
		world.AddSFSObject(War(3, 30, 1));
		ISFSObject reply = new SFSObject();
		reply.PutSFSArray("worldInfo", world);

		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_NVN_GAIN_WORLD_INFO, reply);
		EngineLoop.Tick();

		Assert.Equal(3, bot.PlayerInfo().nvnAtlasId);
		Assert.Equal(30, bot.PlayerInfo().nvnWarIndex);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The array keys are filled with empty arrays so that the bot's reply handler finds every key
	/// it reads.
	/// </summary>
	static ISFSObject War(int atlas, int war, int status)
	{
		ISFSObject o = new SFSObject();
		o.PutInt("atlasId", atlas);
		o.PutInt("warid", war);
		o.PutInt("status", status);
		o.PutIntArray("playerCount", new int[0]);
		o.PutIntArray("forceNodeCount", new int[0]);
		o.PutIntArray("fightList", new int[0]);
		o.PutFloatArray("forceActivity", new float[0]);
		return o;
	}

	[Fact]
	public void NvnFightInfoKeepsEveryNodeAndPicksTheFightNodeAmongThem()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);

		// Fight nodes add up across replies: 101 and 102, then 103, give a list of three. nvnFhId
		// may be any of these three, and the test does not fix which one.
		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_NVN_GetFightInfoOk, FightInfo(101, 102));
		EngineLoop.Tick();
		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_NVN_GetFightInfoOk, FightInfo(103));
		EngineLoop.Tick();

		Assert.Equal(new[] { 101, 102, 103 }, bot.PlayerInfo().nvnFightNodeList);
		Assert.Contains(bot.PlayerInfo().nvnFhId, new[] { 101, 102, 103 });
	}

	/// <summary>
	/// Each reply carries IsOk true and one object per node id under allData.
	/// </summary>
	static ISFSObject FightInfo(params int[] nodes)
	{
		ISFSArray all = new SFSArray();
		foreach (int node in nodes)
		{
			ISFSObject o = new SFSObject();
			o.PutInt("nodeId", node);
			all.AddSFSObject(o);
		}
		ISFSObject reply = new SFSObject();
		reply.PutBool("IsOk", true);
		reply.PutSFSArray("allData", all);
		return reply;
	}

	[Fact]
	public void EquipWearWithoutHeroesKeepsTheHeroesItHad()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);
		ISFSObject hero = new SFSObject();
		hero.PutInt("heroDbSaveId", 4);
		hero.PutUtfString("initialSkillMap", "");
		hero.PutUtfString("bookSkillMap", "");
		hero.PutUtfString("equipMap", "");
		ISFSArray heroes = new SFSArray();
		heroes.AddSFSObject(hero);
		ISFSObject worn = new SFSObject();
		worn.PutSFSArray("playerHero", heroes);
		ISFSObject empty = new SFSObject();
		empty.PutSFSArray("playerHero", new SFSArray());

		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_EquipWear, worn);
		// The second EquipWear reply carries an empty playerHero array, and hero 4 from the first
		// reply must survive it.
		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_EquipWear, empty);
		EngineLoop.Tick();

		Assert.True(bot.PlayerInfo().playerHero.IsHasHeroByHeroDbSaveId(4));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ExtraEnemyUpdateReplacesEntriesById()
	{
		StandInConnection connection;
		IGarsaTroPlayer bot = LoggedInBot(out connection);

		// The second update brings only id 1. Its entry changes from Ann to Cid, Bob under id 2
		// stays, and the dictionary keeps two entries.
		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_ExtraEnemy_Update, Enemies(Enemy(1, "Ann"), Enemy(2, "Bob")));
		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_ExtraEnemy_Update, Enemies(Enemy(1, "Cid")));
		EngineLoop.Tick();

		Assert.Equal(2, bot.PlayerInfo().extraEnemyDic.Count);
		Assert.Equal("Cid", bot.PlayerInfo().extraEnemyDic[1].createPlayerName);
		Assert.Equal("Bob", bot.PlayerInfo().extraEnemyDic[2].createPlayerName);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// Empty values are filled in for the keys the enemy parser reads besides id and creator name.
	/// </summary>
	static ISFSObject Enemy(int id, string creator)
	{
		ISFSObject o = new SFSObject();
		o.PutInt("id", id);
		o.PutUtfString("createPlayerName", creator);
		o.PutIntArray("stageArmyNum", new int[0]);
		o.PutIntArray("stageBossKilled", new int[0]);
		o.PutUtfString("killCount", "");
		o.PutSFSArray("topList", new SFSArray());
		return o;
	}

	static ISFSObject Enemies(params ISFSObject[] enemies)
	{
		ISFSArray array = new SFSArray();
		foreach (ISFSObject e in enemies)
		{
			array.AddSFSObject(e);
		}
		ISFSObject reply = new SFSObject();
		reply.PutSFSArray("array", array);
		return reply;
	}

	[Fact]
	public void RaidPressReplyEndsThePendingCheckEvenWhenRefused()
	{
		StandInConnection connection;
		LoggedInBot(out connection);
		// isCheckRaidPress is static on SlgManager, so the test sets it itself. A refused reply
		// with IsOk false must still clear it.
		SlgManager.isCheckRaidPress = true;
		ISFSObject refused = new SFSObject();
		refused.PutBool("IsOk", false);

		connection.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_Raid_Check_BattlePress_OK, refused);
		EngineLoop.Tick();

		Assert.False(SlgManager.isCheckRaidPress);
	}
}
