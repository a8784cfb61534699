/*
 * Shows one achievement group as a single list row. It picks the group's first achievement that is
 * not done and shows its name, score, stars, rewards and description. It then shows a claim
 * button, a progress bar or a completed mark. UpdateData reads the group's ordered id list from
 * UIPlayerAchievement.achievementDictionary and the done and doing sets on PlayerAchievement.Inst,
 * stores the chosen ids in fields, and hands them to the UpdateData_* views, which share
 * ShowAwards, SetResult and the static description builders. GetDescAndValue turns a table row
 * plus the player's progress counter into localized text, a bar fraction and a "current/max"
 * label. Claiming runs ReceiveAchievement, then CheckReward, then either a capacity reminder or
 * ReceiveAchievementForce, all keyed by currentDoingAchievementId, so UpdateData must have run
 * first.
 */
using System;
using System.Collections.Generic;
using VelbeRio.Table;
using UnityEngine;

/// <summary>
/// Instance state is four ids chosen by UpdateData (pending, doing, done and the one whose name is
/// shown) plus currentSelectAchievementID, which SelectStar changes to the star the player picked.
/// The other fields are the NGUI widgets these methods toggle.
/// </summary>
public class UIPlayerAchievementItem : MonoBehaviour {
	
	/// <summary>
	/// Key into UIPlayerAchievement.achievementDictionary. It must be set before UpdateData; with
	/// an unknown key UpdateData returns right after clearing the ids and the highlight, leaving
	/// the rest of the row as it was.
	/// </summary>
	[HideInInspector]
	public int groupId;
	// 当前需完成的成就 为进行中成就（此时与doing相同）或未完成成就
	private int currentAchevementId;
	// 当前进行中的成就
	private int currentDoingAchievementId;
	// 已完成的成就
	private int currentDoneAchievementId;
	// 成就基础信息（现阶段用于显示名称）
	private int currentBaseAchievementId;
	// 成就描述
	public UILabel description;
	// 成就名称
	public UILabel achievementName;
	// ui背景图片
	public GameObject backgroundDefault;
	// ui背景图片(已完成)
	public GameObject backgroundFinished;
	// ui背景图片（选中）
	public GameObject backgroundSelected;
	// 成就可领取时 显示
	public GameObject receive;
	// 成就已领取时 显示
	public GameObject complete;
	// 成就进度条
	public UISlider processBar;
	// 进度条显示
	public UILabel processBarLabel;
	// 奖励icon
	public GameObject rewardDesc;
	// 资源icon集合
	public WalnutUiStructure resourcesIcons;
	// 1号装备奖励背景
	public GameObject item1Root;
	// 1号装备名称
	public UILabel item1Name;
	// 1号装备icon
	public UISprite item1Icon;
	// 2号装备奖励背景
	public GameObject item2Root;
	// 2号装备名称
	public UILabel item2Name;
	// 2号装备icon
	public UISprite item2Icon;
	// 1号资源奖励背景
	public GameObject resource1Root;
	// 1号资源数量
	public UILabel resource1Num;
	// 1号资源icon
	public GameObject resource1Icon;
	// 2号资源背景
	public GameObject resource2Root;
	// 2号资源数量
	public UILabel resource2Num;
	// 2号资源icon
	public GameObject resource2Icon;
	// 成就分数
	public UILabel score;
	// 达成成就数
	public GameObject[] starEnable;
	// 未达成成就数
	public GameObject[] starDisable;
	// 当前选择成就
	private int currentSelectAchievementID;
	// 资源类型，充足获得奖励
	private Dictionary<int, int> resourceWarningDic = new Dictionary<int, int>() {
						{	1,	4550	},
						{	3,	4551	},
						{	4,	4552	},
						{	6,	4553	},
						{	5,	4554	},
					};

	
	/// <summary>
	/// 更新成就数据
	/// </summary>
	public void UpdateData() {
		
		// **********初始成就ID**********
		currentDoingAchievementId = 0;
		// Clearing these stops ids from an earlier refresh from choosing the branch at the end.
		// currentSelectAchievementID and currentBaseAchievementId are not cleared, so they keep
		// old values when the loop below does not reach them.
		currentAchevementId = 0;
		currentDoneAchievementId = 0;		
		
		// **********刷新选中状态UI**********
		Select(false);
		
		// **********取得当前成就、未完成成就、完成成就ID**********
		List<int> tabAchievements = null;
		// Select(false) has already run, so even this failure path removes the selection
		// highlight.
		if (!UIPlayerAchievement.achievementDictionary.TryGetValue(groupId, out tabAchievements)) {
			if (DebugController.Inst.achievementDebug) {
				Debug.Log(string.Format("UIPlayerAchievementItem UpdateData error group id {0}", groupId));	
			}
			return;
		}

		// The list order decides progress: the loop walks ids until the first one that is not
		// done. Example: ids [101,102,103], done {101}, doing {102}: after the loop done=101,
		// doing=102, selected=102 and base=102.
		foreach (int achievementID in tabAchievements) {
			
			// Because this runs before the checks, base ends on the id where the loop stopped, or
			// on the last id when every id is done; UpdateData_Base shows that id's name and
			// score.
			currentBaseAchievementId = achievementID;
									
			// 如果完成
			if (PlayerAchievement.Inst.done.Contains(achievementID)) {
				currentDoneAchievementId = achievementID;
				// Done ids do not stop the scan, so currentDoneAchievementId holds the last done
				// id seen before the stop.
				continue;
			} 				
			
			// 如果在做
			if (PlayerAchievement.Inst.doing.Contains(achievementID)) {	
				currentDoingAchievementId = achievementID;
				currentSelectAchievementID = achievementID;
				// A doing id wins over a pending one only if it comes first in the list; the first
				// id that is not done is the one shown.
				break;
			} else {	// 没开始
				// An id in neither set is treated as not started; it stays in currentAchevementId
				// and UpdateData_Undoing shows it with a progress bar.
				currentAchevementId = achievementID;	
				currentSelectAchievementID = achievementID;
				break;
			}
		}

		
		//更新描述前先隐藏
		NGUITools.SetActive(description.gameObject, false);
		
		// **********刷新Active设定**********
		ResetGameObjectActive();
		
		// This counts the group's ids that are in the done set, wherever they sit in the list, so
		// it can differ from the loop's stop position when done ids are not contiguous.
		int achievementStarDone = AchievementStarDoneGroupId(groupId);
		// **********设置星级**********
		SetStar(achievementStarDone);

		// **********刷新含有完成状态与未完成状态数据的UI元素显示**********
		UpdateData_Base();
		bool isDone = false;
		// Branch choice. A doing id shows the claim view. Otherwise the completed view is used
		// only when every id in the group is done. Any other case, including [done, not started,
		// done] with 2 of 3 stars, shows the pending id with a progress bar.
		if(currentDoingAchievementId != 0) {
			// **********更新进行中成就的显示**********
			UpdateData_Doing();
		} else if (achievementStarDone == tabAchievements.Count) {
			// **********更新已完成成就的显示**********
			UpdateData_Done();
			isDone = true;
		} else {
			// **********更新未进行成就的显示**********
			UpdateData_Undoing();
		}
		// Only the completed state swaps the default background for the finished one.
		NGUITools.SetActive(backgroundDefault, !isDone);
		NGUITools.SetActive(backgroundFinished, isDone);
	}

