using System.Collections.Generic;
using VelbeRio.Table;

/// <summary>
/// Checks of the world map: which PvE atlases (Tab_MapAtlas) and maps (Tab_Map) the player may
/// enter, how far the player has explored an atlas, and whether an atlas has a task reward
/// waiting.
/// Player conditions (PlayerCondition with its first parameter) of atlases and maps:
/// 0 none, 1 lord level at least the parameter, 2 the PvE atlas named by the parameter explored
/// to 100%, 3 the achievement named by the parameter finished.
/// Exploration progress: the share of the atlas's items (MapItem, ids separated by '|') that the
/// player has found on its maps, read from the PvE drop lists the server keeps per PVESaveID.
/// </summary>
public class WorldMapManager
{
	private const int CONDITION_NONE = 0;
	private const int CONDITION_LORD_LEVEL = 1;
	private const int CONDITION_ATLAS_EXPLORED = 2;
	private const int CONDITION_ACHIEVEMENT = 3;

	/// <summary>
	/// A map may be entered with heroes up to loadLvl from a building allowing transfer level
	/// transLvl and flag transFlag, once its player condition is met.
	/// </summary>
	public static bool CheckMap(Tab_Map tabMap, int loadLvl, int transLvl, int transFlag)
	{
		if (tabMap == null)
		{
			return false;
		}
		if (tabMap.LordLv > loadLvl)
		{
			return false;
		}
		if (tabMap.TransferLv > transLvl || tabMap.TransferFlag > transFlag)
		{
			return false;
		}
		return CheckPlayerCondition(tabMap.PlayerCondition, tabMap.GetPlayerConditionProbyIndex(0));
	}

	public static bool CheckMap(int mapId, int loadLvl, int transLvl, int transFlag)
	{
		return CheckMap(TableManager.GetMapByID(mapId), loadLvl, transLvl, transFlag);
	}

	/// <summary>
	/// The atlas is a PvE atlas with at least one map in the map table.
	/// </summary>
	public static bool CheckPVEMapAtlasConfigValid(Tab_MapAtlas atlas)
	{
		if (atlas == null || atlas.AtlasType != (int)MapAtlas.ATLAS_TYPE.PVE)
		{
			return false;
		}
		return GetMaps(atlas).Count > 0;
	}

	public static bool CheckPVEMapAtlasConfigValid(MapAtlas atlas)
	{
		return CheckPVEMapAtlasConfigValid(TableManager.GetMapAtlasByID(atlas.id));
	}

	/// <summary>
	/// The player meets the atlas's player condition.
	/// </summary>
	public static bool CheckPVEMapAtlasPlayerValid(Tab_MapAtlas atlas)
	{
		if (atlas == null)
		{
			return false;
		}
		return CheckPlayerCondition(atlas.PlayerCondition, atlas.GetPlayerConditionProbyIndex(0));
	}

	public static bool CheckPVEMapAtlasPlayerValid(MapAtlas atlas)
	{
		return CheckPVEMapAtlasPlayerValid(TableManager.GetMapAtlasByID(atlas.id));
	}

	/// <summary>
	/// Side atlases (SortSubIndex above 0) stay hidden while they are locked, instead of showing
	/// their unlock requirement.
	/// </summary>
	public static bool CheckPVEMapAtlasNeedSpecialHide(MapAtlas atlas)
	{
		Tab_MapAtlas tabAtlas = TableManager.GetMapAtlasByID(atlas.id);
		return tabAtlas != null && tabAtlas.SortSubIndex > 0;
	}

	/// <summary>
	/// At least one map of the atlas may be entered (CheckMap).
	/// </summary>
	public static bool CheckPVEMaps(int atlasId, int loadLvl, int transLvl, int transFlag)
	{
		Tab_MapAtlas tabAtlas = TableManager.GetMapAtlasByID(atlasId);
		if (tabAtlas == null)
		{
			return false;
		}
		foreach (Tab_Map tabMap in GetMaps(tabAtlas))
		{
			if (CheckMap(tabMap, loadLvl, transLvl, transFlag))
			{
				return true;
			}
		}
		return false;
	}

