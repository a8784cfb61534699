/*
 * These tests check how the client handles battles the server resolves. One covers the raid-press
 * check request, which carries both armies, and shows that a refusal clears the pending check. The
 * other shows that a refused system-army creation still reaches the registered map function
 * handlers. Dispose clears those handlers and the raid-press flag because both are static and
 * would leak into later tests.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Server-resolved battle
public class CombatServerBattleTests : CombatTest
{
	const int Melee = 7201;
	const int HeroUnit = 7204;

	public override void Dispose()
	{
		MapFunctionLisener.ClearAllRegister();
		SlgManager.isCheckRaidPress = false;
		base.Dispose();
	}

	[Fact]
	public void ARaidPressCheckSendsBothArmiesAndARefusalReleasesThePendingCheck()
	{
		Login();
		SlgManager.SetSlgMode(SlgManager.SlgMode.Network_Attack_Terr_Mode);
		NwSlgArmy mine = Army(1, 4, Melee, 20, 0, Hero(HeroUnit));
		NwSlgArmy enemy = Army(7, 4, Melee, 9, 0, Hero(HeroUnit), Global.FthOwnerType.Forces_2);
		// The flag is raised first so that the refusal's clearing of it can be seen.
		SlgManager.isCheckRaidPress = true;

		LobbyNetworkManager.SendCheckRaidPress(mine, enemy, true);

		ISFSObject sent = SentOnce("Cs_Raid_Check_Battle_Press");
		Assert.Equal((byte)1, sent.GetSFSObject("player").GetByte("aid"));
		Assert.Equal(20, sent.GetSFSObject("player").GetSFSObject("unit1").GetInt("uc"));
		Assert.Equal((byte)7, sent.GetSFSObject("enemy").GetByte("aid"));
		Assert.True(sent.GetBool("skip"));

		SFSObject refused = new SFSObject();
		refused.PutBool("IsOk", false);
		Reply("Sc_Raid_Check_BattlePress_OK", refused);

		Assert.False(SlgManager.isCheckRaidPress);
		Assert.Null(SlgManager.Attacker);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Whatever the server answers, the map functions hear the result for the node and function.
	[Fact]
	public void ARefusedSystemArmyIsReportedToTheMapFunctions()
	{
		Login();
		// Clearing first leaves this test's handler as the only one that hears the reply.
		MapFunctionLisener.ClearAllRegister();
		MapFunParam heard = null;
		// The handler keeps the parameter it receives, so the node id, function id and result can
		// be checked afterwards.
		MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.CREATE_SYSY_ENEMY_EVENT, (name, param, next) => heard = param);

		SFSObject refused = new SFSObject();
		refused.PutBool("IsOk", false);
		refused.PutInt("fid", 5);
		refused.PutInt("tableId", 7101);
		Reply("Sc_Build_Create_Sys_Army_Ok", refused);

		Assert.NotNull(heard);
		Assert.False(heard.result);
		Assert.Equal(5, heard.fhid);
		Assert.Equal(7101, heard.funTableId);
		Assert.Null(SlgManager.Attacker);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
