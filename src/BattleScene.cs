/*
 * Tracks the actors of the player's side and the enemy side during a battle, pauses and resumes
 * them, decides when and how the battle ends, and builds the result screen with per-unit
 * statistics. Actors enter the side lists in Start or through AddActorObj, and leave through
 * RemoveActorObj or the RemoveAll methods. The end comes from BattleEnds (deaths), CheckResult
 * (timer) or Retreat. Each of these sets m_isWin first and then CurrentEndType, whose setter
 * builds the BattleResult and raises a flag that the next Update consumes to close the battle UI.
 * BattleDetail holds per-unit totals, found through index-aligned unit id and detail lists filled
 * by InitBattleDetail.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

public class BattleScene : MonoBehaviour
{
    /// <summary>
    /// None means the battle is still running; BattleHasEnded treats every other value as finished,
    /// so assigning any non-None value is what ends a battle.
    /// </summary>
    public enum EndType
    {
        None,
        Slaughter,
        Destroy,
        BeSlaughtered,
        BeDestroyed,
        TimeOver,
        Retreat
    }

    #region Attribute@ObjectList
    /// <summary>
    /// Object and actor lists are added to and removed from together, but AddActorObj deduplicates
    /// each list on its own, so they are not index-aligned and should not be paired by position.
    /// </summary>
    private List<GameObject> m_myselfObjects = new List<GameObject>();
    public List<Actor> MyselfActors
    {
        get { return m_myselfActors; }
    }
    private List<Actor> m_myselfActors = new List<Actor>();

    private List<GameObject> m_enemyObjects = new List<GameObject>();
    public List<Actor> EnemyActors
    {
        get { return m_enemyActors; }
    }
    private List<Actor> m_enemyActors = new List<Actor>();

    private bool m_isShowHpBar = true;
    public bool IsShowHpBar
    {
        get { return m_isShowHpBar; }
        set { m_isShowHpBar = value; }
    }

    private bool m_isPlayerControl = true;
    public bool IsPlayerControl
    {
        get { return m_isPlayerControl; }
        set { m_isPlayerControl = value; }
    }

    /// <summary>
    /// While set, Update returns before CheckResult, so the battle timer stops counting down during
    /// a pause.
    /// </summary>
    [HideInInspector]
    public bool m_gamePause = false;

    public GameObject m_teamAiPrefab;
    [HideInInspector]
    public TeamAiManager m_teamAiManager;

    private GameObject m_hpPanel;
    public GameObject HpPanel
    {
        get { return m_hpPanel; }
        set { m_hpPanel = value; }
    }

    private GameObject m_battleInfoPanel;
    public GameObject BattleInfoPanel
    {
        get { return m_battleInfoPanel; }
        set { m_battleInfoPanel = value; }
    }

    private GameObject m_markPanel;
    public GameObject MarkPanel
    {
        get { return m_markPanel; }
        set { m_markPanel = value; }
    }

    [HideInInspector]
    public bool m_isWin = true;
    /// <summary>
    /// Overwritten by every read of BattleCommandSkillAccuracy, so a value stored through the
    /// setter is replaced before it can be returned.
    /// </summary>
    private float m_commandSkillAccuracy;
    private int m_commandSkillCount;
    private float m_damage;
    /// <summary>
    /// Remaining battle time in seconds. CheckResult only counts down while it is above zero, so a
    /// battle that starts with 0 never ends by time over.
    /// </summary>
    private float m_timer = 0;
    public float TotalTime = 0;
    #endregion

    /// <summary>
    /// Once true, CheckResult returns immediately and makes no further time-over decision.
    /// </summary>
    private bool m_showResult = false;
    /// <summary>
    /// One-shot signal raised by the CurrentEndType setter and cleared by the next Update, so the
    /// end-of-battle UI steps run once per assignment.
    /// </summary>
    private bool BattleEndsFlag = false;
    private EndType m_endType = EndType.None;

    public GameObject battleResultPrefab;
    private BattleResult battleResult;

    /// <summary>
    /// myselfDetail[i] holds the statistics of unit id myselfUnit[i]; InitBattleDetail appends to
    /// both lists together to keep the indexes aligned, and the enemy lists follow the same rule.
    /// </summary>
    public List<BattleDetail> myselfDetail = new List<BattleDetail>();
    public List<BattleDetail> enemyDetail = new List<BattleDetail>();

    public List<int> myselfUnit = new List<int>();
    public List<int> enemyUnit = new List<int>();//上场兵种
    /// <summary>
    /// Set in Awake, so when several instances exist the one that woke last is the one other code
    /// reaches.
    /// </summary>
    public static BattleScene Active = null;

    void Awake()
    {
        Active = this;
    }

    void Start()
    {
        // When both sides are supplied by SlgManager, the lists are not filled from scene tags
        // here and start empty, so actors must be registered through AddActorObj.
        if (SlgManager.Attacker != null && SlgManager.BeAttacker != null) return;

        //Record Myself Object
        GameObject[] myself = GameObject.FindGameObjectsWithTag(Global.TAG_MYSELF);
        // GetComponent returns null for a tagged object without an Actor, which leaves a null
        // entry in the actor list; the pause, resume and skill loops skip such entries.
        m_myselfObjects = new List<GameObject>(myself);
        foreach (var obj in m_myselfObjects)
        {
            m_myselfActors.Add(obj.GetComponent<Actor>());
        }

        //Record Enemy Object
        GameObject[] enemies = GameObject.FindGameObjectsWithTag(Global.TAG_ENEMY);
        m_enemyObjects = new List<GameObject>(enemies);
        foreach (var obj in m_enemyObjects)
        {
            m_enemyActors.Add(obj.GetComponent<Actor>());
        }
    }

    /// <summary>
    /// Without a prefab assigned, m_teamAiManager keeps its previous value.
    /// </summary>
    public void ActiveTeamAi()
    {
        if (m_teamAiPrefab)
        {
            GameObject AiObj = Instantiate(m_teamAiPrefab) as GameObject;
            m_teamAiManager = AiObj.GetComponent<TeamAiManager>();
        }
    }

    void Update()
    {
        // The end handling runs before the pause check, so the result flow still starts when the
        // battle ends while paused; the flag is cleared first so it runs only once.
        if (BattleEndsFlag)
        {
            BattleEndsFlag = false;
            if (HpPanel) HpPanel.SetActive(false);

            BattleProcess.Active.EndShow();
            BattleProcess.Active.HideShowSkillObjs();
            if (UiBattleScene.Active) UiBattleScene.Active.OnRetreatCancel();
            // Slaughter endings already started their camera move in BattleEnds, so only time-over
            // and retreat endings switch BattleProcess straight to its EndShow state here.
            if (CurrentEndType == EndType.TimeOver ||
                CurrentEndType == EndType.Retreat)
            {
                BattleProcess.Active.EnterState(BattleProcess.BattleState.EndShow);
            }
        }

        if (IsGamePause())
        {
            return;
        }

        CheckResult();

        if (Application.isEditor)
        {
            DebugLogic.DebugProcess();
        }
    }

    //Care Logic
    public void CheckActorCareUnitCreate(Actor createActor)
    {
        // Passes the new actor to BufferCareUnitCreate on every actor of both sides; if the new
        // actor is already registered, it is notified about itself as well.
        foreach (Actor actor in MyselfActors)
        {
            actor.BufferCareUnitCreate(createActor);
        }
        foreach (Actor enemyActor in EnemyActors)
        {
            enemyActor.BufferCareUnitCreate(createActor);
        }
    }

    /// <summary>
    /// Same broadcast as CheckActorCareUnitCreate, for a death; call it before RemoveActorObj if
    /// the dead actor should also receive its own notice.
    /// </summary>
    public void CheckActorCareUnitDead(Actor deadActor)
    {
        foreach (Actor actor in MyselfActors)
        {
            actor.BufferCareUnitDead(deadActor);
        }
        foreach (Actor enemyActor in EnemyActors)
        {
            enemyActor.BufferCareUnitDead(deadActor);
        }
    }

    /// <summary>
    /// Actors flagged m_isGod are never tracked, objects with any tag other than the two side tags
    /// are ignored, and repeated calls add nothing twice.
    /// </summary>
    public void AddActorObj(GameObject obj, Actor actor)
    {
        if (obj && !actor.m_isGod)
        {
            if (obj.tag == Global.TAG_MYSELF)
            {
                if (!m_myselfObjects.Contains(obj))
                {
                    m_myselfObjects.Add(obj);
                }
                if (!m_myselfActors.Contains(actor))
                {
                    m_myselfActors.Add(actor);
                }
            }
            else if (obj.tag == Global.TAG_ENEMY)
            {
                if (!m_enemyObjects.Contains(obj))
                {
                    m_enemyObjects.Add(obj);
                }
                if (!m_enemyActors.Contains(actor))
                {
                    m_enemyActors.Add(actor);
                }
            }
        }
    }

    /// <summary>
    /// The object's current tag picks the list. If obj is null or destroyed, nothing is removed,
    /// the actor entry included, and there is no m_isGod check here.
    /// </summary>
    public void RemoveActorObj(GameObject obj, Actor actor)
    {
        if (obj)
        {
            if (obj.tag == Global.TAG_MYSELF)
            {
                m_myselfObjects.Remove(obj);
                m_myselfActors.Remove(actor);
            }
            else if (obj.tag == Global.TAG_ENEMY)
            {
                m_enemyObjects.Remove(obj);
                m_enemyActors.Remove(actor);
            }
        }
    }

    /// <summary>
    /// DestroySelf is called on every live actor first, and then both lists are emptied whatever
    /// those calls did to them.
    /// </summary>
    public void RemoveAllMyTroops()
    {
        for (int i = 0; i < m_myselfActors.Count; ++i)
        {
            if (m_myselfActors[i] != null)
            {
                m_myselfActors[i].DestroySelf();
            }
        }

        m_myselfObjects.Clear();
        m_myselfActors.Clear();
    }

    public void RemoveAllEnemies()
    {
        for (int i = 0; i < m_enemyActors.Count; ++i)
        {
            if (m_enemyActors[i] != null)
            {
                m_enemyActors[i].DestroySelf();
            }
        }

        m_enemyObjects.Clear();
        m_enemyActors.Clear();
    }

    /// <summary>
    /// The flag is set before the loops, so Update stops at once. An entry whose tag no longer
    /// matches its list's side is left running.
    /// </summary>
    public void GamePause()
    {
        m_gamePause = true;

        foreach (Actor myselfActor in m_myselfActors)
        {
            if (myselfActor == null || myselfActor.tag != Global.TAG_MYSELF)
            {
                continue;
            }

            if (myselfActor.m_movementManager == null)
            {
                continue;
            }

            myselfActor.m_movementManager.Suspend();
            // AI-driven actors are also held idle for an unbounded time, but only while the battle
            // is still running; player-controlled actors are only suspended.
            if (myselfActor.ActorState == Actor.Actor_State.AI && !BattleScene.Active.BattleHasEnded())
            {
                myselfActor.m_movementManager.StayIdle(float.PositiveInfinity);
            }
        }

        foreach (Actor enemyActor in m_enemyActors)
        {
            if (enemyActor == null || enemyActor.tag != Global.TAG_ENEMY)
            {
                continue;
            }

            if (enemyActor.m_movementManager == null)
            {
                continue;
            }

            enemyActor.m_movementManager.Suspend();
            if (enemyActor.ActorState == Actor.Actor_State.AI && !BattleScene.Active.BattleHasEnded())
            {
                enemyActor.m_movementManager.StayIdle(float.PositiveInfinity);
            }
        }
    }

    public bool IsGamePause()
    {
        return m_gamePause;
    }

    /// <summary>
    /// Installs passive and costume skills on every registered, non-null actor of both sides;
    /// actors added afterwards do not get them from this call.
    /// </summary>
    public void InitAllPassiveSkill()
    {
        foreach (Actor myActor in m_myselfActors)
        {
            if (myActor != null)
            {
                myActor.InitPassiveSkillToAcotr();
                myActor.InitCostumeSkillToActor();
            }
        }
        foreach (Actor enemyActor in m_enemyActors)
        {
            if (enemyActor != null)
            {
                enemyActor.InitPassiveSkillToAcotr();
                enemyActor.InitCostumeSkillToActor();
            }
        }
    }

    /// <summary>
    /// Does nothing after the battle ends, so a resume can never restart fighting. Like
    /// GamePause, null list entries are skipped here.
    /// </summary>
    public void GameResume()
    {
        if (BattleScene.Active.BattleHasEnded())
        {
            return;
        }

        // Only movement is resumed here; AI actors put into unbounded idle by GamePause get no
        // separate call.
        m_gamePause = false;
        foreach (Actor myselfActor in m_myselfActors)
        {
            if (myselfActor == null || myselfActor.tag != Global.TAG_MYSELF)
            {
                continue;
            }

            if (myselfActor.m_movementManager != null)
            {
                myselfActor.m_movementManager.Resume();
            }
        }

        foreach (Actor enemyActor in m_enemyActors)
        {
            if (enemyActor == null || enemyActor.tag != Global.TAG_ENEMY)
            {
                continue;
            }

            if (enemyActor.m_movementManager != null)
            {
                enemyActor.m_movementManager.Resume();
            }
        }
    }

    public float BattleCommandSkillAccuracy
    {
        get
        {
            // Every read draws a fresh value between 0.5 and 1, so two reads in a row usually
            // differ.
            m_commandSkillAccuracy = Random.Range(0.5f, 1f);
            return m_commandSkillAccuracy;
        }
        set
        {
            // Once the battle has ended, these statistic setters ignore writes, so the values on
            // the result screen stay fixed.
            if (!BattleHasEnded())
            {
                m_commandSkillAccuracy = value;
            }
        }
    }

    public int BattleCommandSkillCount
    {
        get
        {
            return m_commandSkillCount;
        }
        set
        {
            if (!BattleHasEnded())
            {
                m_commandSkillCount = value;
            }
        }
    }

    public float BattleDamage
    {
        get
        {
            return m_damage;
        }
        set
        {
            if (!BattleHasEnded())
            {
                m_damage = value;
            }
        }
    }

    /// <summary>
    /// Unlike the statistic setters, this one is not blocked after the end. Setting a positive
    /// value arms the countdown in CheckResult.
    /// </summary>
    public float BattleRemainTime
    {
        get
        {
            return m_timer;
        }
        set
        {
            m_timer = value;
        }
    }

    /// <summary>
    /// The return value is only informational, because Update ignores it. A true result means the
    /// result state is reached or the timer has expired.
    /// </summary>
    bool CheckResult()
    {
        if (m_showResult)
        {
            return true;
        }

        if (Spawner.Active && Spawner.Active.m_hasBegin)
        {
            // After another path has ended the battle, the timer is zeroed only once BattleProcess
            // has finished its end wait, without setting m_showResult.
            if (BattleHasEnded())
            {
                if (BattleProcess.Active.m_endWaitingTimer > 0)
                {
                    return false;
                }

                m_timer = 0;
                return true;
            }

            if (m_timer > 0)
            {
                m_timer -= Time.deltaTime;

                // If the frame step overshoots, the timer is clamped at zero; for example, 0.3
                // remaining minus a 0.5 step gives -0.2, which becomes 0.
                if (m_timer <= 0)
                {
                    m_timer = 0;

                    // Deciding a time-over: no deaths on either side is a loss, otherwise the
                    // player wins on equal or fewer deaths. For example, 3 against 3 wins, 4
                    // against 2 loses, and 0 against 0 loses.
                    if (Spawner.Active.DeadMyselfCount.IntValue == 0 && Spawner.Active.DeadEnemyCount.IntValue == 0)
                    {
                        m_isWin = false;
                    }
                    else if (Spawner.Active.DeadMyselfCount.IntValue <= Spawner.Active.DeadEnemyCount.IntValue)
                    {
                        m_isWin = true;
                    }
                    else
                    {
                        m_isWin = false;
                    }

                    // m_isWin must be set before this assignment, because the setter passes it to
                    // the result screen at that moment; the same order is kept in Retreat and
                    // BattleEnds.
                    CurrentEndType = EndType.TimeOver;
                    m_showResult = true;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Ignored once the battle has ended; a retreat is always recorded as a loss.
    /// </summary>
    public void Retreat()
    {
        if (BattleHasEnded())
        {
            return;
        }

        m_isWin = false;
        CurrentEndType = EndType.Retreat;
        m_showResult = true;
    }

    /// <summary>
    /// The setter does not check whether the battle already ended. A second non-None value raises
    /// the UI flag again but builds no new result, and setting None clears neither the flag nor the
    /// result.
    /// </summary>
    public EndType CurrentEndType
    {
        get { return m_endType; }
        set
        {
            m_endType = value;
            if (value != EndType.None)
            {
                BattleEndsFlag = true;
                InstantiateBattleResult(m_isWin);
            }
        }
    }

    /// <summary>
    /// Builds the result only once, while battleResult is null. It reads the first two entries of
    /// m_myselfAttriList, so that list needs at least two items. CalcStar must run after the counts
    /// are filled and before Star is sent.
    /// </summary>
    void InstantiateBattleResult(bool win)
    {
        if (battleResult == null)
        {
            GameObject g = Instantiate(battleResultPrefab) as GameObject;
            if (g)
            {
                battleResult = g.GetComponent<BattleResult>();
                if (battleResult)
                {
                    battleResult.m_isWin = win;
                    battleResult.m_timeOutTimer = DataTables.GameConst.BattleEndTimeOut;
                    //Compute Star
                    battleResult.m_myselfDead = Spawner.Active.DeadMyselfCount.IntValue;
                    battleResult.m_myselfRealDead = Spawner.Active.GetMyselfDeathCount();
                    battleResult.m_myselfRealDeadUnit1 = Spawner.Active.GetMyselfDeathCountUnit1();
                    battleResult.m_myselfRealDeadUnit2 = Spawner.Active.GetMyselfDeathCountUnit2();
                    battleResult.m_myselfUnit1Id = Spawner.Active.m_myselfAttriList[0].attrbuteId;
                    battleResult.m_myselfUnit2Id = Spawner.Active.m_myselfAttriList[1].attrbuteId;
                    battleResult.m_myselfHurt = Spawner.Active.GetMyselfHurtCount();
                    battleResult.m_enemyDead = Spawner.Active.DeadEnemyCount.IntValue;
                    battleResult.m_enemyRealDead = Spawner.Active.GetEnemyDeathCount();
                    battleResult.m_enemyHurt = Spawner.Active.GetEnemyHurtCount();
                    battleResult.CalcStar();
                    battleResult.RecordOldArmyStatus();
                    if (NVNTutorial.IsInNvNTutorialScene())
                    {
                        //DoNothing
                    }
                    else
                    {
                        // Awards are sent only outside the NvN tutorial, after the WeaponEquip
                        // tutorial step is passed, and not in ladder battles; ProcessBattleEnd
                        // below runs in every case.
                        if (Tutorial.PassTutorial(Tutorial.TutorialStep.WeaponEquip)) //引导通过并且不是天梯挑战的时候
                        {
                            if (!SlgManager.isLadderBattle)
                            {
                                LobbyNetworkManager.SendBattleEndAwards(SlgManager.NodeId, battleResult.Star, false, Spawner.Active.DeadEnemyUnit1Count.IntValue, Spawner.Active.DeadEnemyUnit2Count.IntValue, Spawner.Active.EnemyHeroIsDie, Spawner.Active.MySelfHeroIsDie);
                            }
                        }
                    }
                    SlgManager.ProcessBattleEnd(battleResult.Star);
                }
            }
        }
    }

    /// <summary>
    /// Reads battleResult.Star, so it needs InstantiateBattleResult to have produced a result
    /// first.
    /// </summary>
    void InvakeProcessBattleEnd()
    {
        SlgManager.ProcessBattleEnd(battleResult.Star);
    }

    /// <summary>
    /// tag is the tag of the unit that fell and pos is where it fell; pos becomes the target of the
    /// end camera move. Calls after the end, or with no active Spawner, do nothing.
    /// </summary>
    public void BattleEnds(string tag, Vector3 pos, bool isHero)
    {
        if (BattleHasEnded())
        {
            return;
        }

        if (Spawner.Active == null)                           
            return;

        if (Spawner.Active.IsLadderBattle)
        {
            // In ladder battles a side is wiped when none of its heroes has HP above zero without
            // being marked ReadyToDie; an empty hero list counts as wiped.
            bool attackFlag = true;
            foreach (Actor actor in Spawner.Active.myselfHeroActorList)          //我方所有英雄阵亡
            {
                if (actor.HP > 0 && !actor.ReadyToDie)
                {
                    attackFlag = false;
                    break;
                }
            }
            bool enemyflag = true;
            foreach (Actor actor in Spawner.Active.enemyHeroActorList)         //敌方所以英雄阵亡
            {
                if (actor.HP > 0 && !actor.ReadyToDie)
                {
                    enemyflag = false;
                    break;
                }
            }
            if (attackFlag || enemyflag || tag == Global.TAG_BASE || tag == Global.TAG_ENEMY_BASE)
            {
                //Closed Camera Auto Mode
                Spawner.Active.SwitchBattleMode(false);
                BattleProcess.Active.EnterEndCameraMove(pos);//最后一次攻击的位置

                // The loss is checked first, so when both sides are wiped in the same call the
                // player loses.
                if (attackFlag || tag == Global.TAG_BASE)
                {
                    m_isWin = false;
                    CurrentEndType = EndType.BeSlaughtered;
                }
                else if (enemyflag || tag == Global.TAG_ENEMY_BASE)
                {
                    m_isWin = true;
                    CurrentEndType = EndType.Slaughter;
                }
            }
        }
        else
        {
            bool isAttackerHero = false;
            bool isDefenseEmpty = false;
            bool isDefenserHero = false;
            bool isAttackEmpty = false;
            bool isBuild = false;
            // Outside ladder battles, a falling player-side hero loses the battle. Any other tag,
            // base tags included, is read as the enemy side.
            if (tag == Global.TAG_MYSELF)
            {
                isAttackerHero = isHero;
                isDefenseEmpty = Spawner.Active.RemainMyself.IntValue == 0;
            }
            else
            {
                isDefenserHero = isHero;
                isAttackEmpty = Spawner.Active.RemainEnemy.IntValue == 0;
                // When the enemy hero has HeroNeedFight set, clearing all enemy troops is not
                // enough to win, and the enemy hero must fall.
                isBuild = Spawner.Active.enemyHero.HeroNeedFight;
            }
            if (isAttackerHero || isDefenserHero|| (!isBuild&&isAttackEmpty) || tag == Global.TAG_BASE || tag == Global.TAG_ENEMY_BASE)
            {
                //Closed Camera Auto Mode
                Spawner.Active.SwitchBattleMode(false);

                BattleProcess.Active.EnterEndCameraMove(pos);

                if (isAttackerHero || tag == Global.TAG_BASE)
                {
                    m_isWin = false;
                    CurrentEndType = EndType.BeSlaughtered;
                }
                else if (isDefenserHero || (!isBuild && isAttackEmpty) || tag == Global.TAG_ENEMY_BASE)
                {
                    m_isWin = true;
                    CurrentEndType = EndType.Slaughter;
                }
            }
        }
    }

    /// <summary>
    /// True when any enemy unit's table entry marks it as an NPC; ids with no table entry are
    /// skipped.
    /// </summary>
    public bool IsEnemyNpc()
    {
        if (Spawner.Active)
        {
            for (int i = 0; i < Spawner.Active.m_enemyAttriList.Count; i++)
            {
                var attribute = TableManager.GetUnitAttributeByID(Spawner.Active.m_enemyAttriList[i].attrbuteId);
                if (attribute != null && attribute.IsNpc > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool BattleHasEnded()
    {
        return CurrentEndType != EndType.None;
    }

    /// <summary>
    /// Scans the whole list and keeps the last match, so a repeated id resolves to the later entry.
    /// For example, with unit ids 101, 202 and 101, the entry at index 2 is returned. The Count
    /// check guards against the lists falling out of step.
    /// </summary>
    public BattleDetail GetBattleDetailByActor(Actor actor)
    {
        if (actor.m_isGod)
            return null;
        BattleDetail temp = null;
        if (Global.TAG_MYSELF == actor.tag)
        {
            for (int i = 0; i < myselfUnit.Count; i++)
            {
                if (myselfUnit[i] == actor.ID && myselfDetail.Count > i)
                {
                    temp = myselfDetail[i];
                }
            }
        }
        else if (Global.TAG_ENEMY == actor.tag)
        {
            for (int i = 0; i < enemyUnit.Count; i++)
            {
                if (enemyUnit[i] == actor.ID && enemyDetail.Count > i)
                    temp = enemyDetail[i];
            }
        }
        return temp;
    }

    /// <summary>
    /// Order is troop slot 0, troop slot 1, then heroes, and slots with zero units are skipped. For
    /// example, two troop slots and one hero give three entries. Nothing is cleared first, so a
    /// second call appends duplicates that GetBattleDetailByActor then prefers.
    /// </summary>
    public void InitBattleDetail()
    {
        TroopData myData = TroopInfo.GetMyselfTroopData();
        if (myData.m_ArmyUnitMap.ContainsKey(0) && myData.m_ArmyUnitMap[0].num > 0)
        {
            myselfDetail.Add(new BattleDetail());
            myselfUnit.Add(myData.m_ArmyUnitMap[0].id);
        }
        if (myData.m_ArmyUnitMap.ContainsKey(1) && myData.m_ArmyUnitMap[1].num > 0)
        {
            myselfDetail.Add(new BattleDetail());
            myselfUnit.Add(myData.m_ArmyUnitMap[1].id);
        }

        TroopData enemyData = TroopInfo.GetEnemyTroopData();
        if (enemyData.m_ArmyUnitMap.ContainsKey(0) && enemyData.m_ArmyUnitMap[0].num > 0)
        {
            enemyDetail.Add(new BattleDetail());
            enemyUnit.Add(enemyData.m_ArmyUnitMap[0].id);
        }
        if (enemyData.m_ArmyUnitMap.ContainsKey(1) && enemyData.m_ArmyUnitMap[1].num > 0)
        {
            enemyDetail.Add(new BattleDetail());
            enemyUnit.Add(enemyData.m_ArmyUnitMap[1].id);
        }
        foreach (NwHero hero in Spawner.Active.myselfHeroList)
        {
            myselfDetail.Add(new BattleDetail());
            myselfUnit.Add(hero.UnitId);
        }
        foreach (NwHero hero in Spawner.Active.enemyHeroList)
        {
            enemyDetail.Add(new BattleDetail());
            enemyUnit.Add(hero.UnitId);
        }
    }
}

/// <summary>
/// Per-unit battle totals; the parameterless constructor starts every field at zero.
/// </summary>
public class BattleDetail
{
    public float trueDamage;
    public float critDamage;
    public float gotSP;
    public int astrictCount;
    public float takeDamage;
    public float damageReduction;
    public int dodge;
    public BattleDetail()
    {
        trueDamage = 0;
        critDamage = 0;
        gotSP = 0;
        astrictCount = 0;
        takeDamage = 0;
        damageReduction = 0;
        dodge = 0;
    }
    public BattleDetail(float _trueDamage, float _critDamage, float gotSp, int _astrictCount, float _takeDamage, float _damageReduction, int _dodge)
    {
        trueDamage = _trueDamage;
        critDamage = _critDamage;
        gotSP = gotSp;
        astrictCount = _astrictCount;
        takeDamage = _takeDamage;
        damageReduction = _damageReduction;
        dodge = _dodge;
    }

    /// <summary>
    /// Adds field by field into a new instance and changes neither operand, so totals can be built
    /// up with +=.
    /// </summary>
    public static BattleDetail operator +(BattleDetail b1, BattleDetail b2)
    {
        return new BattleDetail(b1.trueDamage + b2.trueDamage, 
            b1.critDamage + b2.critDamage, b1.gotSP + b2.gotSP, 
            b1.astrictCount + b2.astrictCount, b1.takeDamage + b2.takeDamage, 
            b1.damageReduction + b2.damageReduction, b1.dodge + b2.dodge);
    }
}
