/*
 * Builds and drives a panel for collecting metal in daily time slots, either free or with a VIP
 * bonus. RefeshItemList reads game config 89, where each parameter is a "start|end" hour window,
 * and creates one row per window. The row whose window contains the current server hour is
 * highlighted, and its index goes into selectIndex, which every click handler then sends. When a
 * slot has been collected, PlayFinishedAnimation plays a "done" animation on that row. Update
 * watches that animation and calls Refresh once it stops playing.
 */
using UnityEngine;
using VelbeRio.Table;
using System.Collections.Generic;

public class UIExchangeMetal : UIControl  {

    /// <summary>
    /// Chooses what ShowWarning displays: Limit and Vip each show one sub-panel inside the warning
    /// object, and Close hides the whole warning object.
    /// </summary>
    private enum WarningType
    {
        Limit,
        Vip,
        Close
    }

    /// <summary>
    /// Set in Awake, so it points to the most recently awakened instance.
    /// </summary>
    public static UIExchangeMetal Active;

    /// <summary>
    /// Collect mode passed to SendVipCollect: 0 from OnFreeClick, 1 from OnVipClick. It is kept in
    /// a field so that OnWarningOk can send again with the same mode.
    /// </summary>
    int selectType = 0;

    /// <summary>
    /// Set only when a row's window contains the current hour. If no window matches, it keeps its
    /// previous value, or 0 on a new instance.
    /// </summary>
    int selectIndex = 0;
    /// <summary>
    /// Animation on the selected row's doneE. It is never cleared, so it can still point to a row
    /// from an earlier refresh.
    /// </summary>
    Animation selectAnimation;
    /// <summary>
    /// Non-null only while the done animation started by PlayFinishedAnimation is still running;
    /// Update polls it.
    /// </summary>
    ActiveAnimation selectActiveAnimation;

    void Awake()
    {
        Active = this;
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        // Drops any animation being tracked from an earlier opening, so that Update does not
        // trigger a stray Refresh.
        selectActiveAnimation = null;
        ShowWarning(WarningType.Close);
        Refresh();
    }

    public void OnClose()
    {

        UIManager.Active.CloseUI(76, true);

    }