	/// <summary>
	/// Hides the reward panel and all four reward slots; ShowAwards turns back on only the slots it
	/// fills, so nothing from a previously shown achievement lingers.
	/// </summary>
	private void ResetGameObjectActive() {
		NGUITools.SetActive(rewardDesc, false);
		NGUITools.SetActive(item1Root, false);
		NGUITools.SetActive(item2Root, false);
		NGUITools.SetActive(resource1Root, false);
		NGUITools.SetActive(resource2Root, false);
	}

	/// <summary>
	/// Star level of one achievement, read from its table row's AchievementLv; 0 when the id has no
	/// row.
	/// </summary>
	public static int AchievementStarAchievementId(int _achievementId) {
		int star = 0;
		Tab_Achievements meta = TableManager.GetAchievementsByID(_achievementId);
		if (meta != null) {
			star = meta.AchievementLv;
		}
		return star;
	}
	
	/// <summary>
	/// Number of the group's ids found in PlayerAchievement.Inst.done; 0 when the group key is
	/// missing. UpdateData uses it both for the lit stars and to detect a fully finished group.
	/// </summary>
	public static int AchievementStarDoneGroupId(int _groupId) {
		int star = 0;
		List<int> ids = null;
		if (UIPlayerAchievement.achievementDictionary.TryGetValue(_groupId, out ids)) {
			foreach (int id in ids) {
				if (PlayerAchievement.Inst.done.Contains(id)) {
					++star;
				}
			}
		}
		return star;
	}
	
	/// <summary>
	/// 更新裸信息
	/// </summary>
	private void UpdateData_Base() {
		
		// **********取得成就基础信息**********
		Tab_Achievements meta = TableManager.GetAchievementsByID(currentBaseAchievementId);
		// Without a table row the name and score labels keep whatever text they had; score is
		// optional and may be left unassigned.
		if (meta != null) {
			
			// **********设置成就名称**********
			achievementName.text = Global.GetString(meta.AchievementName);
			
			if (score != null) {
				score.text = meta.Score.ToString();
			}
		}
	}
	
