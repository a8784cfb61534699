/*
 * Fills a player statistics screen with item counts, record numbers and ladder results. InitUIData
 * refreshes the left side: RefreshItem fills the item grid, then UpdateLableInfo or direct reads
 * fill each label from the lobby player data. Each item slot that RefreshItem registers is
 * appended to two parallel lists, itemWusList and itemNameList, and its index is written into the
 * slot's UIButtonMessage.strParam. OnClickItem reads that index back to find the slot and its name
 * for a bubble. Both lists are cleared at the start of every refresh, so the order of registration
 * decides every index.
 */
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class UILibrary : UIControl
{
    /// <summary>
    /// Scroll panel of the left side; it is reset after all labels are filled so it shows from its
    /// start.
    /// </summary>
    public UIDraggablePanel InfoPanel;

    /// <summary>
    /// Holds the item slots, found by the names "itemGrid2", "hp", "sp", "exp1" and so on.
    /// </summary>
    public WalnutUiStructure itemWus;

    public UILabel DominateTimeNum;
    public UILabel BattleWinNum;
    public UILabel BattleLoseNum;
    public UILabel SoldierKillNum;
    public UILabel SoldierLoseNum;
    public UILabel AchievementScoreNum;
    
    public UILabel HcCostNum;

    public UILabel NvnWinNum;
    public UILabel NvnLoseNum;
    public UILabel NvnWinSteakNum;
    public UILabel NvnContrubuteNum;
    public UILabel NvnActivtyNum;
    public UILabel RaidWinNum;
    public UILabel RaidLoseNum;
    public UILabel RaidKillNum;
    
    public UILabel LadderWinNum;
    public UILabel LadderLoseNum;
    public UILabel LadderWinRate;
    
    public UILabel BossRushWin;
    public UILabel BossRushJoinMaxPerDay;
    public UILabel BossRushKillNum;
    
    public UILabel AncientTowerClearNum;
    public UILabel AncientTowerPassNum;
    public UILabel AncientTowerKillNum;
    
    public UILabel ExtraEnemyBattleNum;
    public UILabel ExtraEnemyTopRank;
    public UILabel ExtraEnemyKillNum;

    public UnityEngine.GameObject ButtonBranoLixSupport;
    public UnityEngine.GameObject ButtonFacebook;
    public UnityEngine.GameObject ButtonAccount;
    public UIGrid ButtonGrid;
    /// <summary>
    /// Last instance that ran Awake; it is static and is not cleared by this class.
    /// </summary>
    public static UILibrary Active = null;
    
    /// <summary>
    /// Slots in registration order; index i matches itemNameList[i] and the strParam "i" of that
    /// slot's button.
    /// </summary>
    private System.Collections.Generic.List<WalnutUiStructure> itemWusList = new List<WalnutUiStructure>();
    /// <summary>
    /// String ids of the item names, passed to Global.GetString when a slot is clicked.
    /// </summary>
    private System.Collections.Generic.List<int> itemNameList = new List<int>();

    void Awake()
    {
        Active = this;
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
		RefreshLeftInfo();
        RefreshRightBtns();
    }

    void Update()
    {

    }

    #region func
    private void RefreshLeftInfo()
    {
        RefreshItem();
        // The other labels show a stored record value; this one shows days and hours since the
        // recorded start time.
        UpdateLableInfo(GameRecodeType.GameStarTime, DominateTimeNum);
        UpdateLableInfo(GameRecodeType.BattleWin, BattleWinNum);
        UpdateLableInfo(GameRecodeType.BattleLose, BattleLoseNum);
        UpdateLableInfo(GameRecodeType.KillEnemy, SoldierKillNum);
        UpdateLableInfo(GameRecodeType.UnitDie, SoldierLoseNum);
        UpdateLableInfo(GameRecodeType.AchievementScore, AchievementScoreNum);
        // This figure comes from the player info, not from the game records.
        HcCostNum.text = LobbyNetworkManager.playerInfo.GetHcCost().ToString();

        UpdateLableInfo(GameRecodeType.NvnBattleWin, NvnWinNum);
        UpdateLableInfo(GameRecodeType.NvnBattleLose, NvnLoseNum);
        UpdateLableInfo(GameRecodeType.NvnWinStreak, NvnWinSteakNum);
        UpdateLableInfo(GameRecodeType.NvnContrubute, NvnContrubuteNum);
        UpdateLableInfo(GameRecodeType.NvnActivty, NvnActivtyNum);
        
        
        UpdateLableInfo(GameRecodeType.RaidWin, RaidWinNum);
        UpdateLableInfo(GameRecodeType.RaidLose, RaidLoseNum);
        UpdateLableInfo(GameRecodeType.RaidKillNum, RaidKillNum);
       
        LadderWinNum.text = LobbyNetworkManager.playerLadder.winCount.ToString();
        // Losses are not stored, so they are derived: 10 battles with 7 wins show 3.
        LadderLoseNum.text = (LobbyNetworkManager.playerLadder.battleCount - LobbyNetworkManager.playerLadder.winCount).ToString();
        LadderWinRate.text = LobbyNetworkManager.playerLadder.GetWinRateStr();
        
        UpdateLableInfo(GameRecodeType.BossRushHeroKill, BossRushWin);
        UpdateLableInfo(GameRecodeType.BossRushHeroKillTopByDay, BossRushJoinMaxPerDay);
        UpdateLableInfo(GameRecodeType.BossRushKillNum, BossRushKillNum);
        
        UpdateLableInfo(GameRecodeType.AncientTowerClearNum, AncientTowerClearNum);
        UpdateLableInfo(GameRecodeType.AncientTowerPassNum, AncientTowerPassNum);
        UpdateLableInfo(GameRecodeType.AncientTowerKillNum, AncientTowerKillNum);
        
        UpdateLableInfo(GameRecodeType.ExtraEnemyBattleNum, ExtraEnemyBattleNum);
        UpdateLableInfo(GameRecodeType.ExtraEnemyTopRank, ExtraEnemyTopRank);
        UpdateLableInfo(GameRecodeType.ExtraEnemyKillNum, ExtraEnemyKillNum);
        

        InfoPanel.ResetPosition();
    }
    
    /// <summary>
    /// Registers ten slots at most, in this order: hp, sp, herostone, ticket, exp1, exp2, exp3,
    /// soulstone, skill1, skill2. So hp gets index 0 and soulstone gets 7. skill1 gets 8 only when
    /// its foothold exists; if it does not, skill2 takes 8.
    /// </summary>
    private void RefreshItem()
    {
        itemWusList.Clear();
        itemNameList.Clear();
        UIGrid itemParent = itemWus.GetObj<UIGrid>("itemGrid2");
        WalnutUiStructure hp = itemWus.GetObj<WalnutUiStructure>("hp");
        WalnutUiStructure sp = itemWus.GetObj<WalnutUiStructure>("sp");
        WalnutUiStructure exp1 = itemWus.GetObj<WalnutUiStructure>("exp1");
        WalnutUiStructure exp2 = itemWus.GetObj<WalnutUiStructure>("exp2");
        WalnutUiStructure exp3 = itemWus.GetObj<WalnutUiStructure>("exp3");
        WalnutUiStructure soulstone = itemWus.GetObj<WalnutUiStructure>("soulstone");
        WalnutUiStructure herostone = itemWus.GetObj<WalnutUiStructure>("herostone");
        WalnutUiStructure skill1 = itemWus.GetObj<WalnutUiStructure>("skill1");
        WalnutUiStructure skill2 = itemWus.GetObj<WalnutUiStructure>("skill2");
        WalnutUiStructure ticket = itemWus.GetObj<WalnutUiStructure>("ticket");

        UpdateItem(hp, Global.HpPointItemId, PlayerItem.Inst.GetMaterialNumByID(Global.HpPointItemId), true);
        UpdateItem(sp, Global.MpPointItemId, PlayerItem.Inst.GetMaterialNumByID(Global.MpPointItemId), true);

        // Here the icon id 0 is passed, so UpdateItemSub leaves the slot's icon sprite unchanged
        // and sets only frame color, count and name.
        Tab_Item limitItem = TableManager.GetItemByID(Global.LimitStoneItemId);
        UpdateItemSub(herostone, 0, limitItem.Rank, PlayerItem.Inst.GetMaterialNumByID(Global.LimitStoneItemId), limitItem.Name, true);
		
        Tab_Item lotteryItem = TableManager.GetItemByID(Global.Gacha_Lottery_Ticket_Item_Id);
        UpdateItemSub(ticket, 0, lotteryItem.Rank, PlayerItem.Inst.GetMaterialNumByID(Global.Gacha_Lottery_Ticket_Item_Id), lotteryItem.Name, true);


        // Config entry 77 holds the three exp item ids as its first three params; each is parsed
        // with int.Parse, which throws if a param is not an integer.
        Tab_GameConfig expGC = TableManager.GetGameConfigByID(77);
        int exp1Id = int.Parse(expGC.GetParambyIndex(0));
        int exp2Id = int.Parse(expGC.GetParambyIndex(1));
        int exp3Id = int.Parse(expGC.GetParambyIndex(2));
        UpdateItem(exp1, exp1Id, PlayerItem.Inst.GetMaterialNumByID(exp1Id), true);
        UpdateItem(exp2, exp2Id, PlayerItem.Inst.GetMaterialNumByID(exp2Id), true);
        UpdateItem(exp3, exp3Id, PlayerItem.Inst.GetMaterialNumByID(exp3Id), true);

        Tab_ResourcesSetting soulGemSetting = TableManager.GetResourcesSettingByID(10);
        // The soul gem count comes from player resources, not items; its frame uses rank 1 and its
        // name comes from resource setting 10.
        UpdateItemSub(soulstone, 0, 1, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM), soulGemSetting.Name, true);

        if (GlobalFunction.CheckTurretUnlock())
        {
            NwFoothold fh = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.TurretBuildingKind);
            // When the slot is unlocked but no foothold of that kind exists, the slot is hidden
            // because it is not registered in the lists.
            skill1.gameObject.SetActive(fh != null);
            if (fh != null)
            {
                int skillId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(fh.m_id);
                UpdateItem(skill1, skillId, PlayerItem.Inst.GetMaterialNumByID(skillId), true);
            }
        }
        else
        {
            skill1.gameObject.SetActive(false);
        }

        // Same rule as the turret slot: the slot is shown and registered only when the feature is
        // unlocked and a foothold of that kind exists.
        if(GlobalFunction.CheckCureFountainUnlock())
        {
            NwFoothold fh = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.CureFountainBuildingKind);
            skill2.gameObject.SetActive(fh != null);
            if (fh != null)
            {
                int skillId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(fh.m_id);
                UpdateItem(skill2, skillId, PlayerItem.Inst.GetMaterialNumByID(skillId), true);
            }
        }
        else
        {
            skill2.gameObject.SetActive(false);
        }

        // Lays the grid out again after skill slots may have been shown or hidden.
        itemParent.Reposition();
    }

    /// <summary>
    /// Looks up the item table row so the icon, frame rank and name all come from one item id.
    /// </summary>
    private void UpdateItem(WalnutUiStructure wus, int itemId, int num, bool refreshList)
    {
        Tab_Item itemTable = TableManager.GetItemByID(itemId);
        UpdateItemSub(wus, itemTable.HaveIcon, itemTable.Rank, num, itemTable.Name, refreshList);
    }

    /// <summary>
    /// With addList true, the slot is appended and its button gets the new last index as text. With
    /// addList false, nothing is appended: the index already in strParam is parsed, and the name at
    /// that index is replaced. That requires the slot to have been registered earlier in the same
    /// refresh. No slot is set up that way in the shown code.
    /// </summary>
    private void UpdateItemSub(WalnutUiStructure wus, int spriteId, int bgRank, int num, int nameId, bool addList)
    {
        if (addList)
        {
            itemWusList.Add(wus);
            itemNameList.Add(nameId);
        }
        UISprite icon = wus.GetObj<UISprite>("icon");
        UISprite bgFrame = wus.GetObj<UISprite>("bgFrame");
        UILabel curNum = wus.GetObj<UILabel>("num");
        // A sprite id of 0 skips the icon change and keeps whatever sprite the slot already shows.
        if (spriteId != 0)
        {
            GlobalFunction.ChangeSpriteAtlas(icon, spriteId);
        }
        bgFrame.color = UIEquipment.GetEquipColorByRank(bgRank);
        curNum.text = num.ToString();
        if (addList)
        {
            UIButtonMessage btnMsg = wus.GetComponent<UIButtonMessage>();
            // Count minus one is the index just appended: the first slot gets "0".
            btnMsg.strParam = (itemNameList.Count - 1).ToString();
        }
        else
        {
            int index = int.Parse(wus.GetComponent<UIButtonMessage>().strParam);
            itemNameList.RemoveAt(index);
            itemNameList.Insert(index, nameId);
        }
    }

    /// <summary>
    /// Takes the index string stored in a slot's strParam. It looks up that slot and name, and
    /// opens a bubble slightly above the slot.
    /// </summary>
    private void OnClickItem(string indexStr)
    {
        int index = int.Parse(indexStr);
        string itemStr = Global.GetString(itemNameList[index]);
        UiItemBubbleManager.CreateItemBubble(itemWusList[index].gameObject, itemStr, false, true, new Vector3(0, 0.1f, 0));
    }

    /// <summary>
    /// Writes one record into a label. Types not named in the switch leave the label's text as it
    /// was.
    /// </summary>
    public void UpdateLableInfo(GameRecodeType type, UILabel num)
    {
        PlayerGameRecode recode = LobbyNetworkManager.playerGameRecode;
        switch (type)
        {
            
            case GameRecodeType.GameStarTime:
                int startTime = recode.GetRecodeValueWithType(type);
                // Elapsed seconds on the server clock; for 90000 seconds, days = 1 and hours =
                // (90000 − 86400) / 3600 = 1.
                int validtime = (int)(Global.GetCurServerTime() - startTime);
                int days = validtime / 86400;
                int hours = (validtime - days * 86400) / 3600;
                // String 207 is the format, given days as {0} and hours as {1}.
                num.text = string.Format(Global.GetString(207), days, hours);
                break;
            case GameRecodeType.BattleWin:
            case GameRecodeType.BattleLose:
            case GameRecodeType.UnitDie:
            case GameRecodeType.KillEnemy:
            case GameRecodeType.RaidWin:
            case GameRecodeType.RaidLose:
            case GameRecodeType.RaidLootPackage:
            case GameRecodeType.NvnBattleWin:
            case GameRecodeType.NvnBattleLose:
            case GameRecodeType.NvnWinStreak:
            case GameRecodeType.NvnContrubute:
            case GameRecodeType.NvnActivty:
            case GameRecodeType.AncientTowerClearNum:
            case GameRecodeType.AncientTowerPassNum:
            case GameRecodeType.AncientTowerKillNum:
            case GameRecodeType.ExtraEnemyBattleNum:
            case GameRecodeType.ExtraEnemyTopRank:
            case GameRecodeType.ExtraEnemyKillNum:
            case GameRecodeType.RaidKillNum:
            case GameRecodeType.BossRushHeroKill:
            case GameRecodeType.BossRushHeroKillTopByDay:
            case GameRecodeType.BossRushKillNum:
                int allwin = recode.GetRecodeValueWithType(type);
                num.text = string.Empty + allwin;
                break;
            case GameRecodeType.AchievementScore:
            	// The score is worked out by AchievementLogic rather than read from the records.
            	num.text = string.Empty + AchievementLogic.CountAchievementScore();
            	break;
        }
    }

    /// <summary>
    /// All three side buttons are hidden here, and the grid is asked to reposition on its next
    /// update so the remaining children close up.
    /// </summary>
    private void RefreshRightBtns()
    {
        ButtonAccount.SetActive(false);
        ButtonBranoLixSupport.SetActive(false);
        ButtonFacebook.SetActive(false);

        // The grid is optional; the Unity object check skips the reposition when none is assigned.
        if (ButtonGrid)
            ButtonGrid.repositionNow = true;
    }
    #endregion

    void OnClickBoard()
    {
        // Calls SetUIActive with false for the other player info screen, then opens the mission UI
        // with argument 1.
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.OTHER_PLAYER_INFO, false);
        NetworkMission.MissionUI(1);
    }

    void OnClickRaidHistory()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.RAID_KFRECORD, false);
    }
    
    void OnClickEmail()
    {
	    GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.GM_EMAIL, false);
    }
    
    void OnClickFacebook()
    {
        Application.OpenURL(Global.FacebookPageUrl);
    }

    public void OnClickBranoLixSupport()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.SMART_BZ_SUPPORT_MAIN_SCREEN,false);

    }
    
    void OnClose()
    {
        // Closes this screen through the UI manager using its own UI id.
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.GM_LIBRARY);
    }
}
