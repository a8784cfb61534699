/*
 * Drives a three-tab NVN info panel built on NGUI: activity rewards, a contribution ranking, and a
 * shop where contribution credits buy goods. InitUIData caches the server and player NVN records
 * and some map-table rows, shows the root for curSelction and runs that tab's handler; later
 * methods read those cached fields. The activity tab turns level thresholds and drop tables into
 * resDic and itemDic and draws them into a pool of reused cells. The ranking tab fills fixed row
 * slots from a received list. In the shop, "goodsId|amount" button parameters link the goods grid,
 * the detail view, its counters and the claim request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using static DataTables;
using VelbeRio.Table;

/// <summary>
/// State set by one call stays in the fields until a later call changes it. This includes
/// curSelction, m_isShowEquip, the pool index and the counters. Only ReleaseUIData clears the
/// reward dictionaries, and only ReleaseMemory clears Active, so a tab reopened later starts from
/// what the previous visit left unless its handler resets it.
/// </summary>
public class UINVNInfoManager : UIControl
{
	/// <summary>
	/// Awake stores the instance here and ReleaseMemory sets it back to null.
	/// UpdateActiveRewardData and OnGetContributeReward call through Active rather than this, so
	/// those calls need an awakened instance.
	/// </summary>
	public static UINVNInfoManager Active = null;

    /// <summary>
    /// Groups the two cameras, the 3D model, its 2D anchor and the dis value that UpdateModelConfig
    /// passes to GlobalFunction.Change3DObjInto2D. It is marked Serializable so Unity can store an
    /// instance in the inspector of a component that holds one.
    /// </summary>
    [Serializable]
    public class cmr3dTo2d
    {
        public Camera cmr3d;
        public Camera cmr2d;
        public GameObject anchor2d;
        public GameObject model3d;
        public float dis;
    }

    /// <summary>
    /// Picks which of top, active and settled InitUIData shows and which handler it runs. Each tab
    /// handler writes its own value here, so the tab used last is the one restored on the next
    /// InitUIData of the same instance.
    /// </summary>
    public SELECTION_TYPE curSelction = SELECTION_TYPE.Top;
    /// <summary>
    /// Filled by InitUIData from the server record for the current atlas; map, mapTemplet and
    /// mapAtlas come from its ids. RefreshChestList, UpdateItemShow, UpdateResourceShow and
    /// RefreshBtnCostAndNeed declare a local with this same name, which hides the field and fetches
    /// the server record again at call time.
    /// </summary>
    private NwServerNvnInfo nwNvnInfo = null;
    private Tab_Map map;
    private Tab_MapAtlas mapAtlas;
    /// <summary>
    /// Read for ActivityGrade, which selects the activity level table, and for GetForcesbyIndex,
    /// which turns the player's force index into an NPC force id. UpdateActivitySlider, OnClickTop,
    /// OnClickSettledAwards and RefreshBtnCostAndNeed look up the template by
    /// SlgManager.CUR_MAP_TEMPLET instead, so they read that row rather than this one.
    /// </summary>
    private Tab_MapTemplet mapTemplet;
    /// <summary>
    /// Cached from LobbyNetworkManager in InitUIData. Activity, gained level, kills, gain lists and
    /// remaining credits are all read through these two fields, so a tab handler called before the
    /// first InitUIData finds them null.
    /// </summary>
    private PlayerNvnInfo playerNvnInfo;
    private PlayerMisc playerMisc;
    private Tab_Map mapData;

    #region Active
    /// <summary>
    /// Roots of the three tabs. Only InitUIData toggles them; the tab handlers below do not switch
    /// roots themselves.
    /// </summary>
    public GameObject top;
    public GameObject active;
    public GameObject settled;

    /// <summary>
    /// Runs before the first InitUIData, and itemInst must already be assigned by then. The
    /// Contains check keeps the template from being added to itemList a second time if the list
    /// already holds it.
    /// </summary>
    void Awake()
    {
		Active = this;

		// The template cell becomes pool entry 00. Four more are made in advance, then the index
		// is reset so that display starts from the first cell.
		if(!itemList.Contains(itemInst))
		{
			itemInst.name = curItemIndex.ToString("00");
			itemList.Add(itemInst);
            // Trace: once the template is added, Count is 1 and curItemIndex is 0. The first
            // GetNewItemObj call therefore takes its else branch, reuses the template itself and
            // moves the index to 1. The next three calls find the index equal to Count and clone
            // cells 01, 02 and 03, leaving four cells, each wired to OnSelectActiveItem and
            // active.
            for (int i = 0; i < 4; i++)
			{
				GetNewItemObj();
			}

			curItemIndex = 0;
		}
	}

    /// <summary>
    /// Only the static reference is dropped here. The cell pool, the dictionaries and the cached
    /// records stay on the instance.
    /// </summary>
    public override void ReleaseMemory()
    {
		Active = null;
	}

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        // Each lookup needs an id from the row before it: the server record gives the map and
        // atlas ids, and the map row gives the template id. The tab handlers below read
        // mapTemplet, so these lookups must run before the switch.
        nwNvnInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
        map = TableManager.GetMapByID(nwNvnInfo.m_mapid);
        mapTemplet = TableManager.GetMapTempletByID(map.MapTempletID);
        mapAtlas = TableManager.GetMapAtlasByID(nwNvnInfo.m_mapatlas);

        // Read again on every opening, so a replaced LobbyNetworkManager record is picked up here.
        playerNvnInfo = LobbyNetworkManager.playerNvnInfo;
        playerMisc = LobbyNetworkManager.playerMisc;
        mapData = TableManager.GetMapByID(SlgManager.NVN_MAP_ID);

        // The roots are switched before the handler runs, and the handler then fills the tab that
        // is now visible.
        NGUITools.SetActive(top, curSelction == SELECTION_TYPE.Top);
        NGUITools.SetActive(active, curSelction == SELECTION_TYPE.ActiveAwards);
        NGUITools.SetActive(settled, curSelction == SELECTION_TYPE.SettledAwards);

        switch (curSelction)
        {
            case SELECTION_TYPE.ActiveAwards:
                OnClickActiveAwards();
                break;

            case SELECTION_TYPE.Top:
                // The ranking request is sent only on an open with fhId 0. Other openings are
                // expected to fill the list through ShowTopFromTopDialog.
                if (fhId == 0)
                    OnClickTop();
                break;

            case SELECTION_TYPE.SettledAwards:
                OnClickSettledAwards();
                break;

			default:
				break;
        }

        // Hides the four teach objects and sets contributeDrag from the tutorial state, so each
        // opening starts without leftover tutorial markers.
        RecoverTutorial();

        // 清空当前选择装备道具
        ClearCurrentEquipmentItem();

        //nvn排名活跃改变
        SetActivityExplanation();

        // The channel UI is hidden while this panel is open; OnClose shows it again in its short
        // form.
        if(UIChannelManager.Active)
        {
            UIChannelManager.Active.HideAllUI();
        }
	}

    /// <summary>
    /// The label's localized template is expected to hold a placeholder, which is filled here with
    /// Global.NVN_NODE_ATTACK_WIN_ACTIVITY. The path under active is looked up by node names, so
    /// renaming those nodes in the prefab makes FindChild return null.
    /// </summary>
    void SetActivityExplanation()
    {
        UILabel desc = active.transform.FindChild("Active/Not_obtained/Label_Explanation").GetComponent<UILabel>();
        desc.text = string.Format(LabelString.GetString(desc), Global.NVN_NODE_ATTACK_WIN_ACTIVITY);
    }

    /// <summary>
    /// Only the two reward dictionaries are cleared. The pooled cells, the rank lists and the shop
    /// parameters keep their values until the next opening overwrites them.
    /// </summary>
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();

        resDic.Clear();
        itemDic.Clear();

        // The UiNVNManager instance must exist when this panel's data is released.
        UiNVNManager.Active.CheckContributeRewardOK();
    }

    public void Update()
    {
    }

    /// <summary>
    /// OnGainActivity also calls this before sending its claim, so the tutorial step and the
    /// channel UI restore run on that path too. The panel registered under id 22 is closed first.
    /// </summary>
    public void OnClose()
    {
        GlobalFunction.GetUIManager().CloseUI(22, true);

        if (NVNTutorial.IsInNvNTutorialScene()
         && FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.NVNContributeReward)
         && !NVNTutorial.CheckNVNTutorialFinished(NVNTutorial.NvNTutorialStep.ENEMY_ATTACK))
        {
            FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNContributeReward, FeatureTutorial.Step.Step7);
        }

        if (UIChannelManager.Active)
        {
            UIChannelManager.Active.ShowUI(UIChannelManager.ShowType.Short);
        }
    }

    /// <summary>
    /// The conversion to the 2D view runs before the z scaling, so the scaling applies to the
    /// position the conversion produced. Only the local z changes; x and y are written back
    /// unchanged.
    /// </summary>
    private void UpdateModelConfig(cmr3dTo2d modelConfig)
    {
        GlobalFunction.Change3DObjInto2D(modelConfig.cmr3d, modelConfig.cmr2d, modelConfig.model3d.transform, modelConfig.anchor2d.transform, modelConfig.dis);

        UIRoot root = gameObject.GetComponent<UIRoot>();
        // The layout is scaled against a 768-pixel reference height. With activeHeight 640, the
        // scale is 1.2, and the model depth is scaled by that times the resolution ratio.
        float heightScale = 768f / root.activeHeight;
        float depthScale = heightScale * GlobalFunction.GetResolutionRatio();

        Vector3 localPos = modelConfig.model3d.transform.localPosition;
        modelConfig.model3d.transform.localPosition = new Vector3(localPos.x, localPos.y, localPos.z * depthScale);
    }
    #endregion
    #region 活跃度配置
    /// <summary>
    /// OnClickActiveAwards(int) shows or hides these arrows, and the arrow handlers check
    /// activeInHierarchy. A hidden arrow therefore also blocks dragging in that direction through
    /// OnActiveDrag.
    /// </summary>
    public GameObject PreActiveBtn;
    public GameObject NxtActiveBtn;
    public UILabel curActiveLvl;
    /// <summary>
    /// Parent grid of the reward cells. UpdateActiveRewardInfo sets repositionNow after filling it,
    /// and OnClickActiveAwards(int) hides it once every level is gained.
    /// </summary>
    public UIGrid itemGrid;
    /// <summary>
    /// Template cell. Awake adds it to itemList as cell 00, and GetNewItemObj clones it under the
    /// same parent when the pool runs out.
    /// </summary>
    public GameObject itemInst;

    /// <summary>
    /// Pool of reward cells. A cell's position in this list is the cell number sent in its button
    /// parameter. The list only grows; HideAllItems deactivates cells but never removes them.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// resDic maps a resource id to an amount and itemDic maps an item id to a count.
    /// AddActivityAwardDic replaces both, UpdateActiveRewardInfo draws one cell per entry, and
    /// ReleaseUIData clears them.
    /// </summary>
    private Dictionary<int, int> resDic = new Dictionary<int, int>();
    private Dictionary<int, int> itemDic = new Dictionary<int, int>();
    /// <summary>
    /// The 1-based activity level being viewed. OnClickActiveAwards() sets it to the gained level
    /// plus one, and the arrow handlers move it by one.
    /// </summary>
    private int curViewActivityLv = 0;
    /// <summary>
    /// Next pool slot that GetNewItemObj hands out. It equals the number of cells used since the
    /// last HideAllItems.
    /// </summary>
    private int curItemIndex = 0;

    /// <summary>
    /// has shows the reached state together with hasLevel, and notObtained shows the
    /// not-yet-reached state. OnClickActiveAwards(int) decides which one is visible.
    /// </summary>
    public GameObject has;
    public UILabel hasLevel;
    public GameObject notObtained;

    /// <summary>
    /// Slider, labels and icon for the force standing, all filled by UpdateActivitySlider from the
    /// server's range values.
    /// </summary>
    public UISlider activitySlider;
    public UILabel activityLabel;
    public UILabel forceLabel;
    public UISprite forceIcon;
    public UILabel labelGetAward;

    /// <summary>
    /// goLv is shown while levels remain, and goLvFull once the gained level equals the level count
    /// of the table.
    /// </summary>
    public GameObject goLv;
    public GameObject goLvFull;

    /// <summary>
    /// Example: with level 2 gained, the view opens on level 3, which reads table index 2. Once
    /// every level is gained, the value is one past the count, and the view then shows the full
    /// state without loading rewards.
    /// </summary>
    public void OnClickActiveAwards()
    {
        int curLv = playerNvnInfo.GetGainActivityLvInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        // The view starts at the next level not yet gained. Levels are numbered from 1, while
        // table indexes start at 0.
        curViewActivityLv = curLv + 1;
        OnClickActiveAwards(curViewActivityLv);
    }

    /// <summary>
    /// Returns without change at level 1 or while the arrow is hidden, so curViewActivityLv never
    /// drops below 1. OnActiveDrag calls this for a drag with a positive x offset.
    /// </summary>
    public void OnClickPreActiveAwards()
    {
        if (curViewActivityLv <= 1 || !PreActiveBtn.activeInHierarchy)
            return;

        // The field is decremented before the call, so the new level is both stored and displayed.
        OnClickActiveAwards(--curViewActivityLv);
    }

    /// <summary>
    /// The upper bound is the level count of the ActivityGrade table. OnActiveDrag calls this for
    /// any drag whose x offset is not positive.
    /// </summary>
    public void OnClickNxtActiveAwards()
    {
        Tab_AwardLvSetting awardLvSetting = TableManager.GetAwardLvSettingByID(mapTemplet.ActivityGrade);

        if (curViewActivityLv >= awardLvSetting.GetLvCount() || !NxtActiveBtn.activeInHierarchy)
            return;

        OnClickActiveAwards(++curViewActivityLv);
    }

    /// <summary>
    /// Example: thresholds 100, 250 and 500 with activity 300 and checkLv 2 read setLv 250, which
    /// is at or below 300, so gethas is true. With checkLv 3 the threshold is 500 and gethas is
    /// false. The visibility of every part of the tab then follows from gethas and the final-level
    /// flag.
    /// </summary>
    public void OnClickActiveAwards(int checkLv)
    {
        // Bubbles from the previous view are removed because the cells they hang on are about to
        // be reused.
        UiItemBubbleManager.DestroyAll();

        curSelction = SELECTION_TYPE.ActiveAwards;

        int curActivity = playerNvnInfo.GetActivityInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        int curLv = playerNvnInfo.GetGainActivityLvInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        Tab_AwardLvSetting awardLvSetting = TableManager.GetAwardLvSettingByID(mapTemplet.ActivityGrade);
        int setLv = awardLvSetting.GetLvbyIndex(checkLv - 1);

        // The level label's parent stays hidden unless UpdateActiveRewardInfo runs, and that
        // happens only while levels remain.
        curActiveLvl.transform.parent.gameObject.SetActive(false);

        bool gethas = false;

        if (setLv <= curActivity)
        {
            gethas = true;
        }

        // Despite its name, this flag is true while the player has not yet reached the final
        // activity level. Reward items are shown only in that case.
        bool bLvFull = (curLv != awardLvSetting.GetLvCount());

        NGUITools.SetActive(itemGrid.gameObject, bLvFull);
        NGUITools.SetActive(goLv, bLvFull);
        NGUITools.SetActive(goLvFull, !bLvFull);
        // The combinations work out as follows. Levels remaining and reached shows has. Levels
        // remaining and not reached shows notObtained. All levels gained shows notObtained and
        // goLvFull, with the grid hidden.
        NGUITools.SetActive(has, bLvFull && gethas);
        NGUITools.SetActive(notObtained, (!gethas) || (!bLvFull));

        //按钮是否可按
        NxtActiveBtn.SetActive(checkLv < awardLvSetting.GetLvCount() && !gethas && bLvFull);
        // Going back stops at the first level not yet gained, so levels already gained are never
        // shown.
        PreActiveBtn.SetActive(checkLv > curLv + 1 && !gethas && bLvFull);

        // The slider is refreshed on every level change, whether or not rewards are drawn below.
        UpdateActivitySlider();

        if (bLvFull)
        {
            // Rewards are loaded only while levels remain. At the final level the grid stays
            // hidden, and its old cells are left as they were.
            UpdateActiveRewardData(checkLv);
        }
    }

    /// <summary>
    /// The drop group for a level is found through a chain of table rows. The player's force index
    /// picks a force id from the map template, that force's ActiveDrop names a drop setting, and
    /// the setting's node at checkLv - 1 names the drop group. The group's resources and items are
    /// then handed to AddActivityAwardDic before UpdateActiveRewardInfo draws them.
    /// </summary>
    public void UpdateActiveRewardData(int checkLv)
    {
		NwPlayerNvnInfo nwPlayerNvnInfo = playerNvnInfo.GetNwPlayerNvnInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        int forcesId = mapTemplet.GetForcesbyIndex(nwPlayerNvnInfo.force);

        Tab_NPCForce npcForceSetting = TableManager.GetNPCForceByID(forcesId);
        Tab_DropSetting dropSetting = TableManager.GetDropSettingByID(npcForceSetting.ActiveDrop);
        int nodeId = dropSetting.GetNodebyIndex(checkLv - 1);
        Tab_DropGroup dropData = TableManager.GetDropGroupByID(nodeId);

        Dictionary<int, int> res = new Dictionary<int, int>();

        // Star ratio row 3 is used for every reward preview here.
        Tab_ResultRatioFromStar tabRatioFromStar = TableManager.GetResultRatioFromStarByID(3);

        for (int i = 0; i < dropData.GetResCount(); i++)
        {
            int resourceId1 = dropData.GetResbyIndex(i);
            // Slots with an id of zero or less count as empty and are skipped.
            if (resourceId1 > 0)
            {
                // A positive table amount is used as it stands, with no coefficient. Only negative
                // amounts go through the scaling below.
                float resourceNum = dropData.GetNumbyIndex(i);

				//最后奖励包括负数时，为相应资源奖励值
                if(resourceNum < 0)
                {
                    // Example: an amount of -2 for gold, with RewardCoin 1000, CoefficientRS 1.5
                    // and a star ratio of 1, gives 2 × 1000 × 1.5 × 1 = 3000. The int cast below
                    // then truncates any fraction.
                    resourceNum = -resourceNum;

                    // The lord level row is looked up again for every negative entry.
                    Tab_LordLvAttribute data = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
                    float resturnNum = 0;
                    resturnNum = this.GetResRewardByResValue(resourceId1, data);

                    resourceNum *= resturnNum;
                    resourceNum *= dropSetting.CoefficientRS;
                    resourceNum *= tabRatioFromStar.Ratio;

                }

                // A resource id repeated in a drop group makes Dictionary.Add throw.
                res.Add(resourceId1, (int)resourceNum);

            }
        }

        List<ItemDrop> itemIdList = new List<ItemDrop>();
        List<int> itemIdOnlyList = new List<int>();
        List<int> itemNumOnlyList = new List<int>();

        for (int i = 0; i < dropData.GetItemCount(); i++)
        {
            int itemId = dropData.GetItembyIndex(i);
            // Item ids of zero or less mark empty slots and are skipped.
            if (itemId > 0)
            {
                ItemDrop info = new ItemDrop();
                info.itemID = itemId;
                // The shown count is the base amount scaled and truncated. The extra amount and
                // the probability are computed but are not passed on.
                info.minNum = (int)(dropData.GetBaseNumbyIndex(i) * dropSetting.CoefficientIS);
                info.maxNum = (int)(info.minNum + dropData.GetExtraNumbyIndex(i) * dropSetting.CoefficientIS);
                info.probability = dropData.GetProbyIndex(i) * dropSetting.CoefficientP * tabRatioFromStar.Ratio;

                itemIdList.Add(info);
                itemIdOnlyList.Add(info.itemID);
                itemNumOnlyList.Add(info.minNum);
            }

        }

        // Dictionary.Keys and Values enumerate in the same entry order, so resId[i] and resNum[i]
        // stay paired.
        int[] resId = new List<int>(res.Keys).ToArray();
        int[] resNum = new List<int>(res.Values).ToArray();
        int[] itemId2 = itemIdOnlyList.ToArray();
        int[] itemNum2 = itemNumOnlyList.ToArray();

        // The arrays go through Active, the instance stored by Awake. UpdateActiveRewardInfo then
        // draws from the dictionaries this call has just replaced.
        Active.AddActivityAwardDic(resId, resNum, itemId2, itemNum2);
        Active.UpdateActiveRewardInfo(checkLv);
    }

    /// <summary>
    /// Maps a resource id onto the lord-level reward column for that resource: gold to RewardCoin,
    /// metal to RewardMetal, experience to RewardExp and soul gem to RewardSoulStone.
    /// </summary>
    private int GetResRewardByResValue(int value, Tab_LordLvAttribute la)
    {
        PlayerRes.RES_TYPE resType = (PlayerRes.RES_TYPE)value;
        switch (resType)
        {
            case PlayerRes.RES_TYPE.GOLD:
                return la.RewardCoin;

            case PlayerRes.RES_TYPE.METAL:
                return la.RewardMetal;

            case PlayerRes.RES_TYPE.EXP:
                return la.RewardExp;

            case PlayerRes.RES_TYPE.SOUL_GEM:
                return la.RewardSoulStone;
   
            default:
                Debug.LogError("error res value");
                // An unknown resource returns -1, so a negative table amount becomes negative.
                // AddActivityAwardDic then drops it.
                return -1;
        }
    }

    /// <summary>
    /// Sets either the reached-state labels or the slider, then the level label, and finally
    /// redraws every reward cell from resDic and itemDic. Example for the threshold loop:
    /// thresholds 100, 250 and 500 with activity 260 stop at i = 2. With one level gained, 2 equals
    /// 1 + 1, so gethas is true.
    /// </summary>
    public void UpdateActiveRewardInfo(int level)
    {
        int curActivity = playerNvnInfo.GetActivityInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        
        Tab_AwardLvSetting awardLvSetting = TableManager.GetAwardLvSettingByID(mapTemplet.ActivityGrade);
        int setLv = awardLvSetting.GetLvbyIndex(level - 1);

        int curIndx = 0;
        int i = 0;
        // The loop ends at the first threshold above the current activity, so i is the number of
        // thresholds reached. The reward counts as earned when that equals the gained level plus
        // one.
        for (; i < awardLvSetting.GetLvCount(); i++)
        {
            curIndx = awardLvSetting.GetLvbyIndex(i);
            if (curActivity < curIndx)
            {
                break;
            }
        }

        int forceId = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
         int curLv = playerNvnInfo.GetGainActivityLvInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

        // gethas here compares a count of thresholds with the gained level.
        // OnClickActiveAwards(int) instead compares the viewed level's threshold with the
        // activity, so the two can differ for a level other than the next one.
        bool gethas = (i == (curLv + 1));

        if (gethas)
        {
            // hasLevel is filled with the viewed level, and labelGetAward with the name of the
            // player's force on the NVN map.
            hasLevel.text = string.Format(LabelString.GetString(hasLevel), level);
            labelGetAward.text = string.Format(LabelString.GetString(labelGetAward), GlobalFunction.GetForceNameInMapId(SlgManager.NVN_MAP_ID, forceId));
        }
        else
        {
            // For the unreached case the slider is set again; OnClickActiveAwards(int) has already
            // set it once.
            UpdateActivitySlider();
        }

        curActiveLvl.transform.parent.gameObject.SetActive(true);
        curActiveLvl.text = string.Format(LabelString.GetString(curActiveLvl), level);
        // When the activity is past this level's threshold, the level text is replaced by a fixed
        // string.
        if (curActivity > setLv)
        {
            curActiveLvl.text = string.Format(LabelString.GetString(curActiveLvl), Global.GetString(475));
        }

        // Cells are released before drawing, so curItemIndex restarts at 0. Resources take the
        // first cells, and items take the ones after them.
        HideAllItems();

        foreach (int id in resDic.Keys)
        {
            // The index is read before GetNewItemObj increments it, so it is the cell number of
            // the object returned.
            int lastIndex = curItemIndex;
            GameObject gameObject = GetNewItemObj();

            UISprite sprite = gameObject.transform.FindChild("Item_Icon").GetComponent<UISprite>();
            UILabel label = gameObject.transform.FindChild("Label_Num").GetComponent<UILabel>();

            // The resource settings row supplies the icon and the name string id that goes into
            // the button parameter.
            Tab_ResourcesSetting resSetting = TableManager.GetResourcesSettingByID(id);

            GlobalFunction.ChangeSpriteAtlas(sprite, resSetting.BonusIcon);
            label.text = resDic[id].ToString();

            // The parameter is "cellIndex|nameStringId", matching the parse in OnSelectActiveItem.
            gameObject.GetComponent<UIButtonMessage>().strParam = lastIndex + "|" + resSetting.Name;
            // GetNewItemObj turns BG_1 on through SetItemInfo, so resource cells switch it off
            // here and show BG_0. Item cells below do the opposite.
            gameObject.transform.FindChild("BG_0").gameObject.SetActive(true);
            gameObject.transform.FindChild("BG_1").gameObject.SetActive(false);
        }

        foreach (int id in itemDic.Keys)
        {
            int lastIndex = curItemIndex;
            GameObject gameObject = GetNewItemObj();

            UISprite sprite = gameObject.transform.FindChild("Item_Icon").GetComponent<UISprite>();
            UILabel label = gameObject.transform.FindChild("Label_Num").GetComponent<UILabel>();

            Tab_Item itemData = TableManager.GetItemByID(id);

            GlobalFunction.ChangeSpriteAtlas(sprite, itemData.HaveIcon);
            label.text = itemDic[id].ToString();

            gameObject.GetComponent<UIButtonMessage>().strParam = lastIndex + "|" + itemData.Name;
            gameObject.transform.FindChild("BG_0").gameObject.SetActive(false);
            gameObject.transform.FindChild("BG_1").gameObject.SetActive(true);
        }

        // NGUI lays out the grid on its next update rather than at once.
        itemGrid.repositionNow = true;

    }

    /// <summary>
    /// Example: a ratio of 0.85 is clamped to 0.7, and the slider shows 0.3. A ratio of 0.1 is
    /// raised to 0.3, and the slider shows 0.7. forceLabel shows the value from GetForceRangeValue,
    /// not the ratio.
    /// </summary>
    private void UpdateActivitySlider()
    {
        int forceId = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

        NwServerNvnInfo nwInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);

        float currentForceValue = NetworkNVN.serverNvnInfo.GetForceRangeRatio(SlgManager.NVN_MAP_ATLARS, forceId);
        // The share is clamped to 0.3..0.7 so the slider never shows either side as empty or full.
        // The slider shows the other side's share, 1 - value.
        currentForceValue = Mathf.Max(0.3f, Mathf.Min(0.7f, currentForceValue));

        forceLabel.text = NetworkNVN.serverNvnInfo.GetForceRangeValue(SlgManager.NVN_MAP_ATLARS, forceId).ToString();

        activitySlider.sliderValue = 1 - currentForceValue;

        Tab_MapTemplet mapSetting = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
        // forceId is used as an index into the template's force list, to get the NPC force whose
        // select icon is shown.
        Tab_NPCForce forceSetting = TableManager.GetNPCForceByID(mapSetting.GetForcesbyIndex(forceId));


        GlobalFunction.ChangeSpriteAtlas(forceIcon, forceSetting.SelectIcon);
    }

    /// <summary>
    /// Cells are only deactivated; they stay in itemList for reuse.
    /// </summary>
    private void HideAllItems()
    {
        foreach (GameObject go in itemList)
        {
            // The reset sits inside the loop, so an empty list leaves curItemIndex unchanged.
            curItemIndex = 0;
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the icon, the number and BG_1 of one cell; BG_0 is not touched here.
    /// </summary>
    private void SetItemInfo(GameObject go, bool active)
    {
        NGUITools.SetActive(go.transform.FindChild("Item_Icon").gameObject,active);
        NGUITools.SetActive(go.transform.FindChild("Label_Num").gameObject, active);
        NGUITools.SetActive(go.transform.FindChild("BG_1").gameObject, active);
        
    }

    /// <summary>
    /// Example: with four pooled cells and six rewards, cells 0 to 3 are reused and cells 04 and 05
    /// are cloned. Clones take the template's parent and a unit scale, so the grid picks them up at
    /// the template's size.
    /// </summary>
    private GameObject GetNewItemObj()
    {
        GameObject go = null;
        // Pooled cells are reused in order, and a new one is cloned from the template only when
        // the pool runs out. This keeps the cell index equal to its position in itemList, which
        // OnSelectActiveItem relies on.
        if (curItemIndex == itemList.Count)
        {
            go = (GameObject) Instantiate (itemInst);
            go.transform.parent = itemInst.transform.parent;
            go.transform.localScale = Vector3.one;
            go.name = curItemIndex.ToString("00");

            itemList.Add(go);
        }
        else
        {
            go = itemList[curItemIndex];
        }


        // The button message is added when missing and rewired on every hand-out, so each cell's
        // click reaches OnSelectActiveItem on this panel.
        UIButtonMessage bMessage = go.GetComponent<UIButtonMessage> ();
        if (bMessage == null)
        {
            bMessage = go.AddComponent<UIButtonMessage> ();	
        }

        bMessage.target = gameObject;
        bMessage.functionName = "OnSelectActiveItem";

        // The cell is activated and its parts shown before the index moves on.
        go.SetActive (true);
        SetItemInfo (go, true);
        
        curItemIndex++;

        return go;
    }

    /// <summary>
    /// Replaces both dictionaries. resNum and itemNum are read at the same index as their id
    /// arrays, so each must be at least as long as its id array.
    /// </summary>
    public void AddActivityAwardDic(int[] resId, int[] resNum, int[] itemId, int[] itemNum)
    {
        resDic.Clear();
        itemDic.Clear();

        for (int i = 0; i < resId.Length; i++)
        {
            // Entries with a non-positive id or count are left out. A repeated id keeps the last
            // count.
            if (resId[i] > 0 && resNum[i] > 0)
            {
                resDic[resId[i]] = resNum[i];
            }
        }

        for (int i = 0; i < itemId.Length; i++)
        {
            if (itemId[i] > 0 && itemNum[i] > 0)
            {
                itemDic[itemId[i]] = itemNum[i];
            }
        }
    }

    #region 左右拖动
    /// <summary>
    /// offset must hold a boxed Vector2. A positive x goes to the previous level, and a zero or
    /// negative x goes to the next one.
    /// </summary>
    private void OnActiveDrag(object offset)
    {
        if (((Vector2) offset).x > 0)
        {
            OnClickPreActiveAwards();
        }
        else
        {
            OnClickNxtActiveAwards();
        }
    }
    #endregion
    #endregion
    #region NVN排名
    /// <summary>
    /// Force filter checkboxes. OnClickTop ticks the all-forces box and recolors the labels of the
    /// other two.
    /// </summary>
    public UICheckbox checkAllForce;
    public UICheckbox checkNvnForce1;
    public UICheckbox checkNvnForce2;
    public Camera camera2D;
    public GameObject rankPanel;
    public GameObject armyInfo;

    /// <summary>
    /// Counters for the detail view. ItemAddNum counts items. ResourceAddNum counts resource units
    /// and is kept a multiple of ResourceBaseNum, which ResetVolumn sets to the goods' GoodsNumber.
    /// </summary>
    private int ItemAddNum = 1;
    private int ResourceAddNum = 1;
    private int ResourceBaseNum = 1;

    /// <summary>
    /// Fixed row slots that UpdateContributionRank fills in order; their count caps how many ranks
    /// are shown.
    /// </summary>
    public List<GameObject> contributionRank = new List<GameObject>();
    /// <summary>
    /// topDataList is the filtered, sorted list behind the rows, and OnClickTopInfo indexes into
    /// it. totalTopDataList is the unfiltered list from the last update; it is reused when the
    /// force filter changes and when the player's own rank is worked out.
    /// </summary>
    private List<NwNvnPalmData> topDataList = new List<NwNvnPalmData>();
    private List<NwNvnPalmData> totalTopDataList = new List<NwNvnPalmData>();

    public GameObject topInfo;
    public UILabel topContribution;
    public UISprite NvnPalmForceIcon;
    public UILabel myRank;

    /// <summary>
    /// Resets the tab to the all-forces filter, fills in the player's kill count and force icon,
    /// then asks the server for the ranking. rankPanel stays hidden until UpdateContributionRank
    /// runs. The waiting overlay hides on the ForceContributePalmOk message.
    /// </summary>
    public void OnClickTop()
    {
        curSelction = SELECTION_TYPE.Top;
        checkAllForce.isChecked = true;
        // Indexes 1 and 2 are compared with the player's force id to color each checkbox label.
        SetNvnPalmForceNameColor(checkNvnForce1, 1, (int)SlgManager.GetMyForcesId());
        SetNvnPalmForceNameColor(checkNvnForce2, 2, (int)SlgManager.GetMyForcesId());

        Tab_MapTemplet setting = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
        Tab_NPCForce setting2 = TableManager.GetNPCForceByID(setting.GetForcesbyIndex((int)SlgManager.GetMyForcesId()));
        GlobalFunction.ChangeSpriteAtlas(NvnPalmForceIcon, setting2.SelectIcon);

        topContribution.text = playerNvnInfo.GetEveryNvnKillArmy(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX).ToString();

        topInfo.SetActive(true);
        armyInfo.SetActive(false);
        rankPanel.SetActive(false);

		//请求贡献度排行
		NetworkNVN.SendNvnGetForceContributePalm (SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, (int)SlgManager.GetMyForcesId());

		UIGlobalManager.Active.ShowReconnectWaiting (1);
		UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_NVN_GetForceContributePalmOk);
    }

    /// <summary>
    /// Example: a label "[ff0000]Red[-]" loses "[-]" to become "[ff0000]Red", and the split keeps
    /// "Red". The shown color then comes from label.color, which is set to the own-force or the
    /// enemy color.
    /// </summary>
    public static void SetNvnPalmForceNameColor(UICheckbox checkBox, int forceIndex, int myForceIndex)
    {
        UILabel label = checkBox.transform.Find("Label").GetComponent<UILabel>();
        string nameStr = label.text;

        if (nameStr.Contains("[-]"))
        {
            nameStr = nameStr.Replace("[-]", string.Empty);
        }
        if (nameStr.Contains("]"))
        {
            // Keeps only the text after the first ']' once the "[-]" markers are stripped, which
            // removes a leading NGUI color tag.
            label.text = nameStr.Split(']')[1];
        }
        else
        {
            label.text = nameStr;
        }

        label.color = myForceIndex == forceIndex ? GameConst.Color_NvnPalm_MyForce : GameConst.Color_NvnPalm_EnemyForce;
    }

    /// <summary>
    /// Unlike OnClickTop, no request is sent and the filter checkboxes are left as they are. The
    /// list is shown for all forces, and topNum is passed on to override the player's rank.
    /// </summary>
    public void ShowTopFromTopDialog(List<NwNvnPalmData> dataList, int topNum)
    {
        curSelction = SELECTION_TYPE.Top;

        topContribution.text = playerNvnInfo.GetEveryNvnKillArmy(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX).ToString();
        topInfo.SetActive(true);
        armyInfo.SetActive(false);
        rankPanel.SetActive(false);

        UpdateContributionRank(0, dataList, topNum);
    }

    private string GetRemainCredits()
    {
        return playerMisc.GetRemainCredits().ToString();
    }

    /// <summary>
    /// npcForceIndex 0 shows all forces. In that case the filtered list is the same list stored in
    /// totalTopDataList, so the sort below also reorders the stored full list.
    /// </summary>
    public void UpdateContributionRank(int npcForceIndex, List<NwNvnPalmData> dataList, int topNum = 0)
    {
        totalTopDataList = dataList;

        List<NwNvnPalmData> newDataList;
        newDataList = ProcessDataListByForceId(npcForceIndex, dataList);

        SortNvnPalmListByCredits(newDataList);

        topDataList = newDataList;

        rankPanel.SetActive(true);

        int i = 0;
        topContribution.text = playerNvnInfo.GetEveryNvnKillArmy(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX).ToString();
        for (; i < newDataList.Count; i++)
        {
            // The player's own row is matched by nickname and gets the local VIP level, because
            // the list entry may hold another value.
            if (newDataList[i].m_nickName == SlgManager.GetMySelfName())
            {
                // The entry is changed in place, so the local VIP level also stays in
                // totalTopDataList for later filter changes.
                newDataList[i].m_vipId = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
            }

            // Only as many rows as there are prefab slots are filled. The rest of the list is
            // ignored, and the leftover slots below are shown as "-".
            if (i >= 0 && i < contributionRank.Count)
            {
                GameObject go = contributionRank[i];
                go.transform.FindChild("Contribution/Label").GetComponent<UILabel>().text = newDataList[i].m_ContibuteNum.ToString();
                go.transform.FindChild("Level/Label").GetComponent<UILabel>().text = newDataList[i].m_LordLevel.ToString();
                UILabel nameLabel = go.transform.FindChild("Name/Label").GetComponent<UILabel>();
                nameLabel.text = newDataList[i].m_nickName;
                nameLabel.color = GetNameColorByForce(newDataList[i].m_forceId, (int)SlgManager.GetMyForcesId());
                go.transform.FindChild("VIP/Label").GetComponent<UILabel>().text = GlobalFunction.GetVipLevelStr(newDataList[i].m_vipId);
                // The rank button carries the 1-based row number, which OnClickTopInfo maps back
                // into topDataList.
                go.transform.FindChild("Rank/Button").GetComponent<UIButtonMessage>().strParam = (i + 1).ToString();

                GameObject headObj = go.transform.FindChild("Head").gameObject;
                UISprite head = go.transform.FindChild("Head/Icon").GetComponent<UISprite>();
                NGUITools.SetActive(headObj, true);
                //写入头像
                GlobalFunction.ChangeSpriteAtlas(head, SlgManager.GetPlayerHeadIcon(newDataList[i].m_heroID));
                head.gameObject.SetActive(true);

                if (SlgManager.GetMySelfName() == newDataList[i].m_nickName)
                {
                    go.transform.FindChild("MyselfTag").gameObject.SetActive(true);
                }
                else
                {
                    go.transform.FindChild("MyselfTag").gameObject.SetActive(false);
                }

                // The VIP icon appears only for a VIP id above zero.
                bool hasVipView = (newDataList[i].m_vipId > 0);
                go.transform.FindChild("VIP/VIP_Icon").gameObject.SetActive(hasVipView);
            }
        }

        // i carries on from the data count. Example: with three entries and ten slots, slots 3 to
        // 9 are cleared to "-". With more entries than slots, this loop does not run.
        for (; i < contributionRank.Count; i++)
        {
            GameObject go = contributionRank[i];
            go.transform.FindChild("Contribution/Label").GetComponent<UILabel>().text = "-";
            go.transform.FindChild("Level/Label").GetComponent<UILabel>().text = "-";
            UILabel nameLabel = go.transform.FindChild("Name/Label").GetComponent<UILabel>();
            nameLabel.text = "-";
            nameLabel.color = Color.white;
            go.transform.FindChild("VIP/Label").GetComponent<UILabel>().text = "-";
            go.transform.FindChild("Head/Icon").gameObject.SetActive(false);
            go.transform.FindChild("MyselfTag").gameObject.SetActive(false);
            go.transform.FindChild("VIP/VIP_Icon").gameObject.SetActive(false);
        }

        // The player's rank is always worked out from the full list, filtered to their own force,
        // whatever tab is selected.
        SetMyRankText(totalTopDataList, topNum);
    }

    /// <summary>
    /// Same rule as the checkbox coloring: the own force gets the own-force color, and every other
    /// force gets the enemy color.
    /// </summary>
    public static Color GetNameColorByForce(int npcForceIndex, int myForceIndex)
    {
        if (npcForceIndex == myForceIndex)
        {
            return DataTables.GameConst.Color_NvnPalm_MyForce;
        }
        return DataTables.GameConst.Color_NvnPalm_EnemyForce;
    }

    /// <summary>
    /// selfRank is the player's 1-based position among entries of their own force, matched by
    /// nickname. A later entry with the same name overwrites it.
    /// </summary>
    private void SetMyRankText(List<NwNvnPalmData> dataList, int topNum = 0)
    {
        int selfRank = 0;
        int selfScore = 0;
        List<NwNvnPalmData> list = ProcessDataListByForceId((int)SlgManager.GetMyForcesId(), dataList);

        for (int i = 0; i < list.Count; i++)
        {
            if (SlgManager.GetMySelfName() == list[i].m_nickName)
            {
                selfRank = i + 1;
            }
            // This is overwritten on every pass, so after the loop it holds the contribution of
            // the last entry in the filtered list, not the player's own score.
            selfScore = list[i].m_ContibuteNum;
        }

        int killNum = playerNvnInfo.GetEveryNvnKillArmy(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        if (topNum > 0)
        {
            // A rank passed in from the top dialog always wins over the rank found in the list.
            selfRank = topNum;
        }
        else if ((selfRank == 0) && (killNum > 0))
        {
            // When the player is absent from their force's list but has kills, the rank is
            // estimated from the last listed score: with a last score of 40 and 12 kills, 10 * (40
            // + 1 - 12) gives 290. A result of zero or less shows as "0".
            selfRank = 10 * (selfScore + 1 - killNum);
        }

        if (selfRank > 0)
        {
            myRank.text = selfRank.ToString();
        }
        else
        {
            myRank.text = "0";
        }
    }

    /// <summary>
    /// For any other id, FindAll returns a new list holding the same entry objects. Sorting that
    /// list leaves the input order unchanged, while changes made to an entry show in both lists.
    /// </summary>
    public static List<NwNvnPalmData> ProcessDataListByForceId(int forceId, List<NwNvnPalmData> dataList)
    {
        // A force id of 0 means all forces, and the same list instance is returned, so sorting it
        // reorders the caller's list.
        if (forceId == 0)
        {
            return dataList;
        }
        return dataList.FindAll(s => s.m_forceId == forceId);
    }

    /// <summary>
    /// Example: (A, 50), (B, 80) and (C, 50) sort to B, C, A. B has the most, and of the two
    /// entries at 50, C comes before A.
    /// </summary>
    public static void SortNvnPalmListByCredits(List<NwNvnPalmData> dataList)
    {
        // Sorts by contribution from high to low. Ties are broken by nickname in descending order.
        dataList.Sort((NwNvnPalmData before, NwNvnPalmData after) =>
        {
            int result = after.m_ContibuteNum.CompareTo(before.m_ContibuteNum);
            if (result != 0)
            {
                return result;
            }
            return after.m_nickName.CompareTo(before.m_nickName);
        });
    }

    /// <summary>
    /// Only "1" and "2" select a force filter. "0", any other text, and an empty or null parameter
    /// all fall back to all forces; empty or null input also logs an error first.
    /// </summary>
    private void ShowForcePalm(string param)
    {
        string nameStr = param;
        int forceIndex = 0;
        
        if(string.IsNullOrEmpty(param))
            Debug.LogError("wrong param");
        
        switch (nameStr)
        {
            case "0":
                break;
            case "1":
            case "2":
                forceIndex = int.Parse(nameStr);
                break;
            default:
                break;
        }

        UpdateContributionRank(forceIndex, totalTopDataList, 0);
    }

    /// <summary>
    /// Example: "3" reads topDataList[2], while "0" gives -1 and returns. A non-numeric parameter
    /// makes int.Parse throw.
    /// </summary>
    public void OnClickTopInfo(string param)
    {
        // The button parameter is a 1-based rank. Ranks outside the current filtered list are
        // ignored.
        int rank = int.Parse(param) - 1;
        if (rank < 0)
        {
            return;
        }

        if (topDataList.Count > rank)
        {
            NwNvnPalmData data = topDataList[rank];

            GlobalFunction.ShowLordInfo(data.m_uuid);
        }
    }

    /// <summary>
    /// Fills the army panel from one ranking entry, finding its parts by key through
    /// WalnutUiStructure. Power is the sum of the three armies' fight values, and AddArmyInfo draws
    /// the two units of each army.
    /// </summary>
    private void ShowArmyInfo(NwNvnPalmData data)
    {
        armyInfo.SetActive(true);

        WalnutUiStructure structure = armyInfo.GetComponent<WalnutUiStructure>();
        UILabel vipLabel = structure.GetObj<UILabel> ("title");
        UISprite iconSprite = structure.GetObj<UISprite>("heroIcon");
        UILabel nameLabel = structure.GetObj<UILabel>("lordName");
        UILabel lordLevelLabel = structure.GetObj<UILabel>("lordLevel");
        UILabel powerLabel = structure.GetObj<UILabel>("power");
        GameObject army1 = structure.GetObj<GameObject>("army1");
        GameObject army2 = structure.GetObj<GameObject>("army2");
        GameObject army3 = structure.GetObj<GameObject>("army3");

        GlobalFunction.ChangeSpriteAtlas(iconSprite, SlgManager.GetPlayerHeadIcon(data.m_heroID));

        vipLabel.text = GlobalFunction.GetVipLevelStr(data.m_vipId);
        nameLabel.text = data.m_nickName.ToString ();
        lordLevelLabel.text = data.m_LordLevel.ToString();
        powerLabel.text = (data.m_army1_fight + data.m_army2_fight + data.m_army3_fight).ToString();

        AddArmyInfo(data.m_army1_id1, data.m_army1_id2, army1, data.m_army1_mode1, data.m_army1_mode2);
        AddArmyInfo(data.m_army2_id1, data.m_army2_id2, army2, data.m_army2_mode1, data.m_army2_mode2);
        AddArmyInfo(data.m_army3_id1, data.m_army3_id2, army3, data.m_army3_mode1, data.m_army3_mode2);
    }

    /// <summary>
    /// Info_1 lists the units when either id is positive; otherwise Info_2 is shown in its place.
    /// For each unit, a positive prefab id overrides the unit's default prefab for the portrait and
    /// name. The level comes from the unit attribute row, and a unit with no attribute row has its
    /// soldier slot hidden.
    /// </summary>
    private void AddArmyInfo(int unit1, int unit2, GameObject armyInfoObj, int prefab1, int prefab2)
    {
        GameObject info1 = armyInfoObj.transform.FindChild("Info_1").gameObject;
        GameObject info2 = armyInfoObj.transform.FindChild("Info_2").gameObject;

        if (unit1 > 0 || unit2 > 0)
        {
            info1.SetActive(true);
            info2.SetActive(false);

            GameObject soldier1Go = info1.transform.FindChild("Soldier_1").gameObject;
            GameObject soldier2Go = info1.transform.FindChild("Soldier_2").gameObject;
            UISprite soldierSprite1 = info1.transform.FindChild("Soldier_1/Icon_Army1").GetComponent<UISprite>();
            UISprite soldierSprite2 = info1.transform.FindChild("Soldier_2/Icon_Army2").GetComponent<UISprite>();
            UILabel soldierLabel1 = info1.transform.FindChild("Soldier_1/Label_Amry1_Name").GetComponent<UILabel>();
            UILabel soldierLabel2 = info1.transform.FindChild("Soldier_2/Label_Amry2_Name").GetComponent<UILabel>();
            UILabel soldierLevelLabel1 = info1.transform.FindChild("Soldier_1/Label_Amry1_Lv").GetComponent<UILabel>();
            UILabel soldierLevelLabel2 = info1.transform.FindChild("Soldier_2/Label_Amry2_Lv").GetComponent<UILabel>();

            Tab_UnitAttribute unitData1 = TableManager.GetUnitAttributeByID(unit1);
            Tab_UnitAttribute unitData2 = TableManager.GetUnitAttributeByID(unit2);

            if (unitData1 != null)
            {
                soldier1Go.SetActive(true);
                if (prefab1 > 0)
                {
                    Tab_ActorPrefab prefabData = TableManager.GetActorPrefabByID(prefab1);
                    GlobalFunction.ChangeSpriteAtlas(soldierSprite1, prefabData.Portrait);
                    soldierLabel1.text = GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(prefab1));
                }
                else
                {
                    Tab_ActorPrefab prefabData = TableManager.GetActorPrefabByID(unitData1.Prefab);
                    GlobalFunction.ChangeSpriteAtlas(soldierSprite1, prefabData.Portrait);
                    soldierLabel1.text = GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(unitData1.Prefab));
                }
                soldierLevelLabel1.text = string.Format(LabelString.GetString(soldierLevelLabel1), unitData1.Level);
            }
            else
            {
                soldier1Go.SetActive(false);
            }

            if (unitData2 != null)
            {
                soldier2Go.SetActive(true);
                if (prefab2 > 0)
                {
                    Tab_ActorPrefab prefabData = TableManager.GetActorPrefabByID(prefab2);
                    GlobalFunction.ChangeSpriteAtlas(soldierSprite2, prefabData.Portrait);
                    soldierLabel2.text = GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(prefab2));
                }
                else
                {
                    Tab_ActorPrefab prefabData = TableManager.GetActorPrefabByID(unitData2.Prefab);
                    GlobalFunction.ChangeSpriteAtlas(soldierSprite2, prefabData.Portrait);
                    soldierLabel2.text = GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(unitData2.Prefab));
                }
                soldierLevelLabel2.text = string.Format(LabelString.GetString(soldierLevelLabel2), unitData2.Level);
            }
            else
            {
                soldier2Go.SetActive(false);
            }

            // The grid is laid out again because soldier slots may have been switched on or off.
            info1.GetComponent<UIGrid>().repositionNow = true;
        }
        else
        {
            info1.SetActive(false);
            info2.SetActive(true);
        }
    }

    public void OnCloseArmyInfo()
    {
        armyInfo.SetActive(false);
    }

    #endregion

    #region NVN结算奖励

    /// <summary>
    /// chestList is the goods grid view and chestInfo the detail view; InitContributionList shows
    /// the first and hides the second.
    /// </summary>
    public GameObject chestList;
    public GameObject chestInfo;
    public UILabel curContribution;
    public UILabel curRate;

    /// <summary>
    /// Only the first entry is used, to find the UIGrid that holds every goods cell.
    /// </summary>
    public List<GameObject> contributeList = new List<GameObject>();
    /// <summary>
    /// Which half of the shop the grid shows: equipment when true, all other goods when false.
    /// </summary>
    private bool m_isShowEquip = true;
    /// <summary>
    /// The equipment item whose stats the detail view shows once the reward animation ends.
    /// SetCurrentEquipmentItem sets it, and InitUIData, OnGetCurContributeReward and
    /// OnCloseRewardInfo clear it.
    /// </summary>
    private EquipItem m_currentEquip;

    /// <summary>
    /// Each visit resets the shop to the equipment half, with its checkbox ticked and its scroll
    /// position reset. The credit text is also copied to UiNVNManager when that panel exists.
    /// </summary>
    public void OnClickSettledAwards()
    {
        curSelction = SELECTION_TYPE.SettledAwards;
        int credict = playerMisc.GetRemainCredits();
        curContribution.text = credict.ToString();

        UISprite forceSp = curContribution.transform.parent.FindChild("Icon_Limits").GetComponent<UISprite>();
        Tab_MapTemplet setting = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
        Tab_NPCForce forceData = TableManager.GetNPCForceByID(setting.GetForcesbyIndex((int)SlgManager.GetMyForcesId()));
        GlobalFunction.ChangeSpriteAtlas(forceSp, forceData.Icon);

        if (UiNVNManager.Active != null)
        {
            UiNVNManager.Active.ContrubitionRes.text = curContribution.text;
        }

        float forceValue = NetworkNVN.serverNvnInfo.GetForceRangeValue(SlgManager.NVN_MAP_ATLARS, (int)SlgManager.GetMyForcesId());
        // The "0" format rounds the range value to a whole number.
        curRate.text = forceValue.ToString("0");

        SelectEquipCheck();
        m_isShowEquip = true;
        InitContributionList(true);
    }

    /// <summary>
    /// Passing false for isResetGoodsPosition keeps the scroll position, as OnCloseRewardInfo does
    /// after a claim.
    /// </summary>
    private void InitContributionList(bool isResetGoodsPosition = true)
    {
        RefreshChestList(m_isShowEquip, isResetGoodsPosition);
        chestList.SetActive(true);
        chestInfo.SetActive(false);
    }

    /// <summary>
    /// Ticks the equipment checkbox to match m_isShowEquip, which OnClickSettledAwards sets right
    /// after this call.
    /// </summary>
    private void SelectEquipCheck()
    {
        WalnutUiStructure uiStructure = settled.GetComponent<WalnutUiStructure>();
        if(uiStructure)
        {
            UICheckbox checkbox = uiStructure.GetObj<UICheckbox>("equipCheck");
            checkbox.isChecked = true;
        }
    }

    /// <summary>
    /// Fetches the player's force, its shop, the force value, the player's gain list and the
    /// credits, then updates the reminder badges and walks the grid. Child i shows the shop's goods
    /// at index i and is named by that goods id. Each cell is drawn in one of three states: owned,
    /// locked by force power, or open to buy.
    /// </summary>
    private void RefreshChestList(bool isShowEquip, bool isResetGoodsPosition = true)
    {
        Tab_NPCForce forceData    = GetMyForce();
        Tab_ForceShop forceShop   = GetForceShop(forceData);
        NwServerNvnInfo nwNvnInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
        // The raw force value from the server record is compared with each goods' NeedForcePower.
        float curForce            = nwNvnInfo.GetForceValue((int)SlgManager.GetMyForcesId());
        NwPlayerNvnInfo nwPlayerNvnInfo = playerNvnInfo.GetNwPlayerNvnInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        float curCredits          = playerMisc.GetRemainCredits();

        RefreshChestReminder(forceShop, curForce, curCredits);

        // Without a first entry in contributeList there is no grid to fill, and only the badges
        // are updated.
        if (contributeList.Count > 0)
        {
            GameObject sampleChest = contributeList[0];
            UIGrid chestGrid       = sampleChest.transform.parent.GetComponent<UIGrid>();
            // The grid is filled out from its first child only once. After that the child count
            // stays fixed, even if the shop later has more goods.
            if(chestGrid.transform.childCount <= 1)
            {
                // One child already exists, so GoodsCount - 1 copies are added.
                for (int i = 0; i < forceShop.GetGoodsCount() - 1; i++)
                {
                    NGUITools.AddChild(chestGrid.gameObject, chestGrid.transform.GetChild(0).gameObject, false);
                }
            }
            for (int i = 0; i < chestGrid.transform.childCount; ++i)
            {
                GameObject chestGo = chestGrid.transform.GetChild(i).gameObject;
                int goodsId        = forceShop.GetGoodsbyIndex(i);
                // Empty slots get names such as "0", and RefreshChestGoodUI skips them.
                chestGo.name       = goodsId.ToString();
                if (goodsId > 0)
                {
                    Tab_Goods GoodsData    = TableManager.GetGoodsByID(goodsId);
                    if (isShowEquip)
                    {
                        // GoodsType 5 is the equipment tab; every other type is shown under the
                        // other tab.
                        chestGo.SetActive(GoodsData.GoodsType == 5);
                    }else
                    {
                        chestGo.SetActive(!(GoodsData.GoodsType == 5));
                    }
                    // numData starts as GoodsNumber and is replaced below for REWARD goods.
                    int typeData           = GoodsData.GoodsType;
                    bool isNeedContinue    = false;
                    int nameData           = GoodsData.Name;
                    int iconData           = GoodsData.Icon;
                    int contributionData   = GoodsData.CostPoints;
                    int numData            = GoodsData.GoodsNumber;
                    int forceNeedData      = GoodsData.NeedForcePower;
                    bool isForceNotIn      = false;
                    bool isHasAlready      = false;
                    bool isCreditsNotIn    = false;
                    //这里需要确认所需的贡献度是否充足
                    if (curCredits < contributionData)
                    {
                        isCreditsNotIn     = true;
                    }
                    //这里需要确认所需阵营战力是否充足
                    if (curForce < forceNeedData)
                    {
                        isForceNotIn       = true;
                    }
                    switch (typeData)
                    {
                        // INVALID goods skip the drawing below but keep the active state set
                        // above.
                        case (int)PublicEnum.GoodsType.INVALID:
                            isNeedContinue = true;
                            break;
                        case (int)PublicEnum.GoodsType.RESOURCE:
                        case (int)PublicEnum.GoodsType.ITEM:
                        case (int)PublicEnum.GoodsType.ACHIEVEMENT:
                        case (int)PublicEnum.GoodsType.EQUIP:
                            break;
                        case (int)PublicEnum.GoodsType.REWARD:
                            int ResourceId2 = GoodsData.GoodsID;
                            Tab_LordLvAttribute DataLordAttr = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
                            // REWARD goods scale with lord level: the per-level reward for the
                            // resource times GoodsNumber. With RewardCoin 200 and GoodsNumber 3,
                            // the displayed amount is 600.
                            numData = GetRewardNum(ResourceId2, DataLordAttr);
                            numData *= GoodsData.GoodsNumber;
                            break;
                        default:
                            Debug.LogError("goodsType is error:" + typeData);
                            // An unknown goods type stops the whole refresh, so the remaining grid
                            // children keep their previous contents.
                            return;
                    }
                    if (isNeedContinue)
                    {
                        continue;
                    }
                    // The icon, the name and the frame color are written only for the valid goods
                    // types.
                    GlobalFunction.ChangeSpriteAtlas(chestGo.transform.FindChild("Item/Icon_Chest").GetComponent<UISprite>(),iconData);
                    UILabel chestNameLabel = chestGo.transform.FindChild("Item/Label_Name").GetComponent<UILabel>();
                    chestNameLabel.text = Global.GetString(nameData);
                    UILabel chestNumLabel = chestGo.transform.FindChild("Item/Label_Num").GetComponent<UILabel>();
                    UISprite equipFrame = chestGo.transform.FindChild("Item/BG_Scale/Equip_Frame").GetComponent<UISprite>();
                    int rank = GlobalFunction.GetRankByGoodsType(typeData, GoodsData.GoodsID);
                    equipFrame.color = UIEquipment.GetEquipColorByRank(rank);
                    // Achievement and equipment goods show no count.
                    if (GoodsData.GoodsType == (int)PublicEnum.GoodsType.ACHIEVEMENT
                     || GoodsData.GoodsType == (int)PublicEnum.GoodsType.EQUIP)
                    {
                        chestNumLabel.text = string.Empty;
                    }else
                    {
                        chestNumLabel.text = numData.ToString();
                    }
                    UILabel chestContributionLabel = chestGo.transform.FindChild("Cost/Label_Contribution_Num").GetComponent<UILabel>();
                    chestContributionLabel.text = contributionData.ToString();
                    // Goods count as already owned if they are in the server gain list, if their
                    // achievement is finished, or if their troop is unlocked. The ownership state
                    // is then shown before the force check.
                    if (nwPlayerNvnInfo.gainList.Contains(goodsId) 
                     || CheckIsHasThisAchievement(goodsId) 
                     || CheckIsHasThisArmy(goodsId))
                    {
                        isHasAlready  = true;
                    }
                    // The cost turns red whenever credits are short, whatever the other states
                    // are. A credit shortfall on its own never hides Cost.
                    if (isCreditsNotIn)
                    {
                        chestContributionLabel.color = GameConst.Color_Red_Negative;
                    }else
                    {
                        chestContributionLabel.color = GameConst.Color_Gloden_Positive;
                    }
                    // Order of precedence: owned goods hide Cost and show Has. Otherwise, a force
                    // shortfall hides Cost and shows Need. Otherwise, the cell is drawn in neutral
                    // colors with Cost shown.
                    if (isHasAlready)
                    {
                        ChangeColorToGrey(chestNameLabel, chestNumLabel, chestContributionLabel);
                        chestGo.transform.FindChild("Has").gameObject.SetActive(true);
                        chestGo.transform.FindChild("Cost").gameObject.SetActive(false);
                    }else if (isForceNotIn)
                    {
                        ChangeColorToGrey(chestNameLabel, chestNumLabel, chestContributionLabel);
                        UILabel forceNeedLabel = chestGo.transform.FindChild("Need/Label_Limits_Num").GetComponent<UILabel>();
                        forceNeedLabel.text = forceNeedData.ToString();
                        GlobalFunction.ChangeSpriteAtlas(chestGo.transform.FindChild("Need/Icon_Limits").GetComponent<UISprite>(), forceData.Icon);
                        chestGo.transform.FindChild("Need").gameObject.SetActive(true);
                        chestGo.transform.FindChild("Cost").gameObject.SetActive(false);
                    }else
                    {
                        chestNumLabel.color = GameConst.Color_White_Neutral;
                        ChangeChestItemNameColor(chestNameLabel, GameConst.Color_White_Neutral);
                        chestGo.transform.FindChild("Need").gameObject.SetActive(false);
                        chestGo.transform.FindChild("Cost").gameObject.SetActive(true);
                    }
                    // The info button carries "goodsId|amount", which GetGoodsIdAndNum later
                    // parses.
                    chestGo.transform.FindChild("Button_Info").GetComponent<UIButtonMessage>().strParam = string.Format("{0}|{1}", goodsId, numData);
                }else
                {
                    // Cells with no goods id are hidden in both tabs.
                    chestGo.SetActive(false);
                }
            }
            // Reposition runs at once, so the layout is current before the scroll position is
            // reset.
            chestGrid.Reposition();
            if(isResetGoodsPosition)
            {
                UIDraggablePanel draggablePanel = chestGrid.transform.parent.GetComponent<UIDraggablePanel>();
                if(draggablePanel)
                {
                    draggablePanel.ResetPosition();
                }
            }
        }
    }

    /// <summary>
    /// The force's ContributionDrop column holds the id of its shop row.
    /// </summary>
    public static Tab_ForceShop GetForceShop(Tab_NPCForce force)
    {
        int forceShopId = force.ContributionDrop;
        Tab_ForceShop forceShop = TableManager.GetForceShopByID(forceShopId);

        return forceShop;
    }

    /// <summary>
    /// 更新右侧上方提示
    /// </summary>
    private void RefreshChestReminder(Tab_ForceShop shop, float currentForceValue, float currentCredits)
    {
        // This only logs when the shop is null. The loop below would still dereference it.
        if (shop == null)
        {
            Debug.LogError("shop is null");
        }

        // Counts, over the whole shop and regardless of the current tab, how many goods could be
        // bought now. The count is split into equipment and other goods, and each is shown on its
        // own badge. It uses the same credit, force and ownership checks as the grid.
        WalnutUiStructure settledStructure = settled.GetComponent<WalnutUiStructure>();
        if (settledStructure)
        {
            GameObject equipReminder = settledStructure.GetObj<GameObject>("equipReminder");
            GameObject otherReminder = settledStructure.GetObj<GameObject>("otherReminder");
            UILabel equipReminderNum = settledStructure.GetObj<UILabel>("equipReminderNum");
            UILabel otherReminderNum = settledStructure.GetObj<UILabel>("otherReminderNum");

            //前获堪贡献奖励
            NwPlayerNvnInfo nwPlayerNvnInfo = playerNvnInfo.GetNwPlayerNvnInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
            int equipNumCouldBuy = 0;
            int otherTypeNumCouldBuy = 0;
            for (int i = 0; i < shop.GetGoodsCount(); ++i)
            {
                int goodsId = shop.GetGoodsbyIndex(i);
                if (goodsId > 0)
                {
                    Tab_Goods goods = TableManager.GetGoodsByID(goodsId);
                    int contributionData = goods.CostPoints;
                    int forceNeedData = goods.NeedForcePower;
                    bool isForceNotIn = false;
                    bool isHasAlready = false;
                    bool isCreditsNotIn = false;
                    //这里需要确认所需的贡献度是否充足
                    if (currentCredits < contributionData)
                    {
                        isCreditsNotIn = true;
                    }
                    //这里需要确认所需阵营战力是否充足
                    if (currentForceValue < forceNeedData)
                    {
                        isForceNotIn = true;
                    }
                    //已经兑换过了
                    if (nwPlayerNvnInfo.gainList.Contains(goodsId) 
                     || CheckIsHasThisAchievement(goodsId)
                     || CheckIsHasThisArmy(goodsId))
                    {
                        isHasAlready = true;
                    }
                    // Only goods that are affordable, unlocked by force power and not yet owned
                    // are counted into the equipment and other reminder badges.
                    if (!(isCreditsNotIn || isForceNotIn || isHasAlready))
                    {
                        //装备兑换
                        if (goods.GoodsType == (int)PublicEnum.GoodsType.EQUIP)
                        {
                            equipNumCouldBuy += 1;
                        }else
                        {
                            otherTypeNumCouldBuy += 1;
                        }
                    }
                }
            }

            // A zero count hides the badge rather than showing "0".
            if (equipNumCouldBuy > 0)
            {
                equipReminderNum.text = equipNumCouldBuy.ToString();
                equipReminder.SetActive(true);
            }else
            {
                equipReminder.SetActive(false);
            }

            if (otherTypeNumCouldBuy > 0)
            {
                otherReminderNum.text = otherTypeNumCouldBuy.ToString();
                otherReminder.SetActive(true);
            }else
            {
                otherReminder.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Switching tabs redraws the grid and resets the scroll, since isResetGoodsPosition defaults
    /// to true.
    /// </summary>
    private void ShowEquipment()
    {
        m_isShowEquip = true;
        RefreshChestList(m_isShowEquip);
    }

    private void ShowOtherGoods()
    {
        m_isShowEquip = false;
        RefreshChestList(m_isShowEquip);
    }

    /// <summary>
    /// 是否拥有此成就
    /// </summary>
    public static bool CheckIsHasThisAchievement(int goodsId)
    {
        // Only goods of the ACHIEVEMENT type can return true, and only when the achievement named
        // by GoodsID is finished. Unknown goods ids return false.
        Tab_Goods goodTable = TableManager.GetGoodsByID(goodsId);
        if (goodTable != null && goodTable.GoodsType == (int)PublicEnum.GoodsType.ACHIEVEMENT)
        {
            int achievementId = goodTable.GoodsID;
            Tab_Achievements achievementTable = TableManager.GetAchievementsByID(achievementId);
            if (PlayerAchievement.Inst.IsFinishedAchievement(achievementId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Greys the name, count and cost together. The name also loses any color tag so that the grey
    /// shows.
    /// </summary>
    private static void ChangeColorToGrey(UILabel lblName, UILabel lblNum, UILabel lblNeedCredits)
    {
        ChangeChestItemNameColor(lblName, GameConst.Color_Grey_Negative);
        lblNum.color                     = GameConst.Color_Grey_Negative;
        lblNeedCredits.color             = GameConst.Color_Grey_Negative;
    }

    /// <summary>
    /// Example: "[ffd700]Chest[-]" becomes "[ffd700]Chest", and then everything after the first ']'
    /// is kept, giving "Chest". Without a ']', IndexOf gives -1, and Substring(0, Length) keeps the
    /// whole text.
    /// </summary>
    private static void ChangeChestItemNameColor(UILabel lblName, Color color)
    {
        lblName.color = color;
        if (lblName.text.Contains("[-]"))
        {
            string tempStr = lblName.text;
            tempStr        = tempStr.Replace("[-]", string.Empty);
            int index      = tempStr.IndexOf(']');
            // Strips the "[-]" markers and any leading color tag so that the label's own color
            // takes effect.
            lblName.text   = tempStr.Substring(index + 1, tempStr.Length - index - 1);
        }
    }

    /// <summary>
    /// 可以考虑缓存，但不能确认军团阵营是否会更改，所以先不缓存
    /// </summary>
    private Tab_NPCForce GetMyForce()
    {
        NwPlayerNvnInfo nwPlayerNvnInfo = playerNvnInfo.GetNwPlayerNvnInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        // The player's stored force index is read on every call, so a change of force is picked
        // up.
        int forcesId                    = mapTemplet.GetForcesbyIndex(nwPlayerNvnInfo.force);
        Tab_NPCForce forceData          = TableManager.GetNPCForceByID(forcesId);

        return forceData;
    }

    /// <summary>
    /// Same mapping as GetResRewardByResValue. For an unknown resource it logs an error and returns
    /// 0, so such REWARD goods display an amount of 0.
    /// </summary>
    private int GetRewardNum(int resourceId2, Tab_LordLvAttribute data)
    {
        PlayerRes.RES_TYPE resType = (PlayerRes.RES_TYPE)resourceId2;
        int returnValue = 0;
        switch (resType)
        {
            case PlayerRes.RES_TYPE.GOLD:
                returnValue = data.RewardCoin;
                break;
            case PlayerRes.RES_TYPE.METAL:
                returnValue = data.RewardMetal;
                break;
            case PlayerRes.RES_TYPE.EXP:
                returnValue = data.RewardExp;
                break;
            case PlayerRes.RES_TYPE.SOUL_GEM:
                returnValue = data.RewardSoulStone;
                break;
            default:
                Debug.LogError("wrong resourceId");
                break;
        }

        return returnValue;
    }

    public void ShowGainContributeRewardInfo(Dictionary<int, int> itemDic)
    {
        // The detail view is refreshed for the last requested goods, not for the dictionary passed
        // in.
        OnContributeRewardInfo(requestContributeParam.ToString());

        // PlayGotAnim only plays the reward sound effect; no animation is started here.
        PlayGotAnim();
    }


    /// <summary>
    /// The parameter comes from a cell's info button or from a stored claim parameter. After
    /// parsing and the ownership check, the counters are reset and the have-count, volume controls
    /// and button type are set. Then either the equipment reward animation starts or the plain
    /// goods view is filled.
    /// </summary>
    public void OnContributeRewardInfo(string param)
    {
        int goodsId = 0;
        int num = 0;
        bool isError = GetGoodsIdAndNum(param, out goodsId, out num);
        if (isError)
        {
            return;
        }

        // Achievement goods that are already owned open no detail view, and currentContributeParam
        // keeps its old value.
        if (CheckIsHasThisAchievement(goodsId) 
         || CheckIsHasThisArmy(goodsId))
        {
            return;
        }

        // UpdateItemShow, UpdateResourceShow and OnGetCurContributeReward all read this value, so
        // it must name the goods whose view is open.
        currentContributeParam = param;

        chestInfo.SetActive(true);
        NwPlayerNvnInfo nwPlayerNvnInfo = playerNvnInfo.GetNwPlayerNvnInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        int forcesId                    = mapTemplet.GetForcesbyIndex(nwPlayerNvnInfo.force);
        Tab_NPCForce forceData          = TableManager.GetNPCForceByID(forcesId);

        Tab_Goods goodsData = TableManager.GetGoodsByID(goodsId);

        WalnutUiStructure chestInfoStruct = chestInfo.GetComponent<WalnutUiStructure>();
        UISprite iconChest = chestInfoStruct.GetObj<UISprite>("iconChest");
        UILabel chestNum = chestInfoStruct.GetObj<UILabel>("chestNum");
        UILabel explanation = chestInfoStruct.GetObj<UILabel>("explanation");
        UILabel limitNum = chestInfoStruct.GetObj<UILabel>("limitNum");
        UILabel rank = chestInfoStruct.GetObj<UILabel>("rank");
        GameObject needMark = chestInfoStruct.GetObj<GameObject>("needMark");
        UISprite forceIcon = chestInfoStruct.GetObj<UISprite>("forceIcon");
        UISprite rankPic = chestInfoStruct.GetObj<UISprite>("rankPic");
        GameObject btnCost = chestInfoStruct.GetObj<GameObject>("btnCost");
        GameObject effect = chestInfoStruct.GetObj<GameObject>("effect");
        GameObject equipInfo = chestInfoStruct.GetObj<GameObject>("equipInfo");
        GameObject item = chestInfoStruct.GetObj<GameObject>("item");
        Animation anim = item.GetComponent<Animation>();
        // The item animation is rewound so a new reward animation starts from its beginning.
        ActiveAnimation.Recover(anim);

        ResetVolumn(goodsId);

        UILabel haveNum = chestInfoStruct.GetObj<UILabel>("haveNum");
        GameObject objVolume = chestInfoStruct.GetObj<GameObject>("objVolume");
        UIGrid gridBuy = chestInfoStruct.GetObj<UIGrid>("gridBuy");
        gridBuy.repositionNow = true;
        ShowPlayerHaveNum(goodsData, haveNum);
        ShowVolume(goodsData, objVolume);

        SetBuyButtonType(gridBuy, goodsData);

        // 装备类型
        if (goodsData.GoodsType == (int)PublicEnum.GoodsType.EQUIP && m_currentEquip != null)
        {
            // Equipment goods take this branch only while m_currentEquip is set; otherwise they
            // are shown like other goods, with explanation and cost.
            chestNum.text = "1";
            HideBtnCostAndNeed(chestInfoStruct, true);

            ActiveAnimation animPlayer = ActiveAnimation.Play(anim, "Reward", AnimationOrTween.Direction.Forward);
            // The stats are filled in by EquipRewardAnimationFinished once the animation ends, not
            // here.
            animPlayer.onFinished = EquipRewardAnimationFinished;
            
            WalnutUiStructure uiStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
            GameObject addEnable = uiStructure.GetObj<GameObject>("btnConfirmEnable");
            GameObject confirmDisable = uiStructure.GetObj<GameObject>("btnConfirmDisable");

            // Both confirm buttons are hidden, so the equipment view offers no purchase.
            addEnable.SetActive(false);
            confirmDisable.SetActive(false);

        }
        else
        {
            // ShowEquipUI with false brings back the explanation and cost controls that the
            // equipment branch hides.
            ShowEquipUI(chestInfoStruct, false);
            ProcessGoodsExplain(goodsData, explanation);
            int rankNum = GlobalFunction.GetRankByGoodsType(goodsData.GoodsType, goodsData.GoodsID);
            rankPic.color = UIEquipment.GetEquipColorByRank(rankNum);
            if (goodsData.GoodsType == (int)PublicEnum.GoodsType.ACHIEVEMENT || goodsData.GoodsType == (int)PublicEnum.GoodsType.EQUIP)
            {
                chestNum.text = string.Empty;               
            }
            else
            {
                chestNum.text = num.ToString();  
            }
            GlobalFunction.ChangeSpriteAtlas(iconChest, goodsData.Icon);
            rank.text = Global.GetString(goodsData.Name);
            // The name label always uses the rank 1 color, while rankPic uses the goods' own rank.
            rank.color = UIEquipment.GetEquipColorByRank(1);
            RefreshBtnCostAndNeed(goodsData, limitNum, needMark, forceIcon, gridBuy.gameObject);

            btnCost.SetActive(false);
        }
    }

    /// <summary>
    /// RESOURCE goods get the resource plus and minus modes, and every other type gets the item
    /// modes.
    /// </summary>
    public void SetBuyButtonType(UIGrid gridBuy, Tab_Goods goods)
    {

        WalnutUiStructure uiStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
        GameObject addEnable = uiStructure.GetObj<GameObject>("btnAddEnable");
        GameObject minusEnable = uiStructure.GetObj<GameObject>("btnMinusEnable");


        TroopControlButton addEnableControl = addEnable.GetComponent<TroopControlButton>();
        TroopControlButton minusEnableControl = minusEnable.GetComponent<TroopControlButton>();

        if (goods.GoodsType == (int)PublicEnum.GoodsType.RESOURCE)
        {
            if (addEnableControl)
            {
                addEnableControl.m_buttonType = TroopControlButton.ButtonType.NvnShopResourceAdd;
            }

            if (minusEnableControl)
            {
                minusEnableControl.m_buttonType = TroopControlButton.ButtonType.NvnShopResourceMinus;
            }
        }
        else
        {
            if (addEnableControl)
            {
                addEnableControl.m_buttonType = TroopControlButton.ButtonType.NvnShopItemAdd;
            }

            if (minusEnableControl)
            {
                minusEnableControl.m_buttonType = TroopControlButton.ButtonType.NvnShopItemMinus;
            }
        }
    }


    /// <summary>
    /// The count changes first. UpdateItemShow then checks it and may step it back or clamp it.
    /// </summary>
    public void OnItemPlus()
    {
        ItemAddNum++;
        UpdateItemShow();
    }

    public void OnItemMinus()
    {
        ItemAddNum--;
        UpdateItemShow();
    }

    /// <summary>
    /// Green is used only when asked. Every call in this panel passes false, so these alerts show
    /// in red.
    /// </summary>
    public static void ShowAlertMsg(int languageId,bool isGreen = false)
    {
        if(isGreen)
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(languageId), Color.green);
        }
        else
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(languageId), Color.red);
        }

    }

    /// <summary>
    /// Example for the credit check: at 10 credits per unit with 65 credits, raising the count to 7
    /// costs 70, so it steps back to 6 at a cost of 60. Example for the limit: holding 95 of a
    /// limit of 100, a count of 5 reaches 100, so the count is set to 100 - 95 = 5.
    /// </summary>
    private void UpdateItemShow()
    {
        WalnutUiStructure chestInfoStruct = chestInfo.GetComponent<WalnutUiStructure>();
        UIGrid gridBuy = chestInfoStruct.GetObj<UIGrid>("gridBuy");
        WalnutUiStructure uiStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
        GameObject addEnable = uiStructure.GetObj<GameObject>("btnAddEnable");
        GameObject minusEnable = uiStructure.GetObj<GameObject>("btnMinusEnable");
        GameObject addDisable = uiStructure.GetObj<GameObject>("btnAddDisable");
        GameObject minusDisable = uiStructure.GetObj<GameObject>("btnMinusDisable");
        GameObject conformEnable = uiStructure.GetObj<GameObject>("btnConfirmEnable");
        GameObject conformDisable = uiStructure.GetObj<GameObject>("btnConfirmDisable");
        UILabel lbNum = uiStructure.GetObj<UILabel>("lbNum");
        UILabel lbEnableCost = uiStructure.GetObj<UILabel>("lbEnableCost");
        UILabel lbDisableCost = uiStructure.GetObj<UILabel>("lbDisableCost");

        int goodsId;
        int num;

        bool isError = GetGoodsIdAndNum(currentContributeParam, out goodsId, out num);
        if(isError)
        {
            return;
        }

        ////-----------------------ITEM-------------------------
        Tab_Goods goodTab = TableManager.GetGoodsByID(goodsId);
        // Resource goods are handled by UpdateResourceShow, and this method returns for them.
        if (goodTab.GoodsType != (int)PublicEnum.GoodsType.ITEM)
        {
            return;
        }


        if (ItemAddNum > 0)
        {
            //持有物品数量时候大于等于最大限制
            int GoodNumValue = PlayerItem.Inst.GetMaterialNumByID(goodTab.GoodsID);
            Tab_Item goodTab1 = TableManager.GetItemByID(goodTab.GoodsID);
            int HoldLimitValue = goodTab1.HoldLimit;
            // The limit counts as reached when holdings plus the count equal it, not only when
            // they pass it.
            bool IsReachMaxNum = GoodNumValue + ItemAddNum >= HoldLimitValue ? true : false;


            int CreditValue = playerMisc.GetRemainCredits();
            int NeedScoreValue = GetNeedScore(goodTab, ItemAddNum, ResourceAddNum);
            // Despite its name, this flag is true when the cost is more than the remaining
            // credits.
            bool IsCreditEnough = NeedScoreValue > CreditValue ? true : false;

            NwServerNvnInfo nwNvnInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
            int refreshForceValue = goodTab.NeedForcePower;
            float curForce = nwNvnInfo.GetForceValue((int)SlgManager.GetMyForcesId());
            // Despite its name, this flag is true when the force power is not enough for these
            // goods.
            bool IsForceEnough = refreshForceValue > curForce;
            if (IsForceEnough)
            {
                ItemAddNum = 1;
                ShowAlertMsg(648, false);
                return;
            }

            ////更改上部数量符号显示,默认核对核对
            minusDisable.SetActive(false);
            minusEnable.SetActive(true);          

            // When both the cost and the limit are exceeded, only the credit branch runs.
            if (IsCreditEnough || IsReachMaxNum)
            {
                if (IsCreditEnough)
                {
                    // One step back undoes the increment that made the cost too high. If that
                    // brings the count to zero, the minus button is shown as disabled.
                    ItemAddNum--;
                  
                    if (ItemAddNum == 0)
                    {
                        minusDisable.SetActive(true);
                        minusEnable.SetActive(false);
                    }
                    lbEnableCost.text = GetNeedScore(goodTab, ItemAddNum, ResourceAddNum).ToString();
                    ShowAlertMsg(647, false);
                }
                else
                {
                    // On reaching the holding limit, the count is set to the limit minus what is
                    // already held.
                    ItemAddNum = HoldLimitValue - GoodNumValue;
                    ShowAlertMsg(671, false);
                }
            }
            else
            {
                // A valid count enables confirm and shows the cost for that count.
                conformEnable.SetActive(true);
                conformDisable.SetActive(false);
                int needScore = GetNeedScore(goodTab, ItemAddNum, ResourceAddNum);
                lbEnableCost.text = needScore.ToString();
                lbNum.color = GameConst.Color_Green_Positive;
            }
        }
        else
        {
            // A count of zero or less leaves only add usable and shows a cost of 0.
            lbNum.color = GameConst.Color_White_Neutral;
            //更改符号显示
            addEnable.SetActive(true);
            addDisable.SetActive(false);
            minusEnable.SetActive(false);
            minusDisable.SetActive(true);

            conformEnable.SetActive(false);
            conformDisable.SetActive(true);
            lbDisableCost.text = "0";

        }
        lbNum.text = "x " + ItemAddNum.ToString();
    }

    /// <summary>
    /// Example for a resource: 100 points for 500 units gives 0.2 a unit, so 1500 units cost 300.
    /// </summary>
    public static int GetNeedScore(Tab_Goods goodTab, int itemAddNum, int resourceAddNum)
    {
        // The cost per unit is CostPoints divided by GoodsNumber, and the product is truncated.
        // With 100 points for 30 units, buying 7 costs (int)(3.333 * 7) = 23. A GoodsNumber of
        // zero divides by zero, which gives infinity or NaN in float, not an exception.
        float rate = ((float)goodTab.CostPoints) / ((float)goodTab.GoodsNumber);
        if (goodTab.GoodsType == (int)PublicEnum.GoodsType.ITEM)
        {
            int Result = (int)(rate * itemAddNum);
            return Result;
        }
        else if (goodTab.GoodsType == (int)PublicEnum.GoodsType.RESOURCE)
        {
            int Result = (int)(rate * resourceAddNum);
            return Result;
        }
        // Goods that are neither ITEM nor RESOURCE always cost zero here. Their cost is shown from
        // CostPoints elsewhere.
        return 0;
    }



    /// <summary>
    /// Count controls appear only for resource and item goods. INVALID logs an error, and unknown
    /// types leave the control as it was.
    /// </summary>
    public static void ShowVolume(Tab_Goods goods, GameObject objVolume)
    {
        switch (goods.GoodsType)
        {
            case (int)PublicEnum.GoodsType.INVALID:
                Debug.LogError("goods.GoodsType is 0");
                break;
            case (int)PublicEnum.GoodsType.RESOURCE:
            case (int)PublicEnum.GoodsType.ITEM:
                objVolume.SetActive(true);
                break;
            case (int)PublicEnum.GoodsType.REWARD:
            case (int)PublicEnum.GoodsType.ACHIEVEMENT:
            case (int)PublicEnum.GoodsType.EQUIP:
                objVolume.SetActive(false);
                break;
            default:
                break;
        }
    }

    public static void ShowPlayerHaveNum(Tab_Goods goods, UILabel lbHaveNum)
    {
        switch (goods.GoodsType)
        {
            // These cases use raw type numbers 0 to 3, while the other methods use the PublicEnum
            // names. Type 1 reads a resource amount and type 3 reads an item amount.
            case 0:
                Debug.LogError("goods.GoodsType is 0");
                break;
            case 1:
                {
                    lbHaveNum.gameObject.SetActive(true);
                    PlayerRes.RES_TYPE resType = (PlayerRes.RES_TYPE)goods.GoodsID;
                    lbHaveNum.text = string.Format(LabelString.GetString(lbHaveNum), LobbyNetworkManager.playerRes.GetResNum(resType).ToString());
                }
                break;
            case 2:
                lbHaveNum.gameObject.SetActive(false);
                break;
            case 3:
                {
                    lbHaveNum.gameObject.SetActive(true);
                    Tab_Item table = TableManager.GetItemByID(goods.GoodsID);
                    if (table == null)
                    {
                        Debug.LogError("goods.GoodsID is error:" + goods.GoodsID);
                    }
                    else
                    {
                        lbHaveNum.text = string.Format(LabelString.GetString(lbHaveNum), PlayerItem.Inst.GetMaterialNumByID(table.ID).ToString());
                    }
                }
                break;
            case (int)PublicEnum.GoodsType.ACHIEVEMENT:
            case (int)PublicEnum.GoodsType.EQUIP:
                lbHaveNum.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 重置兑换道具购买次数，重置按钮显示可添加状态
    /// </summary>
    private void ResetVolumn(int goodsId)
    {
        // Each detail view starts from one item, or from one bundle of GoodsNumber units for
        // resources.
        ItemAddNum = 1;

        WalnutUiStructure chestInfoStruct = chestInfo.GetComponent<WalnutUiStructure>();
        UIGrid gridBuy = chestInfoStruct.GetObj<UIGrid>("gridBuy");
        gridBuy.gameObject.SetActive(true);
        WalnutUiStructure uiStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
        GameObject addEnable = uiStructure.GetObj<GameObject>("btnAddEnable");
        GameObject minusEnable = uiStructure.GetObj<GameObject>("btnMinusEnable");
        GameObject addDisable = uiStructure.GetObj<GameObject>("btnAddDisable");
        GameObject minusDisable = uiStructure.GetObj<GameObject>("btnMinusDisable");
        GameObject conformEnable = uiStructure.GetObj<GameObject>("btnConfirmEnable");
        GameObject conformDisable = uiStructure.GetObj<GameObject>("btnConfirmDisable");
        UILabel lbNum = uiStructure.GetObj<UILabel>("lbNum");
        UILabel lbEnableCost = uiStructure.GetObj<UILabel>("lbEnableCost");
        UILabel lbDisableCost = uiStructure.GetObj<UILabel>("lbDisableCost");

        lbNum.color = GameConst.Color_White_Neutral;
        addEnable.SetActive(true);
        addDisable.SetActive(false);
        minusEnable.SetActive(true);
        minusDisable.SetActive(false);


        Tab_Goods goodTab       = TableManager.GetGoodsByID(goodsId);

        // Example: a GoodsNumber of 500 starts the count at 500, so the first cost shown is
        // CostPoints / 500 × 500, which is CostPoints up to float truncation.
        ResourceAddNum = goodTab.GoodsNumber;
        ResourceBaseNum = goodTab.GoodsNumber;


        // Other goods types leave the count label unchanged.
        if (goodTab.GoodsType == (int)PublicEnum.GoodsType.ITEM)
        {
            lbNum.text = "x " + ItemAddNum;
        }
        else if (goodTab.GoodsType == (int)PublicEnum.GoodsType.RESOURCE)
        {
            lbNum.text = "x " + ResourceAddNum;
        }


        int needScore = GetNeedScore(goodTab, ItemAddNum, ResourceAddNum);

        int remainCredits = playerMisc.GetRemainCredits();

        // Confirm is enabled only when credits are strictly greater than the cost, so an exact
        // match shows as disabled. RefreshBtnCostAndNeed uses >= for the same check.
        if (remainCredits > needScore)
        {
            conformEnable.SetActive(true);
            conformDisable.SetActive(false);
            lbEnableCost.text = needScore.ToString();
        }
        else
        {
            conformEnable.SetActive(false);
            conformDisable.SetActive(true);
            lbDisableCost.text = needScore.ToString();
        }
    }

    /// <summary>
    /// Example: with bundles of 500, the count goes 500, 1000, 1500; UpdateResourceShow then checks
    /// it.
    /// </summary>
    public void OnResourcePlus()
    {
        // Resources change in whole bundles, so the count stays a multiple of GoodsNumber.
        ResourceAddNum += ResourceBaseNum;
        UpdateResourceShow();
    }

    public void OnResourceMinus()
    {
        ResourceAddNum -= ResourceBaseNum;
        UpdateResourceShow();
    }


    /// <summary>
    /// Same checks as UpdateItemShow, applied to resource units. Example for the limit: holding
    /// 8200 of a limit of 10000 in bundles of 500 gives (1800 / 500) × 500 = 1500. Integer division
    /// rounds this down to whole bundles.
    /// </summary>
    private void UpdateResourceShow()
    {
        WalnutUiStructure chestInfoStruct = chestInfo.GetComponent<WalnutUiStructure>();
        UIGrid gridBuy = chestInfoStruct.GetObj<UIGrid>("gridBuy");
        WalnutUiStructure uiStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
        GameObject addEnable = uiStructure.GetObj<GameObject>("btnAddEnable");
        GameObject minusEnable = uiStructure.GetObj<GameObject>("btnMinusEnable");
        GameObject addDisable = uiStructure.GetObj<GameObject>("btnAddDisable");
        GameObject minusDisable = uiStructure.GetObj<GameObject>("btnMinusDisable");
        GameObject conformEnable = uiStructure.GetObj<GameObject>("btnConfirmEnable");
        GameObject conformDisable = uiStructure.GetObj<GameObject>("btnConfirmDisable");
        UILabel lbNum = uiStructure.GetObj<UILabel>("lbNum");
        UILabel lbEnableCost = uiStructure.GetObj<UILabel>("lbEnableCost");
        UILabel lbDisableCost = uiStructure.GetObj<UILabel>("lbDisableCost");

        int goodsId;
        int num;

        bool isError = GetGoodsIdAndNum(currentContributeParam, out goodsId, out num);
        if (isError)
        {
            return;
        }

        ////-----------------------RESOURCE-------------------------
        Tab_Goods goodTab = TableManager.GetGoodsByID(goodsId);
        if (goodTab.GoodsType != (int)PublicEnum.GoodsType.RESOURCE)
        {
            return;
        }


        if (ResourceAddNum > 0)
        {
            //持有物品数量时候大于等于最大限制
            PlayerRes.RES_TYPE ResType = (PlayerRes.RES_TYPE)goodTab.GoodsID;
            int GoodNumValue = LobbyNetworkManager.playerRes.GetResNum(ResType);
            Tab_LordLvAttribute DataLordAttr = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
            // The holding limit for a resource is read by index GoodsID - 1, so resource ids are
            // expected to start at 1 and follow the order of the lord level table.
            int HoldLimitValue = DataLordAttr.GetResNumbyIndex(goodTab.GoodsID - 1);
            // As with items, reaching the limit exactly counts as reaching it.
            bool IsReachMaxNum = GoodNumValue + ResourceAddNum >= HoldLimitValue ? true : false;


            int CreditValue = playerMisc.GetRemainCredits();
            // ItemAddNum is passed, but GetNeedScore ignores it for RESOURCE goods.
            int NeedScoreValue = GetNeedScore(goodTab, ItemAddNum, ResourceAddNum);
            bool IsCreditEnough = NeedScoreValue > CreditValue ? true : false;

            NwServerNvnInfo nwNvnInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
            int refreshForceValue = goodTab.NeedForcePower;
            float curForce = nwNvnInfo.GetForceValue((int)SlgManager.GetMyForcesId());
            bool IsForceEnough = refreshForceValue > curForce;
            if (IsForceEnough)
            {
                // A force shortfall resets the count to one bundle.
                ResourceAddNum = ResourceBaseNum;
                ShowAlertMsg(648, false);
                return;
            }

            ////更改上部数量符号显示,默认核对核对
            minusDisable.SetActive(false);
            minusEnable.SetActive(true);

            if (IsCreditEnough || IsReachMaxNum)
            {
                if (IsCreditEnough)
                {
                    // One bundle step back undoes the increment that made the cost too high.
                    ResourceAddNum -= ResourceBaseNum;
                    // Stepping back to zero disables the minus button, and the cost shown drops to
                    // 0.
                    if (ResourceAddNum == 0)
                    {
                        minusDisable.SetActive(true);
                        minusEnable.SetActive(false);
                    }
                    lbEnableCost.text = GetNeedScore(goodTab, ItemAddNum, ResourceAddNum).ToString();
                    ShowAlertMsg(647, false);
                }
                else
                {
                    ResourceAddNum = (HoldLimitValue - GoodNumValue) / ResourceBaseNum * ResourceBaseNum;
                    ShowAlertMsg(671, false);
                }
            }
            else
            {
                conformEnable.SetActive(true);
                conformDisable.SetActive(false);
                int needScore = GetNeedScore(goodTab, ItemAddNum, ResourceAddNum);
                lbEnableCost.text = needScore.ToString();
                lbNum.color = GameConst.Color_Green_Positive;
            }
        }
        else
        {
            lbNum.color = GameConst.Color_White_Neutral;
            //更改符号显示
            addEnable.SetActive(true);
            addDisable.SetActive(false);
            minusEnable.SetActive(false);
            minusDisable.SetActive(true);

            conformEnable.SetActive(false);
            conformDisable.SetActive(true);
            lbDisableCost.text = "0";

        }
        lbNum.text = "x " + ResourceAddNum.ToString();
    }


    /// <summary>
    /// Formats the goods' explanation string, optionally with positive parameters taken from the
    /// item table row named by GoodsID.
    /// </summary>
    public static void ProcessGoodsExplain(Tab_Goods goods, UILabel lblExplanation)
    {
        // This compares the goods row ID, not GoodsType, against the ACHIEVEMENT and EQUIP values.
        // Parameters from the item table are used only when the ID equals one of those values.
        if (goods.ID == (int)PublicEnum.GoodsType.ACHIEVEMENT || goods.ID == (int)PublicEnum.GoodsType.EQUIP)
        {
            Tab_Item itemData = TableManager.GetItemByID(goods.GoodsID);
            List<float> paramList = new List<float>();

            for (int i = 0; i < itemData.GetExplainParCount(); i++)
            {
                float param = itemData.GetExplainParbyIndex(i);
                if (param > 0)
                {
                    paramList.Add(param);
                }
            }

            // Only positive explain parameters are kept, and up to three are formatted. With four
            // or more, the label text is left unchanged.
            switch (paramList.Count)
            {
                case 0:
                    lblExplanation.text = Global.GetString(goods.Explain);
                    break;
                case 1:
                    lblExplanation.text = string.Format(Global.GetString(goods.Explain), paramList[0]);
                    break;
                case 2:
                    lblExplanation.text = string.Format(Global.GetString(goods.Explain), paramList[0], paramList[1]);
                    break;
                case 3:
                    lblExplanation.text = string.Format(Global.GetString(goods.Explain), paramList[0], paramList[1], paramList[2]);
                    break;
                default:
                    break;
            }
        }
        else
        {
            lblExplanation.text = Global.GetString(goods.Explain);
        }
    }

    /// <summary>
    /// Returns true on error, that is, when the text has no '|' separator. A non-numeric part makes
    /// int.Parse throw instead.
    /// </summary>
    private static bool GetGoodsIdAndNum(string param, out int goodsId, out int num)
    {
        bool isError = false;
        goodsId = 0;
        num = 0;
        // Example: "1203|5" gives goodsId 1203 and num 5. Any parts after a second '|' are
        // ignored.
        if (!param.Contains("|"))
        {
            isError = true;
        }
        else
        {
            goodsId = int.Parse(param.Split('|')[0]);
            num = int.Parse(param.Split('|')[1]);
        }

        return isError;
    }

    /// <summary>
    /// The layout is switched to the equipment view before any field is filled. All stats come from
    /// m_currentEquip rather than from the goods row.
    /// </summary>
    private void EquipRewardAnimationFinished(ActiveAnimation anim)
    {
        // m_currentEquip is cleared after a claim and whenever the panel reopens, which can come
        // before the animation ends; then nothing is shown.
        if (m_currentEquip == null)
        {
            return;
        }
        Tab_Item itemTab = TableManager.GetItemByID(m_currentEquip.id);
        if (itemTab == null)
        {
            Debug.LogError("item id is error");
            return;
        }
        WalnutUiStructure chestInfoStruct = chestInfo.GetComponent<WalnutUiStructure>();

        ShowEquipInfoUI(chestInfoStruct, true);

        UISprite iconChest = chestInfoStruct.GetObj<UISprite>("iconChest");
        UISprite rankPic = chestInfoStruct.GetObj<UISprite>("rankPic");
        UILabel rank = chestInfoStruct.GetObj<UILabel>("rank");
        GameObject equipInfoGo = chestInfoStruct.GetObj<GameObject>("equipInfo");

        GlobalFunction.ChangeSpriteAtlas(iconChest, itemTab.HaveIcon);
        rankPic.color = UIEquipment.GetEquipColorByRank(itemTab.Rank);
        rank.text = Global.GetString(itemTab.Name);
        rank.color = UIEquipment.GetEquipColorByRank(itemTab.Rank);
        WalnutUiStructure equipInfoStruct = equipInfoGo.GetComponent<WalnutUiStructure>();
        UIEquipment.ShowMainPropertyInfo(m_currentEquip, equipInfoStruct, true, false);
        UIEquipment.ShowExtraPropertyInfo(m_currentEquip, equipInfoStruct);
        UIEquipment.ShowSkillInfo(m_currentEquip, equipInfoStruct);
        // The property grid is laid out only after all three property groups are filled.
        UIEquipment.RefreshPropertyGrid(equipInfoStruct);
        UILabel needLvLabel = equipInfoStruct.GetObj<UILabel>("needLv");
        needLvLabel.text = string.Format(LabelString.GetString(needLvLabel), m_currentEquip.limitLv);
        GameObject needUnitGo = equipInfoStruct.GetObj<GameObject>("needUnit");
        UIEquipment.UpdateNeedUnitInfoByType(needUnitGo, m_currentEquip.id);

        UILabel scoreLabel = equipInfoStruct.GetObj<UILabel>("score");
        scoreLabel.text = string.Format(LabelString.GetString(scoreLabel), m_currentEquip.GetScore());
    }

    /// <summary>
    /// true hides the cost and need controls and shows the equipment info with its effect; false
    /// restores the explanation and the cost controls.
    /// </summary>
    public static void ShowEquipUI(WalnutUiStructure chestInfoStruct, bool isShow)
    {
        HideBtnCostAndNeed(chestInfoStruct, isShow);
        ShowEquipInfoUI(chestInfoStruct, isShow);
    }

    /// <summary>
    /// isShow set to true hides both objects, and false shows both.
    /// </summary>
    public static void HideBtnCostAndNeed(WalnutUiStructure chestInfoStruct, bool isShow)
    {
        GameObject btnCostGo = chestInfoStruct.GetObj<GameObject>("btnCost");
        GameObject needMarkGo = chestInfoStruct.GetObj<GameObject>("needMark");
        btnCostGo.SetActive(!isShow);
        needMarkGo.SetActive(!isShow);
    }

    /// <summary>
    /// The explanation is always the opposite of the equipment info and the effect.
    /// </summary>
    public static void ShowEquipInfoUI(WalnutUiStructure chestInfoStruct, bool isShow)
    {
        GameObject explanationGo = chestInfoStruct.GetObj<GameObject>("explanObj");
        GameObject equipInfoGo = chestInfoStruct.GetObj<GameObject>("equipInfo");
        GameObject effectGo = chestInfoStruct.GetObj<GameObject>("effect");
        explanationGo.SetActive(!isShow);
        effectGo.SetActive(isShow);
        equipInfoGo.SetActive(isShow);
    }

    /// <summary>
    /// The cost shown is the full CostPoints, not a cost scaled by the counter.
    /// </summary>
    private void RefreshBtnCostAndNeed(Tab_Goods goods, UILabel lblNeedForcePower, GameObject objNeedMark, UISprite forceIcon, GameObject objGrid)
    {
        Tab_MapTemplet setting = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
        Tab_NPCForce forceData = TableManager.GetNPCForceByID(setting.GetForcesbyIndex((int)SlgManager.GetMyForcesId()));
        GlobalFunction.ChangeSpriteAtlas(forceIcon, forceData.Icon);
        objNeedMark.SetActive(true);
        lblNeedForcePower.text = goods.NeedForcePower.ToString();

        // 刷新当前贡献度与战力值
        WalnutUiStructure uiStructure = objGrid.GetComponent<WalnutUiStructure>();
        GameObject conformEnable = uiStructure.GetObj<GameObject>("btnConfirmEnable");
        GameObject conformDisable = uiStructure.GetObj<GameObject>("btnConfirmDisable");
        UILabel lbEnableCost = uiStructure.GetObj<UILabel>("lbEnableCost");
        UILabel lbDisableCost = uiStructure.GetObj<UILabel>("lbDisableCost");

        int getCredits = playerMisc.GetRemainCredits();
        NwServerNvnInfo nwNvnInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
        float curForce = nwNvnInfo.GetForceValue((int)SlgManager.GetMyForcesId());
        // Confirm needs both enough force power and enough credits. Each shortfall is marked in
        // red on its own label.
        if (curForce >= goods.NeedForcePower && getCredits >= goods.CostPoints)
        {
            lblNeedForcePower.color = GameConst.Color_White_Neutral;
            conformEnable.SetActive(true);
            conformDisable.SetActive(false);
            lbEnableCost.color = GameConst.Color_White_Neutral;
            lbEnableCost.text = goods.CostPoints.ToString();
        }
        else
        {
            conformEnable.SetActive(false);
            conformDisable.SetActive(true);

            if (getCredits >= goods.CostPoints)
            {
                lbDisableCost.color = GameConst.Color_White_Neutral;
            }
            else
            {
                lbDisableCost.color = GameConst.Color_Red_Negative;
            }
            lbDisableCost.text = goods.CostPoints.ToString();

            if(curForce >= goods.NeedForcePower)
            {
                lblNeedForcePower.color = GameConst.Color_White_Neutral;
            }
            else
            {
                lblNeedForcePower.color = GameConst.Color_Red_Negative;   
            }
        }
    }

    /// <summary>
    /// An unknown uuid logs an error and keeps the earlier m_currentEquip.
    /// </summary>
    public void SetCurrentEquipmentItem(string equipUuid)
    {
        EquipItem itemTemp = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(equipUuid);
        if (itemTemp == null)
        {
            Debug.LogError("equipUuid is wrong!");
            return;
        }

        m_currentEquip = itemTemp;
    }

    private void ClearCurrentEquipmentItem()
    {
        m_currentEquip = null;
    }

    /// <summary>
    /// 播放获得奖励音效
    /// </summary>
    public void PlayGotAnim()
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
    }

    /// <summary>
    /// Claims the goods in the open detail view, then clears m_currentEquip.
    /// </summary>
    public void OnGetCurContributeReward()
    {
        OnGetContributeReward(currentContributeParam.ToString());
        ClearCurrentEquipmentItem();
    }

    private bool isNeedCheckSoleContributeReward(int goodsId)
    {
        Tab_Goods goodTable = TableManager.GetGoodsByID(goodsId);
        if (goodTable.GoodsType == (int)PublicEnum.GoodsType.ACHIEVEMENT)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// requestContributeParam is the last parameter sent for a claim, and currentContributeParam is
    /// the one whose detail view is open. RefreshUI and ShowGainContributeRewardInfo use the first;
    /// the counters and OnGetCurContributeReward use the second.
    /// </summary>
    private string requestContributeParam = string.Empty;
    private string currentContributeParam = string.Empty;

    /// <summary>
    /// The goods id is parsed before the parameter is stored, so a non-numeric id throws before any
    /// state changes. Outside the tutorial, all non-resource goods send ItemAddNum as their amount.
    /// </summary>
    public void OnGetContributeReward(string param)
    {
        if (!param.Contains("|"))
        {
            Debug.Log("param error:" + param);
            return;
        }

        int goodsId = int.Parse(param.Split('|')[0]);

        requestContributeParam = param;
        // During the tutorial no request is sent. The reward view is refreshed locally and the
        // tutorial moves on to step 6.
        if (NVNTutorial.CheckIsInNVNTutorial(NVNTutorial.NvNTutorialStep.CONTRIBUTE_REWARD))
        {
            Active.RefreshUI();
			Active.ShowGainContributeRewardInfo(itemDic);
            FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNContributeReward, FeatureTutorial.Step.Step6);
        }
        else
        {
            Tab_Goods goodsData = TableManager.GetGoodsByID(goodsId);

            if (goodsData.GoodsType == (int)PublicEnum.GoodsType.RESOURCE)
            {
                // The server takes a count of bundles, so the resource amount is divided by the
                // bundle size. With GoodsNumber 500 and ResourceAddNum 1500, the count sent is 3.
                int count = ResourceAddNum / goodsData.GoodsNumber;
                NetworkNVN.SendNvnContributeAward(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, goodsId, count);
            }
            else
            {
                NetworkNVN.SendNvnContributeAward(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, goodsId, ItemAddNum);
            }
            UIGlobalManager.Active.ShowReconnectWaiting(1);
            // The waiting overlay hides only when the server answers with an update of the player
            // info.
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_NVN_UpdatePlayerInfo);
        }
    }

    /// <summary>
    /// Credits and rate are read again, and the grid is redrawn without scrolling back to the top.
    /// </summary>
    public void OnCloseRewardInfo()
    {
        int credict = playerMisc.GetRemainCredits();
        curContribution.text = credict.ToString();

        if (UiNVNManager.Active != null)
        {
            UiNVNManager.Active.ContrubitionRes.text = curContribution.text;
        }

        float forceValue = NetworkNVN.serverNvnInfo.GetForceRangeValue(SlgManager.NVN_MAP_ATLARS, (int)SlgManager.GetMyForcesId());
        curRate.text = forceValue.ToString("0");

        InitContributionList(false);

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNContributeReward, FeatureTutorial.Step.Step7);
        ClearCurrentEquipmentItem();
    }

    #region 刷新兑换商店界面
    /// <summary>
    /// 刷新兑换商店界面
    /// </summary>
    /// <param name="isCloseChestInfo">
    /// 关闭商店详细界面
    /// </param>
    public void RefreshUI(bool isCloseChestInfo = false)
    {
        // 刷新自身贡献、战力，主界面所显示的值
        int credict = playerMisc.GetRemainCredits();
        // Only the claimed cell is redrawn, through RefreshChestInfoUI. The detail view is
        // reopened for the claimed goods before it may be closed, and the reminder badges are then
        // recounted with the new credits.
        curContribution.text = credict.ToString();

        if (UiNVNManager.Active != null)
        {
            UiNVNManager.Active.ContrubitionRes.text = curContribution.text;
        }

        float forceValue = NetworkNVN.serverNvnInfo.GetForceRangeValue(SlgManager.NVN_MAP_ATLARS, (int)SlgManager.GetMyForcesId());
        curRate.text = forceValue.ToString("0");

        RefreshChestInfoUI();
        if(isCloseChestInfo)
        {
            CloseChestInfo();
        }

        Tab_NPCForce forceData = GetMyForce();
        Tab_ForceShop forceShop = GetForceShop(forceData);
        RefreshChestReminder(forceShop, forceValue, credict);
    }

    /// <summary>
    /// Nothing happens without a stored claim parameter that contains '|'. Equipment details stay
    /// open.
    /// </summary>
    private void CloseChestInfo()
    {
        int goodsId = 0;
        int num = 0;

        if (!requestContributeParam.Contains("|"))
        {
            return;
        }

        goodsId = int.Parse(requestContributeParam.Split('|')[0]);
        num = int.Parse(requestContributeParam.Split('|')[1]);
        Tab_Goods goodsData = TableManager.GetGoodsByID(goodsId);

        // Equipment details stay open after a claim so that the animation and stats can be seen.
        if (goodsData.GoodsType != (int)PublicEnum.GoodsType.EQUIP)
        {
            chestInfo.SetActive(false);
        }
    }
    #endregion

    #endregion
    #region NVN活跃奖励商店购买

    public GameObject teach1;
    public GameObject teach2;
    public GameObject teach4;
    public GameObject teach5;
    public GameObject activeRewardBtn;
    public GameObject contributeCloseBtn1;
    public GameObject contributeCloseBtn2;
    public GameObject contributeDrag;

    /// <summary>
    /// The activity value is read first and is sent with the claim only outside the tutorial scene.
    /// </summary>
    public void OnGainActivity()
    {
        PlayerNvnInfo nvnInfo = LobbyNetworkManager.playerNvnInfo;

        int curActivity = nvnInfo.GetActivityInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

        // The panel is closed before the claim is sent. In the tutorial scene, only the tutorial
        // moves on.
        this.OnClose();

        if (NVNTutorial.IsInNvNTutorialScene())
        {
            FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNActivityReward, FeatureTutorial.Step.Step6);
        }
        else
        {
            // The current activity value is sent as the claim argument.
            NetworkNVN.SendNvnGainActivityAwrad(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, curActivity);
            UIGlobalManager.Active.ShowReconnectWaiting(1);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_NVN_ActivityAwardsOk);
        }
    }

    /// <summary>
    /// The parameter is "cellIndex|nameStringId" from UpdateActiveRewardInfo. Example: "2|1050"
    /// opens a bubble on cell 2 with string 1050, passing an offset of 0.2 on y. A parameter
    /// without exactly one '|' is ignored, and a non-numeric part makes int.Parse throw.
    /// </summary>
    public void OnSelectActiveItem(string param)
    {
        string[] paramList = param.Split('|');
        Debug.Log("param:" + param);

        if (paramList.Length == 2)
        {
            int index = int.Parse(paramList[0]);
            int nameId = int.Parse(paramList[1]);

            Debug.Log("nameId:" + nameId);

            // The index is checked against the pool, so a cell number beyond itemList is ignored.
            if (index >= 0 && index < itemList.Count)
            {
                UiItemBubbleManager.CreateItemBubble(itemList[index], Global.GetString(nameId), false, true, new Vector3(0f, 0.2f, 0f));
            }
        }
    }

    #region 拖动
    private void OnContributeDrag(object offset)
    {
    }

    //当跳转回来的时候回显的方法
    public void RecoverTutorial()
    {
        // Called on each InitUIData, so the teach objects start hidden every time the panel opens.
        teach1.SetActive(false);
        teach2.SetActive(false);
        teach4.SetActive(false);
        teach5.SetActive(false);
        // Dragging is turned off in the tutorial scene so that the guided steps cannot be skipped.
        contributeDrag.SetActive(!NVNTutorial.IsInNvNTutorialScene());
    }

    /// <summary>
    /// 刷新兑换物品及右面详细界面，在拖动及兑换刷新贡献度时使用
    /// </summary>
    private void RefreshChestInfoUI()
    {       
        // Both the grid cell and the detail view are refreshed for requestContributeParam, the
        // goods last claimed.
        RefreshChestGoodUI(requestContributeParam.ToString());
        OnContributeRewardInfo(requestContributeParam.ToString());
    }

    /// <summary>
    /// 如果已经兑换过需要刷新为已经兑换过，变成灰色
    /// </summary>
    private void RefreshChestGoodUI(string param)
    {
        // Only turns a cell grey and marks it as owned. A cell that is already grey is never
        // turned back here.
        int goodsId = 0;
        int num = 0;

        if(GetGoodsIdAndNum(param,out goodsId,out num))
        {
            return;
        }
        if (contributeList.Count == 0)
        {
            return;
        }
        GameObject sampleChest = contributeList[0];
        UIGrid chestGrid = sampleChest.transform.parent.GetComponent<UIGrid>();
        for (int i = 0; i < chestGrid.transform.childCount; ++i)
        {
            GameObject chestGo = chestGrid.transform.GetChild(i).gameObject;
            // Grid children are named by goods id in RefreshChestList, so only the matching cell
            // is updated.
            if (chestGo.name != goodsId.ToString())
            {
                continue;
            }
            if (goodsId <= 0)
            {
                continue;
            }
            UILabel chestNameLabel = chestGo.transform.FindChild("Item/Label_Name").GetComponent<UILabel>();
            UILabel chestNumLabel = chestGo.transform.FindChild("Item/Label_Num").GetComponent<UILabel>();
            UILabel chestContributionLabel = chestGo.transform.FindChild("Cost/Label_Contribution_Num").GetComponent<UILabel>();
            Tab_Goods GoodsData = TableManager.GetGoodsByID(goodsId);
            int typeData = GoodsData.GoodsType;
            bool isHasAlready = false;
            NwPlayerNvnInfo nwPlayerNvnInfo = playerNvnInfo.GetNwPlayerNvnInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
            if (nwPlayerNvnInfo.gainList.Contains(goodsId) 
             || CheckIsHasThisAchievement(goodsId) 
             || CheckIsHasThisArmy(goodsId))
            {
                isHasAlready = true;
            }
            if (isHasAlready)
            {
                ChangeColorToGrey(chestNameLabel, chestNumLabel, chestContributionLabel);
                chestGo.transform.FindChild("Has").gameObject.SetActive(true);
                chestGo.transform.FindChild("Cost").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 是否拥有此士兵
    /// </summary>
    public static bool CheckIsHasThisArmy(int goodsId)
    {
        // Unknown goods ids and non-achievement goods return false.
        Tab_Goods goodTable = TableManager.GetGoodsByID(goodsId);
        if (goodTable != null && goodTable.GoodsType == (int)PublicEnum.GoodsType.ACHIEVEMENT)
        {
            int achievementId = goodTable.GoodsID;

            int hasUnitId = -1;

            // Two achievement goods also count as owned when their matching army troop is already
            // enabled. The ids are kept exactly as the table sets them.
            if (achievementId == 262)
            {
                hasUnitId = 27;
            }

            if (achievementId == 263)
            {
                hasUnitId = 29;
            }

            if (hasUnitId > 0)
            {
                NwArmyTroop nwArmyTroop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(hasUnitId);

                // The troop counts only when it exists and its m_enable equals 1.
                if (nwArmyTroop != null && nwArmyTroop.m_enable == 1)
                {
                    return true;
                }
            }
        }
        return false;
    }



    #endregion
    #endregion

    #region shit
    /// <summary>
    /// Holds one item drop's values while UpdateActiveRewardData reads the drop group.
    /// </summary>
    private class ItemDrop{
        public int itemID;
        public int minNum;
        public int maxNum;
        public float probability;
    }

    /// <summary>
    /// Tab ids: ActiveAwards is 0, Top is 1 and SettledAwards is 2. curSelction starts at Top.
    /// </summary>
    public enum SELECTION_TYPE{
        ActiveAwards,
        Top,
        SettledAwards,
    }
    #endregion
}