	/// <summary>
	/// 判断当前是否有未领取成就
	/// </summary>
	public bool IsDoing() {
		// True only when UpdateData found a doing id, that is, an achievement ready to be claimed.
		return (currentDoingAchievementId > 0);
	}
		
	/// <summary>
	/// 更新未领取成就的显示
	/// </summary>
	private void UpdateData_Doing() {
		// Shows the id the last UpdateData found as doing; with 0 it still calls ShowAwards, which
		// finds no row and changes nothing.
		UpdateData_Doing(currentDoingAchievementId);
	}
	
	/// <summary>
	/// Star click handler. strParam is a star level as text; non-numeric input is ignored. Example:
	/// "2" finds the group member with AchievementLv 2. If that member is not already selected, it
	/// becomes selected and is redrawn: with the claim view if it is the doing id, otherwise with a
	/// progress bar.
	/// </summary>
	public void SelectStar(string strParam) {
		int param = 0;
		if (int.TryParse(strParam, out param)) {
			// This id only serves to locate the group, so either the doing or the pending id will
			// do.
			int achievementId = currentDoingAchievementId == 0 ? currentAchevementId : currentDoingAchievementId;
			Tab_Achievements achi = FindStarAchievement(param, achievementId);
			// With no member at that level, or the same member already selected, the view is not
			// rebuilt, but the star's checkbox below is still ticked.
			if (achi != null && 
				currentSelectAchievementID != achi.ID) {
				currentSelectAchievementID = achi.ID;
				// Reward slots from the previous selection are hidden before the new achievement
				// fills them.
				ResetGameObjectActive();
				
				if (currentSelectAchievementID != currentDoingAchievementId) {
					UpdateData_Undoing(achi.ID);
				} else {
					UpdateData_Doing(achi.ID);
				}
			}
			
			// param must lie between 1 and starDisable.Length, since level n maps to
			// starDisable[n-1]. Forcing mVisibleByPanel repeats what SetStar does for the checked
			// star.
			UICheckbox checkBox = starDisable[param - 1].GetComponent<UICheckbox>();
			if (checkBox != null) {
				if (!checkBox.isChecked) {
					checkBox.isChecked = true;
				}
				checkBox.checkSprite.mVisibleByPanel = true;
			}
		}
	}
	
	/// <summary>
	/// Returns the first member of _achievementId's group whose AchievementLv equals starLevel, or
	/// null if none matches. It reads GroupID and AchievementLv without null checks, so
	/// _achievementId and every id in the group need table rows.
	/// </summary>
	private Tab_Achievements FindStarAchievement(int starLevel, int _achievementId) {
		// 当前rootID
		Tab_Achievements find = null;
		Tab_Achievements selectAchivementInfo = TableManager.GetAchievementsByID(_achievementId);
		int groupId = selectAchivementInfo.GroupID;
		List<int> ids = null;
		if(UIPlayerAchievement.achievementDictionary.TryGetValue(groupId, out ids)) {
			foreach (int plusId in ids) {
				Tab_Achievements info = TableManager.GetAchievementsByID(plusId);
				if (info.AchievementLv == starLevel) {
					find = info;
					break;
				}
			}
		}
		return find;
	}
	
	/// <summary>
	/// 刷新对应的成就
	/// </summary>
	/// <param name="achievementId">成就id.</param>
	public void UpdateData_Doing(int achievementId) {
		// 成就信息
		Tab_Achievements meta = TableManager.GetAchievementsByID(achievementId);
		
		// 设置成就预览
		ShowAwards(achievementId);
		
		// 设置成就描述
		if (meta != null) {
		
			// Leaves only the claim button visible; the progress bar and the completed mark are
			// hidden.
			SetResult(receive.gameObject);
	
			// 设置成就描述
			NGUITools.SetActive(description.gameObject, true);
			float currentValue = 0;
			string strValue = string.Empty;
			// The bar values are computed but dropped, because the progress bar is hidden in this
			// state.
			string achievementDesc = GetUnFinishedDescAndValue(meta, out currentValue, out strValue);
			description.text = achievementDesc;
		}
	}
	
	/// <summary>
	/// 更新已完成成就的显示
	/// </summary>
	private void UpdateData_Done() {
		// 成就信息
		Tab_Achievements meta = TableManager.GetAchievementsByID(currentDoneAchievementId);
				
		// 不显示成就预览
		SetIconDisable();
		
		// 设置成就描述
		if (meta != null) {
			// 设置成就描述
			NGUITools.SetActive(description.gameObject, true);
			// Completed state: only the completed mark stays visible. The description uses the
			// row's finished text, and no rewards are shown because SetIconDisable ran and
			// ShowAwards is not called.
			SetResult(complete);
			string achievementDesc = GetFinishedDescAndValue(meta);
			description.text = achievementDesc;
		}
	}
	
