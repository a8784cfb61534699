/*
 * Runs the end-of-war NvN panel for one map atlas and war index. The summary view shows the force
 * result, the player's stats and a contribution top list. The shop view sells goods for
 * contribution credits. InitUIData caches the player's NvN and misc data. InitPanelInfo then
 * stores the atlas, war index, map template and node counts that every later shop method reads.
 * Opening a shop row hands an "id|num" string to OnContributeRewardInfo, which stores it and shows
 * a detail panel whose plus and minus handlers change ItemAddNum or ResourceAddNum. Confirming
 * sends a request with that count, and RefreshUI later redraws the detail panel and the shop grid
 * from the stored request string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using VelbeRio.Table;

public class UINVNMessageManager : UIControl
{
    /// <summary>
    /// Set in Awake and cleared in ReleaseMemory, so other code reaches the open panel through this
    /// static field and finds null once its memory is released.
    /// </summary>
    public static UINVNMessageManager Active;
    public UISprite forceIcon;
    public GameObject forceShopObj; //势力商店界面
    public GameObject selled; //领取历史
    public GameObject nvnReward; //NvN奖励媒介

    /// <summary>
    /// Cached from LobbyNetworkManager in InitUIData; GetPlayerNvnInfo reads this player's entry
    /// from it, keyed by mapAtlasID and mapWarIndex.
    /// </summary>
    private PlayerNvnInfo playerNvnInfo;
    private PlayerMisc playerMisc;
    /// <summary>
    /// mapAtlasID and mapWarIndex are set by InitPanelInfo. They are the key for the player's NvN
    /// entry and are sent with every contribute-award request.
    /// </summary>
    private int mapAtlasID;
    private int mapWarIndex;
    private Tab_MapTemplet mapTemplet;
    /// <summary>
    /// Stored from the frocePercent argument of InitPanelInfo and passed to AwardButton.
    /// </summary>
    private float forceRate;
    /// <summary>
    /// Multiplied by Global.NvnNodeForceValue in GetCurrentForceValue to give the force value that
    /// every goods NeedForcePower check compares against.
    /// </summary>
    private int mMyforceNodeNum;
    private int mTotalNodeNum;
    /// <summary>
    /// Force id from InitPanelInfo; ShowGoods uses it with the map template id to find the force,
    /// its icon and its shop.
    /// </summary>
    private int mForceID;
    public UILabel forceTitle;
    public UILabel forceLetter;
    public UILabel info1;
    public UILabel info2;
    public UILabel info3;
    public UILabel info4;
    public UILabel info5;
    public UILabel info6;
    public UILabel info7;
    public UILabel info8;

    //奖励buttion
    public GameObject awardButton;
    public GameObject noAwardLabel;

    /// <summary>
    /// topName, topIcon, topContribute and topIsMe are parallel per-row arrays. Rows 0 to the show
    /// size minus one hold the top list, and index 3 is reused for the player's own row when the
    /// player is not in the top list.
    /// </summary>
    public UILabel[] topName;
    public UISprite[] topIcon;
    public UILabel[] topContribute;
    public GameObject[] topIsMe;
    public UILabel topRank;

    /// <summary>
    /// Indexed by forceId - 1, so forceId 1 picks "NvN_NorthUnite" and 2 picks "NvN_Empire"; any
    /// other force id falls outside the array.
    /// </summary>
    private string[] forceSprite = new string[] { "NvN_NorthUnite", "NvN_Empire" };
    public UISprite forceBg;

    public GameObject chestList; //箱子内容
    public GameObject chestInfo; //箱子信息
    public GameObject current; //当前信息
    public GameObject chestOne; //箱子内容中的一个条目

    /// <summary>
    /// Filled by SetCurrentEquipmentItem and cleared on init, on confirm and when the detail panel
    /// closes. While it is set, EQUIP goods open the animated equipment branch of
    /// OnContributeRewardInfo instead of the plain goods view.
    /// </summary>
    private EquipItem m_currentEquip = null; //当前装备（打开的装备宝箱信息，从网络传来的）
    public GameObject endInfo; //末日边界信息
    /// <summary>
    /// Chooses the shop tab: true lists only EQUIP goods and false lists every other type.
    /// RefreshUI redraws whichever tab this names.
    /// </summary>
    private bool m_isShowEuqip; //是否点击装备分页按钮

    /// <summary>
    /// The "id|num" string of the last request sent by OnGetContributeReward.
    /// ShowGainContributeRewardInfo, RefreshChestInfoUI and CloseChestInfo rebuild the UI from it.
    /// It is empty until the first request, and each of those readers returns early because the
    /// empty string has no '|'.
    /// </summary>
    private string requestContributeParam = string.Empty;
    /// <summary>
    /// Number of items chosen in the detail panel stepper. ResetVolumn sets it back to 1, and
    /// OnGetContributeReward sends it unchanged for every non-resource goods.
    /// </summary>
    private int ItemAddNum = 1;
    /// <summary>
    /// ResetVolumn copies goods.GoodsNumber into it; each resource plus or minus click moves
    /// ResourceAddNum by exactly this amount.
    /// </summary>
    private int ResourceBaseNum = 1; //点击一次资源按钮，增加的数量
    /// <summary>
    /// Total resource amount chosen, starting at one pack. OnGetContributeReward divides it by
    /// GoodsNumber before sending; with a pack of 500 and three plus clicks it reaches 2000, which
    /// is sent as 4.
    /// </summary>
    private int ResourceAddNum = 1;

    /// <summary>
    /// The "id|num" string of the goods whose detail panel is open, set by OnContributeRewardInfo.
    /// The item and resource steppers and OnGetCurContributeReward all read it, so it must be set
    /// before any of them run.
    /// </summary>
    private string currentContributeParam = string.Empty;


    void Awake()
    {
        Active = this;
       
    }

    public override void ReleaseMemory()
    {
        Active = null;
    }

    /// <summary>
    /// Shows the summary view and hides the shop before the base init. It then caches the lobby's
    /// NvN and misc data, which InitPanelInfo reads right away, so this must run before
    /// InitPanelInfo.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        SetShowUI(endInfo);
        base.InitUIData(fhId, dbIndex);
        playerNvnInfo = LobbyNetworkManager.playerNvnInfo;
        playerMisc = LobbyNetworkManager.playerMisc;
        // Drops any equipment left from an earlier opening, so a new EQUIP goods does not take the
        // equipment branch with a stale item.
        ClearCurrentEquipmentItem();
        // Plays the reward animation forward; ReleaseUIData recovers the same animation when the
        // panel is released.
        ActiveAnimation.Play(nvnReward.animation, AnimationOrTween.Direction.Forward);
    }

    /// <summary>
    /// Stores the war keys and node counts for later shop logic, then fills the force header, the
    /// stat labels and the top list. list is read as ranked by contribution, with entry i standing
    /// for rank i+1. The contribute argument fills only the player's own row.
    /// </summary>
    public void InitPanelInfo(int atlasID, int warIndex, int mapTemID, float frocePercent, int forceId, int myforceNodeNum, int contribute, List<NwNvnPalmData> list, int totalNodeNum)
    {
        mapAtlasID = atlasID;
        mapWarIndex = warIndex;

        forceRate = frocePercent;
        mTotalNodeNum = totalNodeNum;
        mMyforceNodeNum = myforceNodeNum;
        mForceID = forceId;

        // Later read by ShowGoods, OnContributeRewardInfo and AwardButton, so those need
        // InitPanelInfo to have run first.
        mapTemplet = VelbeRio.Table.TableManager.GetMapTempletByID(mapTemID);

        // Read once here and used both for the award button and for the estimated rank below.
        int finalRemainCredit = playerMisc.GetRemainCredits();

        forceTitle.text = String.Format(LabelString.GetString(forceTitle), GlobalFunction.GetForceNameInMapId(mapTemID, forceId));
        forceLetter.text = LabelString.GetString(forceLetter);
        forceBg.spriteName = forceSprite[forceId - 1];
        GlobalFunction.ChangeSpriteAtlas(forceIcon, GlobalFunction.GetForceInMapId(mapTemID, forceId).SelectIcon);

        AwardButton(forceRate, finalRemainCredit);

        // Null when the player has no entry for this atlas and war. In that case the stat labels
        // keep their old text and the own-rank row stays hidden.
        NwPlayerNvnInfo playernvnInfo = LobbyNetworkManager.playerNvnInfo.GetNwPlayerNvnInfo(atlasID, warIndex);
        if (playernvnInfo != null)
        {
            info1.text = playernvnInfo.maxTop.ToString();
            info2.text = playernvnInfo.successiveVictory.ToString();
            // Total credits come from playerMisc for this atlas and war, not from a field of the
            // entry.
            info3.text = LobbyNetworkManager.playerMisc.GetTotalCredits(LobbyNetworkManager.playerNvnInfo,atlasID,warIndex).ToString();
            info4.text = playernvnInfo.activity.ToString();
            info5.text = playernvnInfo.win.ToString();
            info6.text = playernvnInfo.win.ToString();
            info7.text = playernvnInfo.killArmy.ToString();
            info8.text = playernvnInfo.loseArmy.ToString();
        }

		// 榜单里是否有自己
		bool bMyInTopRank = false;
		// Begins at int.MaxValue, and the Mathf.Min in the loop brings it down to the smallest
		// contribution among the shown rows. The rank estimate below uses it.
		int maxContrib = int.MaxValue;

        // Writes one row per top-list slot. Slots past the end of list have their whole row object
        // hidden.
        for (int i = 0; i < Global.NVN_END_CONTRIBUTE_PALM_SHOW_SIZE; i++)
        {
            bool hasData = i < list.Count;
            if (hasData)
            {
                topName[i].text = list[i].m_nickName;
                topContribute[i].text = list[i].m_ContibuteNum.ToString();
				maxContrib = Mathf.Min( maxContrib, list[i].m_ContibuteNum );
                GlobalFunction.ChangeSpriteAtlas(topIcon[i], SlgManager.GetPlayerHeadIcon(list[i].m_heroID));
                NGUITools.SetActive(topIcon[i].gameObject, hasData);

				// The player is matched to a list entry by nickname equality, so the own-row
				// marker depends only on names being equal.
				bool bMe = list[i].m_nickName.Equals(LobbyNetworkManager.playerInfo.GetNickName());
				if (bMe)
				{
					bMyInTopRank = true;
				}
                NGUITools.SetActive(topIsMe[i], bMe);

            }
            else
            {
                // Hides the row through the parent of its name label, which also takes the icon,
                // contribution and marker with it.
                NGUITools.SetActive(topName[i].transform.parent.gameObject, false);
            }
        }

		// 排名中没有自己的情况
		NGUITools.SetActive(topName[3].transform.parent.gameObject, !bMyInTopRank && playernvnInfo != null);
		if( !bMyInTopRank && playernvnInfo != null )
		{
			topName[3].text = LobbyNetworkManager.playerInfo.GetNickName();
			// The contribution column of the player's own row is filled from the passed contribution.
			topContribute[3].text = contribute.ToString() ;

			// The own row takes its icon from playerArmy.GetHeroId, while the top rows go through
			// SlgManager.GetPlayerHeadIcon.
			GlobalFunction.ChangeSpriteAtlas(topIcon[3], LobbyNetworkManager.playerArmy.GetHeroId());

			// 计算排名
			bool findInTopList = false;
			// Searches the entries after the shown rows. Finding the player's nickname at index i
			// gives rank i+1, so index 7 shows "8".
			for(int i=Global.NVN_END_CONTRIBUTE_PALM_SHOW_SIZE; i<list.Count; ++i)
			{
				if( list[i].m_nickName.Equals(LobbyNetworkManager.playerInfo.GetNickName()) )
				{
					topRank.text = "" + (i+1);
					findInTopList = true;
					break;
				}
			}

			if( !findInTopList )
			{
				// Used only when the player is not found anywhere in list. For example, maxContrib
				// 100 and finalRemainCredit 37 give 10 * (101 - 37) = 640, plus 10 - (38 % 10) =
				// 2, which is 642.
				int rankTmp = 10 * (maxContrib + 1 - finalRemainCredit) + (10 - (finalRemainCredit + 1) % 10);
				// A list shorter than the show size replaces the formula with the next free place;
				// with 2 entries the rank shown is 3.
				rankTmp = (list.Count < Global.NVN_END_CONTRIBUTE_PALM_SHOW_SIZE) ? list.Count + 1 : rankTmp;
				topRank.text = rankTmp.ToString();
			}
		}
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        ActiveAnimation.Recover(nvnReward.animation);
    }

    public void OnClose()
    {
        // Closes the panel both through the UI manager and in UIShowSequence, so both keep a
        // consistent record that it is shut.
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.REGION_NVN_END_NORMAL, true);
        UIShowSequence.CloseUI((int)UIInfo.REGION_NVN_END_NORMAL);
    }

    private void AwardButton(float rate, int contribution)
    {
        Tab_AwardLvSetting a = TableManager.GetAwardLvSettingByID(mapTemplet.ContributionGrade);
        Tab_AwardLvSetting b = TableManager.GetAwardLvSettingByID(mapTemplet.ForceNodeRatio);


        bool coutribute = true;

        NGUITools.SetActive(awardButton, coutribute);
    }

    private void InitContributionList()
    {
        Tab_AwardLvSetting a = TableManager.GetAwardLvSettingByID(mapTemplet.ContributionGrade);
        Tab_AwardLvSetting b = TableManager.GetAwardLvSettingByID(mapTemplet.ForceNodeRatio);

        NwPlayerNvnInfo playernvnInfo = GetPlayerNvnInfo();
    }


    /// <summary>
    /// Looks up the player's entry with the keys stored by InitPanelInfo. The shop methods that
    /// call this read its gainList directly.
    /// </summary>
    private NwPlayerNvnInfo GetPlayerNvnInfo()
    {
        return playerNvnInfo.GetNwPlayerNvnInfo(mapAtlasID, mapWarIndex);
    }

    /// <summary>
    /// Rebuilds the detail panel from requestContributeParam, the string of the request just sent,
    /// and then plays the reward sound.
    /// </summary>
    public void ShowGainContributeRewardInfo(Dictionary<int, int> itemDic)
    {
        OnContributeRewardInfo(requestContributeParam.ToString());
        PlayGotAnim();
    }

    /// <summary>
    /// param is "goodsID|num". A string with no '|' leaves the panel untouched. Goods already owned
    /// as an achievement or army also return before currentContributeParam changes, so the steppers
    /// keep acting on the previous goods.
    /// </summary>
    public void OnContributeRewardInfo(string param)
    {
        int goodsID = 0;
        int num = 0;

        if (!param.Contains("|"))
        {
            return;
        }
        // int.Parse throws FormatException on a part that is not a number, and parts after the
        // second are ignored, so "305|2|x" reads as goods 305 with count 2.
        goodsID = int.Parse(param.Split('|')[0]);
        num = int.Parse(param.Split('|')[1]);

        if (UINVNInfoManager.CheckIsHasThisAchievement(goodsID) || UINVNInfoManager.CheckIsHasThisArmy(goodsID))
        {
            return;
        }

        currentContributeParam = param;

        chestInfo.SetActive(true);

        NwPlayerNvnInfo playernvnInfo = GetPlayerNvnInfo();
        // Turns the player's force index into an NPC force id through the map template; that
        // force's icon is shown next to the power requirement.
        int forceID = mapTemplet.GetForcesbyIndex(playernvnInfo.force);
        Tab_NPCForce force = TableManager.GetNPCForceByID(forceID);

        Tab_Goods goods = TableManager.GetGoodsByID(goodsID);

        WalnutUiStructure structure = chestInfo.GetComponent<WalnutUiStructure>();
        UISprite chestIcon = structure.GetObj<UISprite>("iconChest");
        UILabel chestNum = structure.GetObj<UILabel>("chestNum");
        UILabel explanation = structure.GetObj<UILabel>("explanation");
        UILabel limitNum = structure.GetObj<UILabel>("limitNum");
        UILabel rank = structure.GetObj<UILabel>("rank");
        GameObject needMark = structure.GetObj<GameObject>("needMark");
        UISprite forceIcon = structure.GetObj<UISprite>("forceIcon");
        UISprite rankPic = structure.GetObj<UISprite>("rankPic");
        GameObject btnCost = structure.GetObj<GameObject>("btnCost");
        GameObject effect = structure.GetObj<GameObject>("effect");
        GameObject equipInfo = structure.GetObj<GameObject>("equipInfo");
        GameObject item = structure.GetObj<GameObject>("item");
        Animation anim = item.GetComponent<Animation>();
        // Resets the item animation and the stepper before any new content is drawn, so a second
        // opening starts from the same state as the first.
        ActiveAnimation.Recover(anim);
        ResetVolumn(goodsID);

        UILabel objHaveNum = structure.GetObj<UILabel>("haveNum");
        GameObject objVolume = structure.GetObj<GameObject>("objVolume");
        UIGrid gridBuy = structure.GetObj<UIGrid>("gridBuy");
        gridBuy.repositionNow = true;
        UINVNInfoManager.ShowPlayerHaveNum(goods, objHaveNum);
        UINVNInfoManager.ShowVolume(goods, objVolume);

        // Retags the plus and minus buttons after ResetVolumn for this goods type: resource
        // steppers for RESOURCE goods, item steppers for the rest.
        SetBuyButtonType(gridBuy, goods);

        // Takes the equipment branch only when an equipment item was set beforehand through
        // SetCurrentEquipmentItem. Without one, EQUIP goods are drawn like any other goods.
        if (goods.GoodsType == (int)PublicEnum.GoodsType.EQUIP && m_currentEquip != null)
        {
            chestNum.text = "1";
            UINVNInfoManager.HideBtnCostAndNeed(structure, true);
            ActiveAnimation animation = ActiveAnimation.Play(anim, "Reward", AnimationOrTween.Direction.Forward);
            // The equipment details are filled only when the "Reward" animation ends, in
            // EquipRewardAnimationFinished.
            animation.onFinished = EquipRewardAnimationFinished;

            WalnutUiStructure gridStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
            GameObject objEnableBuy = gridStructure.GetObj<GameObject>("btnConfirmEnable");
            GameObject objDisableBuy = gridStructure.GetObj<GameObject>("btnConfirmDisable");
            // Hides both confirm buttons, overriding the state ResetVolumn chose for them.
            objEnableBuy.SetActive(false);
            objDisableBuy.SetActive(false);
        }
        else
        {
            UINVNInfoManager.ShowEquipUI(structure, false);
            UINVNInfoManager.ProcessGoodsExplain(goods, explanation);

            int colorRank = GlobalFunction.GetRankByGoodsType(goods.GoodsType, goods.GoodsID);
            rankPic.color = UIEquipment.GetEquipColorByRank(colorRank);

            // Equipment and achievements show no count; every other type shows the num parsed from
            // param.
            if (goods.GoodsType == (int)PublicEnum.GoodsType.EQUIP || goods.GoodsType == (int)PublicEnum.GoodsType.ACHIEVEMENT)
            {
                chestNum.text = string.Empty;
            }
            else
            {
                chestNum.text = num.ToString();
            }

            GlobalFunction.ChangeSpriteAtlas(chestIcon, goods.Icon);
            rank.text = Global.GetString(goods.Name);
            // The goods name is always coloured as rank 1, while rankPic uses the rank worked out
            // from the goods type.
            rank.color = UIEquipment.GetEquipColorByRank(1);
            // Runs after ResetVolumn and overrides its confirm buttons. This check uses the
            // single-unit CostPoints and the force value, not the stepper total.
            RefreshBtnCostAndNeed(force, goods, limitNum, needMark, forceIcon, gridBuy.gameObject);
            btnCost.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the power-need label and the confirm buttons from two tests: force value against
    /// NeedForcePower, and remaining credits against CostPoints. For example, force 100 against a
    /// need of 120 with 500 credits against a cost of 300 gives a red need label, the disabled
    /// confirm button and a white cost.
    /// </summary>
    private void RefreshBtnCostAndNeed(Tab_NPCForce force, Tab_Goods goods, UILabel lblNeedForcePower, GameObject objNeedMark, UISprite forceIcon, GameObject objGrid)
    {
        Tab_MapTemplet mapTemplate = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);

        GlobalFunction.ChangeSpriteAtlas(forceIcon, force.Icon);

        objNeedMark.SetActive(true);
        lblNeedForcePower.text = goods.NeedForcePower.ToString();

        int currentCredits = playerMisc.GetRemainCredits();

        WalnutUiStructure gridStructure = objGrid.GetComponent<WalnutUiStructure>();
        UILabel lbEnableCost = gridStructure.GetObj<UILabel>("lbEnableCost");
        GameObject objEnableBuy = gridStructure.GetObj<GameObject>("btnConfirmEnable");
        UILabel lbDisableCost = gridStructure.GetObj<UILabel>("lbDisableCost");
        GameObject objDisableBuy = gridStructure.GetObj<GameObject>("btnConfirmDisable");

        float currentForceValue = GetCurrentForceValue();
        // Both tests use >=, so an exact match in power or credits counts as enough.
        if (currentForceValue >= goods.NeedForcePower && currentCredits >= goods.CostPoints)
        {
            lblNeedForcePower.color = DataTables.GameConst.Color_White_Neutral;

            objEnableBuy.SetActive(true);
            objDisableBuy.SetActive(false);
            lbEnableCost.color = DataTables.GameConst.Color_White_Neutral;
            lbEnableCost.text = goods.CostPoints.ToString();
        }
        else
        {
            if (currentForceValue >= goods.NeedForcePower)
            {
                lblNeedForcePower.color = DataTables.GameConst.Color_White_Neutral;
            }
            else
            {
                lblNeedForcePower.color = DataTables.GameConst.Color_Red_Negative;
            }
            objEnableBuy.SetActive(false);
            objDisableBuy.SetActive(true);

            // On the disabled button, the cost turns red only when credits are short; a shortfall
            // in power alone leaves the cost white.
            if (currentCredits >= goods.CostPoints)
            {
                lbDisableCost.color = DataTables.GameConst.Color_White_Neutral;
            }
            else
            {
                lbDisableCost.color = DataTables.GameConst.Color_Red_Negative;
            }

            lbDisableCost.text = goods.CostPoints.ToString();
        }
    }

    /// <summary>
    /// Adds one item and then revalidates; UpdateItemShow may undo the step or clamp it.
    /// </summary>
    public void OnItemPlus()
    {
        ItemAddNum++;
        UpdateItemShow();
    }

    /// <summary>
    /// Removes one item; the revalidation handles a count that reaches zero.
    /// </summary>
    public void OnItemMinus()
    {
        ItemAddNum--;
        UpdateItemShow();
    }

    /// <summary>
    /// Validates ItemAddNum for the open ITEM goods against force power, credits and hold limit,
    /// then updates the stepper, the buttons and the labels. For other goods types, or when
    /// currentContributeParam cannot be parsed, it returns without touching the UI.
    /// </summary>
    private void UpdateItemShow()
    {
        WalnutUiStructure structure = chestInfo.GetComponent<WalnutUiStructure>();
        UIGrid gridBuy = structure.GetObj<UIGrid>("gridBuy");
        WalnutUiStructure gridStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
        GameObject objAddEnable = gridStructure.GetObj<GameObject>("btnAddEnable");
        GameObject objMinusEnable = gridStructure.GetObj<GameObject>("btnMinusEnable");
        GameObject objAddDisable = gridStructure.GetObj<GameObject>("btnAddDisable");
        GameObject objMinusDisable = gridStructure.GetObj<GameObject>("btnMinusDisable");
        GameObject objEnableBuy = gridStructure.GetObj<GameObject>("btnConfirmEnable");
        GameObject objDisableBuy = gridStructure.GetObj<GameObject>("btnConfirmDisable");
        UILabel lbNum = gridStructure.GetObj<UILabel>("lbNum");
		UILabel lbEnableCost = gridStructure.GetObj<UILabel>("lbEnableCost");
		UILabel lbDisableCost = gridStructure.GetObj<UILabel>("lbDisableCost");

        int targetGoodsId;
        int num;
		// GetGoodsIdAndNum returns true when parsing fails, which is why a true result leads to
		// the return.
		bool result = GetGoodsIdAndNum(currentContributeParam, out targetGoodsId, out num);
        if (result)
            return;

        Tab_Goods goods = TableManager.GetGoodsByID(targetGoodsId);
        if (goods.GoodsType != (int)PublicEnum.GoodsType.ITEM)
        {
            return;
        }

        if (ItemAddNum > 0)
        {
            int materialNum = PlayerItem.Inst.GetMaterialNumByID(goods.GoodsID);
            Tab_Item item = TableManager.GetItemByID(goods.GoodsID);
            int materialCanHold = item.HoldLimit;
            // True when the owned amount plus the chosen count reaches or passes the item's
            // HoldLimit.
            bool isGlodEnough = materialNum + ItemAddNum >= materialCanHold ? true : false;

            int currentCredits = playerMisc.GetRemainCredits();
            int cost = UINVNInfoManager.GetNeedScore(goods, ItemAddNum, ResourceAddNum);
            // True when the total cost is greater than the remaining credits, meaning the player
            // cannot pay.
            bool isCreditEnough = cost > currentCredits ? true : false;

            int needForcePower = goods.NeedForcePower;
            float currentForceValue = GetCurrentForceValue();
            // True when the force value is below the goods' requirement. The count goes back to 1
            // and the method returns before updating lbNum, so the label keeps its previous text.
            bool isCurrentForceEnough = needForcePower > currentForceValue;
            if (isCurrentForceEnough)
            {
                ItemAddNum = 1;
                ShowAlertMsg((int)GameMessageDefine.GAME_MESSAGE.GM_INSUFFICIENT_MILITARY_STRENGTH);
                return;
            }

            objMinusDisable.SetActive(false);
            objMinusEnable.SetActive(true);
            // A credit shortfall is handled before the hold limit when both apply.
            if (isCreditEnough || isGlodEnough)
            {
                if (isCreditEnough)
                {
                    // Steps back the click that overspent. With 50 credits and a cost of 60 for 3
                    // items, the count returns to 2 and its cost is shown.
                    ItemAddNum--;
                    if (ItemAddNum == 0)
                    {
                        objMinusDisable.SetActive(true);
                        objMinusEnable.SetActive(false);
                    }
                    lbEnableCost.text = UINVNInfoManager.GetNeedScore(goods, ItemAddNum, ResourceAddNum).ToString();
                    ShowAlertMsg((int)GameMessageDefine.GAME_MESSAGE.GM_INSUFFICIENT_CONTRIBUTION_POINTS);
                }
                else
                {
                    // Clamps to the room left under the hold limit, after the amount already
                    // owned.
                    ItemAddNum = materialCanHold - materialNum;
                    ShowAlertMsg((int)GameMessageDefine.MSG.UI_NVN_ITEM_MAX_HOLD_LIMIT);
                }
            }
            else
            {
                // Count, credits and hold limit are all fine, so the purchase is enabled at the
                // total cost from GetNeedScore.
                objEnableBuy.SetActive(true);
                objDisableBuy.SetActive(false);
                int totalCost = UINVNInfoManager.GetNeedScore(goods, ItemAddNum, ResourceAddNum);
                lbEnableCost.text = totalCost.ToString();
                lbNum.color = DataTables.GameConst.Color_Green_Positive;
            }
        }
        else
        {
            // A count of zero or less disables minus and confirm and shows a cost of 0.
            lbNum.color = DataTables.GameConst.Color_White_Neutral;
            objAddEnable.SetActive(true);
            objAddDisable.SetActive(false);
            objMinusEnable.SetActive(false);
            objMinusDisable.SetActive(true);
            objEnableBuy.SetActive(false);
            objDisableBuy.SetActive(true);
            lbDisableCost.text = "0";
        }

        lbNum.text = "x " + ItemAddNum.ToString();
    }

    /// <summary>
    /// Shows the localised message for languageId as a global alert, in red unless isGreen is set.
    /// </summary>
    public static void ShowAlertMsg(int languageId, bool isGreen = false)
    {
        if (isGreen)
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(languageId), Color.green);
        }
        else
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(languageId), Color.red);
        }
    }

    /// <summary>
    /// Puts the stepper back to one unit for goodsId: one item, or one pack of goods.GoodsNumber
    /// for resources. It then enables both plus and minus and chooses a confirm button from the
    /// credits.
    /// </summary>
    private void ResetVolumn(int goodsId)
    {
        ItemAddNum = 1;

        WalnutUiStructure structure = chestInfo.GetComponent<WalnutUiStructure>();
        UIGrid gridBuy = structure.GetObj<UIGrid>("gridBuy");
        gridBuy.gameObject.SetActive(true);
        WalnutUiStructure gridStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
        GameObject objAddEnable = gridStructure.GetObj<GameObject>("btnAddEnable");
        GameObject objMinusEnable = gridStructure.GetObj<GameObject>("btnMinusEnable");
        GameObject objAddDisable = gridStructure.GetObj<GameObject>("btnAddDisable");
        GameObject objMinusDisable = gridStructure.GetObj<GameObject>("btnMinusDisable");
        GameObject objEnableBuy = gridStructure.GetObj<GameObject>("btnConfirmEnable");
        GameObject objDisableBuy = gridStructure.GetObj<GameObject>("btnConfirmDisable");
        UILabel lbNum = gridStructure.GetObj<UILabel>("lbNum");
		UILabel lbEnableCost = gridStructure.GetObj<UILabel>("lbEnableCost");
		UILabel lbDisableCost = gridStructure.GetObj<UILabel>("lbDisableCost");

        lbNum.color = DataTables.GameConst.Color_White_Neutral;
        objAddEnable.SetActive(true);
        objAddDisable.SetActive(false);
        objMinusEnable.SetActive(true);
        objMinusDisable.SetActive(false);

        Tab_Goods goods = TableManager.GetGoodsByID(goodsId);
        // Both the running amount and the step size start at one pack, so every resource click
        // moves by a whole pack.
        ResourceAddNum = goods.GoodsNumber;
        ResourceBaseNum = goods.GoodsNumber;

        // Only ITEM and RESOURCE goods write the count label; other types keep whatever text it
        // had before.
        if (goods.GoodsType == (int)PublicEnum.GoodsType.ITEM)
        {
            lbNum.text = "x " + ItemAddNum;
        }
        else if (goods.GoodsType == (int)PublicEnum.GoodsType.RESOURCE)
        {
            lbNum.text = "x " + ResourceAddNum;
        }

        int cost = UINVNInfoManager.GetNeedScore(goods, ItemAddNum, ResourceAddNum);
        // Uses a strict comparison: remaining credits equal to the cost show the disabled button
        // and the cost label.
        if (playerMisc.GetRemainCredits() > cost)
        {
            objEnableBuy.SetActive(true);
            objDisableBuy.SetActive(false);
            lbEnableCost.text = cost.ToString();
        } 
        else
        {
            objEnableBuy.SetActive(false);
            objDisableBuy.SetActive(true);
            lbDisableCost.text = cost.ToString();
        }
    }

    /// <summary>
    /// Adds one pack, then revalidates in UpdateResourceShow.
    /// </summary>
    public void OnResourcePlus()
    {
        ResourceAddNum += ResourceBaseNum;
        UpdateResourceShow();
    }

    /// <summary>
    /// Removes one pack, then revalidates in UpdateResourceShow.
    /// </summary>
    public void OnResourceMinus()
    {
        ResourceAddNum -= ResourceBaseNum;
        UpdateResourceShow();
    }

    /// <summary>
    /// Does for RESOURCE goods what UpdateItemShow does for items. The cap comes from the
    /// lord-level attribute row, and every step is one pack of ResourceBaseNum.
    /// </summary>
    private void UpdateResourceShow()
    {
        WalnutUiStructure structure = chestInfo.GetComponent<WalnutUiStructure>();
        UIGrid gridBuy = structure.GetObj<UIGrid>("gridBuy");
        WalnutUiStructure gridStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
        GameObject objAddEnable = gridStructure.GetObj<GameObject>("btnAddEnable");
        GameObject objMinusEnable = gridStructure.GetObj<GameObject>("btnMinusEnable");
        GameObject objAddDisable = gridStructure.GetObj<GameObject>("btnAddDisable");
        GameObject objMinusDisable = gridStructure.GetObj<GameObject>("btnMinusDisable");
        GameObject objEnableBuy = gridStructure.GetObj<GameObject>("btnConfirmEnable");
        GameObject objDisableBuy = gridStructure.GetObj<GameObject>("btnConfirmDisable");
        UILabel lbNum = gridStructure.GetObj<UILabel>("lbNum");
		UILabel lbEnableCost = gridStructure.GetObj<UILabel>("lbEnableCost");
		UILabel lbDisableCost = gridStructure.GetObj<UILabel>("lbDisableCost");

        int targetGoodsId;
        int num;
		bool result = GetGoodsIdAndNum(currentContributeParam, out targetGoodsId, out num);
        if (result)
            return;

        Tab_Goods goods = TableManager.GetGoodsByID(targetGoodsId);
        if (goods.GoodsType != (int)PublicEnum.GoodsType.RESOURCE)
        {
            return;
        }

        if (ResourceAddNum > 0)
        {
            // The goods id serves both as the resource type and, minus one, as the index into the
            // lord-level caps; goods id 2 reads the cap at index 1.
            PlayerRes.RES_TYPE type = (PlayerRes.RES_TYPE)goods.GoodsID;
            int currentRes = LobbyNetworkManager.playerRes.GetResNum(type);
            Tab_LordLvAttribute lordLvAtt = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
            int resCanHold = lordLvAtt.GetResNumbyIndex(goods.GoodsID - 1);
            // True when current stock plus the chosen amount reaches or passes the cap for the
            // player's lord level.
            bool isResEnough = currentRes + ResourceAddNum >= resCanHold ? true : false;

            int currentCredits = playerMisc.GetRemainCredits();
            int cost = UINVNInfoManager.GetNeedScore(goods, ItemAddNum, ResourceAddNum);
            // True when the cost is greater than the remaining credits.
            bool isCreditEnough = cost > currentCredits ? true : false;

            int needForcePower = goods.NeedForcePower;
            float currentForceValue = GetCurrentForceValue();
            bool isCurrentForceEnough = needForcePower > currentForceValue;
            if (isCurrentForceEnough)
            {
                // A force shortfall resets the amount to one pack and returns before lbNum is
                // updated.
                ResourceAddNum = ResourceBaseNum;
                ShowAlertMsg((int)GameMessageDefine.GAME_MESSAGE.GM_INSUFFICIENT_MILITARY_STRENGTH);
                return;
            }

            objMinusDisable.SetActive(false);
            objMinusEnable.SetActive(true);
            if (isCreditEnough || isResEnough)
            {
                if (isCreditEnough)
                {
                    // Steps back one pack. With a pack of 100 and credits that cover only 200, a
                    // click from 200 to 300 returns the amount to 200.
                    ResourceAddNum -= ResourceBaseNum;
                    if (ResourceAddNum == 0)
                    {
                        objMinusDisable.SetActive(true);
                        objMinusEnable.SetActive(false);
                    }
                    lbEnableCost.text = UINVNInfoManager.GetNeedScore(goods, ItemAddNum, ResourceAddNum).ToString();
                    ShowAlertMsg((int)GameMessageDefine.GAME_MESSAGE.GM_INSUFFICIENT_CONTRIBUTION_POINTS);
                }
                else
                {
                    // Clamps to the room left under the cap. This value may not be a multiple of
                    // ResourceBaseNum, so the pack count sent later is rounded down.
                    ResourceAddNum = resCanHold - currentRes;
                    ShowAlertMsg((int)GameMessageDefine.MSG.UI_NVN_ITEM_MAX_HOLD_LIMIT);
                }
            }
            else
            {
                objEnableBuy.SetActive(true);
                objDisableBuy.SetActive(false);
                int totalCost = UINVNInfoManager.GetNeedScore(goods, ItemAddNum, ResourceAddNum);
                lbEnableCost.text = totalCost.ToString();
                lbNum.color = DataTables.GameConst.Color_Green_Positive;
            }
        }
        else
        {
            lbNum.color = DataTables.GameConst.Color_White_Neutral;
            objAddEnable.SetActive(true);
            objAddDisable.SetActive(false);
            objMinusEnable.SetActive(false);
            objMinusDisable.SetActive(true);
            objEnableBuy.SetActive(false);
            objDisableBuy.SetActive(true);
            lbDisableCost.text = "0";
        }

        lbNum.text = "x " + ResourceAddNum.ToString();
    }

    /// <summary>
    /// Retags the enabled plus and minus buttons with the resource or item stepper types. A button
    /// without a TroopControlButton component is left as it is.
    /// </summary>
    public void SetBuyButtonType(UIGrid gridBuy, Tab_Goods goods)
    {
        WalnutUiStructure gridStructure = gridBuy.gameObject.GetComponent<WalnutUiStructure>();
        GameObject objAddEnable = gridStructure.GetObj<GameObject>("btnAddEnable");
        GameObject objMinusEnable = gridStructure.GetObj<GameObject>("btnMinusEnable");
        TroopControlButton addButton = objAddEnable.GetComponent<TroopControlButton>();
        TroopControlButton minusButton = objMinusEnable.GetComponent<TroopControlButton>();
        if (goods.GoodsType == (int)PublicEnum.GoodsType.RESOURCE)
        {
            if (addButton)
            {
                addButton.m_buttonType = TroopControlButton.ButtonType.NvnSettleShopResourceAdd;
            }
            if (minusButton)
            {
                minusButton.m_buttonType = TroopControlButton.ButtonType.NvnSettleShopResourceMinus;
            }
        } 
        else
        {
            if (addButton)
            {
                addButton.m_buttonType = TroopControlButton.ButtonType.NvnSettleShopItemAdd;
            }
            if (minusButton)
            {
                minusButton.m_buttonType = TroopControlButton.ButtonType.NvnSettleShopItemMinus;
            }
        }
    }

    private void EquipRewardAnimationFinished(ActiveAnimation anim)
    {
        // m_currentEquip is cleared when the reward info closes, which can come before the animation
        // ends; then nothing is shown.
        if (m_currentEquip == null)
        {
            return;
        }
        // An equipment id with no item table row is logged, and the panel stays as the animation
        // left it.
        Tab_Item item = TableManager.GetItemByID(m_currentEquip.id);
        if (item == null)
        {
            Debug.LogError("item id is error");
            return;
        }

        WalnutUiStructure structure = chestInfo.GetComponent<WalnutUiStructure>();
        // Switches the detail panel to the equipment layout before the icon, rank colour and
        // properties are filled from m_currentEquip.
        UINVNInfoManager.ShowEquipInfoUI(structure, true);

        UISprite chestIcon = structure.GetObj<UISprite>("iconChest");
        UISprite rankPic = structure.GetObj<UISprite>("rankPic");
        UILabel rank = structure.GetObj<UILabel>("rank");
        GameObject equipInfo = structure.GetObj<GameObject>("equipInfo");
        GlobalFunction.ChangeSpriteAtlas(chestIcon, item.HaveIcon);
        rankPic.color = UIEquipment.GetEquipColorByRank(item.Rank);
        rank.text = Global.GetString(item.Name);
        rank.color = UIEquipment.GetEquipColorByRank(item.Rank);

        WalnutUiStructure equipInfoStructure = equipInfo.GetComponent<WalnutUiStructure>();
        UIEquipment.ShowMainPropertyInfo(m_currentEquip, equipInfoStructure, true, false);
        UIEquipment.ShowExtraPropertyInfo(m_currentEquip, equipInfoStructure);
        UIEquipment.ShowSkillInfo(m_currentEquip, equipInfoStructure);
        UIEquipment.RefreshPropertyGrid(equipInfoStructure);
        UILabel needLv = equipInfoStructure.GetObj<UILabel>("needLv");
        // Fills the label's own localised template with the equipment's level limit.
        needLv.text = String.Format(LabelString.GetString(needLv), m_currentEquip.limitLv);
        GameObject needUnit = equipInfoStructure.GetObj<GameObject>("needUnit");
        UIEquipment.UpdateNeedUnitInfoByType(needUnit, m_currentEquip.id);

        UILabel score = equipInfoStructure.GetObj<UILabel>("score");
        score.text = String.Format(LabelString.GetString(score), m_currentEquip.GetScore());
    }

    /// <summary>
    /// Looks the equipment up by uuid. When none is found it logs and keeps the earlier
    /// m_currentEquip, so a wrong uuid can leave a previous item in place for the next opening.
    /// </summary>
    public void SetCurrentEquipmentItem(string equipUuid)
    {
        EquipItem tmpEquipItem = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(equipUuid);
        if (tmpEquipItem == null)
        {
            Debug.LogError("equipUuid is wrong!");
            return;
        }
        m_currentEquip = tmpEquipItem;
    }

    private void ClearCurrentEquipmentItem()
    {
        m_currentEquip = null;
    }

    /// <summary>
    /// Plays the named reward sound effect; nothing else happens.
    /// </summary>
    public void PlayGotAnim() //播放获得物品的音效
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
    }

    /// <summary>
    /// Sends the request for the goods open in the detail panel, then clears the equipment so a
    /// later opening does not reuse it.
    /// </summary>
    public void OnGetCurContributeReward()
    {
        OnGetContributeReward(currentContributeParam.ToString());
        ClearCurrentEquipmentItem();
    }

    /// <summary>
    /// Parses the goods id from "id|num", stores param for the refresh that follows a successful
    /// answer, and sends the chosen count. The num part of param is not what is sent.
    /// </summary>
    public void OnGetContributeReward(string param)
    {
        int ID = 0;
        if (!param.Contains("|"))
        {
            Debug.Log("param error:" + param);
            return;
        }

        ID = int.Parse(param.Split('|')[0]);
        requestContributeParam = param;// 当获得成功数据返回时将刷新UI

        Tab_Goods goods = TableManager.GetGoodsByID(ID);

        if (goods.GoodsType == (int)PublicEnum.GoodsType.RESOURCE)
        {
            // Integer division turns the resource amount into a pack count; an amount of 2000 with
            // a pack of 500 sends 4.
            int num = ResourceAddNum / goods.GoodsNumber;
            NetworkNVN.SendNvnContributeAward(mapAtlasID, mapWarIndex, ID, num);
        } 
        else
        {
            NetworkNVN.SendNvnContributeAward(mapAtlasID, mapWarIndex, ID, ItemAddNum);
        }

        // Shows the waiting overlay for 1.0 and registers the UpdatePlayerInfo message as the one
        // that hides it.
        UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_NVN_UpdatePlayerInfo);
    }

    /// <summary>
    /// Returns true only for ACHIEVEMENT goods.
    /// </summary>
    private bool isNeedCheckSoleContributeReward(int goodsId)
    {
        Tab_Goods tableGoods = TableManager.GetGoodsByID(goodsId);
        if (tableGoods.GoodsType == (int)PublicEnum.GoodsType.ACHIEVEMENT)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns from the detail panel to the list and refreshes the credit and force labels. The
    /// credit text is copied to UiNVNManager when that panel is open, so both show the same value.
    /// </summary>
    public void OnCloseRewardInfo()
    {
        chestInfo.SetActive(false);
        chestList.SetActive(true); //恢复首页显示

        int finalRemainCredit = playerMisc.GetRemainCredits();

        UILabel contributionNum = current.transform.FindChild("Label_Contribution_Num").GetComponent<UILabel>();
        contributionNum.text = finalRemainCredit.ToString();
        if (UiNVNManager.Active != null)
        {
            UiNVNManager.Active.ContrubitionRes.text = contributionNum.text;
        }

        float currentForceValue = GetCurrentForceValue();
        UILabel limitsNum = current.transform.FindChild("Label_Limits_Num").GetComponent<UILabel>();
        // The "0" format prints the force value with no decimals.
        limitsNum.text = currentForceValue.ToString("0");

        ClearCurrentEquipmentItem();
    }

    /// <summary>
    /// The force value is the owned node count times a fixed value per node; 4 nodes at 25 per node
    /// give 100.
    /// </summary>
    private int GetCurrentForceValue()
    {
        return mMyforceNodeNum * Global.NvnNodeForceValue;
    }

    /// <summary>
    /// Redraws the detail panel from the last request, then the current shop tab without moving the
    /// scroll position. Only afterwards does it optionally close the detail panel.
    /// </summary>
    public void RefreshUI(bool isCloseChestInfo = false)
    {
        RefreshChestInfoUI();
        ShowGoods(m_isShowEuqip, false);
        if (isCloseChestInfo)
        {
            CloseChestInfo();
        }
    }

    /// <summary>
    /// Counts the shop goods the player can get now, meaning affordable, within force power and not
    /// already gained or owned. Equipment and other goods are counted separately, and each count is
    /// shown on its own badge, which is hidden at zero.
    /// </summary>
    private void RefreshChestReminder(Tab_ForceShop shop, float currentForceValue, float currentCredits)
    {
        if (shop == null)
        {
            Debug.LogError("shop is null");
        }

        WalnutUiStructure structure = forceShopObj.GetComponent<WalnutUiStructure>();
        if (structure)
        {
            GameObject objEquip = structure.GetObj<GameObject>("equipReminder");
            GameObject objOther = structure.GetObj<GameObject>("otherReminder");
            UILabel equipReminder = structure.GetObj<UILabel>("equipReminderNum");
            UILabel otherReminder = structure.GetObj<UILabel>("otherReminderNum");

            NwPlayerNvnInfo playernvnInfo = GetPlayerNvnInfo();

            int equipNum = 0;
            int otherNum = 0;
            // Shop slots with an id of zero or less are skipped.
            for (int i = 0; i < shop.GetGoodsCount(); i++)
            {
                int goodsId = shop.GetGoodsbyIndex(i);
                if (goodsId > 0)
                {
                    Tab_Goods item = TableManager.GetGoodsByID(goodsId);
                    int cost = item.CostPoints;
                    int needForcePower = item.NeedForcePower;

                    bool costCheck = false;
                    bool forceCheck = false;
                    bool achiArmyCheck = false;

                    if (currentCredits < cost)
                    {
                        costCheck = true;
                    }
                    if (currentForceValue < needForcePower)
                    {
                        forceCheck = true;
                    }
                    // A goods counts as taken if it is in the entry's gainList or is an
                    // achievement or army the player already has.
                    if (playernvnInfo.gainList.Contains(goodsId) || UINVNInfoManager.CheckIsHasThisAchievement(goodsId) || UINVNInfoManager.CheckIsHasThisArmy(goodsId))
                    {
                        achiArmyCheck = true;
                    }

                    if (!costCheck && !forceCheck && !achiArmyCheck)
                    {
                        if (item.GoodsType == (int)PublicEnum.GoodsType.EQUIP)
                        {
                            equipNum++;
                        } 
                        else
                        {
                            otherNum++;
                        }
                    }
                }
            }

            if (equipNum > 0)
            {
                equipReminder.text = equipNum.ToString();
                objEquip.SetActive(true);
            }
            else
            {
                objEquip.SetActive(false);
            }

            if (otherNum > 0)
            {
                otherReminder.text = otherNum.ToString();
                objOther.SetActive(true);
            }
            else
            {
                objOther.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Updates the shop row first and then reopens the detail panel, both from
    /// requestContributeParam.
    /// </summary>
    private void RefreshChestInfoUI()
    {
        RefreshChestGoodUI(requestContributeParam.ToString());
        OnContributeRewardInfo(requestContributeParam.ToString());
    }

    /// <summary>
    /// Finds the grid row named after the goods id (ShowGoods names the rows) and, if that goods is
    /// now gained or owned, greys the row and shows "Has" in place of the cost.
    /// </summary>
    private void RefreshChestGoodUI(string param)
    {
        int goodsId;
        int num;
        bool result = GetGoodsIdAndNum(param, out goodsId, out num);
        if (result)
            return;

        UIGrid grid = chestOne.transform.parent.GetComponent<UIGrid>();

        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject obj = grid.transform.GetChild(i).gameObject;
            // The row is matched by its GameObject name, so it must be called after ShowGoods has
            // named the rows.
            if (obj.name != goodsId.ToString())
            {
                continue;
            }
            if (goodsId <= 0)
            {
                continue;
            }
            UILabel itemName = obj.transform.FindChild("Item/Label_Name").GetComponent<UILabel>();
            UILabel itemNum = obj.transform.FindChild("Item/Label_Num").GetComponent<UILabel>();
            UILabel needCredits = obj.transform.FindChild("Cost/Label_Contribution_Num").GetComponent<UILabel>();

            Tab_Goods item = TableManager.GetGoodsByID(goodsId);
            int type = item.GoodsType;
            bool hasForce = false;
            NwPlayerNvnInfo playernvnInfo = GetPlayerNvnInfo();
            if (playernvnInfo.gainList.Contains(goodsId) || UINVNInfoManager.CheckIsHasThisAchievement(goodsId) || UINVNInfoManager.CheckIsHasThisArmy(goodsId))
            {
                hasForce = true;
            }

            if (hasForce)
            {
                ChangeColorToGrey(itemName, itemNum, needCredits);
                obj.transform.FindChild("Has").gameObject.SetActive(true);
                obj.transform.FindChild("Cost").gameObject.SetActive(false);
            }
        }

        grid.Reposition();
    }

    /// <summary>
    /// Splits "id|num" into two integers. The returned flag is true when the string has no '|', and
    /// both outputs are then 0. Callers treat true as "nothing to show".
    /// </summary>
    private static bool GetGoodsIdAndNum(string param, out int goodsId, out int num)
    {
        bool result = false;

        goodsId = 0; //模板物品ID
        num = 0;

        if (!param.Contains("|"))
        {
            result = true;
        }
        else
        {
            goodsId = int.Parse(param.Split('|')[0]);
            num = int.Parse(param.Split('|')[1]);
        }
        return result;
    }

    /// <summary>
    /// Hides the detail panel after a refresh unless the last requested goods is equipment, which
    /// stays open to show its details.
    /// </summary>
    private void CloseChestInfo()
    {
        int ID = 0;
        int num = 0;
        
        if (!requestContributeParam.Contains("|"))
        {
            return;
        }

        ID = int.Parse(requestContributeParam.Split('|')[0]);
        num = int.Parse(requestContributeParam.Split('|')[1]);

        Tab_Goods item = TableManager.GetGoodsByID(ID);
        if (item.GoodsType != (int)PublicEnum.GoodsType.EQUIP)
        {
            chestInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the channel UI, shows the shop view and selects the equipment tab with its checkbox
    /// before filling it. Any open detail panel is closed.
    /// </summary>
    public void OnSelled()
    {
        if (UIChannelManager.Active)
        {
            UIChannelManager.Active.HideAllUI();
        }
        SetShowUI(forceShopObj);
        WalnutUiStructure structure = forceShopObj.GetComponent<WalnutUiStructure>();
        if (structure)
        {
            UICheckbox equipCheck = structure.GetObj<UICheckbox>("equipCheck");
            equipCheck.isChecked = true;
        }
        m_isShowEuqip = true;
        ShowGoods(m_isShowEuqip);
        chestInfo.SetActive(false);
    }

    /// <summary>
    /// Fills the shop grid for the player's force. It updates the reminder badges and the power and
    /// credit header, then sets up one grid row per shop slot: visibility by tab, icon, name,
    /// count, cost, and a greyed state when owned or out of power. When isResetGoodsPosition is
    /// set, the scroll returns to the start.
    /// </summary>
    private void ShowGoods(bool isShowEquip, bool isResetGoodsPosition = true)
    {
        NwPlayerNvnInfo playernvnInfo = GetPlayerNvnInfo();
        Tab_NPCForce force = GlobalFunction.GetForceInMapId(mapTemplet.ID, mForceID);
        Tab_ForceShop shop = UINVNInfoManager.GetForceShop(force);
        float currentForceValue = GetCurrentForceValue();
        int currentCredits = LobbyNetworkManager.playerMisc.GetRemainCredits();
        RefreshChestReminder(shop, currentForceValue, currentCredits);

        UISprite iconLimits = current.transform.FindChild("Icon_Limits").GetComponent<UISprite>();
        GlobalFunction.ChangeSpriteAtlas(iconLimits, force.Icon);
        UILabel limitsNum = current.transform.FindChild("Label_Limits_Num").GetComponent<UILabel>();
        // The force value is a whole number, so its text parses as an int and prints with no
        // decimal part.
        limitsNum.text = int.Parse(currentForceValue.ToString()).ToString();
        UILabel contributionNum = current.transform.FindChild("Label_Contribution_Num").GetComponent<UILabel>();
        contributionNum.text = currentCredits.ToString();

        UIGrid grid = chestOne.transform.parent.GetComponent<UIGrid>();
        // Rows are cloned only while the grid has at most its template child. With one template,
        // 12 shop goods give 11 copies, and later calls reuse those rows.
        if (grid.transform.childCount <= 1)
        {
            for (int i = 0; i < shop.GetGoodsCount() - 1; i++)
            {
                NGUITools.AddChild(grid.gameObject, grid.transform.GetChild(0).gameObject);
            }
        }

        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject obj = grid.transform.GetChild(i).gameObject;
            // Child i always shows shop slot i. The row's name becomes the goods id so
            // RefreshChestGoodUI can find it.
            int shopGoodsID = shop.GetGoodsbyIndex(i);
            obj.name = shopGoodsID.ToString();

            if (shopGoodsID > 0)
            {
                Tab_Goods item = TableManager.GetGoodsByID(shopGoodsID);
                if (isShowEquip)
                {
                    obj.SetActive(item.GoodsType == (int)PublicEnum.GoodsType.EQUIP);
                }
                else
                {
                    obj.SetActive(!(item.GoodsType == (int)PublicEnum.GoodsType.EQUIP));
                }

                int goodsType = (int)item.GoodsType;

                bool reawardCheck = false;
                int goodsName = item.Name;
                int goodsIcon = item.Icon;
                int goodsCost = item.CostPoints;
                int goodsNum = item.GoodsNumber;
                int needForcePower = item.NeedForcePower;

                bool forceCheck = false;
                bool achiArmyCheck = false;
                bool costCheck = false;

                if (currentCredits < goodsCost)
                {
                    costCheck = true;
                }
                if (currentForceValue < needForcePower)
                {
                    forceCheck = true;
                }
                // Type 0 rows are skipped without further setup. Type 2 rows get their count from
                // the lord-level reward table.
                switch (goodsType)
                {
                    case 0: //无效
                        reawardCheck = true;
                        break;
                    case 1: //资源
                        break;
                    case 2: //等级奖励
                        int resourceId = item.GoodsID;
                        Tab_LordLvAttribute lordLvAtt = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
                        // The count is the reward for the player's lord level times GoodsNumber; a
                        // reward of 300 with GoodsNumber 2 shows 600.
                        goodsNum = GetRewardNum(resourceId, lordLvAtt);
                        goodsNum *= item.GoodsNumber;
                        break;
                    case 3: //消耗品
                        break;
                    case 4: //杀敌成就
                        break;
                    case 5: //装备
                        break;
                    // An unknown goods type stops the whole refresh at this row, so the rows after
                    // it, the Reposition and the scroll reset are not done.
                    default:
                        Debug.LogError("goodsType is error:" + goodsType);
                        return;
                }

                if (reawardCheck)
                {
                    continue;
                }

                GlobalFunction.ChangeSpriteAtlas(obj.transform.FindChild("Item/Icon_Chest").GetComponent<UISprite>(), goodsIcon);
                UILabel itemName = obj.transform.FindChild("Item/Label_Name").GetComponent<UILabel>();
                itemName.text = Global.GetString(goodsName);
                UILabel itemNum = obj.transform.FindChild("Item/Label_Num").GetComponent<UILabel>();
                UISprite equipFrame = obj.transform.FindChild("Item/BG_Scale/Equip_Frame").GetComponent<UISprite>();
                int colorRank = GlobalFunction.GetRankByGoodsType(goodsType, item.GoodsID);
                equipFrame.color = UIEquipment.GetEquipColorByRank(colorRank);
                if (item.GoodsType == (int)PublicEnum.GoodsType.EQUIP || item.GoodsType == (int)PublicEnum.GoodsType.ACHIEVEMENT)
                {
                    itemNum.text = string.Empty;
                }
                else
                {
                    itemNum.text = goodsNum.ToString();
                }

                UILabel needCredits = obj.transform.FindChild("Cost/Label_Contribution_Num").GetComponent<UILabel>();
                needCredits.text = goodsCost.ToString();
                if (playernvnInfo.gainList.Contains(shopGoodsID) || UINVNInfoManager.CheckIsHasThisAchievement(shopGoodsID) || UINVNInfoManager.CheckIsHasThisArmy(shopGoodsID))
                {
                    achiArmyCheck = true;
                }
                if (costCheck)
                {
                    needCredits.color = DataTables.GameConst.Color_Red_Negative;
                }
                else
                {
                    needCredits.color = DataTables.GameConst.Color_Gloden_Positive;
                }

                // An owned goods shows "Has" and takes precedence over a power shortfall. Only
                // goods that are not owned show the power requirement in place of the cost.
                if (achiArmyCheck)
                {
                    ChangeColorToGrey(itemName, itemNum, needCredits);
                    obj.transform.FindChild("Has").gameObject.SetActive(true);
                    obj.transform.FindChild("Cost").gameObject.SetActive(false);
                }
                else if (forceCheck)
                {
                    ChangeColorToGrey(itemName, itemNum, needCredits);
                    UILabel needLimitsNum = obj.transform.FindChild("Need/Label_Limits_Num").GetComponent<UILabel>();
                    needLimitsNum.text = needForcePower.ToString();
                    UISprite tmpIconLimits = obj.transform.FindChild("Need/Icon_Limits").GetComponent<UISprite>();
                    GlobalFunction.ChangeSpriteAtlas(tmpIconLimits, force.Icon);

                    obj.transform.FindChild("Need").gameObject.SetActive(true);
                    obj.transform.FindChild("Cost").gameObject.SetActive(false);
                }
                // Stores "id|num" in the info button, the same format that OnContributeRewardInfo
                // and GetGoodsIdAndNum parse; goods 305 with count 2 gives "305|2".
                obj.transform.FindChild("Button_Info").GetComponent<UIButtonMessage>().strParam = string.Format("{0}|{1}", shopGoodsID, goodsNum);
            }
            else
            {
                obj.SetActive(false);
            }
        }
        grid.Reposition();
        if (isResetGoodsPosition)
        {
            UIDraggablePanel draggablePanel = grid.transform.parent.GetComponent<UIDraggablePanel>();
            if (draggablePanel)
            {
                draggablePanel.ResetPosition();
            }
        }
    }

    private void ShowEquipment()
    {
        m_isShowEuqip = true;
        ShowGoods(m_isShowEuqip);
    }

    private void ShowOtherGoods()
    {
        m_isShowEuqip = false;
        ShowGoods(m_isShowEuqip);
    }

    /// <summary>
    /// Greys all three labels and removes NGUI colour markup from the name. "[ff0000]Sword[-]"
    /// becomes "[ff0000]Sword" and then everything up to the first ']' is dropped, which leaves
    /// "Sword".
    /// </summary>
    private static void ChangeColorToGrey(UILabel lblName, UILabel lblNum, UILabel lblNeedCredits)
    {
        lblName.color = DataTables.GameConst.Color_Grey_Negative;
        if (lblName.text.Contains("[-]"))
        {
            string tmp = lblName.text;
            tmp = tmp.Replace("[-]", string.Empty);
            int index = tmp.IndexOf(']');
            lblName.text = tmp.Substring(index + 1, tmp.Length - index - 1);
        }
        lblNum.color = DataTables.GameConst.Color_Grey_Negative;
        lblNeedCredits.color = DataTables.GameConst.Color_Grey_Negative;
    }

    /// <summary>
    /// Maps a resource id to the matching reward field of the lord-level row: gold, metal, exp or
    /// soul gem. Any other id logs an error and gives 0.
    /// </summary>
    private int GetRewardNum(int resourceId2, Tab_LordLvAttribute data)
    {
        PlayerRes.RES_TYPE resourceId = (PlayerRes.RES_TYPE) resourceId2;
        int num = 0;
        switch (resourceId)
        {
            case PlayerRes.RES_TYPE.GOLD:
                num = (int)data.RewardCoin;
                break;
            case PlayerRes.RES_TYPE.METAL:
                num = (int)data.RewardMetal;
                break;
            case PlayerRes.RES_TYPE.EXP:
                num = (int)data.RewardExp;
                break;
            case PlayerRes.RES_TYPE.SOUL_GEM:
                num = (int)data.RewardSoulStone;
                break;
            default:
                Debug.LogError("wrong resourceId" );
                break;
        }
        return num;
    }

    /// <summary>
    /// Returns from the shop to the summary view and shows the channel UI again in its short form.
    /// </summary>
    public void OnCloseSelled()
    {
        SetShowUI(endInfo);
        if (UIChannelManager.Active)
        {
            UIChannelManager.Active.ShowUI(UIChannelManager.ShowType.Short);
        }
    }

    /// <summary>
    /// Activates whichever of endInfo and forceShopObj equals obj and deactivates the other; any
    /// other object hides both.
    /// </summary>
    private void SetShowUI(GameObject obj)
    {
        NGUITools.SetActive(endInfo, endInfo == obj);
        NGUITools.SetActive(forceShopObj, forceShopObj == obj);
    }

    void OnContributeDrag(object offset)
    {
    }


    class ItemDrop
    {
        public int itemID;
        public int minNum;
        public int maxNum;
        public float probability;
    }
}
