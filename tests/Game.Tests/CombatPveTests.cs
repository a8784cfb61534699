using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J26 PvE exploration and world map
public class CombatPveTests : CombatTest
{
	// Map row 7401: lord level 10, transfer level 2 and flag 1, player condition "lord level at least 15".
	const int PveMap = 7401;

	[Fact]
	public void EnteringAMapIsAskedForAndARefusalKeepsThePlayerWhereHeIs()
	{
		Login();
		SlgManager.PVE_MAP_ID = 3;
		SlgManager.PVE_ATLARS_ID = 2;

		NetworkPVE.SendRequstEntryPveMap(11, PveMap);
		ISFSObject sent = SentOnce("Cs_Entry_Map");
		Assert.Equal(11, sent.GetInt("atlasId"));
		Assert.Equal(PveMap, sent.GetInt("mapId"));

		SFSObject refused = new SFSObject();
		refused.PutBool("IsOk", false);
		refused.PutInt("mapid", PveMap);
		refused.PutInt("atlasId", 11);
		Reply("Sc_Pve_Entry_Map", refused);

		Assert.Equal(3, SlgManager.PVE_MAP_ID);
		Assert.Equal(2, SlgManager.PVE_ATLARS_ID);
		Assert.True(SlgManager.IsInSelfMode());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData(10, 2, 1, 15, true)]
	[InlineData(9, 2, 1, 15, false)]
	[InlineData(10, 1, 1, 15, false)]
	[InlineData(10, 2, 0, 15, false)]
	[InlineData(10, 2, 1, 14, false)]
	public void AMapIsOpenWhenHeroesBuildingAndLordMeetItsConditions(int heroLevel, int transferLevel, int transferFlag, int lordLevel, bool open)
	{
		SFSObject info = new SFSObject();
		info.PutInt("lordLv", lordLevel);
		LobbyNetworkManager.playerInfo.FromSFSObject(info);

		Assert.Equal(open, WorldMapManager.CheckMap(PveMap, heroLevel, transferLevel, transferFlag));
	}
}
