using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Xunit;

// J9 Map node data
// Map 9301 -> MapTemplet 9301 -> MapInfo 9301 "StartupMap" -> Table/public/mapInfo/StartupMap.txt (3 nodes).
public class StartupMapTests : GameTest
{
	const int MapId = 9301;
	const int Atlas = 9301;

	public override void Dispose()
	{
		SlgManager.IS_NVN_MAP = false;
		SlgManager.NVN_MAP_ATLARS = 0;
		SlgManager.NVN_MAP_WARINDEX = 0;
		NetworkNVN.serverNvnInfo.ClearServerNvnInfo();
		SlgManager.InitNetWorkMapData(new SFSArray());
		base.Dispose();
	}

	static NwFoothold Node(int id)
	{
		return SlgManager.GetFootholdList().Find(fh => fh.m_id == id);
	}

	[Fact]
	public void MapNodesAreReadFromTheMapInfoFileTheTablesName()
	{
		SlgManager.IS_NVN_MAP = false;

		SlgManager.InitSingleMapData(MapId);

		List<NwFoothold> nodes = SlgManager.GetFootholdList();
		Assert.Equal(new byte[] { 1, 2, 3 }, nodes.ConvertAll(fh => fh.m_id));
		NwFoothold first = Node(1);
		Assert.Equal(Global.FthOwnerType.Forces_1, first.m_defaultOwnerType);
		Assert.Equal(101, first.m_defaultBuildId);
		Assert.Equal(102, first.m_currentBuildId);
		Assert.Equal(new byte[] { 2, 3 }, first.m_linkFT);
		NwFoothold second = Node(2);
		Assert.Equal(Global.FthOwnerType.Forces_0, second.m_defaultOwnerType);
		Assert.Equal(Global.FthOwnerType.Forces_2, second.m_currentOwnerType);
		Assert.False(second.m_operatActive);
		Assert.True(second.m_pathActive);
		Assert.Equal(new[] { 10.5f, 0f, -4.25f, 0f, 90f, 0f }, new[] { second.m_pX, second.m_pY, second.m_pZ, second.m_rX, second.m_rY, second.m_rZ });
		Assert.Equal(new byte[] { 1 }, second.m_linkFT);
		Assert.False(Node(3).m_pathActive);
	}

	[Fact]
	public void NvnMapTakesTheCurrentOwnersTheServerReported()
	{
		NetworkNVN.serverNvnInfo.AddServerNvnInfo(new NwServerNvnInfo { m_mapatlas = Atlas });
		SFSArray owners = new SFSArray();
		owners.AddSFSObject(NodeInfo(2, 4));
		owners.AddSFSObject(NodeInfo(3, 0));
		Assert.True(NetworkNVN.serverNvnInfo.UpdateServerNvnNodeInfo(Atlas, 1, owners));
		SlgManager.IS_NVN_MAP = true;
		SlgManager.NVN_MAP_ATLARS = Atlas;
		SlgManager.NVN_MAP_WARINDEX = 1;

		SlgManager.InitSingleMapData(MapId);

		Assert.Equal(Global.FthOwnerType.Forces_1, Node(1).m_currentOwnerType);
		Assert.Equal(Global.FthOwnerType.Forces_4, Node(2).m_currentOwnerType);
		Assert.Equal(Global.FthOwnerType.Forces_0, Node(3).m_currentOwnerType);
		Assert.Equal(Global.FthOwnerType.Forces_3, Node(3).m_defaultOwnerType);
	}

	static ISFSObject NodeInfo(int node, int force)
	{
		SFSObject info = new SFSObject();
		info.PutInt("atlasId", Atlas);
		info.PutInt("nodeId", node);
		info.PutInt("forceId", force);
		info.PutIntArray("forceOcpValue", new int[Global.MaxForceNum]);
		info.PutIntArray("forceFightValue", new int[Global.MaxForceNum]);
		return info;
	}
}