	/// <summary>
	/// 更新未进行中成就的显示
	/// </summary>
	private void UpdateData_Undoing(int achievementId) {
		// 成就信息
		Tab_Achievements meta = TableManager.GetAchievementsByID(achievementId);
				
		// 设置成就预览
		ShowAwards(achievementId);
		
		// 设置成就描述
		if (meta != null) {
			// Pending state: only the progress bar is visible, fed by the values from
			// GetUnFinishedDescAndValue.
			SetResult(processBar.gameObject);
			// 设置成就描述
			NGUITools.SetActive(description.gameObject, true);
			float currentValue = 0;
			string strValue = string.Empty;
			string achievementDesc = GetUnFinishedDescAndValue(meta, out currentValue, out strValue);
			description.text = achievementDesc;
			
			// 设置成就进度条
			processBar.sliderValue = currentValue;
			
			// 设置进度条显示
			processBarLabel.text = strValue;
		}
	}
	
	/// <summary>
	/// 更新未进行中成就的显示
	/// </summary>
	private void UpdateData_Undoing() {
		// Shows the pending id chosen by the last UpdateData.
		UpdateData_Undoing(currentAchevementId);
	}
	
	/// <summary>
	/// 设置奖励预览
	/// </summary>
	/// <param name="_achievementId">成就ID</param>
	private void ShowAwards(int _achievementId) {
		// 成就信息
		Tab_Achievements meta = TableManager.GetAchievementsByID(_achievementId);
		// Without a table row nothing changes, so the reward panel stays hidden by
		// ResetGameObjectActive.
		if (meta != null) {
			NGUITools.SetActive(rewardDesc, true);
			// All resource icons are hidden first, because SetIcon only turns on the ones needed
			// now.
			SetIconDisable();
			
			int defaultResourceCount 	= meta.GetAwardResourcesCount();
			int itemResourceCount 		= meta.GetAwardItemCount();
			// One counter is shared by both loops, so resources take slots first and items follow.
			// Example: one resource plus one item puts the resource in resource1Root and the item
			// in item2Root, leaving item1Root hidden.
			int showItemCount			= 0;
			
			// 资源奖励
			if (defaultResourceCount > 0) {
				
				// Entries whose resource id is 0 or less are skipped and take no slot.
				for (int i = 0; i < defaultResourceCount; i++) {
					int defaultResource = meta.GetAwardResourcesbyIndex(i);
					if (defaultResource > 0) {
						int defaultResourceNum = meta.GetResourcesNumberbyIndex(i);
						// Slot 0 is the first resource widget, slot 1 the second; from the third
						// shown reward on, nothing more is displayed.
						if (showItemCount == 0) {
							NGUITools.SetActive(resource1Root, true);
							resource1Num.text = defaultResourceNum.ToString();
							SetIcon(defaultResource, resource1Icon.transform);
						}
						
						if (showItemCount == 1) {
							NGUITools.SetActive(resource2Root, true);
							resource2Num.text = defaultResourceNum.ToString();
							SetIcon(defaultResource, resource2Icon.transform);
						}
						// The count keeps rising past 1, so later rewards, including items, simply
						// get no slot.
						showItemCount++;
					}
				}
			}
			
			// 道具奖励
			if (itemResourceCount > 0) {
								
				// Item rewards fill whatever slot index the resources left.
				for (int i = 0; i < itemResourceCount; i++) {
					int itemID = meta.GetAwardItembyIndex(i);
					if (itemID > 0) {
						int itemNum = meta.GetItemNumberbyIndex(i);
						
						// 取得要抽取的装备
						Tab_Item itemMeta = TableManager.GetItemByID(itemID);
						// Items with no Tab_Item row are skipped and take no slot. Item counts are
						// read but not displayed.
						if (itemMeta != null) {
							// 1号装备奖励
							if (showItemCount == 0) {
								NGUITools.SetActive(item1Root, true);
								// The item icon comes from the item row's HaveIcon sprite id.
								GlobalFunction.ChangeSpriteAtlas(item1Icon, itemMeta.HaveIcon);
								item1Name.text = Global.GetString(itemMeta.Name);
							}
							
							// 2号装备奖励
							if (showItemCount == 1) {
								NGUITools.SetActive(item2Root, true);
								item2Name.text = Global.GetString(itemMeta.Name);
								GlobalFunction.ChangeSpriteAtlas(item2Icon, itemMeta.HaveIcon);
							}
							showItemCount++;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 设置资源ICON显示
	/// </summary>
	/// <param name="_iconId">资源ID</param>
	/// <param name="_pos">资源ICON位置</param>
	private void SetIcon (int _iconId, Transform _pos) {
		 // Icons are children of resourcesIcons looked up by the resource id as text; an id with
		 // no matching object shows no icon.
		 GameObject iconObj = resourcesIcons.GetObj<GameObject>(_iconId.ToString());
		 if (iconObj != null) {
			 // The icon takes the slot's world x and z but keeps its own height, so it lines up
			 // horizontally with the slot's icon position.
			 Vector3 transPos = _pos.position;
			 transPos.y = iconObj.transform.position.y;
			 iconObj.transform.position = transPos;
			 NGUITools.SetActive(iconObj, true);
		 }
	}
	
	/// <summary>
	/// 取消设置资源ICON显示
	/// </summary>
	private void SetIconDisable() {
		// Deactivates every child icon under resourcesIcons, whether or not it was used.
		NGUITools.SetActiveChildren(resourcesIcons.gameObject, false);
	}
	
	/// <summary>
	/// 设置星级
	/// </summary>
	/// <param name="_num">星级数．</param>
	private void SetStar (int _num) {
		// Lights the first _num stars and ticks the next one. Example: _num 1 with three stars:
		// star 0 lit; star 1 shows its unlit form, ticked; star 2 unlit and unticked. With every
		// star earned, no checkbox is ticked.
		for (int i = 0; i < starEnable.Length; i++) {
			SetStar(i, i < _num, i == _num);
		}
	}
	
	private void SetStar(int _index, bool _enable, bool _check) {
		// The two arrays are bounds-checked separately, but the loop runs only over starEnable's
		// length.
		if (_index > -1 && _index < starEnable.Length) {
			NGUITools.SetActive(starEnable[_index], _enable);
		}
		
		if (_index > -1 && _index < starDisable.Length) {
			NGUITools.SetActive(starDisable[_index], !_enable);
			// Each starDisable object is expected to carry a UICheckbox.
			UICheckbox checkBox = starDisable[_index].GetComponent<UICheckbox>();
			checkBox.isChecked = _check;
			
			// 状态参数置true，保证多次重复显示亦然
			if (_check) {
				// Forces the check sprite's visibility flag on so the tick still shows when this
				// is redrawn repeatedly.
				checkBox.checkSprite.mVisibleByPanel = true;
			}
		}
	}
	
	/// <summary>
	/// 根据当前GameObject的状态设置UI的状态
	/// </summary>
	private void SetResult(GameObject obj ) {
		// Shows only the one of the three state widgets that equals obj; any other object hides
		// all three.
		NGUITools.SetActive(receive.gameObject, (obj == receive.gameObject));
		NGUITools.SetActive(complete, (obj == complete ));
		NGUITools.SetActive(processBar.gameObject, obj == processBar.gameObject);
	}
	
	/// <summary>
	/// Finished text for a row; the bar values are discarded.
	/// </summary>
	private string GetFinishedDescAndValue(Tab_Achievements _tabAchievement) {
		// 设置进度条进度值
		float sliderValue = 0;
		
		//设置进度条显示值
		string processBarLabelValue = string.Empty;
		string desc = GetDescAndValue(_tabAchievement, out sliderValue, out processBarLabelValue, true);
		
		return desc;
	}
	
	/// <summary>
	/// 获取未完成成就描述，赋值进度条各值
	/// </summary>
	/// <param name="_tabAchievement">表成就．</param>
	/// <param name="_sliderValue">处理过程然组件Silder值（0.0f~1.0f）</param>
	/// <param name="_processBarLabel">配置后末Silder值（0/Max）</param>
	/// <returns>未完成成就描述</returns>
	public static string GetUnFinishedDescAndValue(Tab_Achievements _tabAchievement, out float _sliderValue, out string _processBarLabel) {
		// Same builder with finished set to false, returning the unfinished text and the bar
		// values through the out parameters.
		return GetDescAndValue(_tabAchievement, out _sliderValue, out _processBarLabel, false);
	}

	/// <summary>
	/// Text only, for callers that have just an id; empty when the id has no table row.
	/// </summary>
	public static string GetDescOnly(int achievementId, bool finished = false) {
		Tab_Achievements meta = TableManager.GetAchievementsByID(achievementId);
		if (meta != null) {
			float sliderValue = 0;
			string processBarLabelValue = string.Empty;
			return GetDescAndValue(meta, out sliderValue, out processBarLabelValue, finished);
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Most modes read the target from GlobalFunction.GetAchievementMaxCount and the current count
	/// from PlayerAchievement.Inst.dyndata. They set the bar to current/max and the label to
	/// "current/max". They format the localized finished or unfinished template, which gets the
	/// target last and, in some modes, a localized name first.
	/// </summary>
	public static string GetDescAndValue(Tab_Achievements _tabAchievement, out float _sliderValue, out string _processBarLabel, bool finished = false) {
		// Defaults stand for any mode that sets nothing: empty text, bar 0 and empty label.
		_sliderValue = 0;
		_processBarLabel = string.Empty;
		// The row's FinishMode chooses the case; values with no case, and the empty cases below,
		// return an empty string.
		AchievementMode achievementMode = (AchievementMode)_tabAchievement.FinishMode;
		string result = string.Empty;
		int maxCount = 0;
		int currentCount = 0;
		switch (achievementMode) {
		// 建筑升级到多少级
		case AchievementMode.BuildingLevel:

			// Unfinish parameter 0 holds the building id; with no building row, text and bar stay
			// at their defaults.
			Tab_BuildingBase baseMeta = TableManager.GetBuildingBaseByID(_tabAchievement.GetUnfinishParbyIndex(0));
			if (baseMeta != null) {
				string name = Global.GetString(baseMeta.Name);
				maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
				currentCount = 0;
				// TryGetValue leaves currentCount at 0 when the player has no counter for this id.
				PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
				// Example: counter 3, target 10 gives a bar of 0.3 and the label "3/10". A target
				// of 0 makes the float division give infinity or NaN instead of throwing.
				_sliderValue = (currentCount*1.0f)/maxCount;
				_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
				// The template gets the building name as {0} and the target as {1}.
				result = string.Format(Global.GetString(finished?
				                                         _tabAchievement.FinishExplain:
				                                         (finished?_tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain)),
				                       name, maxCount);
			}
			
			break;
		
		// 消灭多少敌人[1]
		case AchievementMode.KillEnemy:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?_tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);			
			break;
		// 完成多少编号的关卡[2]
		case AchievementMode.PveFinish:
			// These modes produce no text and no progress.
			break;
		// 开始多少编号的关卡[3]
		case AchievementMode.PveStart:
			break;
		// 进行多少次战斗[4]
		case AchievementMode.FightWin:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?_tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);			
			break;
		// 获得多少资源[5]
		case AchievementMode.ResourceGet:
			
			int resourceId = _tabAchievement.GetUnfinishParbyIndex(0);
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			
			string resName = string.Empty;
			// Resource id 0 uses a template that takes only the target; otherwise the localized
			// resource name is {0} and the target {1}.
			if (resourceId == 0) {
				result = string.Format(Global.GetString(finished?_tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
				                       maxCount);
			} else {
				result = string.Format(Global.GetString(finished?_tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
				                       Global.GetString(resourceId),
				                       maxCount);
			}
			break;
		// 开启多少个好友[6]
		case AchievementMode.FriendNum:
			break;
		// 累计增加好友的好感度[7]
		case AchievementMode.FriendFavor:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?_tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);
			break;
		// 消耗多少指挥点[8]
		case AchievementMode.CommandPoint:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?_tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);
			break;
		// 升级部队到一个等级[9]
		case AchievementMode.ArmyTroopLevel:
			// Unfinish parameter 0 is passed to Global.GetString to get the troop name for {0}.
			int troopId = _tabAchievement.GetUnfinishParbyIndex(0);
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?_tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
				                       Global.GetString(troopId),
			                       maxCount);
			break;
		// 商店中购买物品[10]
		case AchievementMode.Store:
			break;
		// 消耗资源[11]
		case AchievementMode.ResourceUse:
			break;
		// 提升技能等级[12]
		case AchievementMode.SkillLevel:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);
			break;
		// 发动战场技能的次数[13]
		case AchievementMode.SkillLottery:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);
			break;
		// 建筑圣殿达到某级[14]
		case AchievementMode.SacristyLevel:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);
			break;
		// 玩家每成功掠夺一次[15]
		case AchievementMode.RaidNum:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);
			break;
		// 其他成就[16]
		case AchievementMode.OtherAchievement:
			// No progress is computed and the template is used as is, without formatting.
			result = Global.GetString(finished?
			                          _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain);
			break;
		// 玩家的战力等级提升到[17]
		case AchievementMode.ForceNum:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);
			break;
		// 玩家触发某事件[18]
		case AchievementMode.triggerByFunction:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       maxCount);
			break;
		// 玩家某兵种的数量[19]
		case AchievementMode.TroopNum:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			
			// The unit id from unfinish parameter 0 is localized into {0}, with the target as {1}.
			int unitId = _tabAchievement.GetUnfinishParbyIndex(0);
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       Global.GetString(unitId),
			                       maxCount);
			