	public static bool CheckPVEMaps(MapAtlas atlas, int loadLvl, int transLvl, int transFlag)
	{
		return CheckPVEMaps(atlas.id, loadLvl, transLvl, transFlag);
	}

	/// <summary>
	/// Exploration progress in percent, 0 to 100. An atlas that lists no items counts as 0.
	/// </summary>
	public static int CountMapAtlarsProgress(Tab_MapAtlas atlas)
	{
		if (atlas == null)
		{
			return 0;
		}
		List<int> items = new List<int>();
		if (!string.IsNullOrEmpty(atlas.MapItem))
		{
			foreach (string s in atlas.MapItem.Split('|'))
			{
				int itemId = 0;
				if (int.TryParse(s.Trim(), out itemId) && itemId > 0 && !items.Contains(itemId))
				{
					items.Add(itemId);
				}
			}
		}
		if (items.Count == 0)
		{
			return 0;
		}

		// Items found on any of the atlas's maps.
		Dictionary<int, List<int>> drops = LobbyNetworkManager.playerPveInfo.playerPveDropItemInfo;
		List<int> found = new List<int>();
		foreach (Tab_Map tabMap in GetMaps(atlas))
		{
			List<int> dropList = null;
			if (drops.TryGetValue(tabMap.PVESaveID, out dropList))
			{
				foreach (int itemId in dropList)
				{
					if (items.Contains(itemId) && !found.Contains(itemId))
					{
						found.Add(itemId);
					}
				}
			}
		}
		return found.Count * 100 / items.Count;
	}

	public static int CountMapAtlarsProgress(MapAtlas atlas)
	{
		return CountMapAtlarsProgress(TableManager.GetMapAtlasByID(atlas.id));
	}

	/// <summary>
	/// One of the atlas's tasks is finished and its reward not yet collected.
	/// </summary>
	public static bool CheckMapAtlarsHaveReward(MapAtlas atlas)
	{
		Tab_MapAtlas tabAtlas = TableManager.GetMapAtlasByID(atlas.id);
		if (tabAtlas == null)
		{
			return false;
		}
		for (int i = 0; i < tabAtlas.GetTaskCount(); i++)
		{
			int taskId = tabAtlas.GetTaskbyIndex(i);
			if (taskId > 0 && LobbyNetworkManager.playerMission.IsWaitingCollect(taskId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The atlas's maps that exist in the map table; 0 and -1 mark empty slots.
	/// </summary>
	private static List<Tab_Map> GetMaps(Tab_MapAtlas atlas)
	{
		List<Tab_Map> maps = new List<Tab_Map>();
		for (int i = 0; i < atlas.GetMapIDCount(); i++)
		{
			int mapId = atlas.GetMapIDbyIndex(i);
			if (mapId != 0 && mapId != -1)
			{
				Tab_Map tabMap = TableManager.GetMapByID(mapId);
				if (tabMap != null)
				{
					maps.Add(tabMap);
				}
			}
		}
		return maps;
	}

	private static bool CheckPlayerCondition(int condition, string param)
	{
		int value = 0;
		if (!string.IsNullOrEmpty(param))
		{
			int.TryParse(param.Trim(), out value);
		}
		switch (condition)
		{
			case CONDITION_NONE:
				return true;
			case CONDITION_LORD_LEVEL:
				return LobbyNetworkManager.playerInfo.GetLordLevel() >= value;
			case CONDITION_ATLAS_EXPLORED:
				return CountMapAtlarsProgress(TableManager.GetMapAtlasByID(value)) >= 100;
			case CONDITION_ACHIEVEMENT:
				return PlayerAchievement.Inst.IsFinishedAchievement(value);
		}
		return true;
	}
}