    public void PlayFinishedAnimation()
    {
        // With no matched row there is nothing to animate, so the panel is only refreshed.
        if(selectAnimation != null)
        {
            // doneE may be inactive because RefeshItemList hides it when the slot is not yet
            // collected, so it is turned on to make the animation visible.
            selectAnimation.gameObject.SetActive(true);
			selectActiveAnimation = ActiveAnimation.Play(selectAnimation, "RewardGet2", AnimationOrTween.Direction.Forward);
			
			if(SoundManager.Active)
			{
                SoundManager.Active.PlaySoundEffect("UI_Reward_pop_2");
			}
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(26052),DataTables.GameConst.Color_Green_Positive);
        }
        else
        {
            Refresh();
        }
    }

    void Update()
    {
        if(selectActiveAnimation != null)
        {
            if(!selectActiveAnimation.isPlaying)
            {
                // Cleared before Refresh so that each finished animation triggers exactly one
                // rebuild.
                selectActiveAnimation = null;
                Refresh();
            }
        }
    }

    public void Refresh()
    {
        int vipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();

        WalnutUiStructure test = gameObject.GetComponent<WalnutUiStructure>();
        UIGrid grid = test.GetObj<UIGrid>("grid");
        GameObject item = test.GetObj<GameObject>("item");

        GameObject freeBtnE = test.GetObj<GameObject>("freeBtnE");
        GameObject freeBtnD = test.GetObj<GameObject>("freeBtnD");
        GameObject vipBtnE = test.GetObj<GameObject>("vipBtnE");
        GameObject vipBtnD = test.GetObj<GameObject>("vipBtnD");
        UILabel vipLabE = test.GetObj<UILabel>("vipLabE");
        UILabel vipLabD = test.GetObj<UILabel>("vipLabD");
        UILabel hcCost = test.GetObj<UILabel>("hcCost");

        // With any VIP level, freeBtnE is shown; otherwise freeBtnD is shown. The VIP button
        // always uses its E variant.
        freeBtnE.SetActive(vipLevel > 0);
        vipBtnE.SetActive(true);
        freeBtnD.SetActive(vipLevel <= 0);
        vipBtnD.SetActive(false);

        // Raised to at least 2, the same threshold CheckCanVipCollect uses, so a player at level 0
        // or 1 sees the label and cost for level 2.
        if(vipLevel < 2)
        {
            vipLevel = 2;
        }
        vipLabE.text = GlobalFunction.GetVipLevelStr(vipLevel);
        vipLabD.text = vipLabE.text;

        hcCost.text = "" + LobbyNetworkManager.playerPrivilege.GetVipCollectHcCost(vipLevel);

        RefeshItemList(grid, item);

    }
    /// <summary>
    /// True only when the effective VIP level is 2 or higher.
    /// </summary>
    public bool CheckCanVipCollect()
    {
        int vipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
        if(vipLevel >= 2)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reuses pooled row objects under the grid. Entries that are empty or "0" are skipped, but the
    /// index i still advances, so row names and collected-state lookups follow config positions,
    /// not visible row positions.
    /// </summary>
    public void RefeshItemList(UIGrid grid,GameObject item)
    {
        Tab_GameConfig gc = TableManager.GetGameConfigByID(89);
        if(gc != null)
        {
            List<GameObject> list = UITools.GetCanUseItemList(grid.gameObject);
            for(int i = 0; i < gc.GetParamCount(); ++i)
            {
                string time = gc.GetParambyIndex(i);
                if(!string.IsNullOrEmpty(time) && time != "0")
                {
                    // Expects "start|end" hours. int.Parse throws on text that is not a number,
                    // and a missing '|' makes str[1] go out of range.
                    string[] str = time.Split('|');
                    int start = int.Parse(str[0]);
                    int end = int.Parse(str[1]);

                    int vipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
                    if(vipLevel < 2)
                    {
                        vipLevel = 2;
                    }

                    bool isSelect = false;
                    int timeInDay = GlobalFunction.GetHourOfDayFromTime((int)Global.GetCurServerTime());
                    // The window is half-open. For "12|14", hour 13 is selected and hour 14 is
                    // not. If end is not greater than start, the window is never selected.
                    if (timeInDay >= start && timeInDay < end)
                    {
                        isSelect = true;
                    }

                    GameObject newObj = UITools.GetNewItemObj(list, grid.gameObject, item);
                    // Uses a two-digit name, so index 3 becomes "03".
                    newObj.name = i.ToString("00");
                    WalnutUiStructure uis = newObj.GetComponent<WalnutUiStructure>();

                    GameObject activityObj = uis.GetObj<GameObject>("Activity");
				    GameObject defaultObj = uis.GetObj<GameObject>("Default");

                    UILabel timeLabE = uis.GetObj<UILabel>("timeLabE");
                    UILabel timeLabD = uis.GetObj<UILabel>("timeLabD");
                    GameObject doneE = uis.GetObj<GameObject>("doneE");
                    GameObject doneD = uis.GetObj<GameObject>("doneD");
                    UILabel freeNumE = uis.GetObj<UILabel>("freeNumE");
                    UILabel freeNumD = uis.GetObj<UILabel>("freeNumD");
                    UILabel vipLabE = uis.GetObj<UILabel>("vipLabE");
                    UILabel vipLabD = uis.GetObj<UILabel>("vipLabD");
                    UILabel vipNumE = uis.GetObj<UILabel>("vipNumE");
                    UILabel vipNumD = uis.GetObj<UILabel>("vipNumD");
                    GameObject outObj = uis.GetObj<GameObject> ("out");
                    GameObject incomingObj = uis.GetObj<GameObject> ("incoming");

                    string showTime = start.ToString("00") + ":00 - " + end.ToString("00") + ":00";
                    timeLabE.text = showTime;
                    timeLabD.text = showTime;

                    bool timeGain = LobbyNetworkManager.playerDailySignIn.IsVipCollectAlreadyGain(i);

                    if(isSelect)
                    {
                        // Only the row for the current window provides the animation that
                        // PlayFinishedAnimation will play.
                        selectAnimation = doneE.GetComponent<Animation>();
                    }
                    doneE.SetActive(timeGain);
                    doneD.SetActive(timeGain);

                    outObj.SetActive(false);
                    incomingObj.SetActive(false);
                    // For a slot not yet collected, "out" marks a window that has already passed
                    // and "incoming" marks one still to come. The current window shows neither.
                    if(!timeGain)
                    {
                        if(timeInDay >= end)
                        {
                            outObj.SetActive(true);
                        }    
                        else if(timeInDay < start)
                        {
                            incomingObj.SetActive(true);
                        }

                    }

                    // The free amount depends only on lord level, so every row shows the same
                    // value.
                    int freeCvt = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel()).ExchangeMetal;
                    freeNumE.text = freeCvt.ToString();
                    freeNumD.text = freeCvt.ToString();

                    // The VIP amount is the free amount times the rate for the clamped VIP level,
                    // truncated by the cast. For example, 333 × 1.5 = 499.5 becomes 499.
                    int vipCvt = (int)(freeCvt * LobbyNetworkManager.playerPrivilege.GetVipCollectFixRate(vipLevel));
                    vipNumE.text = vipCvt.ToString();
                    vipNumD.text = vipCvt.ToString();

                    string vipStr = GlobalFunction.GetVipLevelStr(vipLevel);
                    vipLabE.text = vipStr;
                    vipLabD.text = vipStr;

                    activityObj.SetActive(isSelect);
			        defaultObj.SetActive(!isSelect);

                    // If several windows contain the current hour, the last one in config order
                    // becomes the selection.
                    if(isSelect)
                    {
                        selectIndex = i;
                    }

                }
            } 
            // Hides pooled rows that were not used in this pass, then asks the grid to lay out the
            // rows again.
            UITools.UnActiveUnuseItem(list);
            grid.repositionNow = true;
        }
    }
    /// <summary>
    /// Re-reads the window and checks it against the current time when called, so a slot that was
    /// highlighted at refresh can fail here once its hour has passed.
    /// </summary>
    bool CheckIsTimeOk(int index)
    {
        bool isOk = false;
        Tab_GameConfig gc = TableManager.GetGameConfigByID(89);
        if(gc != null)
        {
            string str = gc.GetParambyIndex(index);
            if(!string.IsNullOrEmpty(str) && str != "0")
            {
                string[] s = str.Split('|');
                int start = int.Parse(s[0]);
                int end = int.Parse(s[1]);

                int timeInDay = GlobalFunction.GetHourOfDayFromTime((int)Global.GetCurServerTime());
                if (timeInDay >= start && timeInDay < end)
                {
                    isOk = true;
                }
            }
        }

        return isOk;
    }
    bool CheckIsAlreadyGain(int index)
    {
        return LobbyNetworkManager.playerDailySignIn.IsVipCollectAlreadyGain(index);
    }
    void OnNoVipClick()
    {
        ShowWarning(WarningType.Vip);
    }
    /// <summary>
    /// Checks time and collected state first. If the free amount would push metal past the cap, it
    /// shows the Limit warning instead of sending. For example, current 4500 + 1000 &gt; max 5000
    /// gives the warning, while a total exactly equal to the cap sends.
    /// </summary>
    void OnFreeClick()
    {
        if(CheckIsDisable())
        {
            return;
        }
        // Set before the cap check so that OnWarningOk sends with this mode.
        selectType = 0;
        int exchangeMetal = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel()).ExchangeMetal;
        int metalMax = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, 0, 0);
        int metalCurrent = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
        if (exchangeMetal + metalCurrent > metalMax)
        {
			ShowWarning(WarningType.Limit);
        }
        else
        {
            NetworkDailyAward.SendVipCollect(selectIndex, selectType);
        }
    }
    /// <summary>
    /// Shows a red alert and returns true when the selected slot is outside its hour window or
    /// already collected. The time check runs first, so only one alert appears.
    /// </summary>
    bool CheckIsDisable()
    {
        if (CheckIsTimeOk(selectIndex) == false)
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(26055), DataTables.GameConst.Color_Red_Negative);
            return true;
        }
        if (CheckIsAlreadyGain(selectIndex))
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(26056), DataTables.GameConst.Color_Red_Negative);
            return true;
        }
        return false;
    }
    void OnVipClick()
    {
        //Check can Vip Collect or not
        int vipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
        // Level 0 stops here before any time checks. Level 1 passes, then reaches the Vip warning
        // only after CheckIsDisable, so its time and collected alerts take priority.
        if(vipLevel <= 0)
        {
            ShowWarning(WarningType.Vip);
            return ;
        }
        if(CheckIsDisable())
        {
            return;
        }
        if(!CheckCanVipCollect())
        {
            ShowWarning(WarningType.Vip);
            return;
        }
        selectType = 1;
        // Uses the unclamped level, but the checks above guarantee it is at least 2 here.
        int hcCost = LobbyNetworkManager.playerPrivilege.GetVipCollectHcCost(LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel());
        // When this returns true, nothing is sent.
        if(GlobalFunction.CheckGotoBuyHC(hcCost))
        {
            return;
        }
        int exchangeMetal = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel()).ExchangeMetal;
        // Same truncating multiply as the row display. The actual level is used, and it equals the
        // clamped one at this point.
        int metalTemp = (int)(exchangeMetal * LobbyNetworkManager.playerPrivilege.GetVipCollectFixRate(LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel()));
        int metalMax = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, 0, 0);
        int metalCurrent = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
        if (metalCurrent + metalTemp > metalMax)
        {
			ShowWarning(WarningType.Limit);
        }
        else
        {
            NetworkDailyAward.SendVipCollect(selectIndex, selectType);
        }
    }
    
    /// <summary>
    /// Sends the stored slot and mode without checking time, collected state or the cap again, then
    /// hides the warning.
    /// </summary>
    void OnWarningOk()
    {
        NetworkDailyAward.SendVipCollect(selectIndex, selectType);
        ShowWarning(WarningType.Close);
    }
    void OmWarningCancel()
    {
        ShowWarning(WarningType.Close);
    }
    void OnGotoVip()
    {
        UIGlobalManager.Active.GoToVipHCShop();
        ShowWarning(WarningType.Close);
    }
    void ShowWarning(WarningType type)
    {
        // Looks up the warning object and its children on every call. Close hides only the parent
        // and leaves the vip and limit children as they were.
        WalnutUiStructure wus = gameObject.GetComponent<WalnutUiStructure>();
        GameObject warningObj = wus.GetObj<GameObject>("warning");
        GameObject vipObj = warningObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("vip");
        GameObject limitObj = warningObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("limit");

        switch(type)
        {
            case WarningType.Limit:
                warningObj.SetActive(true);
                vipObj.SetActive(false);
                limitObj.SetActive(true);
                break;
            case WarningType.Vip:
                warningObj.SetActive(true);
                vipObj.SetActive(true);
                limitObj.SetActive(false);
                break;
            case WarningType.Close:
                warningObj.SetActive(false);
                break;
        }
    }
}
