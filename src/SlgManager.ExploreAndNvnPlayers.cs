/*
 * Runs the exploration loop and the NvN player armies on the strategy map, sharing static state
 * such as curExploreFhID, curExploreArmyID, the reward collections and m_NvNPlayerList. An
 * exploration is set up with SetExploreFhID, SetExploreArmy and SetExploreFunction. OnExplore then
 * fires the location's explore build event, AddCurExploreCount advances the foothold's counter and
 * may transfer ownership, and DoNextExploreFunc chains to the next table function. Rewards stored
 * by SetResultParam are walked one entry at a time: DoNextResEffect plays the effect for the head
 * entry and DoNextResTip shows its tip and removes it, until the over event fires.
 * UpdateExploreIcon and CheckExploreIconNew recompute each foothold's icon and counter from
 * CheckFhNextTo and the "over" checks. NvN battle records are cached by AddNvNBattleData with
 * capacity trimming, and AddNvNPlayer turns unused records into moving army models that can later
 * be retargeted, hidden, shown or destroyed.
 */
using VelbeRio.Table;
using System.Collections.Generic;
using static DataTables;
using UnityEngine;
using static Global;

public partial class SlgManager : MonoBehaviour
{
    // PVE模式参数
    public static void UpdateExploreProgress(bool isActive, ClientFoothold foothold, bool autoClose = false)
    {
        // Only PvE and self modes touch the counter; in any other mode the call does nothing,
        // including the auto-close request.
        if (IsInPvEMode() || IsInSelfMode())
        {
            // A null function hides the counter even when isActive is true, so a foothold with no
            // remaining explore function never shows an empty counter.
            BuildFunctionClass bfc = GetCurExploreFunction(foothold.data.m_id);
            if (isActive && bfc != null)
            {
                // The first flag is true for EXPLORE2, the function OnExplore picks for an own
                // foothold; the counter then reads curExploreCount of exploreLimit, e.g. 2 of 5.
                foothold.ActiveExploreCountUI(bfc.m_funIndex == BuildFunctionClass.BuildFunctionIndex.EXPLORE2, bfc.curExploreCount, bfc.exploreLimit);   
            }
            else
            {
                foothold.HideExploreCountUI();
            }
            
            // autoClose wins over isActive; when both are false, neither call is made and any
            // pending auto-close is left as it was.
            if (autoClose)
            {
                foothold.AutoCloseExploreProgress();
            }
            else if (isActive)
            {
                foothold.CancelAutoCloseExploreProgress();
            }
        }
    }
    public static void UpdateExploreIcon(bool needUpdateProgress = true)
    {
        // The explore button appears only when no explore army is currently in EXPLORE state and
        // the global ExploreFinished flag is set, e.g. a selected army in WAIT with
        // ExploreFinished true shows it.
        bool showExploreBtn = ((GetExploreArmy() == null || GetExploreArmy().ArmyState != NwSlgArmy.State.EXPLORE ) && 
            BuildFunctionClass.ExploreFinished); 
         
        if (IsInPvEMode())
        {
            UiPVEManager.Active.ShowExploreProgressBtn(showExploreBtn); 
        }

        // for BOSS
        if (IsInPvEMode() || IsInNVNMode())
        {
            // PvE and NvN both refresh the change-army button, which the existing comment ties to
            // boss footholds.
            UiSlgBaseManager.Active.RefreshChangeArmyBtn();
        }
        
        // for explore
        if (IsInSelfMode())
        {
            UiSlgManager.Active.ShowBottonRightBtn(showExploreBtn);
        }

        // Per-foothold icons are refreshed in every mode, after the mode-specific buttons above.
        CheckExploreIconNew(needUpdateProgress);
    }

    /// <summary>
    /// For each foothold that has a client object, decides icon visibility and type, switches the
    /// boss effect, optionally refreshes the explore counter, and gathers the results for the
    /// tutorial check.
    /// </summary>
    static void CheckExploreIconNew(bool needUpdateProgress)
    {
        List<NwFoothold> fhList = GetFhData();
        List<FhExploreIcon> iconStateList = new List<FhExploreIcon>();
         for (int i = 0; i < fhList.Count; ++i)
        {
            NwFoothold fh = fhList[i];
            ClientFoothold cFh = fh.GetOwner();
            // Footholds without a client object get no icon update and are left out of the list
            // handed to the tutorial.
            if (cFh != null)
            {
                bool showExplore = false;
                UiSlgBaseManager.ExploreIconType showType = UiSlgBaseManager.ExploreIconType.Unknown;
                
                // 根据和部队的关系 判断是不是要显示远征UI
                FOOTHOLD_ARMY_RELATION farType = CheckFhNextTo(fh.m_id);

                // 根据内容是不是已经探索完了 是不是在远征地点队列中
                bool needShowIcon = (!CheckExploreCurStateOver(fh.m_id) && (BuildFunctionClass.ExploreFinished || curExploreFhID != fh.m_id) && cFh.isExploring == false);

                // 根据当前部队的状态确定一下是不是需要暂时隐藏UI
                // 临时规则 如果有部队处在战斗的状态  还出现了探索的按钮 会连续开启两个界面 
                bool showInArmyState = true;
                // The same army GetExploreArmy resolves for the button check; while it plays an
                // attack, shows a battle result or reorganizes, every icon is held back.
                NwSlgArmy exploreArmy = GetExploreArmy();
                if (exploreArmy != null)
                {
                    if (exploreArmy.ArmyState == NwSlgArmy.State.ATTACK_SHOW || 
                        exploreArmy.ArmyState == NwSlgArmy.State.BATTLE_RESULT_SHOW || 
                        exploreArmy.ArmyState == NwSlgArmy.State.REORGANIZE)
                    {
                        showInArmyState = false;
                    }
                }


                // The location row is read straight from m_currentBuildId here, the same key
                // OnExplore uses in PvE mode.
                VelbeRio.Table.Tab_Location loc = VelbeRio.Table.TableManager.GetLocationByID(fh.m_currentBuildId); 
                // Boss footholds use their own hide rule: busy army, connected and already
                // explored in the current state, being the foothold currently under exploration,
                // or the client foothold marked as exploring all hide the icon.
                if (loc != null && loc.IsBoss == 1)
                {
                    // boss战
                    // 部队点了该FH之后 该FH的探索效果要消掉
                    if (!showInArmyState || (CheckMySelfCennection(fh) && CheckExploreCurStateOver(fh.m_id)) || (!BuildFunctionClass.ExploreFinished && curExploreFhID == fh.m_id) || cFh.isExploring   )
                    {
                        showExplore = false;
                        // The hide call still passes the Explore type; only the visible case uses
                        // BossExplore.
                        cFh.ActiveExploreIconUI(false, UiSlgBaseManager.ExploreIconType.Explore); 
                    }
                    else
                    {
                        showExplore = true;
                        showType = UiSlgBaseManager.ExploreIconType.BossExplore;
                        cFh.ActiveExploreIconUI(true, UiSlgBaseManager.ExploreIconType.BossExplore); 
                    }
                    // boss 据点 没占领之前显示光效 占领之后关闭光效
                    cFh.SwitchBossEffect(IsInPvEMode() && (!CheckMySelfCennection(fh) || !CheckExploreCurStateOver(fh.m_id))); 
                }
                else
                {
                    // Ordinary footholds show the icon only when exploration remains and the army
                    // state allows it; footholds that are merely next to an army get the gray
                    // type.
                    showExplore = needShowIcon && showInArmyState;

                    // 是否显示自己部队  近点的据点颜色加亮显示 
                    showType = farType == FOOTHOLD_ARMY_RELATION.HAVE_ARMY ? UiSlgBaseManager.ExploreIconType.Explore : UiSlgBaseManager.ExploreIconType.ExploreGray;
                    cFh.ActiveExploreIconUI(showExplore, showType); 
                    // Non-boss footholds always have the boss effect turned off, so a location
                    // that stops being a boss cannot keep its glow.
                    cFh.SwitchBossEffect(false); 

                }


                // A record is added even for hidden icons, so the tutorial sees every client
                // foothold with its final state.
                FhExploreIcon iconState = new FhExploreIcon();
                iconState.fhId = fh.m_id;
                iconState.isShow = showExplore;
                iconState.showType = showType;
                iconStateList.Add(iconState);

                // 更新探索进度
                if (needUpdateProgress)
                {
                    // The counter ignores showInArmyState and the boss rule: it is shown whenever
                    // exploration remains and one of my armies stands on the foothold.
                    UpdateExploreProgress(needShowIcon && farType == FOOTHOLD_ARMY_RELATION.HAVE_ARMY, cFh);    
                }
            }
        }

        // PVE教学那显示探索引导 用于主线远征教学
        Tutorial.CheckShowPveTutorial(iconStateList); 
        
    }

