/*
 * Keeps the player's defence raid history: decodes server entries, stores them newest first in a
 * list capped at 50, and turns that list into a flat text form and back. The text form starts with
 * a field count, then 16 '|'-separated fields per entry; loss tables inside a field use '#'-joined
 * key and value pairs, and enemy armies use 11 comma-separated numbers each. Server entries use
 * ',' between keys and values. RaidHistoryLogic owns two lists, all entries and new entries, which
 * share the same RaidHistoryData objects. An update made through one list is therefore seen in the
 * other.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;


/// <summary>
/// One enemy army, rebuilt from 11 consecutive numbers by SaveEnemyInfo.
/// </summary>
public class RaidArmyInfo
{
	public int armyId;
	public int heroPortrait;
	public int heroPower;
	public int heroLevel;
	public int attackPower;
	public int unit1Id;
	public int unit1Prefab;
	public int unit1Num;
	public int unit2Id;
	public int unit2Prefab;
	public int unit2Num;
	public RaidArmyInfo(int _armyId)
	{
		armyId = _armyId;
	}
}

#region RAID_HISTORY_DATA
	[System.Serializable]
	public class RaidHistoryData
	{
		public int raidTime = 0;
		public bool defenderWin;
		public string attackerName;
		public int attackerIcon = 0;
		public int attackerPower = 0;
		public int itemId = 0;
		public int itemCount = 0;
		/// <summary>
		/// Maps decoded by DecodeInfo or ReadFromString: keys are unit class ids (army maps) or
		/// resource type values, and values are counts.
		/// </summary>
		public Dictionary<int, int> armyLostMyself = new Dictionary<int, int>();
		public Dictionary<int, int> armyLostAttacker = new Dictionary<int, int>();
		public Dictionary<int, int> ResourcesLost = new Dictionary<int, int>();
		/// <summary>
		/// Raw comma-separated army text; SaveEnemyInfo parses it into enemyArmyDic.
		/// </summary>
		public string enemyArmyInfo;
		public Dictionary<int,RaidArmyInfo> enemyArmyDic = new Dictionary<int, RaidArmyInfo>();
		public int isrevenge = 0;
		public int isnew = 0;
		public string attacker_uuid;

		public int vipLevel = 0;
		public int lordLv = 0;

		public int bossKill = 0;
		public int hcSpent = 0;

		public string guildName;
		public string guildFlag;


		/// <summary>
		/// Must equal the number of '|' fields SaveAsString writes and ReadFromString reads: eight
		/// scalars, three maps, the army text, bossKill, hcSpent, guildName and guildFlag make 16.
		/// isrevenge, isnew, attacker_uuid and lordLv are not stored.
		/// </summary>
		public static int GetParamsCount()
		{
			return 16;
		}
		
		/// <summary>
		/// Joins pairs with '#' between keys and values alike: {3:10, 7:2} gives "3#10#7#2", and an
		/// empty map gives "".
		/// </summary>
		private string DictionaryToString(Dictionary<int, int> dict)
		{
			string retStr = string.Empty;
			int cnt = 0;
			foreach (KeyValuePair<int, int> kv in dict)
			{
				if (cnt > 0)
					retStr += "#";
				retStr += (kv.Key + "#" + kv.Value);
				
				cnt++;
			}

			return retStr;
		}

		public string SaveAsString()
		{
			return string.Empty + raidTime +  "|" + (defenderWin ? "1" : "0") + "|" + attackerName + "|" + attackerIcon
				+ "|" + vipLevel + "|" + attackerPower + "|" + itemId + "|" + itemCount
				+ "|" + DictionaryToString(armyLostMyself) + "|" + DictionaryToString(armyLostAttacker) + "|" + DictionaryToString(ResourcesLost) + "|" + enemyArmyInfo
				+ "|" + bossKill + "|" + hcSpent + "|" + guildName + "|" + guildFlag;
		}
		
		/// <summary>
		/// Reads 16 fields in the SaveAsString order starting at startIdx. Any field that is not a
		/// valid int makes int.Parse throw.
		/// </summary>
		public void ReadFromString(string[] strs, int startIdx)
		{
			raidTime = int.Parse(strs[startIdx++]);
			defenderWin = (int.Parse(strs[startIdx++]) == 1 ? true : false);
			attackerName = strs[startIdx++];
			attackerIcon = int.Parse(strs[startIdx++]);
			vipLevel = int.Parse(strs[startIdx++]);
			attackerPower = int.Parse(strs[startIdx++]);
			itemId = int.Parse(strs[startIdx++]);
			itemCount = int.Parse(strs[startIdx++]);
			
			string[] lostByMe = strs[startIdx++].Split(new char[] { '#' });
			// Splitting "3#10#7#2" gives four parts and two pairs. An empty field splits into one
			// empty part, so Length / 2 is 0 and nothing is added.
			for (int i = 0; i < lostByMe.Length / 2; i++)
			{
				armyLostMyself.Add(int.Parse(lostByMe[i * 2]), int.Parse(lostByMe[i * 2 + 1]));
			}
			
			string[] lostByEnemy = strs[startIdx++].Split(new char[] { '#' });
			for (int i = 0; i < lostByEnemy.Length / 2; i++)
			{
				armyLostAttacker.Add(int.Parse(lostByEnemy[i * 2]), int.Parse(lostByEnemy[i * 2 + 1]));
			}
			
			string[] resLost = strs[startIdx++].Split(new char[] { '#' });
			for (int i = 0; i < resLost.Length / 2; i++)
			{
				ResourcesLost.Add(int.Parse(resLost[i * 2]), int.Parse(resLost[i * 2 + 1]));
			}
			
			SaveEnemyInfo(strs[startIdx++]);
			bossKill = int.Parse(strs[startIdx++]);
			hcSpent = int.Parse(strs[startIdx++]);

			guildName = strs[startIdx++];
			guildFlag = strs[startIdx++];

		}

		/// <summary>
		/// Replaces the army map with one entry per full group of 11 numbers; a trailing partial
		/// group is dropped. For example, 25 numbers give 2 armies and the last 3 are ignored. A
		/// repeated army id makes Dictionary.Add throw.
		/// </summary>
		public void SaveEnemyInfo(string enemyInfo)
		{

			enemyArmyInfo = enemyInfo;
			enemyArmyDic.Clear();
			string[] armyInfoStrs = enemyArmyInfo.Split(new char[]{','});
			int idx = 11;
			for (int i = 0; i < armyInfoStrs.Length / idx; i++)
			{
				if(i * idx + 10 < armyInfoStrs.Length)
				{
					RaidArmyInfo info = new RaidArmyInfo(int.Parse(armyInfoStrs[i * idx ]));
					info.heroPortrait = int.Parse(armyInfoStrs[i * idx + 1 ]);
					info.heroPower = int.Parse(armyInfoStrs[i * idx + 2 ]);
					info.heroLevel = int.Parse(armyInfoStrs[i * idx + 3 ]);
					info.attackPower = int.Parse(armyInfoStrs[i * idx + 4 ]);
					info.unit1Id = int.Parse(armyInfoStrs[i * idx + 5 ]);
					info.unit1Prefab = int.Parse(armyInfoStrs[i * idx + 6 ]);
					info.unit1Num = int.Parse(armyInfoStrs[i * idx + 7 ]);
					info.unit2Id = int.Parse(armyInfoStrs[i * idx + 8 ]);
					info.unit2Prefab = int.Parse(armyInfoStrs[i * idx + 9 ]);
					info.unit2Num = int.Parse(armyInfoStrs[i * idx + 10]);
					enemyArmyDic.Add(info.armyId,info);
				}
			}

		}

		#region GetResult
		
		public int CalcTotalCount(Dictionary<int, int> dict)
		{
			int count = 0;
			foreach (var item in dict)
			{
				count += item.Value;
			}
			return count;			
		}

		/// <summary>
		/// Maps each class id key to its corps id and sums the counts whose corps id matches that
		/// of the given corps.
		/// </summary>
		public int CalcCorpsCount(Dictionary<int, int> dict, Actor.Corps corp)
		{
			int count = 0;
			foreach (var item in dict)
			{
				int corpsId = GlobalFunction.GetCorpsIdViaClassId (item.Key);
				if (corpsId == GlobalFunction.GetCorpsId (corp))
					count += item.Value;
			}

			return count;			
		}

		public int GetTotalLostCount()
		{
			return CalcTotalCount (armyLostMyself);
		}

		public int GetCorpsLostCount(Actor.Corps corp)
		{
			return CalcCorpsCount (armyLostMyself, corp);
		}
		
		public int GetTotalKillCount()
		{
			return CalcTotalCount (armyLostAttacker);
		}

		public int GetCorpsKillCount(Actor.Corps corp)
		{
			return CalcCorpsCount (armyLostAttacker, corp);
		}

		/// <summary>
		/// Sums the values whose key equals the resource type's int value. Since keys are unique,
		/// at most one entry counts.
		/// </summary>
		public int GetResourceLost(PlayerRes.RES_TYPE type)
		{
			int count = 0;
			foreach (var item in ResourcesLost)
			{
				if (item.Key == (int)type)
					count += item.Value;
			}
			
			return count;			
		}

		#endregion
		/// <summary>
		/// Reads comma-separated key,value pairs in place of the map's old contents: "1,5,2,7"
		/// gives {1:5, 2:7}. Pairs that fail to parse are skipped, and an unpaired last value is
		/// ignored.
		/// </summary>
		private void DecodeInfo(string str, Dictionary<int, int> dict)
		{
			dict.Clear();
			
			string[] subStr = str.Split(new char[]{','});
			if (subStr != null && subStr.Length > 0)
			{
				for (int i = 0; i < subStr.Length; i++)
				{
					if (i % 2 == 1)
					{
						int key = 0;
						int val = 0;
						if (int.TryParse(subStr[i-1], out key) && 
							int.TryParse(subStr[i], out val))
						{
							dict.Add(key, val);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// result_type 0 is read as a defender win. The armyinfo text holds the enemy losses in its
		/// first '|' part and the player's own losses in its second. Any further parts are ignored,
		/// and empty parts leave the map empty.
		/// </summary>
		public void FromSFSObject(ISFSObject data)
		{
			raidTime = data.GetInt("raidtime");
			defenderWin = (data.GetInt("result_type") == 0 ? true : false);
			
			string armyStr = data.GetUtfString("armyinfo");
			string[] armyStrList = armyStr.Split(new char[]{'|'});
			if (armyStrList != null && armyStrList.Length > 0)
			{
				for (int i = 0; i < armyStrList.Length; i++)
				{
					if (!string.IsNullOrEmpty(armyStrList[i]))
					{
						if (i == 0)
						{
							DecodeInfo(armyStrList[i], armyLostAttacker);
						}
						if (i == 1)
						{
							DecodeInfo(armyStrList[i], armyLostMyself);
						}
					}
				}
			}
			
			string resStr = data.GetUtfString("resinfo");
			DecodeInfo(resStr, ResourcesLost);
			
			attackerName = data.GetUtfString("attacker_name");
			attackerIcon = data.GetInt("attacker_heroid");
			attackerPower = data.GetInt("attacker_power");
			itemId = data.GetInt("item_id");
			itemCount = data.GetInt("item_count");
			enemyArmyInfo = data.GetUtfString("myArmyInfo");
			isrevenge = data.GetInt ("isrevenge");
			isnew = data.GetInt ("isnew");
			attacker_uuid = data.GetUtfString ("attacker_uuid");
			vipLevel = data.GetInt ("vipLevel");
			bossKill = data.GetInt ("bossKill");
			hcSpent = data.GetInt ("hcSpent");
			guildName = data.GetUtfString("guildName");
			guildFlag = data.GetUtfString("guildFlag");
			lordLv = data.GetInt ("lordLv");
			// Called last, so enemyArmyDic is built from the myArmyInfo text just read.
			SaveEnemyInfo(enemyArmyInfo);
		}
	}

	[System.Serializable]
	public class RaidHistoryDatas
	{
		/// <summary>
		/// Upper bound applied by Add; entries beyond it are removed from the end of the list.
		/// </summary>
		public static int MAX_RAID_HISTORY_NUM = 50;
		public List<RaidHistoryData> RaidHistoryDataList = new List<RaidHistoryData>();

		public string SaveAsString()
		{
			// Writes the field count first so ReadFromString knows the record width: no entries
			// gives "16", and N entries give 1 + 16N '|' parts.
			string retStr = string.Empty + RaidHistoryData.GetParamsCount();
			for (int i = 0; i < RaidHistoryDataList.Count; i++)
			{
				retStr += "|";
				retStr += RaidHistoryDataList[i].SaveAsString();
			}
			
			return retStr;
		}
		
		public void ReadFromString(string str)
		{

			RaidHistoryDataList.Clear();
			string[] subStrs = str.Split(new char[] { '|' });
			int paramsCount = int.Parse(subStrs[0]);
			// The remainder check accepts only 1 + 16N parts. For N = 2 there are 33 parts, 33 %
			// 16 is 1, and 33 / 16 runs the loop twice, reading from indexes 1 and 17. Any other
			// count leaves the list empty.
			if ((subStrs.Length%paramsCount) == 1)
			{
				for (int i = 0; i < subStrs.Length / paramsCount; i++)
				{
					RaidHistoryData newData = new RaidHistoryData();
					newData.ReadFromString(subStrs, i * paramsCount + 1);
					RaidHistoryDataList.Add(newData);
				}
			}
		}
		
		/// <summary>
		/// New data goes to the front, then the list is cut back to 50. When more than 50 entries
		/// arrive in one batch, the earliest inserted are the ones dropped, whatever their
		/// raidTime.
		/// </summary>
		public void Add(RaidHistoryData data)
		{
			if (data != null)
				RaidHistoryDataList.Insert(0, data);

			if (RaidHistoryDataList.Count > MAX_RAID_HISTORY_NUM)
			{
				RaidHistoryDataList.RemoveRange(MAX_RAID_HISTORY_NUM, 
				                                RaidHistoryDataList.Count - MAX_RAID_HISTORY_NUM);
			}
		}
		
		public void Clear()
		{
			if (RaidHistoryDataList != null)
			RaidHistoryDataList.Clear();
		}
		
		public RaidHistoryData GetData(int idx)
		{
			return RaidHistoryDataList[idx];
		}
		
		public int GetTotalCount()
		{
			return RaidHistoryDataList.Count;
		}
		
		public int GetDefenseWinCount()
		{
			int count = 0;
			for (int i = 0; i < RaidHistoryDataList.Count; i++)
			{
				if (RaidHistoryDataList[i].defenderWin)
					count += 1;
			}
			return count;
		}
		
		public int GetDefenseLoseCount()
		{
			int count = 0;
			for (int i = 0; i < RaidHistoryDataList.Count; i++)
			{
				if (!RaidHistoryDataList[i].defenderWin)
					count += 1;
			}
			return count;
		}

		public int GetUnitKillCount()
		{
			int count = 0;
			for (int i = 0; i < RaidHistoryDataList.Count; i++)
			{
				count += RaidHistoryDataList[i].GetTotalKillCount();
			}
			
			return count;
		}

		public int GetUnitLostCount()
		{
			int count = 0;
			for (int i = 0; i < RaidHistoryDataList.Count; i++)
			{
				count += RaidHistoryDataList[i].GetTotalLostCount();
			}
			
			return count;
		}

		public int GetResourceLost(PlayerRes.RES_TYPE type)
		{
			int count = 0;
			for (int i = 0; i < RaidHistoryDataList.Count; i++)
			{
				count += RaidHistoryDataList[i].GetResourceLost(type);
			}
			
			return count;
		}

		/// <summary>
		/// Swap sort into descending raidTime, newest first; entries with equal times may change
		/// order.
		/// </summary>
		public void SortByTime()
		{
			for (int i = 0; i < RaidHistoryDataList.Count - 1; i++)
			{
				for (int j = i+1; j<RaidHistoryDataList.Count;j++)
				{
					if (RaidHistoryDataList[i].raidTime < RaidHistoryDataList[j].raidTime)
					{
						RaidHistoryData tmp = RaidHistoryDataList[i];
						RaidHistoryDataList[i] = RaidHistoryDataList[j];
						RaidHistoryDataList[j] = tmp;
					}
				}
			}
		}
	}
#endregion



public class RaidHistoryLogic
{
	/// <summary>
	/// All received entries; m_newRaidHistoryDatas holds the subset flagged isnew, as the same
	/// objects.
	/// </summary>
	public static RaidHistoryDatas m_raidHistoryDatas = new RaidHistoryDatas();
	public static RaidHistoryDatas m_newRaidHistoryDatas = new RaidHistoryDatas();

	/// <summary>
	/// Set to true when any stored entry is new. HandleRaidHistory only sets it to true, and Init
	/// leaves it as it is.
	/// </summary>
	public static bool ShowHistoryFlag = false;

	public static void Init()
	{
		m_raidHistoryDatas.Clear();
		m_newRaidHistoryDatas.Clear();
	}

	/// <summary>
	/// Each received entry is added to the full list and, when isnew is 1, to the new list. Both
	/// lists are then sorted newest first. Entries are appended to what is already stored, so
	/// existing entries are kept.
	/// </summary>
	public static void HandleRaidHistory(ISFSObject dt)
	{
		ISFSArray dataArr = dt.GetSFSArray("raidhistory");
		for (int i = 0; i < dataArr.Size(); i++)
		{
			RaidHistoryData data = new RaidHistoryData();
			ISFSObject sfsObj = dataArr.GetSFSObject(i);
			data.FromSFSObject(sfsObj);
			m_raidHistoryDatas.Add(data);
			if(data.isnew == 1)
			{
				m_newRaidHistoryDatas.Add(data);
			}
		}
		m_raidHistoryDatas.SortByTime();
		m_newRaidHistoryDatas.SortByTime();
		foreach(var hisData in m_raidHistoryDatas.RaidHistoryDataList)
		{
			if(hisData.isnew == 1)
			{
				ShowHistoryFlag = true;
				break;
			}
		}
	}

	/// <summary>
	/// Matches stored entries by attacker uuid and raid time and copies the reply's result into
	/// isrevenge for every match. The new list sees the change too, because it shares the same
	/// objects.
	/// </summary>
	public static void HandleRaidHistorySingle(ISFSObject dt)
	{
		string attacker_uuid = dt.GetUtfString("uuid");
		int raidtime = dt.GetInt("date");
		int isrevenge = dt.GetInt("result");
		foreach(var hisData in m_raidHistoryDatas.RaidHistoryDataList)
		{
			if(hisData.attacker_uuid.Equals(attacker_uuid) && hisData.raidTime == raidtime)
			{
				hisData.isrevenge = isrevenge;
			}
		}
	}
}
