/*
 * Runs a screen with three chests (Bronze, Silver, Gold). Each chest has a closed card and a pay
 * panel. Bronze and Gold can also be opened for free, subject to a server cooldown that is polled
 * through repeating Invoke timers. Free counts, cooldowns and costs come from
 * LobbyNetworkManager.playerGacha, and every purchase goes out through SendGacha. When the server
 * reply is passed to ShowGachaResult, it is stored in m_gachaData and starts a timed chain:
 * AfterShowEnd after 1 second, then AfterShowBoom, then AfterChestAnimation after 0.5 seconds.
 * This chain reveals the chest, the reward grid and the repeat-purchase buttons. m_gachaType and
 * m_gachaBuyType carry the last result into GachaAgain and GachaTenAgain, and ResetUI clears that
 * state and stops both countdowns.
 */
using static DataTables;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;
using ChestGachaType = Global.ChestGachaType;
using ChestGachaBuyType = Global.ChestGachaBuyType;
using ChestGachaCostType = Global.ChestGachaCostType;
using ChestGachaLotteryType = Global.ChestGachaLotteryType;

public class UIChestGacha : UIControl 
{
    public UILabel LbHC;
    public UILabel LbGold;
    public UILabel LbExchange;

    public UILabel LbChest1Info;
    public UILabel LbChest2Info;
    public UILabel LbChest3Info;

    public GameObject ObjFreeChest1;
    public GameObject ObjFreeChest2;
    public GameObject ObjFreeChest3;

    public GameObject ObjShowChest1;
    public GameObject ObjShowChest2;
    public GameObject ObjShowChest3;

    public GameObject ObjNormal1;
    public GameObject ObjNormal2;
    public GameObject ObjNormal3;

    public GameObject ObjPay1;
    public GameObject ObjPay2;
    public GameObject ObjPay3;

    public GameObject ObjReward;
    public GameObject ObjWarning;

    /// <summary>
    /// Free means a tap on the closed chest card spends a free draw at once. Show means the tap
    /// opens the pay panel instead. OnClickChest makes this choice for Bronze and Gold.
    /// </summary>
    public enum ChestButtonState
    {
        Free,
        Show,
    }

    /// <summary>
    /// Kept in step with ObjFreeChest1 and ObjShowChest1 by SetChest1FreeShow. It should only be
    /// changed through that method, so the field and the visible card agree.
    /// </summary>
    ChestButtonState m_chestBtn1State;

    ChestButtonState m_chestBtn3State;

    ChestGachaBuyType m_gachaButtonState;

    /// <summary>
    /// Countdown label inside ObjPay1. SetPayMode1Time sets it only when the Bronze pay panel opens
    /// while Bronze is on cooldown. While the label is active in the hierarchy, the countdown
    /// copies LbChest1Info into it. ResetShow sets it back to null.
    /// </summary>
    UILabel m_lbTime1;
    
    UILabel m_lbTime3;

    /// <summary>
    /// Chest type of the last shown result. It is None after ResetUI, and RefreshLabelCostShow then
    /// skips the reward-panel labels. GachaAgain and GachaTenAgain buy this type again.
    /// </summary>
    ChestGachaType m_gachaType;

    /// <summary>
    /// Buy type of the last result, with Free folded into Single. AfterShowBoom uses it to choose
    /// the one-cell grid or the ten-cell grid.
    /// </summary>
    ChestGachaBuyType m_gachaBuyType;

    /// <summary>
    /// Server reply kept from ShowGachaResult until AfterShowBoom reads the lottery and equipment
    /// arrays from it. ResetUI clears it.
    /// </summary>
    ISFSObject m_gachaData;

    public GameObject chest1ShowBtn;
    public GameObject chest1ShowBtnArrow;
    public GameObject chest1TenBtn;
    public GameObject chest1TenBtnArrow;
    public GameObject confirmResultBtn;
    public GameObject confirmResultBtnArrow;

    /// <summary>
    /// -1 means the value has not been read yet. A negative value from playerGacha means no
    /// cooldown, which RefreshFreeChest clamps to 0 when it switches the chest to free.
    /// </summary>
    int m_chest1CDleftTime = -1;

    int m_chest3CDleftTime = -1;

    /// <summary>
    /// Set in Init to the instance that was initialised most recently.
    /// </summary>
    public static UIChestGacha Active = null;

