/*
 * Builds per-job and per-class lookups of relics and skills from the item tables and the player's
 * owned items, and routes server item replies into PlayerItem, analytics and any open UI panels.
 * Each lookup follows the same chain: an item book gives unit ids, each unit id gives a replace
 * item list, and each list entry resolves to a suite item (relics) or a reinforced item (skills)
 * whose main item is matched. The lookups live in static dictionaries shared by all callers.
 * ReadSkillList and ReadRelicList clear their maps before any rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;
using VelbeRio.Table;

/// <summary>
/// Holds the relics that belong to one class; AddAvailableRelic fills m_relicList and keeps one
/// entry per relic id.
/// </summary>
public class ClassSacristy
{
	public int classId;
	public int className;
	public List<Relic> m_relicList = new List<Relic>();
}

/// <summary>
/// Holds the relics grouped under one job type. AddJobSacristy appends to this list without
/// checking for duplicates.
/// </summary>
public class JobSacristy
{
	public List<Relic> m_relickList = new List<Relic>();
}

/// <summary>
/// Holds the skills grouped under one job type; AddJobSkill keeps one entry per skill id.
/// </summary>
public class JobSkill
{
	public List<SkillItem> m_skillList = new List<SkillItem>();
}

public class ItemLogic
{
	/// <summary>
	/// Cleared by ReadRelicList.
	/// </summary>
	public static Dictionary<int, ClassSacristy> m_classSacristyMap = new Dictionary<int, ClassSacristy>();
	/// <summary>
	/// Job type to relics, filled by AddAvailableRelic through AddJobSacristy and cleared by
	/// ReadRelicList.
	/// </summary>
	public static Dictionary<int, JobSacristy> m_jobSacristyMap = new Dictionary<int, JobSacristy>();
	/// <summary>
	/// Book unit id to the distinct positive ClassType values of the relic books where a matching
	/// relic was found; filled by AddStatistics.
	/// </summary>
	public static Dictionary<int, List<int>> m_bookUnitStatistics_ClassId = new Dictionary<int, List<int>>();
	/// <summary>
	/// Book unit id to the distinct positive JobType values of the same books, in parallel with the
	/// class map.
	/// </summary>
	public static Dictionary<int, List<int>> m_bookUnitStatistics_JobId = new Dictionary<int, List<int>>();

	/// <summary>
	/// Compared with Tab_ItemBook.BookType: books of value 1 are walked for relics and books of
	/// value 0 for skills.
	/// </summary>
	public static int RelicBookType = 1;
	public static int SkillBookType = 0;
	/// <summary>
	/// Job type to the player's skills; rebuilt from scratch by each ReadSkillList call.
	/// </summary>
	public static Dictionary<int, JobSkill> m_jobSkillMap = new Dictionary<int, JobSkill>();

	
	/// <summary>
	/// Job type to the distinct main item ids of level 1, rank 1 relics from relic books; built by
	/// BuildJobSacristyDictionay.
	/// </summary>
	public static Dictionary<int, List<int>> s_sactisty_job = new Dictionary<int, List<int>>();

	/// <summary>
	/// Builds only while the map is empty, so later calls keep the first result and table changes
	/// are not picked up. Ids of zero or less and missing table rows are skipped at each step of
	/// the book, replace list, suite item and item chain.
	/// </summary>
	public static void BuildJobSacristyDictionay()
	{
		if (s_sactisty_job.Count == 0)
		{
			Dictionary<int, Tab_ItemBook> books = TableManager.GetItemBook();
			foreach (KeyValuePair<int, Tab_ItemBook> kv in books)
			{
				Tab_ItemBook book = kv.Value;

				if (book.BookType != RelicBookType)
					continue;

				int job = book.JobType;
				for (int listIdx = 0; listIdx < book.GetBookUnitIDCount(); listIdx++)
				{
					int unit_id = book.GetBookUnitIDbyIndex(listIdx);
					if (unit_id <= 0)
						continue;

					Tab_ReplaceItemList replace_list = TableManager.GetReplaceItemListByID(unit_id);
					if (replace_list == null)
						continue;
					
					for (int l = 0; l < replace_list.GetListUnitIDCount(); l++)
					{
						int replace_item_id = replace_list.GetListUnitIDbyIndex(l);
						if (replace_item_id <= 0)
							continue;
						
						Tab_SuiteItem suit_item = TableManager.GetSuiteItemByID (replace_item_id);
						if (suit_item == null)
							continue;

						Tab_Item item = TableManager.GetItemByID (suit_item.MainItem);
						if (item == null)
							continue;
						// Only the base level 1, rank 1 item enters the map. If suite item 50 has
						// MainItem 300 and item 300 has LV 1 and Rank 1, then 300 is added once
						// under the book's JobType.
						if (item.LV == 1 && item.Rank == 1)
						{
							List<int> sactisty = null;
							if (!s_sactisty_job.TryGetValue(job, out sactisty))
							{
								sactisty = new List<int>();
								s_sactisty_job.Add(job, sactisty);
							}
							
							if (!sactisty.Contains(suit_item.MainItem))
								sactisty.Add(suit_item.MainItem);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// For each skill book, each reinforced item in each replace list is tested against every skill
	/// id the player holds. Matching pairs are added to the book's job through AddJobSkill.
	/// </summary>
	public static void ReadSkillList()
	{
		List<int> itemIdList = PlayerItem.Inst.GetSkill();
		m_jobSkillMap.Clear ();
		
		Dictionary<int, Tab_ItemBook> books = TableManager.GetItemBook();
		foreach (KeyValuePair<int, Tab_ItemBook> kv in books)
		{
			Tab_ItemBook book = kv.Value;
			if (book.BookType != SkillBookType)
				continue;
			
			for (int listIdx = 0; listIdx < book.GetBookUnitIDCount(); listIdx++)
			{
				int unit_id = book.GetBookUnitIDbyIndex(listIdx);
				if (unit_id < 0)
					continue;
				
				Tab_ReplaceItemList replace_list = TableManager.GetReplaceItemListByID(unit_id);
				if (replace_list == null)
					continue;
				
				bool found = false;
				for (int l = 0; l < replace_list.GetListUnitIDCount(); l++)
				{
					int replace_item_id = replace_list.GetListUnitIDbyIndex(l);
					Tab_ReinforcedItem reinforced_item = TableManager.GetReinforcedItemByID (replace_item_id);
					if (reinforced_item == null)
						continue;
					
					for(int i = 0; i < itemIdList.Count; i ++)
					{
						int itemId = itemIdList[i];
						bool find = false;
						// find == true means "skip". A player item is kept if it equals MainItem
						// or appears among the target items. With MainItem 100, targets {101, 102}
						// and player items {100, 102, 200}, items 100 and 102 are added and 200 is
						// skipped.
						if(itemId != reinforced_item.MainItem)
						{
							find = true;
							for (int target=0; target<reinforced_item.GetTargetItemCount(); target++)
							{
								if(reinforced_item.GetTargetItembyIndex(target) == itemId)
								{
									find = false;
									break;
								}
							}
						}
						
						if(find == true)
						{
							continue;
						}
						
						// The same skill id can match several reinforced items. AddJobSkill keeps
						// only the first, so its reinforcedId and bookUnitId come from the first
						// match in table order.
						SkillItem skill = new SkillItem();
						skill.id = itemId;
						skill.reinforcedId = replace_item_id;
						skill.bookUnitId = unit_id;
						
						AddJobSkill(book.JobType, skill);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Creates the job entry on first use and otherwise appends only if no skill with the same id
	/// is already listed for that job.
	/// </summary>
	public static void AddJobSkill(int jobId, SkillItem skill)
	{
		if(m_jobSkillMap.ContainsKey(jobId) == true)
		{
			if(IsAlreadyInList(skill.id, m_jobSkillMap[jobId].m_skillList) == false)
			{
				m_jobSkillMap[jobId].m_skillList.Add(skill);
			}
		}
		else
		{
			JobSkill newJobSkill = new JobSkill();
			newJobSkill.m_skillList.Add(skill);
			m_jobSkillMap[jobId] = newJobSkill;
		}
	}
	
	/// <summary>
	/// Resets all four relic maps so the next AddAvailableRelic calls rebuild them from nothing.
	/// </summary>
	public static void ReadRelicList ()
	{
		List<int> relicList = PlayerItem.Inst.GetSacristy ();
		m_classSacristyMap.Clear ();
		m_jobSacristyMap.Clear ();
		m_bookUnitStatistics_ClassId.Clear ();
		m_bookUnitStatistics_JobId.Clear ();
	}
	
	/// <summary>
	/// Walks relic books of the given class and, for each book unit, looks for the first suite item
	/// whose MainItem the player owns (relicList). Each match is added to the class sacristy if its
	/// id is new, added to the job map, and counted in the unit statistics.
	/// </summary>
	public static void AddAvailableRelic(int classId, List<int> relicList, ref ClassSacristy sacristy)
	{


		Dictionary<int, Tab_ItemBook> books = TableManager.GetItemBook();
		foreach (KeyValuePair<int, Tab_ItemBook> kv in books)
		{
			Tab_ItemBook book = kv.Value;
			
			if (book.BookType != ItemLogic.RelicBookType)
				continue;
			
			if (book.ClassType != classId)
				continue;


			for (int listIdx = 0; listIdx < book.GetBookUnitIDCount(); listIdx++)
			{
				int unit_id = book.GetBookUnitIDbyIndex(listIdx);
				if (unit_id <= 0)
					continue;
				
				Tab_ReplaceItemList replace_list = TableManager.GetReplaceItemListByID(unit_id);
				if (replace_list == null)
					continue;
				
				bool found = false;

				for (int l = 0; l < replace_list.GetListUnitIDCount(); l++)
				{
					int replace_item_id = replace_list.GetListUnitIDbyIndex(l);
					if (replace_item_id <= 0)
						continue;

					Tab_SuiteItem suit_item = TableManager.GetSuiteItemByID (replace_item_id);
					if (suit_item == null)
						continue;
					
					// Once an owned item matches, both loops stop through found, so each book unit
					// contributes at most one relic even when several entries match.
					for(int i = 0; i < relicList.Count; i ++)
					{
						int itemId = relicList[i];
						if(itemId != suit_item.MainItem)
						{
							continue;
						}
						
						Relic relic = new Relic();
						relic.id = itemId;
						relic.suitItemId = replace_item_id;
						relic.bookUnitId = unit_id;
						
						if(IsAlreadyInList(itemId, sacristy.m_relicList) == false)
						{
							sacristy.m_relicList.Add(relic);
						}
						
						// Called even when the class list already holds this id, so the job list
						// can hold the same relic more than once if it is reached through several
						// books.
						AddJobSacristy(book.JobType, relic);
						
						found = true;
						AddStatistics(unit_id, book);
						break;
					}
					
					if (found)
					{
						break;
					}
				}
			}
		}

	}
	
	
	/// <summary>
	/// Creates the job entry on first use; unlike AddJobSkill it never checks for an existing id.
	/// </summary>
	private static void AddJobSacristy(int jobId, Relic relic)
	{
		if(m_jobSacristyMap.ContainsKey(jobId) == true)
		{
			m_jobSacristyMap[jobId].m_relickList.Add(relic);
		}
		else
		{
			JobSacristy newJobSacristy = new JobSacristy();
			newJobSacristy.m_relickList.Add(relic);
			m_jobSacristyMap[jobId] = newJobSacristy;
		}
	}
	
	/// <summary>
	/// Linear scan by id; returns false on an empty list.
	/// </summary>
	private static bool IsAlreadyInList(int relicId, List<Relic> relicList)
	{
		for(int i = 0; i < relicList.Count; i ++)
		{
			if(relicList[i].id == relicId)
			{
				return true;
			}
		}
		
		return false;
	}
	
	private static bool IsAlreadyInList(int skillId, List<SkillItem> skillList)
	{
		for(int i = 0; i < skillList.Count; i ++)
		{
			if(skillList[i].id == skillId)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Linear scan for an exact value; used to keep the statistics lists free of repeats.
	/// </summary>
	private static bool IsAlreadyInIntList(int param, List<int> paramList)
	{
		for(int i = 0; i < paramList.Count; i ++)
		{
			if(paramList[i] == param)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Records which class and job types reached a book unit. The first sighting of a unit id
	/// creates its entry even when the type is zero or negative, so an entry can exist with an
	/// empty list.
	/// </summary>
	private static void AddStatistics(int bookUnitId, Tab_ItemBook itemBook)
	{
		if(bookUnitId <= 0)
		{
			return;
		}
		
		if(m_bookUnitStatistics_ClassId.ContainsKey(bookUnitId) == true)
		{
			if(itemBook.ClassType > 0 && IsAlreadyInIntList(itemBook.ClassType, m_bookUnitStatistics_ClassId[bookUnitId]) == false)
			{
				m_bookUnitStatistics_ClassId[bookUnitId].Add(itemBook.ClassType);
			}
		}
		else
		{
			List<int> list = new List<int>();
			if(itemBook.ClassType > 0)
			{
				list.Add(itemBook.ClassType);
			}

			m_bookUnitStatistics_ClassId[bookUnitId] = list;
		}
		
		if(m_bookUnitStatistics_JobId.ContainsKey(bookUnitId) == true)
		{
			if(itemBook.JobType > 0 && IsAlreadyInIntList(itemBook.JobType, m_bookUnitStatistics_JobId[bookUnitId]) == false)
			{
				m_bookUnitStatistics_JobId[bookUnitId].Add(itemBook.JobType);
			}
		}
		else
		{
			List<int> list = new List<int>();
			if(itemBook.JobType > 0)
			{
				list.Add(itemBook.JobType);
			}
			
			m_bookUnitStatistics_JobId[bookUnitId] = list;
		}
	}
	
	/// <summary>
	/// Each Handle method below logs the raw payload dump only when itemDebug is on, then applies
	/// it.
	/// </summary>
	public static void HandleItemInfo(ISFSObject dt)
	{
		if (DebugController.Inst.itemDebug)
			Debug.Log("HandleItemInfo " + dt.GetDump());

		PlayerItem.Inst.FromSFSObject(dt);
	}

	public static void HandleSacristy(ISFSObject dt)
	{
		
		if (DebugController.Inst.itemDebug)
			Debug.Log("HandleSacristy " + dt.GetDump());

		// The reply carries two nested objects, the sacristy contents and their counts, which are
		// applied in that order.
		PlayerItem.Inst.SacristyFromSFSObject(dt.GetSFSObject("sacristy"));
		PlayerItem.Inst.SacristyCountFromSFSObject(dt.GetSFSObject("sacristycount"));
	}
	
	public static void HandleSkill(ISFSObject dt)
	{
		if (DebugController.Inst.itemDebug)
			Debug.Log("HandleSkill " + dt.GetDump());

		PlayerItem.Inst.SkillFromSFSObject(dt);
	}
	
	public static void HandleTreasure(ISFSObject dt)
	{
		if (DebugController.Inst.itemDebug)
			Debug.Log("HandleTreasure " + dt.GetDump());

		PlayerItem.Inst.TreasureFromSFSObject(dt);
	}
	
	public static void HandleItemMaterial(ISFSObject dt)
	{
		if (DebugController.Inst.itemDebug)
			Debug.Log("HandleItemMaterial " + dt.GetDump());

		PlayerItem.Inst.MaterialFromSFSObject(dt);
		// Refreshes the limit attribute panel only when it exists and is active in the hierarchy,
		// so a hidden panel is left as it is.
		if(UIHeroLimitAttribute.Active && UIHeroLimitAttribute.Active.gameObject.activeInHierarchy)
			UIHeroLimitAttribute.Active.RefeshUIWhenResOrItemChange();
	}
	
	public static void HandleSuiteItem(ISFSObject dt)
	{
		if (DebugController.Inst.itemDebug)
			Debug.Log("HandleSuiteItem " + dt.GetDump());

		// Only an OK result sends the relic upgrade event, using the item's SaveID and LV. An
		// unknown relicId sends nothing.
		ItemSuiteResult result = (ItemSuiteResult)dt.GetInt("result");
		if (result == ItemSuiteResult.OK)
		{
			int relicId = dt.GetInt("relicId");
			Tab_Item item = TableManager.GetItemByID(relicId);
			if (item != null) AnalyticsManager.LogEventRelicUpgrade(item.SaveID, item.LV);
		}
	}
	
	public static void HandleReinforcedItem(ISFSObject dt)
	{
		if (DebugController.Inst.itemDebug)
			Debug.Log("HandleReinforcedItem " + dt.GetDump());

		// Player info is applied only when the reply includes it; the hard currency spend is
		// logged only for a positive cost.
		ISFSObject playerInfo = dt.GetSFSObject("pInfo");
		if (playerInfo != null)
			LobbyNetworkManager.playerInfo.FromSFSObject(playerInfo);
		
		int hcCost = dt.GetInt("hcCost");
		if (hcCost > 0)
			AnalyticsManager.HardCurrencyConsume("skill_merge", 1, hcCost);

		ItemReinforcedResult result= (ItemReinforcedResult)dt.GetInt("result");
		// These panel refreshes run whatever value result holds, each guarded by the panel being
		// present and active.
		if (UITrainControl.Active && UITrainControl.Active.gameObject.activeInHierarchy)
		{
			UITrainControl.Active.RefreshSkillSprite();
		}

		if (UIUnitSkillControl.Active && UIUnitSkillControl.Active.gameObject.activeInHierarchy)
		{

			UIUnitSkillControl.Active.StartLvUpEffect();
		}

		if (UIUnitGeneral.Active && UIUnitGeneral.Active.gameObject.activeInHierarchy)
			UIUnitGeneral.Active.RefreshTroop();

		// The skill-up event is sent only when its key is present; isFirst depends only on whether
		// the first-skill-up key exists, not on its value.
		if (dt.ContainsKey("td_hero_skillUp"))
		{
			bool isFirst = dt.ContainsKey("td_hero_firstSkillUp");
			AnalyticsManager.LogEvent_Hero_SkillUp (isFirst);
		}
	}
	
	public static void HandleLottery(ISFSObject dt)
	{
		if (DebugController.Inst.itemDebug)
			Debug.Log("HandleLottery " + dt.GetDump());

		int hcCost = dt.GetInt("hcCost");
		if (hcCost > 0)
			AnalyticsManager.HardCurrencyConsume("skill_lottery", 1, hcCost);

		SkillLotteryResult result = (SkillLotteryResult)dt.GetInt("result");
		ISFSObject lottery = dt.GetSFSObject("lottery");
		PlayerItem.Inst.LotteryFromSFSObject(lottery);
	}
	
	public static void HandleEquipItem(ISFSObject dt)
	{
		if (DebugController.Inst.itemDebug)
			Debug.Log("HandleEquipItem " + dt.GetDump());

		ArmyTroopEquipResult result= (ArmyTroopEquipResult)dt.GetInt("result");
		// Troop data is applied for both the Ok and Item results; an unknown troop id leaves
		// everything unchanged.
		if (result == ArmyTroopEquipResult.Ok || result == ArmyTroopEquipResult.Item)
		{
			ISFSObject dataObj = dt.GetSFSObject("armytroop");
			int troopId = dt.GetInt("armytroopId");
			NwArmyTroop troop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(troopId);
			if( troop != null)
			{
				troop.FromSFSObject(dataObj);
				
				if(UITrainControl.Active)
				{
					List<UITrainControl.TrainUnitData> listData = UITrainControl.Active.GetAttributeDataList();

					if (listData != null)
					{
						// Copies the new sacristy id and count into every training list entry
						// whose DBSaveId matches the troop's unit attribute, so the list stays in
						// step with the troop.
						foreach (var data in listData)
						{
							var attrData = TableManager.GetUnitAttributeByID((int)troop.m_UnitAttributeid);
							
							if (attrData!= null && data.data.DBSaveId == attrData.DBSaveId)
							{
								data.itemSacristyId = troop.itemSacristyId;
								data.itemSacristyCount = troop.itemSacristyCount;
							}
						}
					}

					// The panel's own equip handler runs only when the attribute it currently
					// shows belongs to this troop.
					var _UnitAttribute = UITrainControl.Active.GetAttributeData();
					if(_UnitAttribute != null && _UnitAttribute.Id == troop.m_UnitAttributeid) 
						UITrainControl.Active.HandleEquipItem(troop);
				}
			}
		}
	}
}
