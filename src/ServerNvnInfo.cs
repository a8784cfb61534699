/*
 * Caches server NVN map-atlas records keyed by atlas id and answers queries about them: status,
 * times, map id, war index, per-node details and each force's share of nodes. Records enter
 * through AddServerNvnInfo, and UpdateServerNvnNodeInfo then replaces the node list of an atlas
 * that is already cached. Most getters fall back to None, 0 or null for unknown ids. Credit
 * rewards combine a force's node share with a per-map cap from the map tables.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;

public class ServerNvnInfo
{
	private Dictionary<int, NwServerNvnInfo> mapAtlasInfoList = new Dictionary<int, NwServerNvnInfo>();

	/// <summary>
	/// Returns the live dictionary, so any change a caller makes shows up here.
	/// </summary>
	public Dictionary<int, NwServerNvnInfo> GetMapAtlasInfoList()
	{
		return mapAtlasInfoList;
	}

	public void ClearServerNvnInfo()
	{
		mapAtlasInfoList.Clear();
	}

	/// <summary>
	/// An atlas already present keeps its first record; later records with the same m_mapatlas are
	/// dropped, not merged.
	/// </summary>
	public void AddServerNvnInfo(NwServerNvnInfo nvnInfo)
	{
		if (!mapAtlasInfoList.ContainsKey(nvnInfo.m_mapatlas))
		{
			mapAtlasInfoList.Add(nvnInfo.m_mapatlas, nvnInfo);
		}
	}

	/// <summary>
	/// Returns false and changes nothing when the atlas is not cached. Dictionary.Add throws if two
	/// array entries share a nodeid.
	/// </summary>
	public bool UpdateServerNvnNodeInfo(int atlarsId, int warindex, ISFSArray arrayData)
	{
		if (mapAtlasInfoList.ContainsKey(atlarsId))
		{
			mapAtlasInfoList[atlarsId].nodeInfoList.Clear();
			for (var i = 0; i < arrayData.Size(); i++)
			{
				var sFSObject = arrayData.GetSFSObject(i);
				var nwServerNvnNodeInfo = new NwServerNvnNodeInfo();
				nwServerNvnNodeInfo.FromSfsObject(sFSObject);
				mapAtlasInfoList[atlarsId].nodeInfoList.Add(nwServerNvnNodeInfo.nodeid, nwServerNvnNodeInfo);
			}
			return true;
		}
		return false;
	}

	public Global.NvnState GetMapAtlasState(int atlasId)
	{
		if (mapAtlasInfoList.ContainsKey(atlasId))
		{
			var nwServerNvnInfo = mapAtlasInfoList[atlasId];
			// The key came from m_mapatlas when the record was added, so this fails only if that
			// field was changed afterwards.
			if (nwServerNvnInfo.m_mapatlas == atlasId)
			{
				return (Global.NvnState)nwServerNvnInfo.m_status;
			}
		}
		return Global.NvnState.None;
	}

	public bool CheckCanExploreNVN(int atlasID)
	{
		if (mapAtlasInfoList.ContainsKey(atlasID))
		{
			var nwServerNvnInfo = mapAtlasInfoList[atlasID];
			// The atlas counts as explorable only when the player-side NVN data has an entry for
			// this atlas and the server's current war index.
			if (LobbyNetworkManager.playerNvnInfo.GetNwPlayerNvnInfo(atlasID, nwServerNvnInfo.m_warindex) != null)
			{
				return true;
			}
		}
		return false;
	}

	public long GetMapAtlasFightingTime(int atlasId)
	{
		if (mapAtlasInfoList.ContainsKey(atlasId))
		{
			var nwServerNvnInfo = mapAtlasInfoList[atlasId];
			if (nwServerNvnInfo.m_mapatlas == atlasId)
			{
				return nwServerNvnInfo.m_fighttime;
			}
		}
		return 0L;
	}

	public long GetMapAtlasExploreTime(int atlasId)
	{
		if (mapAtlasInfoList.ContainsKey(atlasId))
		{
			var nwServerNvnInfo = mapAtlasInfoList[atlasId];
			if (nwServerNvnInfo.m_mapatlas == atlasId)
			{
				return nwServerNvnInfo.m_exploretime;
			}
		}
		return 0L;
	}

	public int GetMapAtlasMapId(int atlasId)
	{
		if (mapAtlasInfoList.ContainsKey(atlasId))
		{
			var nwServerNvnInfo = mapAtlasInfoList[atlasId];
			if (nwServerNvnInfo.m_mapatlas == atlasId)
			{
				return nwServerNvnInfo.m_mapid;
			}
		}
		return 0;
	}

	public int GetMapAtlasWarIndex(int atlasId)
	{
		if (mapAtlasInfoList.ContainsKey(atlasId))
		{
			var nwServerNvnInfo = mapAtlasInfoList[atlasId];
			if (nwServerNvnInfo.m_mapatlas == atlasId)
			{
				return nwServerNvnInfo.m_warindex;
			}
		}
		return 0;
	}

	public NwServerNvnInfo GetNwServerNvnInfo(int atlasId)
	{
		if (mapAtlasInfoList.ContainsKey(atlasId))
		{
			return mapAtlasInfoList[atlasId];
		}
		return null;
	}

	public Dictionary<int, NwServerNvnNodeInfo> GetNodeInfoDic(int atlarsId, int warindex)
	{
		if (mapAtlasInfoList.ContainsKey(atlarsId))
		{
			return mapAtlasInfoList[atlarsId].nodeInfoList;
		}
		return null;
	}

	/// <summary>
	/// Share of all forces' nodes held by forceIndex. For example, counts 2, 3 and 5 give 2/10 =
	/// 0.2 for force 0, and an index outside 0 to MaxForceNum-1 yields 0.
	/// </summary>
	public float GetForceRangeRatio(int atlasId, int forceIndex)
	{
		var nwServerNvnInfo = GetNwServerNvnInfo(atlasId);
		var num = 0;
		var num2 = 0;
		for (var i = 0; i < Global.MaxForceNum; i++)
		{
			if (i == forceIndex)
			{
				num = nwServerNvnInfo.forceNodecount[i];
			}
			num2 += nwServerNvnInfo.forceNodecount[i];
		}
		var num3 = (float)num / (float)num2;
		return num3;
	}

	public float GetForceRangeValue(int atlasId, int forceIndex)
	{
		var nwServerNvnInfo = GetNwServerNvnInfo(atlasId);
		var num = 0;
		for (var i = 0; i < Global.MaxForceNum; i++)
		{
			if (i == forceIndex)
			{
				num = nwServerNvnInfo.forceNodecount[i];
			}
		}
		var result = (float)num * (float)Global.NvnNodeForceValue;
		return result;
	}

	public float GetTotalRange(int atlasId)
	{
		var nwServerNvnInfo = GetNwServerNvnInfo(atlasId);
		return (nwServerNvnInfo != null) ? nwServerNvnInfo.GetTotalRange() : 0f;
	}

	public float GetForceVitalityRatio(int atlasId, int forceIndex)
	{
		var nwServerNvnInfo = GetNwServerNvnInfo(atlasId);
		return GetForceVitalityRatio(nwServerNvnInfo, forceIndex);
	}

	/// <summary>
	/// Turns a small share into a high multiplier. With 2 of 10 nodes, f = 0.8, f cubed is 0.512,
	/// and 0.5 + 3.5 × 0.512 = 2.292, which rounds to 2.3. Shares from 1 down to 0 give values from
	/// 0.5 up to 4.0.
	/// </summary>
	public static float GetForceVitalityRatio(NwServerNvnInfo info, int forceIndex)
	{
		var num = 0;
		var num2 = 0;
		for (var i = 0; i < Global.MaxForceNum; i++)
		{
			if (i == forceIndex)
			{
				num = info.forceNodecount[i];
			}
			num2 += info.forceNodecount[i];
		}
		var f = 1f - (float)num / (float)num2;
		var f2 = Mathf.Pow(f, 3f);
		var num3 = 0.5f + 3.5f * f2;
		num3 = Mathf.Round(num3 * 10f) / 10f;
		return num3;
	}

	public int GetCreditsByForceValue(int atlasId, int forceIndex, bool isWin)
	{
		var nwServerNvnInfo = GetNwServerNvnInfo(atlasId);
		var num = 0;
		var num2 = 0;
		for (var i = 0; i < Global.MaxForceNum; i++)
		{
			if (i == forceIndex)
			{
				num = nwServerNvnInfo.forceNodecount[i];
			}
			num2 += nwServerNvnInfo.forceNodecount[i];
		}
		// Both counts become force values before the per-map cap is applied, so the cap is
		// compared in force units.
		num2 *= Global.NvnNodeForceValue;
		num *= Global.NvnNodeForceValue;
		var forceRewardParam = GetForceRewardParam(nwServerNvnInfo.m_mapid);
		// Example: a force value of 20 out of 100 with a cap of 50 gives f = 0.8 and a multiplier
		// of 2.29 after rounding to two places. A win then pays round(45.8) = 46 and a loss
		// round(13.74) = 14. A cap of 0 gives f = 1 and a multiplier of 4, which pays 80 or 24.
		var f = 1f - (float)Mathf.Min(num, forceRewardParam) / (float)num2;
		var num3 = Mathf.Pow(f, 3f);
		var num4 = 0.5 + 3.5 * num3;
		num4 = System.Math.Round(num4, 2);
		var result = 0;
		if (isWin)
		{
			result = int.Parse(System.Math.Round(20.0 * num4).ToString());
		}
		else
		{
			result = int.Parse(System.Math.Round(6.0 * num4).ToString());
		}
		return result;
	}

	/// <summary>
	/// Reads ForceRewardPar from the map's template; returns 0 when either the map or its template
	/// is missing.
	/// </summary>
	private static int GetForceRewardParam(int mapid)
	{
		var mapByID = TableManager.GetMapByID(mapid);
		if (mapByID != null)
		{
			var mapTempletByID = TableManager.GetMapTempletByID(mapByID.MapTempletID);
			if (mapTempletByID != null)
			{
				var forceRewardPar = mapTempletByID.ForceRewardPar;
				return forceRewardPar;
			}
		}
		return 0;
	}
}