    /// <summary>
    /// Tutorial arrows are hidden first. Init then resets the chest panels and asks for cooldowns.
    /// ResetUI runs last, so the reward overlay and warning start hidden and no countdown from an
    /// earlier opening keeps ticking.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        RecoverTutorialDatas();
        Init();
        ResetUI();
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
    }

    void Init()
    {
        Active = this;
        ResetShow();
        RefreshRes();
        // The free-chest cards stay in the closed state that ResetShow set until the cooldown
        // reply leads to RefreshFreeChest being called.
        SendGetGachaCD();
    }

    void ShowPayMode1(bool isShow = true)
    {
        ShowPayModeBase(ChestGachaType.Bronze, ObjNormal1, ObjPay1, isShow);
    }

    void ShowPayMode2(bool isShow = true)
    {
        ShowPayModeBase(ChestGachaType.Silver, ObjNormal2, ObjPay2, isShow);
    }

    void ShowPayMode3(bool isShow = true)
    {
        ShowPayModeBase(ChestGachaType.Gold, ObjNormal3, ObjPay3, isShow);
    }

    /// <summary>
    /// Swaps the closed card for the pay panel, or back when isShow is false. Closing only toggles
    /// the two objects. Opening fills the cost labels and icons and chooses the free layout or the
    /// paid layout. Example: Bronze with 2 free draws left and a left time of -1 shows the
    /// free-count text and the free sub-button, sets the single button's param to "Free", and
    /// cancels the Bronze countdown.
    /// </summary>
    void ShowPayModeBase(ChestGachaType type, GameObject noraml, GameObject pay, bool isShow)
    {
        noraml.SetActive(!isShow);
        pay.SetActive(isShow);

        if (isShow)
        {
            WalnutUiStructure us = pay.GetComponent<WalnutUiStructure>();
            UILabel lbTime = us.GetObj<UILabel>("lbTime");
           
            UILabel lbOneCost = us.GetObj<UILabel>("lbOneCost");
            UILabel lbTenCost = us.GetObj<UILabel>("lbTenCost");
            UISprite spOneCost = us.GetObj<UISprite>("spOneCost");
            UISprite spTenCost = us.GetObj<UISprite>("spTenCost");
            GameObject objNormal = us.GetObj<GameObject>("objNormal");
            GameObject objFree = us.GetObj<GameObject>("objFree");
            UIButtonMessage msgOne = us.GetObj<UIButtonMessage>("msgOne");
            // Default param for the single-draw button. It is overwritten with "Free" below when a
            // free draw is available now.
            msgOne.strParam = ChestGachaBuyType.Single.ToString();
            int remainFreeCount = LobbyNetworkManager.playerGacha.GetChestRemainFreeCount(type);
            int leftTime = LobbyNetworkManager.playerGacha.GetLeftCDTime(type);
            ShowCostLableColor(type, ChestGachaBuyType.Single, lbOneCost);
            ChestGachaCostType tenCostType =ShowCostLableColor(type, ChestGachaBuyType.Ten, lbTenCost);
            // Both cost sprites use the cost type of the ten-draw price. The type returned for the
            // single-draw price is not used for the icon.
            int spriteId = GetCostSpriteId(tenCostType);
            GlobalFunction.ChangeSpriteAtlas(spOneCost, spriteId);
            GlobalFunction.ChangeSpriteAtlas(spTenCost, spriteId);
            // Gold enters the free/cooldown branch whatever its remaining free count, which
            // matches the >= 0 test RefreshFreeChest uses for Gold.
            if (remainFreeCount > 0 || type == ChestGachaType.Gold)
            {

                // A negative left time means no cooldown is running, so a free draw can be offered
                // now.
                if (leftTime < 0)
                {
                    lbTime.text = GetChestFreeCountText(type);
                    ShowFreeInPayMode(objNormal, objFree);
                    msgOne.strParam = ChestGachaBuyType.Free.ToString();
                    switch (type)
                    {
                        case ChestGachaType.Bronze:
                            // The free layout is now on screen, so the repeating countdown for
                            // this chest is stopped.
                            CancelInvoke("UpdateChest1CdTimeCountdown");
                            break;
                        case ChestGachaType.Gold:
                            CancelInvoke("UpdateChest3CdTimeCountdown");
                            break;
                    }
                }
                else
                {
                    ShowFreeInPayMode(objNormal, objFree, false);
                    switch (type)
                    {
                        case ChestGachaType.Bronze:
                            // Only hands the label to the countdown. The repeating
                            // UpdateChest1CdTimeCountdown started by RefreshFreeChest writes the
                            // time into it on later ticks.
                            SetPayMode1Time(lbTime);
                            break;
                        case ChestGachaType.Gold:
                            SetPayMode3Time(lbTime);
                            break;
                    }
                }
            }
            else
            {
                ShowFreeInPayMode(objNormal, objFree, false);
                // Gold never reaches this branch. Bronze shows the no-free text, and Silver hides
                // its time label.
                switch (type)
                {
                    case ChestGachaType.Bronze:
                        lbTime.text = GetNoFreeChestText();
                        break;

                    case ChestGachaType.Silver:
                        lbTime.gameObject.SetActive(false);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Maps a cost type to a sprite id for GlobalFunction.ChangeSpriteAtlas. Free and any value not
    /// listed give 0.
    /// </summary>
    int GetCostSpriteId(ChestGachaCostType costType)
    {
        int spriteId = 0;
        switch (costType)
        {
            case ChestGachaCostType.Free:
                break;

            case ChestGachaCostType.FloatGold:
                spriteId = 100;
                break;

            case ChestGachaCostType.SpecialItem:
                spriteId = 2127;
                break;

            case ChestGachaCostType.HC:
                spriteId = 109;
                break;
        }
        return spriteId;
    }

    void ShowFreeInPayMode(GameObject objNormal, GameObject objFree, bool isShow = true)
    {
        objNormal.SetActive(!isShow);
        objFree.SetActive(isShow);
    }

    /// <summary>
    /// Puts every chest back to its closed, non-free card and hides all pay panels. Chest 2 has no
    /// free state and no info label. The countdown labels are cleared so no tick writes into a
    /// panel that is no longer open.
    /// </summary>
    private void ResetShow()
    {
        SetChest1FreeShow(false);
        ObjFreeChest2.SetActive(false);
        SetChest3FreeShow(false);

        LbChest1Info.gameObject.SetActive(true);
        LbChest2Info.gameObject.SetActive(false);
        LbChest3Info.gameObject.SetActive(true);
        m_chest1CDleftTime = -1;
        m_chest3CDleftTime = -1;
        m_lbTime1 = null;
        m_lbTime3 = null;
        
        ShowPayMode1(false);
        ShowPayMode2(false);
        ShowPayMode3(false);
    }

    /// <summary>
    /// true gives the Free state with the free card shown; false gives the Show state with the
    /// plain card.
    /// </summary>
    void SetChest1FreeShow(bool isShow)
    {
        m_chestBtn1State = isShow ? ChestButtonState.Free : ChestButtonState.Show;
        ObjFreeChest1.SetActive(isShow);
        ObjShowChest1.SetActive(!isShow);
    }

    void SetChest3FreeShow(bool isShow)
    {
        m_chestBtn3State = isShow ? ChestButtonState.Free : ChestButtonState.Show;
        ObjFreeChest3.SetActive(isShow);
        ObjShowChest3.SetActive(!isShow);
    }

    /// <summary>
    /// Both countdowns are cancelled first, so repeated calls never stack a second InvokeRepeating
    /// for the same chest. Bronze turns free only with a positive free count, no cooldown and the
    /// tutorial passed. Otherwise it starts polling every 0.2 seconds. With no free draws left, the
    /// card and the pay panel label both show the no-free text. Example: Bronze with 1 free draw
    /// and a left time of 300 starts the countdown, and the first tick runs at once.
    /// </summary>
    public void RefreshFreeChest()
    {
        CancelInvoke("UpdateChest1CdTimeCountdown");
        CancelInvoke("UpdateChest3CdTimeCountdown");
        int curServerTime = (int)Global.GetCurServerTime();
        if (LobbyNetworkManager.playerGacha.GetChestRemainFreeCount(ChestGachaType.Bronze) > 0)
        {
            m_chest1CDleftTime = LobbyNetworkManager.playerGacha.GetLeftCDTime(ChestGachaType.Bronze);

            // During the tutorial, Bronze takes the countdown path even with no cooldown. That
            // tick then hides LbChest1Info, so the free draw is not offered until the tutorial is
            // passed.
            if ( m_chest1CDleftTime < 0 && !IsTutorialGacha())
            {
                m_chest1CDleftTime = 0;
                SetChest1FreeShow(true);
                LbChest1Info.text = GetChestFreeCountText(ChestGachaType.Bronze);
            }
            else
            {
                // A zero delay makes the first tick run immediately, so the label never shows
                // stale text for a full period.
                InvokeRepeating("UpdateChest1CdTimeCountdown", 0, 0.2f);
                SetChest1FreeShow(false);
            }
        }
        else
        {
            SetChest1FreeShow(false);
            LbChest1Info.text = GetNoFreeChestText();

            WalnutUiStructure us = ObjPay1.GetComponent<WalnutUiStructure>();
            UILabel text = us.GetObj<UILabel>("lbTime");
            text.text = GetNoFreeChestText();
        }

        // Any count of 0 or more enters this branch, so Gold is driven by its cooldown alone and
        // has no tutorial check.
        if (LobbyNetworkManager.playerGacha.GetChestRemainFreeCount(ChestGachaType.Gold) >= 0)
        {
            m_chest3CDleftTime = LobbyNetworkManager.playerGacha.GetLeftCDTime(ChestGachaType.Gold);

            if (m_chest3CDleftTime < 0)
            {
                m_chest3CDleftTime = 0;
                SetChest3FreeShow(true);
                
                LbChest3Info.text = GetChestFreeCountText(ChestGachaType.Gold);
            }
            else
            {
                InvokeRepeating("UpdateChest3CdTimeCountdown", 0, 0.2f);
                SetChest3FreeShow(false);
            }
        }
    }
    /// <summary>
    /// Passes the remaining count as format argument 0 and the maximum as argument 1 to the
    /// localized string.
    /// </summary>
    private string GetChestFreeCountText(ChestGachaType type)
    {
        int maxCount = LobbyNetworkManager.playerGacha.GetChestMaxFreeCount(type);
        int remainCount = LobbyNetworkManager.playerGacha.GetChestRemainFreeCount(type);
        return string.Format(Global.GetString(24450), remainCount, maxCount);
    }

    string GetNoFreeChestText()
    {
        return Global.GetString(24452); 
    }

    /// <summary>
    /// Reads the left time again on each tick rather than decrementing the field, so the display
    /// follows playerGacha. While time remains, the label's own localized text is used as the
    /// format, with the time string as argument 0. When time is up, the card turns free, is hidden
    /// (tutorial) or shows the no-free text. This method does not cancel its own repeat;
    /// ShowPayModeBase's free branch, RefreshFreeChest or ResetUI does that.
    /// </summary>
    void UpdateChest1CdTimeCountdown()
    {
        m_chest1CDleftTime = LobbyNetworkManager.playerGacha.GetLeftCDTime(ChestGachaType.Bronze);
        
        if (m_chest1CDleftTime > 0)
        {
            LbChest1Info.text = String.Format(LabelString.GetString(LbChest1Info), GlobalFunction.GetTimeStr(m_chest1CDleftTime));
            if (m_lbTime1 != null && m_lbTime1.gameObject.activeInHierarchy)
            {
                m_lbTime1.text = LbChest1Info.text;
            }
        }
        else
        {
            if (LobbyNetworkManager.playerGacha.GetChests1RemainFreeCount() > 0 && !IsTutorialGacha())
            {
                SetChest1FreeShow(true);
                LbChest1Info.text = GetChestFreeCountText(Global.ChestGachaType.Bronze);
            }
            else if ( IsTutorialGacha())
            {
                LbChest1Info.gameObject.SetActive(false);
            }
            else
            {
                LbChest1Info.text = GetNoFreeChestText();
            }
            // The open pay panel is rebuilt only when its countdown label is visible, which moves
            // it to the free or no-free layout.
            if (m_lbTime1 != null && m_lbTime1.gameObject.activeInHierarchy)
            {
                ShowPayMode1();
            }
            // Updates the free-chest model on the gacha building in the world, because free
            // availability may have just changed.
            RefreshFreeTip();
        }
    }

    /// <summary>
    /// Same polling as the Bronze countdown, for Gold. When time is up, it also asks the server for
    /// fresh cooldowns. It always writes the free-count text, but switches the card to free only
    /// when a free draw remains.
    /// </summary>
    void UpdateChest3CdTimeCountdown()
    {
        m_chest3CDleftTime = LobbyNetworkManager.playerGacha.GetLeftCDTime(ChestGachaType.Gold);

        if (m_chest3CDleftTime > 0)
        {
            LbChest3Info.text = String.Format(LabelString.GetString(LbChest3Info), GlobalFunction.GetTimeStr(m_chest3CDleftTime));
            if (m_lbTime3 != null && m_lbTime3.gameObject.activeInHierarchy)
            {
                m_lbTime3.text = LbChest3Info.text;
            }
        }
        else
        {
            SendGetGachaCD();
            if (LobbyNetworkManager.playerGacha.GetChests3RemainFreeCount() > 0)
            {
                SetChest3FreeShow(true);
            }
            
            LbChest3Info.text = GetChestFreeCountText(ChestGachaType.Gold); 
            if (m_lbTime3 != null && m_lbTime3.gameObject.activeInHierarchy)
            {
                ShowPayMode3();
            }
            RefreshFreeTip();
        }
    }

    void SetPayMode1Time(UILabel lbTime)
    {
        m_lbTime1 = lbTime;
    }

    void SetPayMode3Time(UILabel lbTime)
    {
        m_lbTime3 = lbTime;
    }

    /// <summary>
    /// Sends the cooldown request, shows the wait overlay for a 1-second timeout, and registers the
    /// reply message that hides the overlay.
    /// </summary>
    static void SendGetGachaCD()
    {
        NetworkGacha.SendGetGachaCD();
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Chest_Gacha_CdTime);
    }

    /// <summary>
    /// LbExchange shows how many of one material the player holds: the material whose id is cost
    /// parameter 0 of gacha setting 2. IsNeedMoreResOrItem uses the same lookup for SpecialItem
    /// costs. If that setting is missing, the label is left unchanged.
    /// </summary>
    void RefreshRes()
    {
        LbHC.text = LobbyNetworkManager.playerInfo.GetHc().ToString();
        LbGold.text = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD).ToString();
        var gachaSet = TableManager.GetGachaSettingByID(2);
        if ( gachaSet != null)
        {
            LbExchange.text = PlayerItem.Inst.GetMaterialNumByID(gachaSet.GetCostParbyIndex(0)).ToString();
        }
    }

    /// <summary>
    /// ResetUI runs before closing, so both countdown invokes stop and the reward overlay is hidden
    /// before the UI manager closes UI 48.
    /// </summary>
    public void OnQuit()
    {
        ResetUI();
        GlobalFunction.GetUIManager().CloseUI(48, true);
    }

    /// <summary>
    /// Sends directly, without the cost, package-space and free-count steps that the ClickGacha
    /// handlers run.
    /// </summary>
    void ClickTest()
    {
        SendGacha(ChestGachaType.Bronze, ChestGachaBuyType.Free);
    }

    /// <summary>
    /// The reply arrives later. Callers that spend a free draw lower the local free count right
    /// after this call, before the server answers. The wait overlay hides when
    /// CMD_Lobby_S_C_Chest_Gacha arrives.
    /// </summary>
    void SendGacha(ChestGachaType type, ChestGachaBuyType buyType)
    {
        NetworkGacha.SendGacha(type,buyType);
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Chest_Gacha);
    }

    /// <summary>
    /// Same direct send as ClickTest, for the other chest and buy-type pairs.
    /// </summary>
    void ClickTest1()
    {
        SendGacha(ChestGachaType.Bronze, ChestGachaBuyType.Single);
    }
    
    void ClickTest2()
    {
        SendGacha(ChestGachaType.Bronze, ChestGachaBuyType.Ten);
    }

    void ClickTest3()
    {
        SendGacha(ChestGachaType.Silver, ChestGachaBuyType.Single);
    }

    void ClickTest4()
    {
        SendGacha(ChestGachaType.Silver, ChestGachaBuyType.Ten);
    }

    void ClickTest5()
    {
        SendGacha(ChestGachaType.Gold, ChestGachaBuyType.Free);
    }

    void ClickTest6()
    {
        SendGacha(ChestGachaType.Gold, ChestGachaBuyType.Single);
    }

    void ClickTest7()
    {
        SendGacha(ChestGachaType.Gold, ChestGachaBuyType.Ten);
    }

    /// <summary>
    /// The param is parsed as the integer value of ChestGachaType. An empty or non-numeric param is
    /// logged and ignored. A number that matches no case below does nothing.
    /// </summary>
    void OnClickChest(string param)
    {
        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("param is null");
            return;
        }

        int chestIndex;
        if ( !Int32.TryParse(param, out chestIndex) )
        {
            Debug.LogError("param is wrong:" + param);
            return;
        }
        
        ChestGachaType gachaType = (ChestGachaType)chestIndex;
        switch (gachaType)
        {
            case ChestGachaType.Bronze:
                // During the tutorial, a Bronze card in the Free state still opens the pay panel
                // and advances the tutorial, instead of spending the free draw.
                if (m_chestBtn1State == ChestButtonState.Free && !IsTutorialGacha())
                {
                    if (GlobalFunction.CheckEquipPackageFull())
                    {
                        return;
                    }
                    SendGacha(ChestGachaType.Bronze, ChestGachaBuyType.Free);
                    // The local free count is lowered at once, so the card and the building tip
                    // update before the server reply.
                    LobbyNetworkManager.playerGacha.SubChests1RemainFreeCount();
                    SetChest1FreeShow(false);
                    RefreshFreeTip();
                }
                else
                {
                    ShowPayMode1();
                    // Runs on every Bronze card tap that opens the pay panel, not only during the
                    // tutorial.
                    FeatureTutorial.DoNextStep(FeatureTutorial.Type.Gacha, FeatureTutorial.Step.Step2);
                }
                break;
            case ChestGachaType.Silver:
                ShowPayMode2();
                break;
            case ChestGachaType.Gold:
                // Gold has no tutorial condition. In the Free state it spends the free draw
                // exactly as Bronze does.
                if (m_chestBtn3State == ChestButtonState.Free)
                {
                    if (GlobalFunction.CheckEquipPackageFull())
                    {
                        return;
                    }
                    SendGacha(ChestGachaType.Gold, ChestGachaBuyType.Free);
                    LobbyNetworkManager.playerGacha.SubChests3RemainFreeCount();
                    SetChest3FreeShow(false);
                    RefreshFreeTip();
                }
                else
                {
                    ShowPayMode3();
                }
                break;
        }
    }

    /// <summary>
    /// Bronze pay panel buttons. The param is a ChestGachaBuyType name ("Free", "Single" or "Ten")
    /// written by ShowPayModeBase or SetPayFreeShow. The checks run in order: param, gold, package
    /// space. Only then is the request sent.
    /// </summary>
    void ClickGacha1(string param)
    {
        if (CheckParam(param))
        {
            return;
        }
        ChestGachaBuyType gachaBuyType = StringParseGachaBuyType(param);
 
        if (CheckIsLessGold(gachaBuyType))
        {
            return;
        }
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }
        SendGacha(ChestGachaType.Bronze, gachaBuyType);
        
        if (gachaBuyType == ChestGachaBuyType.Free)
        {
            // After a free draw the panel returns to the paid layout, and the single button's
            // param goes back to "Single".
            LobbyNetworkManager.playerGacha.SubChests1RemainFreeCount();
            SetPayFreeShow(ObjPay1,  false);
            RefreshFreeTip();
        }
        else if (gachaBuyType == ChestGachaBuyType.Ten)
        {
            FeatureTutorial.DoNextStep(FeatureTutorial.Type.Gacha, FeatureTutorial.Step.Step3);
        }
    }

    /// <summary>
    /// Always prices the Bronze chest, and compares the cost with gold whatever cost type is
    /// returned. Free draws are never checked. When gold is short, the exchange dialog receives the
    /// shortfall: a cost of 1000 with 600 gold gives 400.
    /// </summary>
    bool CheckIsLessGold(ChestGachaBuyType type)
    {
        ChestGachaCostType costType;
        bool result = false;
        int totalNeedCost = LobbyNetworkManager.playerGacha.GetTotalNeedCostCount(ChestGachaType.Bronze, type, out costType);
        if (type != ChestGachaBuyType.Free)
        {
            int playerGold = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
            if (totalNeedCost > playerGold)
            {
                UIGlobalManager.Active.ShowExchangeWarningDialog(1, totalNeedCost - playerGold);
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// The layout and the button param change together, so the next click sends the buy type that
    /// matches what the player sees.
    /// </summary>
    void SetPayFreeShow(GameObject objPay, bool isShow)
    {
        WalnutUiStructure us = objPay.GetComponent<WalnutUiStructure>();
        GameObject objNormal = us.GetObj<GameObject>("objNormal");
        GameObject objFree = us.GetObj<GameObject>("objFree");
        ShowFreeInPayMode(objNormal, objFree, isShow);
        UIButtonMessage msgOne = us.GetObj<UIButtonMessage>("msgOne");
        SetButtonMsg(isShow ? ChestGachaBuyType.Free : ChestGachaBuyType.Single, msgOne);
    }

    /// <summary>
    /// Enum.Parse matches member names case-sensitively and throws on a name that is not a
    /// ChestGachaBuyType member.
    /// </summary>
    ChestGachaBuyType StringParseGachaBuyType(string param)
    {
        ChestGachaBuyType gachaBuyType = (ChestGachaBuyType)Enum.Parse(typeof(ChestGachaBuyType), param);
        return gachaBuyType;
    }

    /// <summary>
    /// Returns true when the param cannot be used; callers stop on true.
    /// </summary>
    bool CheckParam(string param)
    {
        bool result = false;
        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("param is null");
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Silver has no free path. A shortage of the special item opens ObjWarning instead of a
    /// purchase dialog.
    /// </summary>
    void ClickGacha2(string param)
    {
        if (CheckParam(param))
        {
            return;
        }
        UnityEngine.Debug.Log("ClickGacha2 param:" + param);
        
        ChestGachaBuyType gachaBuyType = StringParseGachaBuyType(param);
        if (CheckIsLessItem(gachaBuyType))
        {
            return;
        }
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }
        SendGacha(ChestGachaType.Silver, gachaBuyType);

    }

    /// <summary>
    /// Always prices the Silver chest, and checks the count of the special item regardless of the
    /// cost type returned.
    /// </summary>
    bool CheckIsLessItem(ChestGachaBuyType type)
    {
        bool result = false;
        ChestGachaCostType costType;
        int totalNeedCost = LobbyNetworkManager.playerGacha.GetTotalNeedCostCount(ChestGachaType.Silver, type, out costType);
        bool isNeedMore = IsNeedMoreResOrItem(ChestGachaCostType.SpecialItem, totalNeedCost);
        if ( isNeedMore)
        {
            ObjWarning.SetActive(true);
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Gold panel buttons. These follow the same steps as ClickGacha1, but with the HC check and
    /// without a tutorial step.
    /// </summary>
    void ClickGacha3(string param)
    {
        if (CheckParam(param))
        {
            return; ;
        }
        ChestGachaBuyType gachaBuyType = StringParseGachaBuyType(param);
        if (CheckIsLessHC(gachaBuyType))
        {
            return;
        }
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }
        SendGacha(ChestGachaType.Gold, gachaBuyType);
        if (gachaBuyType == ChestGachaBuyType.Free)
        {
            LobbyNetworkManager.playerGacha.SubChests3RemainFreeCount();
            SetPayFreeShow(ObjPay3, false);
            RefreshFreeTip();
        }
    }

    /// <summary>
    /// A true result from GlobalFunction.CheckGotoBuyHC for the Gold cost is treated as not enough
    /// HC, and the purchase stops.
    /// </summary>
    bool CheckIsLessHC(ChestGachaBuyType type)
    {
        bool result = false;
        ChestGachaCostType costType;
        int totalNeedCost = LobbyNetworkManager.playerGacha.GetTotalNeedCostCount(ChestGachaType.Gold, type, out costType);
        if (GlobalFunction.CheckGotoBuyHC(totalNeedCost))
        {
            result = true;
        }
        return result;
    }

    void SetButtonMsg(ChestGachaBuyType buyType, UIButtonMessage msg)
    {

        msg.strParam = buyType.ToString();
    }

    /// <summary>
    /// Entry point for a gacha reply. Free chests and costs are refreshed first, because the reply
    /// changes counts and balances. The result is then recorded and the reward overlay starts its
    /// chain: AfterShowEnd after 1.0 seconds, AfterShowBoom with no delay, then AfterChestAnimation
    /// after 0.5 seconds.
    /// </summary>
    public void ShowGachaResult(ISFSObject dt)
    {
        m_gachaData = dt;

        RefreshFreeChest();
        // Runs before m_gachaType is updated below, so the reward-panel labels here still use the
        // previous type, or are skipped if it is None. AfterChestAnimation rewrites them for the
        // new type.
        RefreshResAndLabel();
        int gachaType = dt.GetInt("gachaType");
        int gachaBuyType = dt.GetInt("gachaBuyType");
        m_gachaType = (ChestGachaType)gachaType;
        m_gachaBuyType = (ChestGachaBuyType)gachaBuyType;
        // Free is stored as Single, so a free draw uses the one-cell grid, and GachaAgain repeats
        // it as a paid single draw.
        if (m_gachaBuyType == ChestGachaBuyType.Free)
        {
            m_gachaBuyType = ChestGachaBuyType.Single;
        }

        ObjReward.SetActive(true);
        WalnutUiStructure us = ObjReward.GetComponent<WalnutUiStructure>();
        GameObject objChest = us.GetObj<GameObject>("objChest");
        GameObject objChest1 = us.GetObj<GameObject>("objChest1");
        GameObject objChest2 = us.GetObj<GameObject>("objChest2");
        GameObject objChest3 = us.GetObj<GameObject>("objChest3");
        objChest.SetActive(true);
        switch (m_gachaType)
        {
            case ChestGachaType.Bronze:
                objChest1.SetActive(true);
                break;
            case ChestGachaType.Silver:
                objChest2.SetActive(true);
                break;
            case ChestGachaType.Gold:
                objChest3.SetActive(true);
                break;
        }

        GameObject objShow = us.GetObj<GameObject>("objShow");
        GameObject objEffect = us.GetObj<GameObject>("objEffect");
        objShow.SetActive(true);
        objEffect.SetActive(true);

        PlaySound("UI_Gacha");
        
        Invoke("AfterShowEnd", 1.0f);
    }

    void PlaySound(string name)
    {
       GlobalFunction.GetSoundManager().PlaySoundEffect(name);
    }

    public void RefreshResAndLabel()
    {
        RefreshRes();
        RefreshLabelCostShow();
    }

    /// <summary>
    /// Pay panel order and chest type are tied by index + 1: index 0 gives type value 1 for
    /// ObjPay1, and index 2 gives type value 3 for ObjPay3. The enum values must keep this order.
    /// </summary>
    void RefreshLabelCostShow()
    {
        List<GameObject> listPay = new List<GameObject>(){ObjPay1,ObjPay2,ObjPay3};
        for (int index = 0; index < listPay.Count; index++)
        {

            ChestGachaType type = (ChestGachaType)index + 1;
            WalnutUiStructure us = listPay[index].GetComponent<WalnutUiStructure>();
            UILabel lbOneCost = us.GetObj<UILabel>("lbOneCost");
            UILabel lbTenCost = us.GetObj<UILabel>("lbTenCost");
            ShowCostLableColor(type, ChestGachaBuyType.Single, lbOneCost);
            ShowCostLableColor(type, ChestGachaBuyType.Ten, lbTenCost);
        }

        if (m_gachaType != ChestGachaType.None)
        {
            WalnutUiStructure us = ObjReward.GetComponent<WalnutUiStructure>();
            UILabel lbCost = us.GetObj<UILabel>("lbCost");
            UILabel lbTenCost = us.GetObj<UILabel>("lbTenCost");
            ShowCostLableColor(m_gachaType, ChestGachaBuyType.Single, lbCost);
            ShowCostLableColor(m_gachaType, ChestGachaBuyType.Ten, lbTenCost);
        }
    }

    /// <summary>
    /// Second step of the reveal. The closed chest and its effect are hidden, the general burst and
    /// the chest-specific burst are shown, and the next step is scheduled through Unity's invoke
    /// queue instead of being called inline.
    /// </summary>
    void AfterShowEnd()
    {
        WalnutUiStructure us = ObjReward.GetComponent<WalnutUiStructure>();
        GameObject objEffect = us.GetObj<GameObject>("objEffect");
        GameObject objBoom = us.GetObj<GameObject>("objBoom");
        GameObject objChest = us.GetObj<GameObject>("objChest");
        GameObject objBoom1 = us.GetObj<GameObject>("objBoom1");
        GameObject objBoom2 = us.GetObj<GameObject>("objBoom2");
        GameObject objBoom3 = us.GetObj<GameObject>("objBoom3");
        GameObject objEffect2 = us.GetObj<GameObject>("objEffect2");

        objChest.SetActive(false);
        objEffect.SetActive(false);
        objBoom.SetActive(true);
        objEffect2.SetActive(true);

        switch (m_gachaType)
        {
            case ChestGachaType.Bronze:
                objBoom1.SetActive(true);
                break;
            case ChestGachaType.Silver:
                objBoom2.SetActive(true);
                break;
            case ChestGachaType.Gold:
                objBoom3.SetActive(true);
                break;
        }
        Invoke("AfterShowBoom", 0.0f);
    }

    /// <summary>
    /// Fills the grid that matches m_gachaBuyType. When the number of lottery IDs differs from the
    /// grid's child count, it logs and returns without scheduling AfterChestAnimation, so the
    /// repeat-purchase UI stays hidden. The equipment arrays are optional and are passed on as null
    /// when missing.
    /// </summary>
    void AfterShowBoom()
    {
        WalnutUiStructure us = ObjReward.GetComponent<WalnutUiStructure>();
        GameObject objGrid1 = us.GetObj<GameObject>("objGrid1");
        GameObject objGrid2 = us.GetObj<GameObject>("objGrid2");

        if (!m_gachaData.ContainsKey("gachaLotterySettingIDs"))
        {
            Debug.LogError("no gacha data");
        }

        int[] gachaLotterySettingIDs = m_gachaData.GetIntArray("gachaLotterySettingIDs");
        int[] equipIdArray = null;
        if ( m_gachaData.ContainsKey("equipId") )
        {
            equipIdArray = m_gachaData.GetIntArray("equipId");
        }
        string[] realEquipIdArray = null;
        if (m_gachaData.ContainsKey("realEquipId"))
        {
            realEquipIdArray = m_gachaData.GetUtfStringArray("realEquipId");
        }
        switch (m_gachaBuyType)
        {
            case ChestGachaBuyType.Free: 
            case ChestGachaBuyType.Single:
                objGrid1.SetActive(true);
                if (gachaLotterySettingIDs.Length != objGrid1.transform.childCount)
                {
                    Debug.LogError("gachaLotterySettingIDs.Length != objGrid1.transform.childCount");
                    return;
                }

                ShowGachaResultList(objGrid1, gachaLotterySettingIDs, equipIdArray, realEquipIdArray);
                break;
            case ChestGachaBuyType.Ten:
                objGrid2.SetActive(true);
                if (gachaLotterySettingIDs.Length != objGrid2.transform.childCount)
                {
                    Debug.Log(gachaLotterySettingIDs.Length);
                    Debug.Log(objGrid2.transform.childCount);
                    Debug.LogError("gachaLotterySettingIDs.Length != objGrid2.transform.childCount");
                    return;
                }
                ShowGachaResultList(objGrid2, gachaLotterySettingIDs, equipIdArray, realEquipIdArray);
                break;
        }

        Invoke("AfterChestAnimation", 0.5f);
    }

    /// <summary>
    /// Child index i also indexes gachaLotterySettingIDs; the caller has already checked that the
    /// lengths match. Only children named "item" are filled. Setting parameter 1 is the shown
    /// count, and setting parameter 0 is the resource or item id. Drop cells use their own counter:
    /// in ten draws where cells 2 and 7 are drops, cell 2 takes equipId[0] and cell 7 takes
    /// equipId[1].
    /// </summary>
    static void ShowGachaResultList(GameObject objGrid, int[] gachaLotterySettingIDs, int[] equipIdArray, string[] realEquipIdArray)
    {
        int equipIndex = 0;
        for (int i = 0; i < objGrid.transform.childCount; i++)
        {
            Transform item = objGrid.transform.GetChild(i);
            if (item.name == "item")
            {
                UILabel lblNum = item.FindChild("Label_Num").GetComponent<UILabel>();
                UISprite spIcon = item.FindChild("Item_Icon").GetComponent<UISprite>();
                UISprite equipFrame = item.FindChild("Equip_Frame/Equip_Frame").GetComponent<UISprite>();
                UIButtonMessage msg = item.GetComponent<UIButtonMessage>();
                var lsTab = TableManager.GetGachaLotterySettingByID(gachaLotterySettingIDs[i]);
                
                if (lsTab != null)
                {
                    int rank = lsTab.Rank;
                    int iconId = 0;
                    int num = int.Parse(lsTab.GetProbyIndex(1));
                    ChestGachaLotteryType type = (ChestGachaLotteryType)lsTab.LotteryType;
                    string msgParam = string.Empty;
                    switch (type)
                    {
                        case ChestGachaLotteryType.Res:
                            Tab_ResourcesSetting resSettTab = TableManager.GetResourcesSettingByID(int.Parse(lsTab.GetProbyIndex(0)));
                            if (resSettTab != null)
                            {
                                iconId = resSettTab.BonusIcon;
                                msgParam = resSettTab.Name.ToString();
                            }
                            else
                            {
                                Debug.LogError("resSettTab is null");
                            }
                            break;
                        case ChestGachaLotteryType.Item:
                            Tab_Item itemTab = TableManager.GetItemByID(int.Parse(lsTab.GetProbyIndex(0)));
                            if (itemTab != null)
                            {
                                iconId = itemTab.HaveIcon;
                                msgParam = itemTab.Name.ToString();
                            }
                            else
                            {
                                Debug.LogError("itemTab is null");
                            }
                            break;
                        case ChestGachaLotteryType.Drop:
                            if ( equipIdArray != null && equipIdArray.Length == 0)
                            {
                                Debug.Log("equip lenth is 0");
                            }
                            if (equipIdArray != null)
                            {
                                if (equipIdArray.Length < equipIndex + 1 )
                                {
                                    Debug.LogError("equipIdArray.Length:" + equipIdArray.Length);
                                    Debug.LogError("equipIndex:" + equipIndex);
                                }
                                else
                                {
                                    Tab_Item equipItemTab = TableManager.GetItemByID(equipIdArray[equipIndex]);
                                    iconId = equipItemTab.HaveIcon;
                                    if ( realEquipIdArray != null && realEquipIdArray.Length > 0)
                                    {
                                        msgParam = realEquipIdArray[equipIndex];
                                    }
                                }
                                // The counter advances even when the array is too short, so every
                                // later drop also logs instead of reusing an earlier entry.
                                equipIndex++;
                            }
                            break;
                    }
                    if (msg)
                    {
                        // Written as "grid name|cell index|lottery type|param", which OnClickItem
                        // splits back into four parts. The param is a table Name for Res and Item
                        // cells, or a realEquipId for Drop cells.
                        msg.strParam = objGrid.name + "|" + i + "|" + type.ToString() + "|" + msgParam;
                    }
                    
                    GlobalFunction.ChangeSpriteAtlas(spIcon, iconId);
                    // A count of 0 hides the number label.
                    if (num == 0)
                    {
                        lblNum.gameObject.SetActive(false);
                    }
                    else
                    {
                        lblNum.text = num.ToString();
                        lblNum.gameObject.SetActive(true);
                    }
                    equipFrame.color = UIEquipment.GetEquipColorByRank(rank);
                }
            }
        }
    }

    /// <summary>
    /// Last step of the reveal. The repeat-purchase UI is shown with cost labels for both buy
    /// types. The icon pair for the single price and the ten-draw price is chosen from the ten-draw
    /// cost type only. ResetGachaUI hides these icons again before the next result.
    /// </summary>
    void AfterChestAnimation()
    {
        WalnutUiStructure us = ObjReward.GetComponent<WalnutUiStructure>();
        GameObject objUI = us.GetObj<GameObject>("objUI");
        objUI.SetActive(true);
        GameObject iconGold = us.GetObj<GameObject>("iconGold");
        GameObject iconExchange = us.GetObj<GameObject>("iconExchange");
        GameObject iconHc = us.GetObj<GameObject>("iconHc");
        UILabel lbCost = us.GetObj<UILabel>("lbCost");
        GameObject iconTenGold = us.GetObj<GameObject>("iconTenGold");
        GameObject iconTenExchange = us.GetObj<GameObject>("iconTenExchange");
        GameObject iconTenHc = us.GetObj<GameObject>("iconTenHc");
        UILabel lbTenCost = us.GetObj<UILabel>("lbTenCost");

        ShowCostLableColor(m_gachaType, ChestGachaBuyType.Single, lbCost);
        ChestGachaCostType costType = ShowCostLableColor(m_gachaType, ChestGachaBuyType.Ten, lbTenCost);
        switch (costType)
        {
             case ChestGachaCostType.FloatGold:
                 iconGold.SetActive(true);
                 iconTenGold.SetActive(true);
                break;

            case ChestGachaCostType.SpecialItem:
                iconExchange.SetActive(true);
                iconTenExchange.SetActive(true);
                break;

            case ChestGachaCostType.HC:
                iconHc.SetActive(true);
                iconTenHc.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Writes the cost and colours it red when the player holds less than that amount. Example: a
    /// cost of 10 special items with 4 held shows "10" in Color_Red_Negative. The cost type is
    /// returned so callers can choose matching icons.
    /// </summary>
    ChestGachaCostType ShowCostLableColor(ChestGachaType gachaType,ChestGachaBuyType buyType,UILabel lbCost)
    {
        ChestGachaCostType costType;
        int totalNeedCost = LobbyNetworkManager.playerGacha.GetTotalNeedCostCount(gachaType, buyType, out costType);
        bool isNeedMore = IsNeedMoreResOrItem(costType, totalNeedCost);
        var colorOk = DataTables.GameConst.Color_CostResOrItem;
        var colorLess = DataTables.GameConst.Color_Red_Negative;
        lbCost.text = totalNeedCost.ToString();
        lbCost.color = isNeedMore ? colorLess : colorOk;
        return costType;
    }

    /// <summary>
    /// Free, unlisted cost types and a missing gacha setting 2 all count as enough.
    /// </summary>
    static bool IsNeedMoreResOrItem(ChestGachaCostType costType ,int totalNeedCost)
    {
        bool result = false;
        switch (costType)
        {
            case ChestGachaCostType.FloatGold:
                int playerGold = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
                if (playerGold < totalNeedCost)
                {
                    result = true;
                }
                break;
            case ChestGachaCostType.SpecialItem:
                var gachaTab = TableManager.GetGachaSettingByID(2);
                if ( gachaTab != null)
                {
                    int specialItemCount = PlayerItem.Inst.GetMaterialNumByID(gachaTab.GetCostParbyIndex(0));
                    if ( specialItemCount < totalNeedCost)
                    {
                        result = true;
                    }
                }
                break;
            case ChestGachaCostType.HC:
                if ( LobbyNetworkManager.playerInfo.GetHc() < totalNeedCost)
                {
                    result = true;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Setting None makes RefreshLabelCostShow skip the reward panel until the next result arrives.
    /// </summary>
    void ResetUI()
    {
        m_gachaData = null;
        m_gachaType = ChestGachaType.None;
        m_gachaBuyType = ChestGachaBuyType.Single;
        CancelInvoke("UpdateChest1CdTimeCountdown");
        CancelInvoke("UpdateChest3CdTimeCountdown");
        ResetGachaUI();
    }

    /// <summary>
    /// The reveal chain only switches these pieces on, so this is where they are switched off. It
    /// runs before a repeat purchase and on close, so the next reveal starts from a hidden state.
    /// </summary>
    void ResetGachaUI()
    {
        ObjReward.SetActive(false);
        ObjWarning.SetActive(false);
        WalnutUiStructure us = ObjReward.GetComponent<WalnutUiStructure>();
        GameObject objChest1 = us.GetObj<GameObject>("objChest1");
        GameObject objChest2 = us.GetObj<GameObject>("objChest2");
        GameObject objChest3 = us.GetObj<GameObject>("objChest3");
        GameObject objBoom = us.GetObj<GameObject>("objBoom");
        GameObject objBoom1 = us.GetObj<GameObject>("objBoom1");
        GameObject objBoom2 = us.GetObj<GameObject>("objBoom2");
        GameObject objBoom3 = us.GetObj<GameObject>("objBoom3");
        GameObject objShow = us.GetObj<GameObject>("objShow");
        GameObject objEffect = us.GetObj<GameObject>("objEffect");
        GameObject objGrid1 = us.GetObj<GameObject>("objGrid1");
        GameObject objGrid2 = us.GetObj<GameObject>("objGrid2");
        GameObject objUI = us.GetObj<GameObject>("objUI");
        GameObject iconGold = us.GetObj<GameObject>("iconGold");
        GameObject iconExchange = us.GetObj<GameObject>("iconExchange");
        GameObject iconHc = us.GetObj<GameObject>("iconHc");
        GameObject objEffect2 = us.GetObj<GameObject>("objEffect2");
        GameObject iconTenGold = us.GetObj<GameObject>("iconTenGold");
        GameObject iconTenExchange = us.GetObj<GameObject>("iconTenExchange");
        GameObject iconTenHc = us.GetObj<GameObject>("iconTenHc");
        

        objShow.SetActive(false);
        objEffect.SetActive(false);

        objChest1.SetActive(false);
        objChest2.SetActive(false);
        objChest3.SetActive(false);

        objBoom.SetActive(false);
        objBoom1.SetActive(false);
        objBoom2.SetActive(false);
        objBoom3.SetActive(false);

        objGrid1.SetActive(false);
        objGrid2.SetActive(false);
        objUI.SetActive(false);

        iconGold.SetActive(false);
        iconExchange.SetActive(false);
        iconHc.SetActive(false);

        objEffect2.SetActive(false);
        iconTenGold.SetActive(false);
        iconTenExchange.SetActive(false);
        iconTenHc.SetActive(false);
    }

    /// <summary>
    /// Closing the result also advances the gacha tutorial to step 4.
    /// </summary>
    void CloseGachaResult()
    {
        ResetGachaUI();
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.Gacha, FeatureTutorial.Step.Step4);
    }

    /// <summary>
    /// Buys the last shown chest type again as a single draw. Package space is checked first, then
    /// the cost. The overlay is cleared only after both pass, so a failed check leaves the result
    /// on screen.
    /// </summary>
    void GachaAgain()
    {
        if ( GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }
        ChestGachaBuyType chestGachaBuyType = ChestGachaBuyType.Single;
        m_gachaBuyType = chestGachaBuyType;
        if (CheckIsLessCost(m_gachaType, chestGachaBuyType))
        {
            return;
        }
        ResetGachaUI();
        SendGacha(m_gachaType, chestGachaBuyType);
    }

    /// <summary>
    /// Sends each chest type to its own currency check. None, or any other value, counts as
    /// affordable.
    /// </summary>
    bool CheckIsLessCost(ChestGachaType gachaType,ChestGachaBuyType gachaBuyType)
    {
        bool result = false;
        switch (gachaType)
        {
            case ChestGachaType.Bronze:
                if (CheckIsLessGold(gachaBuyType))
                {
                    result = true;
                }                
                break;
            case ChestGachaType.Silver:
                if (CheckIsLessItem(gachaBuyType))
                {
                    result = true;
                }
                break;
            case ChestGachaType.Gold:
                if (CheckIsLessHC(gachaBuyType))
                {
                    result = true;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Same as GachaAgain, with a ten-draw.
    /// </summary>
    void GachaTenAgain()
    {
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }
        ChestGachaBuyType chestGachaBuyType = ChestGachaBuyType.Ten;
        m_gachaBuyType = chestGachaBuyType;
        if (CheckIsLessCost(m_gachaType, chestGachaBuyType))
        {
            return;
        }
        ResetGachaUI();
        SendGacha(m_gachaType, chestGachaBuyType);
    }

    void CloseWarning()
    {
        ObjWarning.SetActive(false);
    }

    /// <summary>
    /// Shows the building for GameConst.BossRushBuildingKind, then closes this screen through
    /// OnQuit.
    /// </summary>
    void GotoBossRush()
    {
        UIPlayerMission.ShowBuildingByKind(GameConst.BossRushBuildingKind, false);
        OnQuit();
    }

    /// <summary>
    /// The param is a realEquipId from the reply. Tips appear only when the player's equipment
    /// contains that uuid.
    /// </summary>
    void ShowEquipmentInfo(string equipUUid)
    {
        if(string.IsNullOrEmpty(equipUUid) )
        {
            return;
        }

        EquipItem equipItem = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(equipUUid);
        if ( equipItem != null)
        {
            UIEquipTips.Active.ShowEquip(equipItem);
        }
        
    }

    /// <summary>
    /// Splits the cell param written by ShowGachaResultList. Any other number of parts, for example
    /// a param containing an extra '|', is logged and ignored. For Res and Item cells, param 3 is
    /// the table Name, parsed as a string id and shown in a bubble above the clicked cell. For Drop
    /// cells, it opens equipment tips.
    /// </summary>
    void OnClickItem(string param)
    {
        if ( string.IsNullOrEmpty(param) || !param.Contains("|"))
        {
            Debug.LogError("param is error");
            return; 
        }
        string[] paramArray = param.Split(new char[]{'|'});
        if ( paramArray.Length != 4)
        {
            Debug.LogError("param is error");
            return;
        }
        string gridName = paramArray[0];
        int itemIndex = int.Parse(paramArray[1]);
        ChestGachaLotteryType type  = (ChestGachaLotteryType)Enum.Parse(typeof(ChestGachaLotteryType), paramArray[2]);
        string msgParam = paramArray[3];

        switch (type)
        {
            case ChestGachaLotteryType.Res:
            case ChestGachaLotteryType.Item:
                GameObject clickItem = GetClickItemObj(gridName, itemIndex);
                if ( clickItem != null)
                {
                    string errString = Global.GetString(int.Parse(msgParam));
                    UiItemBubbleManager.CreateItemBubble(clickItem, errString, false, true, new Vector3(0f, 0.12f, 0f));
                }
                break;
            case ChestGachaLotteryType.Drop:
                ShowEquipmentInfo(msgParam);
                break;
        }
    }

    /// <summary>
    /// "Grid_1" selects the first grid, and any other name selects the second. An index past the
    /// grid's last child gives null, so no bubble is shown.
    /// </summary>
    GameObject GetClickItemObj(string gridName, int itemIndex)
    {
        WalnutUiStructure us = ObjReward.GetComponent<WalnutUiStructure>();
        GameObject objGrid1 = us.GetObj<GameObject>("objGrid1");
        GameObject objGrid2 = us.GetObj<GameObject>("objGrid2");
        GameObject clickItem = null;
        if (gridName == "Grid_1")
        {
            if (objGrid1.transform.childCount > itemIndex)
            {
                clickItem = objGrid1.transform.GetChild(itemIndex).gameObject;
            }
        }
        else
        {
            if (objGrid2.transform.childCount > itemIndex)
            {
                clickItem = objGrid2.transform.GetChild(itemIndex).gameObject;
            }
        }
        return clickItem;
    }
    /// <summary>
    /// true until the gacha tutorial step has been passed.
    /// </summary>
    bool IsTutorialGacha()
    {
        return !Tutorial.PassTutorial(Tutorial.TutorialStep.Gacha);
    }

    private void RecoverTutorialDatas()
    {
        chest1ShowBtnArrow.SetActive(false);
        chest1TenBtnArrow.SetActive(false);
        confirmResultBtnArrow.SetActive(false);
    }

    /// <summary>
    /// Static, so it can run without the screen being open. The first foothold whose current
    /// building kind is the gacha building kind is used. When the game is active and that foothold
    /// has a client object, the free-chest model is added or removed to match IsCanFreeChest. With
    /// no gacha building, nothing changes.
    /// </summary>
    public static void RefreshFreeTip()
    {
        int gachaBuildKind = GameConst.GachaBuildingKind;
        NwFoothold fh = null;
        foreach ( NwFoothold f in SlgManager.GetFhData())
        {
             VelbeRio.Table.Tab_BuildingBase tab = TableManager.GetBuildingBaseByID(f.m_currentBuildId);
             if ( tab.Kind == gachaBuildKind)
            {
                fh = f;
                break;
            }
        }
        if (SlgGame.Active && fh != null)
        {
            ClientFoothold cf = SlgGame.Active.FindFhWithID(fh.m_id);
            if (cf != null)
            {
                if (!LobbyNetworkManager.playerGacha.IsCanFreeChest())
                {
                    cf.DismissFreeChestModel();
                }
                else
                {
                    cf.AddFreeChestModel();
                }
            }
        }
    }
}
