/*
 * Holds one battle's outcome for the result screens: win flag, casualty counts, reward arrays,
 * equipment, star rating and hero level-ups. Awake publishes the newest instance through the
 * static Active. Reward data arrives through property setters, and setting HasReward to true
 * raises RewardArriveEvent. If m_timeOutTimer is set above zero and runs out before HasReward
 * becomes true, Update drops every subscriber, sets RewardFail and disconnects the lobby
 * connection. RecordOldArmyStatus must run on entering battle so that CheckHeroLvUp can compare
 * each army's hero UnitId with the one recorded at the same index.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

/// <summary>
/// It will collect the battle result data when game over. ( Who, rewards, star, etc )
/// </summary>
public class BattleResult : MonoBehaviour
{
    // who awake
    public static BattleResult Active = null;

    [HideInInspector]
    public bool m_isWin = false;
    bool m_rewardFail = false;
    bool m_hasReward = false;

    int[] m_resourceIds;
    int[] m_resourceNumbers;
    int[] m_itemIds;
    int[] m_itemNumbers;

    List<EquipItem> m_equipItems;

    [HideInInspector]
    public float m_timeOutTimer = 0;

    public int m_myselfDead = 0;
    public int m_myselfRealDead = 0;
    public int m_myselfHurt = 0;

    public int m_enemyDead = 0;
    public int m_enemyRealDead = 0;
    public int m_enemyHurt = 0;

    public int m_myselfRealDeadUnit1 = 0;
    public int m_myselfRealDeadUnit2 = 0;
    public int m_myselfUnit1Id = 0;
    public int m_myselfUnit2Id = 0;

    // 战斗星级
    public int Star = -1;

    // ***** Star Data Start *****
    // 战役星级数据
    public static int[] StarKillMap = new int[] { 0, 6, 11, 21, 35 };
    // ***** Star Data End *****

    // 等级提升index
    List<int> m_lastArmyHeroUnitId = new List<int>();
    public List<UiHeroLvUp> m_HeroLvUpList = new List<UiHeroLvUp>();

    public event System.Action RewardArriveEvent;

    void Awake()
    {
        // The last BattleResult to wake replaces any earlier one in Active.
        BattleResult.Active = this;
    }

	void Update ()
    {
        UpdateTimeOut();
    }

    public bool RewardFail
    {
        get { return m_rewardFail; }
        set { m_rewardFail = value; }
    }

    public bool HasReward
    {
        get { return m_hasReward; }
        set 
        {
            // The flag is stored before the event is raised, so handlers that read HasReward see
            // true; setting false raises nothing.
            m_hasReward = value;

            if (value)
            {
                if (RewardArriveEvent != null)
                {
                    RewardArriveEvent();
                }
            }
        }
    }

    public int[] ResourceIds
    {
        get { return m_resourceIds; }
        set { m_resourceIds = value; }
    }

    public int[] ResourceNumbers
    {
        get { return m_resourceNumbers; }
        set { m_resourceNumbers = value; }
    }

    public int[] ItemIds
    {
        get { return m_itemIds; }
        set { m_itemIds = value; }
    }

    public int[] ItemNumbers
    {
        get { return m_itemNumbers; }
        set { m_itemNumbers = value; }
    }

    public List<EquipItem> EquipItems
    {
        get { return m_equipItems; }
        set
        {
            m_equipItems = value;

            if (m_equipItems != null)
            {
                // The list is sorted in place, so the caller's own list is reordered as well.
                m_equipItems.Sort(SortByEquipRank);
            }
        }
    }

    int SortByEquipRank(EquipItem a, EquipItem b)
    {
        // Comparing b to a gives descending rank, e.g. ranks 1, 5, 3 sort to 5, 3, 1.
        return b.rank.CompareTo(a.rank);
    }

    /// <summary>
    /// Returns true at the first reward that would be shown: any equipment, any item with a table
    /// row and a positive count, or any resource other than id 6 with a table row and a positive
    /// count. ItemNumbers and ResourceNumbers are read at the same index as their id arrays, so
    /// each must be at least as long.
    /// </summary>
    public bool HasEquipOrItemOrResReward()
    {
        if (m_equipItems != null && m_equipItems.Count > 0)
        {
            return true;
        }

        if (ItemIds != null && ItemIds.Length > 0)
        {
            for (int i = 0; i < ItemIds.Length; i++)
            {
                Tab_Item itemInfo = TableManager.GetItemByID(ItemIds[i]);
                if (itemInfo != null && ItemNumbers[i] > 0)
                {
                    return true;
                }
            }
        }

        if (m_resourceIds != null && m_resourceIds.Length > 0)
        {
            for (int i = 0; i < m_resourceIds.Length; i++)
            {
                // skip food
                if (BattleResult.Active.ResourceIds[i] == 6)
                {
                    continue;
                }

                Tab_ResourcesSetting resInfo = TableManager.GetResourcesSettingByID(m_resourceIds[i]);
                if (resInfo != null && m_resourceNumbers[i] > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    void RemoveAllRewardArriveEvent()
    {
        if (RewardArriveEvent != null)
        {
            // A snapshot of the subscribers is walked so that removing them does not disturb the
            // loop; afterwards the event is null.
            System.Delegate[] delegates = RewardArriveEvent.GetInvocationList();
            if (delegates.Length > 0)
            {
                foreach (System.Delegate d in delegates)
                {
                    RewardArriveEvent -= d as System.Action;
                }
            }
        }
    }

    void UpdateTimeOut()
    {
        // Zero means no countdown is running; it starts only when something sets m_timeOutTimer
        // above zero.
        if (m_timeOutTimer > 0)
        {
            m_timeOutTimer -= Time.deltaTime;

            if (m_timeOutTimer <= 0)
            {
                // Clamping to zero stops the countdown, so the timeout handling runs once.
                m_timeOutTimer = 0;

                if (HasReward == false)
                {
                    // Subscribers are dropped before the failure is flagged, so a reward that
                    // arrives after the disconnect raises RewardArriveEvent with no listeners.
                    RemoveAllRewardArriveEvent();

                    RewardFail = true;
                    LobbyNetworkManager.Disconnect();
                }
            }
        }
    }

    /// <summary>
    /// A loss always gives 0 stars; a win gives 1 to 5 by the highest StarKillMap threshold that
    /// kill reaches. Example: a win with 15 kills reaches 11 but not 21, so 3 stars; a win with 3
    /// kills reaches none from 6 up, so 1 star. StarKillMap[0] is not read.
    /// </summary>
    public int CalcStar(bool win,int kill)
    {
        if (win)
        {
            if (kill >= StarKillMap[4])
            {
                return 5;
            }
            else if (kill >= StarKillMap[3])
            {
                return 4;
            }
            else if (kill >= StarKillMap[2])
            {
                return 3;
            }
            else if (kill >= StarKillMap[1])
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 在战斗奖励窗口显示以及获取战队奖励的数据时调用。
    /// </summary>
    public void CalcStar()
    {
        // Star stays -1 until first computed, so later calls keep that first result even if
        // m_isWin or m_enemyDead change afterwards.
        if (this.Star > -1)
        {
            return;
        }

        // The rating counts m_enemyDead, not m_enemyRealDead.
        this.Star = CalcStar(m_isWin, this.m_enemyDead);
    }

    /// <summary>
    /// 战斗开始时记录英雄的unitId
    /// </summary>
    public List<int> GetLastArmyHeroUnitId()
    {
        return m_lastArmyHeroUnitId;
    }

    /// <summary>
    /// 在进入战斗场景的时候调用
    /// </summary>
    public void RecordOldArmyStatus() 
    {
        // Cleared first so this list lines up index by index with the current army list.
        m_lastArmyHeroUnitId.Clear();
        List<NwSlgArmy> myArmyList = LobbyNetworkManager.playerArmy.GetArmyList();
        for (int i = 0; i < myArmyList.Count; i++)
        {
            m_lastArmyHeroUnitId.Add(myArmyList[i].m_newHero.UnitId);
        }
    }

    /// <summary>
    /// 检测英雄等级变化
    /// </summary>
    public void CheckHeroLvUp()
    {
        m_HeroLvUpList.Clear();
        List<NwSlgArmy> myArmyList = LobbyNetworkManager.playerArmy.GetArmyList();
        for (int i = 0; i < myArmyList.Count; i++)
        {
            int armyId = myArmyList[i].GetArmyId();
            NwHero hero = myArmyList[i].m_newHero;
            // Relies on the army list keeping the order it had when RecordOldArmyStatus ran and
            // having no more entries than were recorded; a higher UnitId than the one recorded at
            // the same index counts as a level-up.
            if (hero.UnitId > m_lastArmyHeroUnitId[i])
            {
                UiHeroLvUp lvUp = new UiHeroLvUp();
                lvUp.portraitId = hero.PortraitId;
                lvUp.lastUnitId = m_lastArmyHeroUnitId[i];
                lvUp.curUnitId = hero.UnitId;
                lvUp.armyId = armyId;
                lvUp.nameId = hero.HeroNameId;
                lvUp.perfabId = hero.PerfabId;
                lvUp.dbSaveId = hero.HeroDbSaveId;
                m_HeroLvUpList.Add(lvUp);
            }
        }

        //主角的结果算法放在首位
        for (int i = 0; i < m_HeroLvUpList.Count; i++)
        {
            UiHeroLvUp lvUp = m_HeroLvUpList[i];
            // The entry for the Spawner's own army is moved to index 0; only the first match
            // moves, and the loop stops right away because the list was just changed.
            if (Spawner.Active != null && Spawner.Active.MyselfArmy != null && Spawner.Active.MyselfArmy.GetArmyId() == lvUp.armyId)
            {
                m_HeroLvUpList.Remove(lvUp);
                m_HeroLvUpList.Insert(0, lvUp);
                break;
            }
        }
    }
}