    public static void UpdateExploreProgressAuto()
    {
        List<NwFoothold> fhList = GetFhData();
        for (int i = 0; i < fhList.Count; ++i)
        {
            NwFoothold fh = fhList[i]; 
            ClientFoothold cFh = fh.GetOwner();
            // 根据和部队的关系 判断是不是要显示远征UI
            FOOTHOLD_ARMY_RELATION farType = CheckFhNextTo(fh.m_id);
            // Footholds with no army on them always get their counter hidden, including
            // NEXT_TO_ARMY ones.
            if (farType == FOOTHOLD_ARMY_RELATION.HAVE_ARMY)
            {
                bool needShowIcon = (!CheckExploreOver(fh.m_id) && (BuildFunctionClass.ExploreFinished || curExploreFhID != fh.m_id) && cFh.isExploring == false);
                UpdateExploreProgress(needShowIcon, cFh);
            }
            else
            {
                UpdateExploreProgress(false, cFh);
            }
        }
    }

    // 选中的自己的部队 并且部队在据点上或在连接的任务线的据点上的 展开显示探索队列倒计时
    // 检查一个到下一个 有没有我的部队 


    public static FOOTHOLD_ARMY_RELATION CheckFhNextTo(int checkFhId)
    {
        // 先看有没有部队在自己身上
        List<NwSlgArmy> myArmyList = FindMySelfArmy();
        // First pass: a non-waiting, non-routed army standing on the foothold makes it HAVE_ARMY.
        // Ids of zero or below never match, so an army with no current foothold is ignored.
        foreach (NwSlgArmy army in myArmyList)
        {
            // A WAIT army is skipped here, so its own foothold can only reach NEXT_TO_ARMY in the
            // second pass.
            if (army.ArmyState == NwSlgArmy.State.WAIT || army.ArmyState == NwSlgArmy.State.REORGANIZE_OR_ROUT)
            {
                continue;
            }
            if (army.m_curFhId > 0 && army.m_curFhId == checkFhId)
            {
                return FOOTHOLD_ARMY_RELATION.HAVE_ARMY;
            }
        }
        // 再看有没有部队连接着该据点 并且 部队在当前据点上不是移动状态
        myArmyList = FindMySelfArmy();
        // Second pass: only routed or reorganizing armies are skipped; the first army that
        // qualifies decides the result.
        foreach (NwSlgArmy army in myArmyList)
        {
            if (army.ArmyState == NwSlgArmy.State.REORGANIZE_OR_ROUT)
            {
                continue;
            }
            // 在当前据点上不是移动状态 检查last和curFh
            if (army.ArmyState == NwSlgArmy.State.WAIT)
            {
                // A waiting army counts only once it has a previous foothold. For example, last 3
                // and current 7 make footholds 3 and 7 NEXT_TO_ARMY, while footholds merely linked
                // to 7 stay FAR_AWAY_ARMY.
                if (army.m_lastFhId > 0)
                {
                    if (army.m_lastFhId == checkFhId || army.m_curFhId == checkFhId)
                    {
                        return FOOTHOLD_ARMY_RELATION.NEXT_TO_ARMY;
                    }
                }
            }
            // 不在当前据点上 是在移动状态 检查currentFh是否与target连接
            else
            {
                if (army.m_curFhId > 0)
                {
                    // Any other state uses the link list of the army's current foothold, read in
                    // one direction only by CheckFhLink.
                    if (CheckFhLink(army.m_curFhId, checkFhId))
                    {
                        return FOOTHOLD_ARMY_RELATION.NEXT_TO_ARMY;
                    }
                }
            }
        }

        return FOOTHOLD_ARMY_RELATION.FAR_AWAY_ARMY;
    }

