/*
 * Drives the raid history popup, which switches among three panels: a summary of newly recorded
 * raids, a list of all raids, and a detail view of one raid. Opening starts at the summary. If no
 * new records are waiting, it goes straight to the list. The data comes from the static
 * RaidHistoryLogic collections. m_newRaidHistoryDatas feeds the summary and is cleared once shown.
 * m_raidHistoryDatas is sorted by time and feeds the list and the detail view. Each list row
 * stores its record index as a string on its buttons, and the string-taking handlers parse it back
 * to index RaidHistoryDataList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiRaidHistory : UIControl
{
	/// <summary>
	/// Points at the last instance that ran InitUIData; ReleaseUIData does not reset it.
	/// </summary>
	public static UiRaidHistory Active = null;

	public GameObject Summary;

	public GameObject RaidList;

	/// <summary>
	/// Row template cloned by RefreshRaidList. It is switched on only while clones are made, so
	/// clones start active, and it is switched off once the list is filled.
	/// </summary>
	public GameObject RaidListItem;

	public GameObject RaidRecordNone;

	public GameObject RaidRecordList;

	public GameObject RaidDetail;

	private int shieldShopId = 120;

	/// <summary>
	/// Keeps its initial value of 1, because InitUIData's dbIndex parameter is not stored in it;
	/// OpenShieldBuy passes it with shieldShopId.
	/// </summary>
	private int dbIndex = 1;

	/// <summary>
	/// Pool of cloned rows kept in step with the record list, so row i shows record i. Rows past
	/// the current record count are hidden for reuse rather than destroyed.
	/// </summary>
	private List<GameObject> RaidListItemInstance = new List<GameObject>();

	public override void InitUIData(int fhId, int dbIndex)
	{
		base.InitUIData(fhId, dbIndex);
		Active = this;
		// Paired with the false call in ReleaseUIData; the two must stay matched.
		RefreshOperationIgnore(true);
		OpenSummary();
	}

	public override void ReleaseUIData()
	{
		base.ReleaseUIData();
		RefreshOperationIgnore(false);
	}

	private void Update()
	{
	}

	private void CloseRaidHistory()
	{
		// Closes the popup both through the UI manager and through UIShowSequence, so the display
		// sequence also drops it.
		GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_POPUP_RAID_HISTORY_LIST, true);
		UIShowSequence.CloseUI(UIInfo.UI_POPUP_RAID_HISTORY_LIST);
	}

	/// <summary>
	/// Shows only the panel passed in and hides the other two; passing any other object hides all
	/// three.
	/// </summary>
	private void OpenReminderContent(GameObject obj)
	{
		Summary.SetActive(obj == Summary);
		RaidList.SetActive(obj == RaidList);
		RaidDetail.SetActive(obj == RaidDetail);
	}

	private void CloseSummary()
	{
		CloseRaidHistory();
	}

	private void OpenSummary()
	{
		OpenReminderContent(Summary);
		RefreshRaidSummary();
	}

	private void RefreshRaidSummary()
	{
		RaidHistoryDatas newRaidHistoryDatas = RaidHistoryLogic.m_newRaidHistoryDatas;
		// A positive count means new raids are waiting. The summary is filled and the new-record
		// set is then cleared, so the next opening skips to the list until more raids arrive.
		if (newRaidHistoryDatas.GetTotalCount() > 0)
		{
			GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Node_Change");
			WalnutUiStructure component = Summary.GetComponent<WalnutUiStructure>();
			component.GetObj<UILabel>("AttackCount").text = newRaidHistoryDatas.GetTotalCount().ToString();
			component.GetObj<UILabel>("DefenseWinCount").text = newRaidHistoryDatas.GetDefenseWinCount().ToString();
			component.GetObj<UILabel>("DefenseLoseCount").text = newRaidHistoryDatas.GetDefenseLoseCount().ToString();
			component.GetObj<UILabel>("UnitKillCount").text = newRaidHistoryDatas.GetUnitKillCount().ToString();
			component.GetObj<UILabel>("UnitLostCount").text = newRaidHistoryDatas.GetUnitLostCount().ToString();
			component.GetObj<UILabel>("GoldLostCount").text = newRaidHistoryDatas.GetResourceLost(PlayerRes.RES_TYPE.GOLD).ToString();
			component.GetObj<UILabel>("MetalLostCount").text = newRaidHistoryDatas.GetResourceLost(PlayerRes.RES_TYPE.METAL).ToString();
			ItemTotalLost(component);
			// Must stay after ItemTotalLost, which reads this same new-record list to total the
			// item losses.
			newRaidHistoryDatas.Clear();
		}
		else
		{
			// Nothing new to summarise, so the popup opens directly on the raid list.
			OpenRaidList();
		}
	}

	/// <summary>
	/// Sums itemCount per itemId over the new records and adds one icon cell for each item whose
	/// running total is positive.
	/// </summary>
	private void ItemTotalLost(WalnutUiStructure wus)
	{
		RaidHistoryDatas newRaidHistoryDatas = RaidHistoryLogic.m_newRaidHistoryDatas;
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		foreach (RaidHistoryData raidHistoryData in newRaidHistoryDatas.RaidHistoryDataList)
		{
			int value = 0;
			// TryGetValue leaves value at 0 for an id not seen yet, and a key is written only once
			// its sum is positive. For example, records (5,2), (5,3) and (7,0) give {5:5}, and
			// item 7 gets no cell.
			dictionary.TryGetValue(raidHistoryData.itemId, out value);
			value += raidHistoryData.itemCount;
			if (value > 0)
			{
				dictionary[raidHistoryData.itemId] = value;
			}
		}
		UIGrid obj = wus.GetObj<UIGrid>("ItemGrid");
		GameObject obj2 = wus.GetObj<GameObject>("ItemNone");
		WalnutUiStructure obj3 = wus.GetObj<WalnutUiStructure>("ItemTemplate");
		// The template is hidden and cloned once per item; with hideInactive set below, the grid
		// lays out only the active clones.
		NGUITools.SetActive(obj3.gameObject, false);
		foreach (KeyValuePair<int, int> item in dictionary)
		{
			GameObject gameObject = NGUITools.AddChild(obj.gameObject, obj3.gameObject, false);
			WalnutUiStructure component = gameObject.GetComponent<WalnutUiStructure>();
			UISprite obj4 = component.GetObj<UISprite>("ItemIcon");
			UILabel obj5 = component.GetObj<UILabel>("ItemNum");
			VelbeRio.Table.Tab_Item itemByID = VelbeRio.Table.TableManager.GetItemByID(item.Key);
			// An item id missing from the table still gets a cell, but that cell keeps the
			// template's icon and count text.
			if (itemByID != null)
			{
				GlobalFunction.ChangeSpriteAtlas(obj4, itemByID.HaveIcon);
				obj5.text = item.Value.ToString();
			}
			NGUITools.SetActive(gameObject, true);
		}
		obj.hideInactive = true;
		obj.Reposition();
		// The grid is shown when at least one item was lost; otherwise the ItemNone placeholder is
		// shown.
		NGUITools.SetActive(obj.gameObject, dictionary.Count > 0);
		NGUITools.SetActive(obj2, dictionary.Count <= 0);
	}

	private void OpenShieldBuy()
	{
		GlobalFunction.GetUIManager().SetUIActive(shieldShopId, dbIndex, UIInfo.UI_TYPE_SECOND, false, true);
	}

	private void CloseRaidList()
	{
		CloseRaidHistory();
		// Besides closing the popup, resets the build manager's state to None.
		UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
	}

	private void OpenRaidList()
	{
		OpenReminderContent(RaidList);
		RefreshRaidList();
	}

	public void RefreshRaidList()
	{
		// Does nothing unless the list panel is active in the hierarchy, so a call made while
		// another panel is showing builds no rows.
		if (RaidList.activeInHierarchy)
		{
			RaidListItem.SetActive(true);
            int i;
			// Hides every pooled row first. The loop below shows one row per record again, so
			// extra rows left from a longer earlier list stay hidden.
			for (i = 0; i < RaidListItemInstance.Count; i++)
			{
				RaidListItemInstance[i].SetActive(false);
			}
			// The list is sorted before any index is handed out, so row i and the index on its
			// buttons both refer to position i of the sorted list.
			RaidHistoryLogic.m_raidHistoryDatas.SortByTime();
			RaidHistoryDatas raidHistoryDatas = RaidHistoryLogic.m_raidHistoryDatas;
			bool flag = raidHistoryDatas.GetTotalCount() > 0;
			NGUITools.SetActive(RaidRecordNone, !flag);
			NGUITools.SetActive(RaidRecordList, flag);
			if (flag)
			{
				// Puts the scroll panel back at its start whenever there are records to show.
				RaidRecordList.GetComponent<UIDraggablePanel>().ResetPosition();
			}
			bool flag2 = GlobalFunction.CheckFriendUnlock();
			for (i = 0; i < raidHistoryDatas.GetTotalCount(); i++)
			{
				if (i < RaidListItemInstance.Count)
				{
					RaidListItemInstance[i].SetActive(true);
				}
				else
				{
					// New rows are cloned under the template's parent and named with a three-digit
					// index, e.g. RaidListItem_007 for i = 7.
					GameObject gameObject = NGUITools.AddChild(RaidListItem.transform.parent.gameObject, RaidListItem, false);
					gameObject.name = $"{RaidListItem.name}_{i:D3}";
					RaidListItemInstance.Add(gameObject);
				}
				if (RaidListItemInstance[i] != null)
				{
					RaidHistoryData data = raidHistoryDatas.GetData(i);
					UiRaidHistoryListItem component = RaidListItemInstance[i].GetComponent<UiRaidHistoryListItem>();
					GlobalFunction.ChangeSpriteAtlas(component.Icon, GlobalFunction.GetLordPotraitId(data.attackerIcon));
					component.VipLabel.text = GlobalFunction.GetVipLevelStr(data.vipLevel);
					// A vipLevel of 0 or less shows NoVipLabel and hides VipLabel and VipIcon; any
					// positive level does the reverse.
					component.VipLabel.gameObject.SetActive((data.vipLevel <= 0) ? false : true);
					component.NoVipLabel.gameObject.SetActive((data.vipLevel <= 0) ? true : false);
					component.VipIcon.gameObject.SetActive((data.vipLevel <= 0) ? false : true);
					component.LvLabel.text = string.Format(Global.GetString(20947), data.lordLv);
					component.Name.text = data.attackerName;
					component.Power.text = data.attackerPower.ToString();
					bool defenderWin = data.defenderWin;
					component.ResultDefeat.SetActive(!defenderWin);
					component.ResultVictory.SetActive(defenderWin);
					// raidTime is read as seconds since the Unix epoch. The result is formatted as
					// is, without converting it to local time.
					DateTime time = new DateTime(1970, 1, 1, 0, 0, 0);
					time = time.AddSeconds(data.raidTime);
					component.Time.text = time.ToShortTimeString() + " " + time.ToShortDateString();
					// The row index is stored as a string parameter on the buttons.
					// OpenRaidDetail, StartRevengeWarning and SendAlly each take such a string and
					// parse it into a record index.
					component.ButtonDetail.GetComponent<UIButtonMessage>().strParam = i.ToString();
					component.ButtonRevenge.GetComponent<UIButtonMessage>().strParam = i.ToString();
					// The ally button shows only when there is no friend info for the attacker and
					// the friend feature is unlocked.
					component.ButtonAlly.SetActive(FriendLogic.GetFriendInfoByUuid(data.attacker_uuid) == null && flag2);
					component.ButtonAllyMessage.strParam = i.ToString();
					component.BossKillLabel.text = data.bossKill.ToString();
					component.HcSpentLabel.text = data.hcSpent.ToString();
					NGUITools.SetActive(component.LabelNew, data.isnew == 1);
					// A non-friend with isrevenge 0 gets the revenge button. A non-friend with
					// isrevenge 1 gets RevengeDone with string 619, and one with any other
					// isrevenge value gets string 610. A friend gets neither.
					bool flag3 = data.isrevenge == 0 && !FriendLogic.IsFriend(data.attacker_uuid);
					bool friend = FriendLogic.IsFriend(data.attacker_uuid);
					NGUITools.SetActive(component.ButtonRevenge, flag3);
					NGUITools.SetActive(component.RevengeDone, !flag3 && !friend);
					if (!flag3 && !friend)
					{
						component.RevengeDone.GetComponent<UILabel>().text = ((data.isrevenge != 1) ? Global.GetString(610) : Global.GetString(619));
					}
				}
			}
			// The grid is found among the template's parents and laid out one frame later by
			// RepositionGrid.
			UIGrid itemGrid = NGUITools.FindInParents<UIGrid>(RaidListItem);
			RaidListItem.SetActive(false);
			StartCoroutine(RepositionGrid(itemGrid));
		}
	}

	/// <summary>
	/// Waits one frame and then lays out with hideInactive set, so the hidden template and the
	/// hidden pooled rows take no slots. If no UIGrid was found above the template, the grid is
	/// null and the layout is skipped.
	/// </summary>
	private IEnumerator RepositionGrid(UIGrid itemGrid)
	{
		yield return null;
		if (itemGrid != null)
		{
			itemGrid.hideInactive = true;
			itemGrid.Reposition();
		}
	}

	private void SendAlly(string param)
	{
		int result = 0;
		if (int.TryParse(param, out result))
		{
			// Sends a friend request to the attacker of the parsed record.
			string text = RaidHistoryLogic.m_raidHistoryDatas.RaidHistoryDataList[result].attacker_uuid;
			NetworkFriend.AddFriend(text);
			// One attacker can appear in several records, so the ally button is hidden on every
			// row with the same uuid. Looking up RaidListItemInstance[i] relies on RefreshRaidList
			// having filled the pool to the list's length.
			for (int i = 0; i < RaidHistoryLogic.m_raidHistoryDatas.RaidHistoryDataList.Count; i++)
			{
				if (text.Equals(RaidHistoryLogic.m_raidHistoryDatas.RaidHistoryDataList[i].attacker_uuid))
				{
					UiRaidHistoryListItem component = RaidListItemInstance[i].GetComponent<UiRaidHistoryListItem>();
					component.ButtonAlly.SetActive(false);
				}
			}
		}
	}

	private void CloseRaidDetail()
	{
		RaidList.SetActive(true);
		// OpenRaidList hides the detail panel and rebuilds the rows, which also refreshes the ally
		// and revenge states.
		OpenRaidList();
	}

	private void OpenRaidDetail(string str)
	{
		// Switches panels directly, without touching Summary. If the parameter does not parse, the
		// detail panel keeps whatever it last showed.
		RaidList.SetActive(false);
		RaidDetail.SetActive(true);
		int result = 0;
		if (int.TryParse(str, out result))
		{
			RefreshRaidDetail(result);
		}
	}

	public void OnRecruit()
	{
		// Opens troop control and closes the warning dialog that offered it.
		GlobalFunction.GetUIManager().SetUIActive(UIInfo.FU_TROOPCONTROL, false, true);
		UIGlobalManager.Active.CloseWarningMsg();
	}

	private void StartRevengeWarning(string str)
	{
		// A full equipment package stops the revenge flow before any troop check.
		if (GlobalFunction.CheckEquipPackageFull())
		{
			return;
		}
		int num = 0;
		int allArmy = 0;
		GlobalFunction.GetAllArmyNum(ref allArmy, ref num);
		bool flag2 = false;
		bool flag3 = false;
		flag3 = (allArmy > 0);
		// Warns when troops fall below num times needRecruitRate. If that product is 5, an allArmy
		// of 4 shows the warning, while 5 goes straight to StartRevenge.
		flag2 = (allArmy < num * DataTables.GameConst.needRecruitRate);
		if (flag2)
		{
			// Both flags and the row index are packed into one "|"-separated string, e.g.
			// "True|True|3" for row 3 when some troops exist.
			string param = flag3 + "|" + flag2 + "|" + str;
			// The dialog is wired to call StartRevenge or OnRecruit on this object.
			UIGlobalManager.Active.AddAndShowWarningDialog(Global.GetString(957), Global.GetString(2487), null, null, string.Empty, string.Empty, string.Empty, base.gameObject, "StartRevenge", param, UIGlobalManager.WARNING_TYPE.GO_RAID, string.Empty, base.gameObject, "OnRecruit", string.Empty, null, false);
		}
		else
		{
			StartRevenge(str);
		}
	}

	public void StartRevenge(string str)
	{
		int result = 0;
		if (int.TryParse(str, out result))
		{
			RaidHistoryDatas raidHistoryDatas = RaidHistoryLogic.m_raidHistoryDatas;
			// Only an index below the list count is used; anything else does nothing.
			if (result < raidHistoryDatas.RaidHistoryDataList.Count)
			{
				RaidHistoryData raidHistoryData = raidHistoryDatas.RaidHistoryDataList[result];
				// The attacker uuid and raid time are handed to UiRaidSearch through static fields
				// before any check runs.
				UiRaidSearch.revengeUUID = raidHistoryData.attacker_uuid;
				UiRaidSearch.revengeDate = raidHistoryData.raidTime;
				// Each check runs only if all earlier ones passed, and the first one to fail ends
				// the flow without opening anything.
				bool flag = GlobalFunction.CheckNoShield(20, 0, 7, 0);
				if (flag)
				{
					flag = GlobalFunction.CheckEquipSlot();
				}
				if (flag)
				{
					flag = GlobalFunction.CheckSearchGold();
				}
				if (flag)
				{
					flag = GlobalFunction.CheckSearchCommand();
				}
				if (flag)
				{
					UIManager.Active.SetUIActive(UIInfo.ERT_SEARCH, false, true);
					// Cleared right after the search UI is opened. If any check failed, it still
					// holds this attacker's uuid.
					UiRaidSearch.revengeUUID = string.Empty;
				}
			}
		}
	}

	private void RefreshRaidDetail(int idx)
	{
		RaidHistoryDatas raidHistoryDatas = RaidHistoryLogic.m_raidHistoryDatas;
		// An index at or past the list count leaves the detail panel unchanged.
		if (idx < raidHistoryDatas.RaidHistoryDataList.Count)
		{
			RaidHistoryData raidHistoryData = raidHistoryDatas.RaidHistoryDataList[idx];
			WalnutUiStructure component = RaidDetail.GetComponent<WalnutUiStructure>();
			UILabel obj = component.GetObj<UILabel>("UnitKillCount");
			// The label's own text is used as the format template, with the total kill count
			// filled into it.
			obj.text = string.Format(LabelString.GetString(obj), raidHistoryData.GetTotalKillCount().ToString());
			component.GetObj<UILabel>("GoldLostCount").text = raidHistoryData.GetResourceLost(PlayerRes.RES_TYPE.GOLD).ToString();
			component.GetObj<UILabel>("MetalLostCount").text = raidHistoryData.GetResourceLost(PlayerRes.RES_TYPE.METAL).ToString();
			bool defenderWin = raidHistoryData.defenderWin;
			component.GetObj<GameObject>("DefeatBg").SetActive(!defenderWin);
			component.GetObj<GameObject>("VictoryBg").SetActive(defenderWin);
			GameObject obj2 = component.GetObj<GameObject>("Hero1");
			GameObject obj3 = component.GetObj<GameObject>("Hero2");
			GameObject obj4 = component.GetObj<GameObject>("Hero3");
			// Hero slots 1 to 3 map to enemyArmyDic keys 1 to 3. A missing key passes null, which
			// hides that slot.
			ModifyHeroData(obj2, raidHistoryData.enemyArmyDic.ContainsKey(1) ? raidHistoryData.enemyArmyDic[1] : null);
			ModifyHeroData(obj3, raidHistoryData.enemyArmyDic.ContainsKey(2) ? raidHistoryData.enemyArmyDic[2] : null);
			ModifyHeroData(obj4, raidHistoryData.enemyArmyDic.ContainsKey(3) ? raidHistoryData.enemyArmyDic[3] : null);
			GameObject obj5 = component.GetObj<GameObject>("HeroBG1");
			GameObject obj6 = component.GetObj<GameObject>("HeroBG2");
			GameObject obj7 = component.GetObj<GameObject>("HeroBG3");
			// Read after ModifyHeroData, so each placeholder background appears exactly where its
			// hero slot ended up hidden.
			obj5.SetActive(!obj2.activeSelf);
			obj6.SetActive(!obj3.activeSelf);
			obj7.SetActive(!obj4.activeSelf);
			GameObject obj8 = component.GetObj<GameObject>("heroinfo1");
			GameObject obj9 = component.GetObj<GameObject>("heroinfo2");
			GameObject obj10 = component.GetObj<GameObject>("heroinfo3");
			UILabel obj11 = component.GetObj<UILabel>("AttackPower1");
			UILabel obj12 = component.GetObj<UILabel>("AttackPower2");
			UILabel obj13 = component.GetObj<UILabel>("AttackPower3");
			ModifyHeroInfo(obj8, raidHistoryData.enemyArmyDic.ContainsKey(1) ? raidHistoryData.enemyArmyDic[1] : null, obj11);
			ModifyHeroInfo(obj9, raidHistoryData.enemyArmyDic.ContainsKey(2) ? raidHistoryData.enemyArmyDic[2] : null, obj12);
			ModifyHeroInfo(obj10, raidHistoryData.enemyArmyDic.ContainsKey(3) ? raidHistoryData.enemyArmyDic[3] : null, obj13);
		}
	}

	private void ModifyHeroInfo(GameObject go, RaidArmyInfo rai, UILabel attackPower)
	{
		// A null army hides the info block and the attack power label's parent. Otherwise both are
		// shown and filled with the portrait, level, power and attack power.
		if (rai == null)
		{
			go.SetActive(false);
			attackPower.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			go.SetActive(true);
			attackPower.transform.parent.gameObject.SetActive(true);
			UISprite component = go.transform.FindChild("Portrait").GetComponent<UISprite>();
			GlobalFunction.ChangeSpriteAtlas(component, rai.heroPortrait);
			UILabel component2 = go.transform.FindChild("Level/Label_LevelNum").GetComponent<UILabel>();
			component2.text = rai.heroLevel.ToString();
			UILabel component3 = go.transform.FindChild("Power/Label_PowerNum").GetComponent<UILabel>();
			component3.text = rai.heroPower.ToString();
			attackPower.text = rai.attackPower.ToString();
		}
	}

	private void ModifyHeroData(GameObject go, RaidArmyInfo rai)
	{
		if (rai == null)
		{
			go.SetActive(false);
			return;
		}
		// Table lookups supply each unit's level and default prefab. A missing row gives level 0
		// and model 0, which hides that army.
		VelbeRio.Table.Tab_UnitAttribute unitAttributeByID = VelbeRio.Table.TableManager.GetUnitAttributeByID(rai.unit1Id);
		VelbeRio.Table.Tab_UnitAttribute unitAttributeByID2 = VelbeRio.Table.TableManager.GetUnitAttributeByID(rai.unit2Id);
		int level = (unitAttributeByID != null) ? unitAttributeByID.Level : 0;
		int level2 = (unitAttributeByID2 != null) ? unitAttributeByID2.Level : 0;
		int modelID = 0;
		int modelID2 = 0;
		if (unitAttributeByID != null)
		{
			// A positive prefab on the record overrides the table's prefab. For example, with
			// table Prefab 305, unit1Prefab 0 gives 305 and unit1Prefab 12 gives 12.
			modelID = ((rai.unit1Prefab <= 0) ? unitAttributeByID.Prefab : rai.unit1Prefab);
		}
		if (unitAttributeByID2 != null)
		{
			modelID2 = ((rai.unit2Prefab <= 0) ? unitAttributeByID2.Prefab : rai.unit2Prefab);
		}
		ModifyHeroData(go, modelID, rai.unit1Num, level, modelID2, rai.unit2Num, level2);
	}

	private void ModifyHeroData(GameObject go, int modelID1, int num1, int level1, int modelID2, int num2, int level2)
	{
		// The slot is hidden when neither army has both a non-zero model and a non-zero count,
		// e.g. (305, 0) plus (0, 8). A negative model or count passes this test, but that army is
		// then hidden below.
		if ((modelID1 == 0 || num1 == 0) && (modelID2 == 0 || num2 == 0))
		{
			go.SetActive(false);
			return;
		}
		go.SetActive(true);
		Transform transform = go.transform.FindChild("Army_1");
		Transform transform2 = go.transform.FindChild("Army_2");
		if (modelID1 > 0 && num1 > 0)
		{
			transform.gameObject.SetActive(true);
			ModifyArmyData(transform.gameObject, modelID1, num1, level1);
		}
		else
		{
			transform.gameObject.SetActive(false);
		}
		if (modelID2 > 0 && num2 > 0)
		{
			transform2.gameObject.SetActive(true);
			ModifyArmyData(transform2.gameObject, modelID2, num2, level2);
		}
		else
		{
			transform2.gameObject.SetActive(false);
		}
		// Asks the slot's grid to lay out again on its next update, so the visible armies close
		// up.
		go.transform.GetComponent<UIGrid>().repositionNow = true;
	}

	private void ModifyArmyData(GameObject go, int modelID, int num, int level)
	{
		UILabel component = go.transform.FindChild("Label_Num").GetComponent<UILabel>();
		UISprite component2 = go.transform.FindChild("Icon_Army").GetComponent<UISprite>();
		UILabel component3 = go.transform.FindChild("Label_Lv").GetComponent<UILabel>();
		// The model id selects an ActorPrefab row, whose Portrait becomes the army icon. The level
		// is shown through a localized format string.
		VelbeRio.Table.Tab_ActorPrefab actorPrefabByID = VelbeRio.Table.TableManager.GetActorPrefabByID(modelID);
		GlobalFunction.ChangeSpriteAtlas(component2, actorPrefabByID.Portrait);
		component.text = num.ToString();
		component3.text = string.Format(Global.GetString(460), level);
	}
}