			break;
		// 总共进入圣殿多少次[20]
		case AchievementMode.SacristyTime:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			// The template gets 0 as {0} and the target as {1}; the live counter appears only in
			// the bar label.
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       0, maxCount);
			break;
		// 贡献了某值[21]
		case AchievementMode.ForceContribution:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			int forceResourceId = _tabAchievement.GetUnfinishParbyIndex(0);
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       Global.GetString(forceResourceId),maxCount);
			break;
		// 击杀多少小兵或多少英雄[22]
		case AchievementMode.SoulBurst:
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			// A nonzero hero id puts the hero's localized name first; with 0 the template gets
			// only the target.
			int heroId = _tabAchievement.GetUnfinishParbyIndex(0);
			if(heroId != 0) {
				result = string.Format(Global.GetString(finished ?
				                                         _tabAchievement.FinishExplain
				                                         : _tabAchievement.UnfinishExplain),
				                       Global.GetString(heroId), maxCount);
			} else {
				result = string.Format(Global.GetString(finished ?
				                                         _tabAchievement.FinishExplain
				                                         : _tabAchievement.UnfinishExplain),
				                       maxCount);
			}
			break;
		// 复仇掠夺[23]
		case AchievementMode.RaidRevenge:
			// These modes share the common bar calculation and a template whose only argument is
			// the target.
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 累计攻破镜像空间关卡次数[24]
		case AchievementMode.CompleteAncientTower:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 杀敌记录里击杀勇者达到次数[25]
		case AchievementMode.KillRecord:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 消耗道具[26]
		case AchievementMode.ConsumeItem:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 强化装备[28]
		case AchievementMode.EquipmentStrengthen:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 进阶装备[27]
		case AchievementMode.EquipmentRefine:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 使用力量值为某值的部队击杀某关卡[29]
		case AchievementMode.UseArmyDefeatBoss:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 使用英雄作为主将击杀某关卡[30]
		case AchievementMode.UseHeroDefeatBoss:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 达到关卡战力评价某星[31]
		case AchievementMode.NStarEvaluateCombat:
			// These modes pass two raw table parameters to the template instead of the target.
			SetDescValueWithTwoParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 英雄不死通关关卡[32]
		case AchievementMode.HeroNotDieCompletePve:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 累计获得星级[33]
		case AchievementMode.TotalStarsCompletePve:
			SetDescValueWithTwoParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 总共进入关卡时间[34]
		case AchievementMode.CombatTimeInPve:
			SetDescValueWithTwoParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 装备ID强化等级[35]
		case AchievementMode.Marked:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 部队兵种升到多少级[36]
		case AchievementMode.ArmyUnitLevel:
			int unitID = _tabAchievement.GetUnfinishParbyIndex(0);
			maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
			currentCount = 0;
			PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
			_sliderValue = (currentCount*1.0f)/maxCount;
			_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
			result = string.Format(Global.GetString(finished?
			                                         _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
			                       Global.GetString(unitID), maxCount);
			break;
		// 连续攻破队伍战斗中多少关卡[37]
		case AchievementMode.BossRush:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		// 达到某个英雄等级[38]
		case AchievementMode.HeroLevel:
			SetDescValueWithOneParam(_tabAchievement, ref _sliderValue, ref _processBarLabel, finished, ref result);
			break;
		}
		return result;
	}

	/// <summary>
	/// The bar comes from SetDescValueBase. The text is formatted with the first two finish
	/// parameters when finished, or the first two unfinish parameters otherwise.
	/// </summary>
	private static void SetDescValueWithTwoParam(Tab_Achievements _tabAchievement, ref float _sliderValue, ref string _processBarLabel, bool finished, ref string result) {
		int maxCount = SetDescValueBase(_tabAchievement, ref _sliderValue, ref _processBarLabel);
		
		if (finished) {
			result = string.Format(Global.GetString(_tabAchievement.FinishExplain),
			                       _tabAchievement.GetFinishParbyIndex(0), _tabAchievement.GetFinishParbyIndex(1));
		} else {
			result = string.Format(Global.GetString(_tabAchievement.UnfinishExplain),
			                       _tabAchievement.GetUnfinishParbyIndex(0), _tabAchievement.GetUnfinishParbyIndex(1));
		}
	}

	/// <summary>
	/// Bar and label from SetDescValueBase, text from the finished or unfinished template with the
	/// target as {0}.
	/// </summary>
	private static void SetDescValueWithOneParam(Tab_Achievements _tabAchievement, ref float _sliderValue, ref string _processBarLabel, bool finished, ref string result) {
		int maxCount = SetDescValueBase(_tabAchievement, ref _sliderValue, ref _processBarLabel);
		
		result = string.Format(Global.GetString(finished?
		                                        _tabAchievement.FinishExplain:_tabAchievement.UnfinishExplain),
		                       maxCount);
	}

	/// <summary>
	/// The shared progress step used by both helpers: it fills the bar and label like the inline
	/// cases and returns the target so callers can format it.
	/// </summary>
	private static int SetDescValueBase(Tab_Achievements _tabAchievement, ref float _sliderValue, ref string _processBarLabel) {
		int maxCount = GlobalFunction.GetAchievementMaxCount(_tabAchievement.ID);
		
		int currentCount = 0;
		PlayerAchievement.Inst.dyndata.TryGetValue(_tabAchievement.ID, out currentCount);
		_sliderValue = (currentCount*1.0f)/maxCount;
		_processBarLabel = string.Format("{0}/{1}", currentCount, maxCount);
		return maxCount;
	}

	/// <summary>
	/// Shows the reminder only when CheckReward finds a reward that would exceed a resource cap,
	/// and records which achievement that reminder is about. Otherwise it clears the reminder's id
	/// and claims right away.
	/// </summary>
	private void ReceiveAchievement() {
		bool isEnough = CheckReward(UIPlayerAchievement.Inst.reminder.reward1, UIPlayerAchievement.Inst.reminder.reward2);
		NGUITools.SetActive(UIPlayerAchievement.Inst.reminder.gameObject, isEnough);
		
		// 未达到上限，直接领取
		if (!isEnough) {
			UIPlayerAchievement.Inst.reminder.achievementId = 0;
			ReceiveAchievementForce();
		} else {
			// The reminder keeps the doing id so the claim can follow once the player confirms.
			UIPlayerAchievement.Inst.reminder.achievementId = currentDoingAchievementId;
		}				
	}
	
	private void ReceiveAchievementForce () {
		// Sends the claim for the doing id from the last UpdateData, hides the reminder, shows the
		// waiting overlay and registers the achievement change message with UIWaiting.
		NetworkAchievement.Receive(currentDoingAchievementId);
		NGUITools.SetActive(UIPlayerAchievement.Inst.reminder.gameObject, false);
		UIGlobalManager.Active.ShowReconnectWaiting(1);
		UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Achievement_Change);
	}
	
	/// <summary>
	/// 检查是否超出上限
	/// </summary>
	private bool CheckReward(UIPlayerMissionReward reward1, UIPlayerMissionReward reward2) {
		
		// Counts resource rewards that would exceed their cap; it also picks the slot: the first
		// warning goes to reward1, later ones to reward2.
		int index = 0;
		
		// 成就信息
		Tab_Achievements meta = TableManager.GetAchievementsByID(currentDoingAchievementId);
		
		// The doing id must have a table row, since meta is used without a null check; with no
		// resource rewards the slots are left untouched and the result is false.
		int defaultResourceCount 	= meta.GetAwardResourcesCount();

		// 资源奖励
		if (defaultResourceCount > 0) {
			// Both slots start hidden; only resources that overflow turn a slot back on.
			NGUITools.SetActive(reward1.gameObject, false);
			NGUITools.SetActive(reward2.gameObject, false);
			
			for (int i = 0; i < defaultResourceCount; i++) {
				int defaultResource = meta.GetAwardResourcesbyIndex(i);
				
				// The slot is chosen before the check, so a resource under its cap still writes
				// its icon into that slot and then hides it. Example: [A under cap, B over]:
				// reward1 gets A's icon and is hidden, then B's icon and warning, and is shown.
				UIPlayerMissionReward reward = (index == 0) ? reward1 : reward2;
				
				bool active = false;
				if (defaultResource > 0) {
					int defaultResourceNum = meta.GetResourcesNumberbyIndex(i);
					
					// 图标
					Tab_ResourcesSetting settingMeta = TableManager.GetResourcesSettingByID(defaultResource);
					int spriteId = settingMeta.BonusIcon;
					GlobalFunction.ChangeSpriteAtlas(reward.icon, spriteId);
					
					// 判断能力范围
					int currentNum = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)defaultResource);
					Tab_LordLvAttribute lordLvMeta = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
					int maxNum = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), (PlayerRes.RES_TYPE)defaultResource, 0, 0);
					
					// A cap of 0 or less means no check. Example: cap 1000, stock 900, award 200
					// gives 1000 - 1100 = -100, so a warning is shown.
					if ((maxNum > 0) && ((maxNum - (currentNum + defaultResourceNum)) < 0)) {
						reward.num.gameObject.SetActive(true);
						// A resource that trips the warning must be a key of resourceWarningDic,
						// whose values are string ids for the warning text.
						reward.num.text = Global.GetString(resourceWarningDic[defaultResource]);
						index++;
						active = true;
					}
				}
				// Shows the slot only if it received a warning in this pass.
				NGUITools.SetActive(reward.gameObject, active);
			}
		}
		
		// Asks the parent grid to lay out the slots again after the visibility changes.
		UIGrid grid = NGUITools.FindInParents<UIGrid>(reward1.gameObject);
		if (grid != null) {
			grid.repositionNow = true;
		}	
		
		
		return (index > 0);
	}
	
	/// <summary>
	/// 选中成就描述
	/// </summary>
	/// <param name="_select">true 选中</param>
	public void Select(bool _select) {
		// Turns the selection background on or off; UpdateData turns it off at each refresh.
		NGUITools.SetActive(backgroundSelected, _select);
	}
}