    /// <summary>
    /// PvE only, and only once the local owned-foothold count matches the total enabled count. The
    /// result panel is shown only when every foothold passes CheckExploreOver and showOverPanel is
    /// set; an empty foothold list with matching counts also counts as all over.
    /// </summary>
    public static bool CheckExploreAllOver(bool showOverPanel = false)
    {
        if (IsInPvEMode())
        {
            List<NwFoothold> fhList = GetFhData();
            // 收到的数据据点数量跟我的据点数量不相等就直接返回 
            if (GetMySelfFootholdList().Count != GetMyTotalEnableFootholdList().Count)
            {
                // Exit early until the two counts match, e.g. 4 owned against 5 enabled returns
                // false without checking any foothold.
                return false;
            }
            foreach (NwFoothold fh in fhList)
            {
                if (!CheckExploreOver(fh.m_id))
                {
                    return false; 
                }
            }
            if (showOverPanel)
            {
                UiPVEManager.Active.ShowResultMsg(true);
            }
            return true; 
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True in PvE as soon as the owned and enabled foothold counts match. The node-over message
    /// opens only while locOverShowed is false, and nothing here sets that flag.
    /// </summary>
    public static bool CheckExploreLocationOver()
    {
        if (IsInPvEMode())
        {
	            // 收到的数据据点数量跟我的据点数量不相等就直接返回 
            if (GetMyTotalEnableFootholdList().Count == GetMySelfFootholdList().Count)
            {
                if (!SlgManager.locOverShowed)
                {
                    UIExploreControl.OpenOtherMsgUI(UIExploreControl.SUPER_UI_TYPE.PVE_NODE_OVER);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A foothold that cannot be found counts as not mine.
    /// </summary>
    public static bool CheckFhOwnerIsMySelf(int fhId)
    {
        NwFoothold fh = SlgManager.FindFhDataById(fhId); 
        if (fh != null && m_myForces == fh.m_currentOwnerType)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A missing foothold counts as finished. An own foothold is unfinished while EXPLORE2 has uses
    /// left; any other foothold is unfinished while either EXPLORE2 or EXPLORE1 has uses left. A
    /// function that does not exist never blocks.
    /// </summary>
    public static bool CheckBuildFunctionOver(int fhID)
    {
        NwFoothold fh = SlgManager.FindFhDataById(fhID);
        // 获取不到据点或者buid了无后果 
        if (fh == null)
        {
            return true;
        }

        if (m_myForces == fh.m_currentOwnerType)
        {
            BuildFunctionClass exp2 = SlgManager.GetBuildFunction(fhID, BuildFunctionClass.BuildFunctionIndex.EXPLORE2);
            // Unfinished only while the count is strictly below the limit, e.g. limit 3 and count
            // 2 is unfinished, count 3 is done.
            if (exp2 != null && exp2.exploreLimit > exp2.curExploreCount)
            {
                return false;
            }
        }
        else
        {
            BuildFunctionClass exp2 = SlgManager.GetBuildFunction(fhID, BuildFunctionClass.BuildFunctionIndex.EXPLORE2);
            if (exp2 != null && exp2.exploreLimit > exp2.curExploreCount)
            {
                return false;
            }
            // Example for an enemy foothold: EXPLORE2 at 2 of 2 passes, but EXPLORE1 at 1 of 3
            // still returns false.
            BuildFunctionClass exp1 = SlgManager.GetBuildFunction(fhID, BuildFunctionClass.BuildFunctionIndex.EXPLORE1);
            if (exp1 != null && exp1.exploreLimit > exp1.curExploreCount)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Order matters. A missing foothold, or one whose operation or path is inactive, is over. One
    /// not connected to my footholds is never over, whatever its counts. Only then are the function
    /// counts checked.
    /// </summary>
    public static bool CheckExploreOver(int fhID)
    {
        NwFoothold fh = SlgManager.FindFhDataById(fhID);
        // 获取不到据点或者buid了无后果 
        if (fh == null)
        {
            return true;
        }
        
        if (!fh.m_operatActive || !fh.m_pathActive)
        {
            return true; 
        }
        
        // 判断一个据点的远征是否能探索完 除了远征次数以外 还要判断该据点是不是连通的我的据点 申请是不是与我连接 
        if (!CheckMySelfCennection(fh))
        {
            return false;
        }

        if (!CheckBuildFunctionOver(fhID))
        {
            return false;
        }
        
        return true; 
    }

    /// <summary>
    /// Same order as CheckExploreOver, but it expects the foothold to exist, and a non-own foothold
    /// checks only EXPLORE1, the function OnExplore would pick for it.
    /// </summary>
    public static bool CheckExploreCurStateOver(int fhID)
    {
        NwFoothold fh = SlgManager.FindFhDataById(fhID);
        if (!fh.m_operatActive || !fh.m_pathActive)
        {
            return true; 
        }
        
        // 判断一个据点的远征是否能探索完 除了远征次数以外 还要判断该据点是不是连通的我的据点 申请是不是与我连接 
        if (!CheckMySelfCennection(fh))
        {
            return false;
        }

        if (m_myForces == fh.m_currentOwnerType)
        {
            BuildFunctionClass exp2 = SlgManager.GetBuildFunction(fhID, BuildFunctionClass.BuildFunctionIndex.EXPLORE2);
            if (exp2 != null && exp2.exploreLimit > exp2.curExploreCount)
            {
                return false;
            }
        }
        else
        {
            BuildFunctionClass exp1 = SlgManager.GetBuildFunction(fhID, BuildFunctionClass.BuildFunctionIndex.EXPLORE1);
            if (exp1 != null && exp1.exploreLimit > exp1.curExploreCount)
            {
                return false;
            }
        }
        
        return true; 
    }
    
    /// <summary>
    /// Once an explore target is set, the army comes from curExploreArmyID among my forces;
    /// otherwise it is the selected army. Either lookup may yield null.
    /// </summary>
    public static NwSlgArmy GetExploreArmy()
    {
        if (curExploreFhID > 0)
        {
            return FindArmyDataById(GetMyForcesId() , curExploreArmyID);
        }
        else
        {
            return m_selectArmy; 
        }
    }
    
    public static bool IsGameInExploreing()
    {
        // Counts as exploring while any of my armies is in EXPLORE state or while the global
        // ExploreFinished flag is still clear.
        if (IsHaveArmyInExplore() || !BuildFunctionClass.ExploreFinished)
        {
            return true;
        }
        
        return false; 
    }
    
    public static bool IsHaveArmyInExplore()
    {
        // Only armies whose owner type equals my force id are checked; other forces exploring do
        // not count.
        for (int i = 0; i < SlgManager.m_pdList.Count; ++i)
        {
            NwSlgArmy army = SlgManager.m_pdList[i];
            if (army.ArmyOwnerType == GetMyForcesId())
            {
                if (army.ArmyState == NwSlgArmy.State.EXPLORE)
                {
                    return true;
                }
            }
        }
        return false;
    }
    // 远征收获参数 
    public static void SetResultParam(Dictionary<int, int> param1,  Dictionary<int, int> param2, List<EquipItem> param3)
    {
        // The caller's collections are kept by reference, so the removals DoNextResTip makes also
        // empty the caller's dictionaries and list.
        pveResDic = param1;
        pveItemDic = param2;
        pveEquipList = param3;
    }

    /// <summary>
    /// Adds to pveExtraResData the share of each reward that came from the explore army's hero
    /// bonus. Nothing happens when there is no explore army.
    /// </summary>
    public static void AddExtraRes(Dictionary<int, int> resDic)
    {
        // 查看当前探索英雄的 掠夺比率 计算对应道具 政策
        NwSlgArmy curOpArmy = GetExploreArmy();
        if (curOpArmy != null)
        {
            // The hero's ExploreResRate attribute is the bonus rate assumed to be already folded
            // into each reward amount.
            float changeRate = curOpArmy.m_newHero.GetHeroAttribute(HeroAttribute.ExploreResRate);
            foreach (int resType in resDic.Keys)
            {
                int resOri = resDic[resType];
                // Splits the bonus out of a total of base*(1+rate): with 150 and rate 0.5,
                // 150/1.5*0.5 gives 50. The cast truncates toward zero, and a zero result is
                // skipped.
                resOri = (int) ((float) resOri / (1 + changeRate) * changeRate);
                
                if (resOri != 0)
                {
                    if (pveExtraResData.ContainsKey(resType))
                    {
                        pveExtraResData[resType] += resOri;
                    }
                    else
                    {
                        pveExtraResData[resType] = resOri;
                    }
                }
            }
        }
    }
    
    /// 设置要探索的建筑
    public static void SetExploreFhID(int id)
    {
        // A positive id makes GetExploreArmy use curExploreArmyID instead of the selected army, so
        // set the army id as well.
        curExploreFhID = id;
    }
    
    /// 设置要探索的部队
    public static void SetExploreArmy(int id)
    {
        curExploreArmyID = id;
    }
    
    public static void StartGainDrop()
    {
        // Plays the first drop effect before raising the play-time event with the shared
        // lastTipsMapFunParam.
        DoNextResEffect();
        MapFunctionLisener.HandleResponse(MapFunctionLisener.CLIENT_PALY_TIME_EVENT, lastTipsMapFunParam, null);
    }
    
    public static void StartLossArmy(ClientArmyData army, int num)
    {
        if (army != null)
        {
            EffectExParam param = new EffectExParam();
            param.armyNum = num;
            param.army = army;
            
            // The effect sequence receives the army and the count through EffectExParam; a null
            // army plays nothing.
            EffectCreater.CreateEffectSequenceObj(army.gameObject, 208, param);
        }
    }
    
    public static void StartRecoverArmy(ClientArmyData army, int num)
    {
        if (army != null)
        {
            EffectExParam param = new EffectExParam();
            param.armyNum = num;
            param.army = army;
            
            // Same as StartLossArmy but with the recover sequence id; the number shown comes from
            // armyNum.
            EffectCreater.CreateEffectSequenceObj(army.gameObject, 207, param);
        }
    }

    // 显示 探索要消耗的数据 会根据报名的派系进行调整显示和对应的确认按钮
    public static void ShowExploreMsgUI()
    {
        // 显示隐藏探索消耗UI
        if (curExploreMsgFunID != 0)
        {
            // 没有初始化探索界面 需要进行初始化 
            if (UIExploreControl.Active.gameObject.activeInHierarchy)
            {
                // An explore UI already active in the hierarchy is re-initialized in place;
                // otherwise it is opened through the UI manager with the function id. A zero id
                // does nothing.
                UIExploreControl.Active.InitExploreMsg(curExploreMsgFunID);  
            }
            else
            {
                GlobalFunction.GetUIManager().SetUIActive(curExploreMsgFunID, 0, UIInfo.EXPLORE_UI, false, true);
            }
        }
    }
    public static void SetExploreMsgFunction(int id)
    {
        curExploreMsgFunID = id;
    }
    
    // 设置对应的探索和取消的Funtion ID 取消的后续逻辑 可能有不同 可能需要特殊处理
    public static void SetExploreFunction(int id, int cancelID)
    {
        curExploreFunID = id;
        curExploreCancelFunID = cancelID;
    }
    
    public static void DoNextExploreFunc(bool isOK)
    {
        // On cancel the stored id is overwritten with the cancel id, and it stays that way for
        // later calls until SetExploreFunction runs again.
        curExploreFunID = isOK ? curExploreFunID : curExploreCancelFunID;
        if (curExploreFunID > 0)
        {
            BuildEventParam param = new BuildEventParam();
	        param.army = GetExploreArmy();
            // Requires an explore army. The foothold comes from the army's position, while
            // funIndex comes from the current function of curExploreFhID.
            param.fhid = GetExploreArmy().m_curFhId;
            param.tableId = curExploreFunID;
            param.funIndex = SlgManager.GetCurExploreFunction(curExploreFhID).m_funIndex;
            GlobalFunction.DoTableFunction(curExploreFunID, param);   
        }
        else
        {
            // A non-positive id means there is no follow-up function, so the exploration is
            // reported finished with a true result.
            lastTipsMapFunParam.result = true;
            MapFunctionLisener.HandleResponse(MapFunctionLisener.PVE_EXPLORE_FINISH_EVENT, lastTipsMapFunParam, null);
        }
    }

    public static void GotoPveBattle()
    {
        GotoBattleScene(curExploreFhID);
    }
    
    // 走这个函数的肯定是自己的部队 探索的终点是自己的据点
    public static void AddCurExploreCount()
    {
        // Advances the explore counter on the army's foothold and, when that fills it, may hand
        // the foothold to the army's force. Values from before the change are kept for the count
        // animation.
        NwSlgArmy army = GetExploreArmy();
        int preCount = 0;
        int totalCount = 0;
        bool selfExplore = false; 

        if (army != null)
        {
            // 新路线  每个探索的据点有对应的两个上限 一个是自己探索的上限 一个是敌方探索的上限
            BuildFunctionClass bf = GetCurExploreFunction(army.m_curFhId);
            if (bf != null)
            {
                NwFoothold fh = FindFhDataById(bf.m_fhId); 
                preCount = bf.curExploreCount;
                totalCount = bf.exploreLimit;
                // Ownership is captured before any change; the animation below reads IsSelfForce
                // again afterwards, so it gets both the old and the new ownership.
                selfExplore = IsSelfForce(curExploreFhID);  
                // The count is capped at the limit, e.g. 3 of 3 stays 3 while 2 of 3 becomes 3.
                if (bf.curExploreCount < bf.exploreLimit)
                {
                    bf.curExploreCount++;   
                }
                
                // 自己占领的据点是自己的 敌方占领的据点是敌人的   敌方的据点探索上限到了 则变更据点的颜色 显示据点被占领
                // isSelfForce说明就是该据点被我的部队占领的 那么探索自己的上限达到了
                // 如果是我自己发起远征的话 即使已经连接了自己的据点 也不占领了 通过isSelfForce来判断
                if (bf.curExploreCount >= bf.exploreLimit && !IsSelfForce(curExploreFhID) && !IS_NVN_MAP)
                {
                    if (fh != null)
                    {
                        ClientFoothold clientFh = fh.GetOwner(); 
                        FthOwnerType preType = fh.m_currentOwnerType;
                        FthOwnerType curType = GetExploreArmy().ArmyOwnerType;

                        // 只有当个人模式探索返回消息中的颜色和本地数据颜色不一样的时候才去刷颜色 在玩家自己模式下 其他玩家也在打一个据点 点击该据点时候会出发探索判定 探索判定就把据点颜色刷掉了
                        if (preType != curType)
                        {
                            // The foothold takes the explore army's owner type, then the node
                            // lines, the node display and the missions are refreshed in that
                            // order.
                            fh.m_currentOwnerType = GetExploreArmy().ArmyOwnerType;
                            SlgGame.Active.UpdateNodeLineConnectByoccupy(preType, curType);
                            SlgGame.Active.UpdateClientNodeMode(clientFh);
                            if ((SlgMissionManager.Active != null))
                            {
                                SlgMissionManager.Active.MissionUpdate();
                            }
                            // 如果是自己的占了这个据点 需要发送协议通知服务器
                            if (IsInSelfMode())
                            {
                                // In self mode the server is told about the new occupier, and the
                                // id is recorded in sentExploreOccupyFhId without duplicates.
                                LobbyNetworkManager.SendChangeFootholdOccupier(fh.m_id, (int)army.ArmyOwnerType); // 向服务器发送修改据点颜色协议 
                                if (!sentExploreOccupyFhId.Contains(fh.m_id))
                                {
                                    sentExploreOccupyFhId.Add(fh.m_id);
                                }
                            }
                            else
                            {
                                // 新手引导 '玩家' 占据据点
                                if (SlgMissionManager.Active)
                                {
                                    SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_FOOTHOLD_OCCUPY, (int)fh.m_id);
                                }
                            }                            
                        }
                    }
                }
                
                // 播放一个 确定是我的还是敌人的 探索前数据  探索后数据的效果 设置到表格上
                // 获取探索次数信息
                BuildFunctionClass exploreFunc = GetCurExploreFunction(army.m_curFhId);
                // The function is read again after the possible ownership change, so the animation
                // shows the counter as it stands now; with no function left it shows 0 of 0.
                ClientFoothold foothold = FindFhDataById(bf.m_fhId).GetOwner();
                if (exploreFunc != null)
                {
                    foothold.ActiveExploreCountAnime(IsSelfForce(curExploreFhID), selfExplore, preCount, totalCount, exploreFunc.curExploreCount, exploreFunc.exploreLimit); 
                }
                else
                {
                    foothold.ActiveExploreCountAnime(IsSelfForce(curExploreFhID), selfExplore, preCount, totalCount , 0 , 0); 
                }
            }
        }
    }

    /// <summary>
    /// Resets the foothold's exploring state and fires the location's explore build event for the
    /// explore army. Self mode reaches the location row through the building table, PvE uses the
    /// build id directly, and other modes fire nothing.
    /// </summary>
    public static void OnExplore()
    {
        // 探索开始时候是会控制为探索状态的 但是当中间到达终点经历了探索跳转的时候 会从新计算Icon状态 有可能会把状态覆盖 每一个探索的时候 都会走过程 在这里赋予状态
        NwSlgArmy clientArmy = GetExploreArmy();

        // There is nothing to explore without an army; everything below relies on it and on its
        // foothold being found.
        if (clientArmy == null) return;
        
        // UI 隐藏
        clientArmy.m_clientPlayer.HideUIBackTrigger();         
        
        int fhId = clientArmy.m_curFhId;
        
        NwFoothold fhNode = FindFhDataById(fhId);

        // Clears the client foothold's exploring state, which CheckExploreIconNew reads through
        // isExploring.
        fhNode.GetOwner().SetExploring(false);  

        // 获取到据点的建筑ID 去寻址探索的对应函数 走一套新的探索流程 根据建筑ID去读取对应的探索数据
        VelbeRio.Table.Tab_Location location = null;
        if (IsInSelfMode())
        {
            VelbeRio.Table.Tab_BuildingBase build = VelbeRio.Table.TableManager.GetBuildingBaseByID(fhNode.m_currentBuildId);
            if (build != null)
            {
                location = VelbeRio.Table.TableManager.GetLocationByID(build.LocationID);
            }
        } else if (IsInPvEMode())
        {
            location = VelbeRio.Table.TableManager.GetLocationByID(fhNode.m_currentBuildId);
        }

        if (location != null)
        {
            BuildEventParam param = new BuildEventParam();
	        param.fhid = fhId;
	        param.army = clientArmy;
            // 设置有效的Explore ID 自己的探索 探索电脑的 优先探索自己的
            if (IsSelfForce(fhId))
            {
                param.tableId = location.GetExplorebyIndex(1);
                param.funIndex = BuildFunctionClass.BuildFunctionIndex.EXPLORE2; 
            }
            else
            {
                param.tableId = location.GetExplorebyIndex(0);
                param.funIndex = BuildFunctionClass.BuildFunctionIndex.EXPLORE1;

            }

            SlgManager.ProcessProductBuildEvent(BF_Trigger.SpecifyId, param);
        }
    }

    /// <summary>
    /// A missing foothold counts as not mine.
    /// </summary>
    public static bool IsSelfForce(int fhID)
    {
        NwFoothold fh = FindFhDataById(fhID);
        if (fh == null)
        {
            return false; 
        }
        return m_myForces == fh.m_currentOwnerType;  
    }
// 显示探索拿到的资源或物资

    public static void ShowEffect(int effectID)
    {
        EffectExParam param = new EffectExParam();
        // Plays the effect on the explore army's model; an explore army must exist.
        EffectCreater.CreateEffectSequenceObj(SlgManager.GetExploreArmy().m_clientPlayer.gameObject, effectID, param);
    } 
    // 取得效果ID
    public static int GetEffectIDByResType(PlayerRes.RES_TYPE type, bool isEquip = false)
    {
        // 政策加成更改掉落动画 检查玩家自己的政策加成是不是 有掉落钱的加成
        bool hasExResRate = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.PveRes) > 0; 
        // Any positive privilege id of the matching type switches to the alternate effect id.
        bool hasExItemRate = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.PveItem) > 0;
        
        switch (type)
        {
            case PlayerRes.RES_TYPE.GOLD:
                return hasExResRate ? 221 : 201;
            case PlayerRes.RES_TYPE.WOOD:
                return hasExResRate ? 222 : 202;
            case PlayerRes.RES_TYPE.STONE:
                return hasExResRate ? 223 : 203;
            case PlayerRes.RES_TYPE.METAL:
                return hasExResRate ? 225 : 204;
            case PlayerRes.RES_TYPE.OTHER:
                // Both branches return the same ids, so equipment and items share one effect.
                if (isEquip)
                {
                    return hasExItemRate ? 225 : 205;
                }
                else
                {
                    return hasExItemRate ? 225 : 205; ;
                }
            case PlayerRes.RES_TYPE.EXP:
            case PlayerRes.RES_TYPE.LORD_EXP:
                // Both experience types use one effect, whatever the privileges.
                return 206;
            default:
                // An unlisted type is logged and -1 is returned, which ShowEffect then passes on
                // unchanged.
                Debug.LogError("error type id,can't translate to effect id.id = " + type);
                break;
        }
        return -1; 
    }
    
    // 开始进行探索奖励掉落
    public static void DoNextResEffect()
    {
        // Walks resources, then items, then equipment, playing an effect for the first remaining
        // entry only and removing nothing. For example, with gold left it plays the gold effect
        // and returns; only once all three are empty does the over event fire.
        foreach (int key in pveResDic.Keys)
        {
            ShowEffect(GetEffectIDByResType((PlayerRes.RES_TYPE)key));
            
            // 获得战略资源 资源增加
            if (IsInPvEMode())
            {
                // In PvE the matching resource icon also animates for each resource drop.
                UiPVEManager.Active.TriggerResIconAnim((PlayerRes.RES_TYPE)key);                
            }

            return;
        }
    
        foreach (int key in pveItemDic.Keys)
        {
            ShowEffect(GetEffectIDByResType(PlayerRes.RES_TYPE.OTHER));
            return;
        }
        
        foreach (EquipItem equip in pveEquipList)
        {
            ShowEffect(GetEffectIDByResType(PlayerRes.RES_TYPE.OTHER, true));
            return;
        }

        // 播放最后一个动作 播放完了之后 进行下一步处理 
        MapFunctionLisener.HandleResponse(MapFunctionLisener.CLIENT_PALY_TIME_OVER_EVENT, lastTipsMapFunParam, null);
    }

    /// <summary>
    /// Same order as DoNextResEffect. It handles one entry, showing its tip in PvE, then removes
    /// it. The removal is safe inside the foreach only because the method returns straight after
    /// it. When all three are empty it does nothing.
    /// </summary>
    public static void DoNextResTip()
    {
        foreach (int key in pveResDic.Keys)
        {
            if (IsInPvEMode())
            {
                UiPVEManager.Active.ShowExploreResultTips(UiPVEManager.EXPLORE_RESULT_TYPE.GAIN_RES, key, pveResDic[key]);
            }
            pveResDic.Remove(key);
            // no tip shows outside PvE: the next drop plays at once
            if (!IsInPvEMode())
            {
                DoNextResEffect();
            }
            return;
        }
    
        foreach (int key in pveItemDic.Keys)
        {
            if (IsInPvEMode())
            {
                UiPVEManager.Active.ShowExploreResultTips(UiPVEManager.EXPLORE_RESULT_TYPE.GAIN_ITEM, key, pveItemDic[key]);
            }
            pveItemDic.Remove(key);
            if (!IsInPvEMode())
            {
                DoNextResEffect();
            }
            return;
        }
        
        foreach (EquipItem equip in pveEquipList)
        {
            if (IsInPvEMode())
            {
                UiPVEManager.Active.ShowExploreResultTips(UiPVEManager.EXPLORE_RESULT_TYPE.GAIN_EQUIP, equip.id, 1, equip);
            }
            // Removal from the list is safe for the same reason: the loop ends right away.
            pveEquipList.Remove(equip);
            if (!IsInPvEMode())
            {
                DoNextResEffect();
            }
            return;
        }
    }

    public static void DoRecoverArmy(ClientArmyData army, int num)
    {
        // Only floats the number above the army; no UI refresh or next step is triggered.
        GlobalFunction.CreateAndShowDynamicText(army.gameObject, num.ToString(), Global.NormalInfoType.RESUME_ARMY);
    }
    
    public static void DoLossArmy(ClientArmyData army, int num)
    {
        NwSlgArmy playerArmy = army.playerData;
        // 飘个数字
        GlobalFunction.CreateAndShowDynamicText(army.gameObject, num.ToString(), Global.NormalInfoType.LOSE_ARMY);
        // The army UI is refreshed before the explore chain continues, and DoNextExploreFunc(true)
        // then runs the stored function, not the cancel one.
        LobbyNetworkManager.UpdatePlayerArmyUI();
        
        DoNextExploreFunc(true);
    }

    /// <summary>
    /// Sums used counts of both explore functions over footholds connected to me that my force also
    /// owns.
    /// </summary>
    public static int GetCurExploreCount()
    {
        int count = 0;
        
        List<NwFoothold> fhList = GetFhData();
        foreach (NwFoothold fh in fhList)
        {
            if (CheckMySelfCennection(fh) && fh.m_currentOwnerType == GetMyForcesId())
            {
                BuildFunctionClass exp1 = SlgManager.GetBuildFunction(fh.m_id, BuildFunctionClass.BuildFunctionIndex.EXPLORE1);
                BuildFunctionClass exp2 = SlgManager.GetBuildFunction(fh.m_id, BuildFunctionClass.BuildFunctionIndex.EXPLORE2);
                if (exp2 != null)
                {
                    count += exp2.curExploreCount;      
                }
                if (exp1 != null)
                {
                    count += exp1.curExploreCount;
                }
            }
        }
        
        return count;       
    }
    
    
    /// <summary>
    /// Sums the limits of both explore functions over footholds connected to me, with no owner
    /// test.
    /// </summary>
    public static int GetTotalExploreCount()
    {
        int count = 0;
        
        List<NwFoothold> fhList = GetFhData();
        foreach (NwFoothold fh in fhList)
        {
            if (CheckMySelfCennection(fh))
            {
                BuildFunctionClass exp1 = SlgManager.GetBuildFunction(fh.m_id, BuildFunctionClass.BuildFunctionIndex.EXPLORE1);
                BuildFunctionClass exp2 = SlgManager.GetBuildFunction(fh.m_id, BuildFunctionClass.BuildFunctionIndex.EXPLORE2);
                if (exp2 != null)
                {
                    count += exp2.exploreLimit;
                }
                if (exp1 != null)
                {
                    count += exp1.exploreLimit;
                }
            }
        }
        
        return count;       
    }
    
    /// <summary>
    /// Looks only in id1's link list, so the result depends on argument order. An unknown id1 gives
    /// false.
    /// </summary>
    public static bool CheckFhLink(int id1 , int id2)
    {
        NwFoothold fh1 = FindFhDataById(id1);
	    if(fh1 != null)
	    {
	        for (int i = 0; i < fh1.m_linkFT.Count; ++i)
	        {
	            if (fh1.m_linkFT[i] == id2)
	            {
	                return true;
	            }    
	        }
	    }
	    
	    return false; 
    }

    /// <summary>
    /// True when the node, or any node linked to it, is owned by my force. The dictionary indexer
    /// throws when the id or a linked id is missing, so every one must be a key; a null dictionary
    /// gives false.
    /// </summary>
    public static bool CheckNvnFhIsMyCare(Dictionary<int , NwServerNvnNodeInfo> nodeInfoList, int id)
    {
        if (nodeInfoList != null)
        {
            NwServerNvnNodeInfo node1 = nodeInfoList[id];
            NwFoothold fh1 = FindFhDataById(id);

            if (node1.owner_forceid == (int)SlgManager.GetMyForcesId())
            {
                return true; 
            }
            
            for (int i = 0; i < fh1.m_linkFT.Count; i++)
            {
                int linkId = fh1.m_linkFT[i];

                NwServerNvnNodeInfo node = nodeInfoList[linkId];
                if (node.owner_forceid == (int) SlgManager.GetMyForcesId())
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static void AddNvNBattleData(NwNvnBattleInfo battleData, bool isNpc = false)
    {
        // Records whose serial is already cached or already used by a spawned player are not
        // cached again; the per-attacker update below still runs for them.
        if (!m_serverNvNPlayerData.ContainsKey(battleData.serialnumber) && !m_usedNvNPlayer.Contains(battleData.serialnumber))
        {
            // Trimming starts only above capacity and removes the first half-capacity keys in
            // dictionary order, e.g. capacity 20 at 21 entries drops 10, leaving 12 after the add.
            if (m_serverNvNPlayerData.Count > DataTables.GameConst.NVN_PlayerCapacity)
            {
                List<int> ids = new List<int>(m_serverNvNPlayerData.Keys);
                for (int i = 0; i < DataTables.GameConst.NVN_PlayerCapacity / 2; ++i)
                {
                    m_serverNvNPlayerData.Remove(ids[i]);
                }
            }
            m_serverNvNPlayerData.Add(battleData.serialnumber, battleData); 
        }

        // NPC records skip the per-attacker table and the list refresh.
        if (!isNpc)
        {
            // 更新col的战况数据 
            if (battleData.attack_uuid != null)
            {
                if (!m_serverNvnPlayerDataWithoutNpc.ContainsKey(battleData.attack_uuid))
                {
                    if (m_serverNvnPlayerDataWithoutNpc.Count > GameConst.NVN_PlayerCapacity)
                    {
                        List<string> ids = new List<string>(m_serverNvnPlayerDataWithoutNpc.Keys);
                        // The bound uses the shrinking Count on each pass. For example, capacity
                        // 20 at 21 entries removes one key, so the add brings it back to 21.
                        for (int i = 0; i <= m_serverNvnPlayerDataWithoutNpc.Count - GameConst.NVN_PlayerCapacity; ++i)
                        {
                            m_serverNvnPlayerDataWithoutNpc.Remove(ids[i]);
                        }
                    }
                    m_serverNvnPlayerDataWithoutNpc.Add(battleData.attack_uuid, battleData);
                }
                else
                {
                    // A known attacker keeps only its latest battle record.
                    m_serverNvnPlayerDataWithoutNpc[battleData.attack_uuid] = battleData;
                }
            }

            // The list is rebuilt only while it is visible.
            if (UiAllyManager.Active && UiAllyManager.Active.NvnList.activeInHierarchy)
            {
                UiAllyManager.Active.RefreshNvnList();  
            }
        }
    }
    
    
    /// <summary>
    /// Spawns a model for one NvN battle record and sets it moving. It starts at the force's
    /// entrance foothold, or at a random foothold of that force connected to the fight node. With
    /// no start foothold it returns null before any model exists.
    /// </summary>
    public static NwSlgArmy CreateNvNPlayer(NwNvnBattleInfo nvnBattleInfo, bool isRandomPos)
    {
        NwSlgArmy army = new NwSlgArmy();
        army.ArmyOwnerType = (Global.FthOwnerType) nvnBattleInfo.attack_froceId; 

        NwFoothold fh = null;
        if (!isRandomPos)
        {
            fh = GetEntranceFh(army.ArmyOwnerType);
        }
        else
        {
            fh = FindRandomConnectedFootHoldByForce((int)army.ArmyOwnerType, nvnBattleInfo.fightNodeId);
        }

        if (fh == null)
        {
            return null; 
        }

        army.m_newHero.UnitId = nvnBattleInfo.attack_unit_Id;
        army.m_curFhId = fh.m_id;
        army.m_armyName = nvnBattleInfo.attack_name;
        // New players start in REFIT, one of the two idle states UpdateAllNvnPlayerTarget
        // retargets.
        army.ArmyState = NwSlgArmy.State.REFIT;
        army.m_unit_1.unitId = (short)nvnBattleInfo.attack_unit_Id;
        army.m_ShadowVipLv = nvnBattleInfo.attack_vip_level; 

        // 部队外型
        GameObject prefab = (GameObject)Resources.Load(SlgGame.ResPlayer);
        GameObject playerObj = (GameObject)Instantiate(prefab);
        ClientArmyData player = (ClientArmyData)playerObj.AddComponent<ClientArmyData>();
        player.IsNvNPlayer = true; // 标记这个模型不需要射线 这样点击才不会报错
        // The fight node is corrected before it becomes the target, so a node owned by the
        // attacker's own force is replaced by one it can attack.
        nvnBattleInfo.fightNodeId = FindTheRightFightId(nvnBattleInfo.fightNodeId, nvnBattleInfo.attack_froceId); // 进攻编号如果 是自己的话 找到一个可以进攻的点 
        player.targetFhID = nvnBattleInfo.fightNodeId;
        player.nvnBattleInfo = nvnBattleInfo;
        army.isBattleLose = !nvnBattleInfo.battleResult; 
        
        player.playerData = army;
        // The data and the model point at each other, which later lookups through playerData and
        // m_clientPlayer depend on.
        player.playerData.m_clientPlayer = player; // 部队数据绑定部队模型

        // 获取表格 拿到模型路径 设置model
        VelbeRio.Table.Tab_UnitAttribute unitData = VelbeRio.Table.TableManager.GetUnitAttributeByID(army.m_newHero.UnitId);
        if (unitData != null)
        {
            VelbeRio.Table.Tab_ActorPrefab actorData = VelbeRio.Table.TableManager.GetActorPrefabByID(unitData.Prefab);
            if (actorData != null)
            {
                // The prefab id is set only when both the unit row and its actor row exist.
                army.m_newHero.PerfabId = unitData.Prefab;
            }
        }
        // With no prefab found, the selected army's prefab is used, or else army 1's from the
        // lobby.
        if (player.playerData.m_newHero.PerfabId == 0)
        {
            if (m_selectArmy != null && m_selectArmy.m_newHero != null)
            {
                player.playerData.m_newHero.PerfabId = m_selectArmy.m_newHero.PerfabId;
            }
            else
            {
                player.playerData.m_newHero.PerfabId = LobbyNetworkManager.playerArmy.GetArmy(1).m_newHero.PerfabId;
            }
        }
        
        player.CreateMesh(false);
        
        // The model is placed on the start foothold first; the existing comment explains why the
        // move must follow.
        player.SetPosition(fh.GetOwner().transform.position); 
        
        playerObj.name = "NvNPlayer_" + nvnBattleInfo.attack_name; 
        m_NvNPlayerList.Add(player);
       
        // 跳转到战场的时候 显示模型位置之前 bar位置就已经计算好了 所以位置需要移动完毕之后 在计算一次
        // ----------------跳转到目标点
        NwFoothold targetFh = FindFhDataById(nvnBattleInfo.fightNodeId);
        player.ActiveSelectCursor(false); 
        // Armies of my force are moved with different flags from those of other forces.
        if (army.ArmyOwnerType == GetMyForcesId())
        {
            ProcessPlayerMove(army,targetFh, false, false, false, false);
        }
        else
        {
            ProcessPlayerMove(army,targetFh, false, true, true, false);
        }

        return army; 
    }

    // 创建nvn玩家的数量
    public static void AddNvNPlayer(int num, bool isInit)
    {
        // Candidates are cached serials not yet used. Up to num players are spawned, fewer when
        // candidates run out, and isInit is passed as isRandomPos.
        List<int> canUseDataId = new List<int>(m_serverNvNPlayerData.Keys);
        foreach (int key in m_usedNvNPlayer)
        {
            canUseDataId.Remove(key);
        }
    
        for (int i = 0; i < num;  ++i)
        {
            if (i < canUseDataId.Count)
            {
                int usedDataId = canUseDataId[i];
                // Above five times capacity the oldest twice capacity entries are dropped from the
                // front, which makes those records eligible again, e.g. capacity 20 at 101 entries
                // drops 40.
                if (m_usedNvNPlayer.Count > DataTables.GameConst.NVN_PlayerCapacity * 5)
                {
                    m_usedNvNPlayer.RemoveRange(0, DataTables.GameConst.NVN_PlayerCapacity * 2); // 当使用数据过多时 把数据最老的部分清掉
                }
                m_usedNvNPlayer.Add(usedDataId);
                CreateNvNPlayer(m_serverNvNPlayerData[usedDataId], isInit);
            }
        }
    }
	
	/// <summary>
	/// Idle players, in WAIT or REFIT, are sent to a new target only when FindTheRightFightId
	/// returns a different foothold. Moving players keep their course.
	/// </summary>
	public static void UpdateAllNvnPlayerTarget()
    {
        for (int i = 0; i < m_NvNPlayerList.Count; ++i)
        {
            if (m_NvNPlayerList[i] != null)
            {
                NwSlgArmy.State curState = m_NvNPlayerList[i].playerData.ArmyState; 
                if (curState == NwSlgArmy.State.WAIT || curState == NwSlgArmy.State.REFIT)
                {
                    int nowTarget = m_NvNPlayerList[i].targetFhID;
                    // nextTarget holds the player's owner force id, the same second argument
                    // CreateNvNPlayer passes to FindTheRightFightId.
                    int nextTarget = (int) m_NvNPlayerList[i].playerData.ArmyOwnerType;
                    int targetId = FindTheRightFightId(nowTarget, nextTarget);
                    if (nowTarget != targetId)
                    {
                        NwFoothold targetFh = FindFhDataById(targetId); 
                        ProcessPlayerMove(m_NvNPlayerList[i].playerData, targetFh, false, true, true, false);
                    }
                }   
            }
        }     
    }

    public static void HideAllNvnPlayer()
    {
        for (int i = 0; i < m_NvNPlayerList.Count; ++i)
        {
            if (m_NvNPlayerList[i] != null)
            {
                // Null entries are skipped, and hiding keeps the player in the list.
                m_NvNPlayerList[i].SetActive(false);
            }
        }       
    }
    
    
    public static void ShowAllNvnPlayer()
    {
        for (int i = 0; i < m_NvNPlayerList.Count; ++i)
        {
            if (m_NvNPlayerList[i] != null)
            {
                // Re-shows every listed player, including any that are already visible.
                m_NvNPlayerList[i].SetActive(true);
            }
        }       
    }

    /// <summary>
    /// Destroys every listed model, then empties the list so no destroyed entry stays referenced.
    /// </summary>
    public static void DestroyAllNvNPlayer()
    {
        for (int i = 0; i < m_NvNPlayerList.Count; ++i)
        {
            if (m_NvNPlayerList[i] != null)
            {
                m_NvNPlayerList[i].DestroySelf();
            }
        }

        m_NvNPlayerList.Clear();
    }
}
