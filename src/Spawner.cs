using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using VelbeRio.Table;
using static DataTables;

public class Spawner : MonoBehaviour
{
    private static Comparison<SpawnerUnit> hd;
    public bool IsLadderBattle = false;

    public enum Weight
    {
        Level_1,
        Level_2,
        Level_3,
        Level_4,
    }

    public GameObject myselfBasePos;    //生成基地位置
    public GameObject myselfBasePrefab; //基地Prefab
    [HideInInspector]
    public GameObject myselfBase;   //基地对象

    public GameObject MySelfGodObj;
    [HideInInspector]
    public Actor MySelfGodActor; 
    public GameObject EnemyGodObj;
    [HideInInspector]
    public Actor EnemyGodActor; 

    public List<int> myselfHeroIdList = new List<int>();
    public List<int> enemyHeroIdList = new List<int>();

    public GameObject myselfHeroPos;
    public GameObject enemyHeroPos;
    public List<GameObject> myselfHeroPosList;
    public List<GameObject> enemyHeroPosList;

    public int myselfHeroId;    //自己英雄id
    public int enemyHeroId;     //敌方英雄id

    [HideInInspector]
    public NwHero myselfHero;
    [HideInInspector]
    public NwHero enemyHero;

    public Actor myselfHeroActor;   //自己英雄对象actor
    public List<Actor> myselfHeroActorList;   //自己英雄对象actor
    public Actor enemyHeroActor;    //敌军英雄对象actor
    public List<Actor> enemyHeroActorList;    //敌军英雄对象actor

    public List<NwHero> myselfHeroList = new List<NwHero>();
    public List<NwHero> enemyHeroList = new List<NwHero>();

    public int m_InitTotalExp = 1000000;
    public int m_myselfActivePos = 15;  //自己一次生成上场个数
    public List<GameObject> m_myselfPos = new List<GameObject>();   //自己生成位置
    public List<float> m_myselfMoveLag = new List<float>(); //自己生成位置延时
    public List<GameObject> m_myselfAddUnitPos = new List<GameObject>();
    public List<string> m_myselfIdList = new List<string>();
    public List<UnitAtrribute> m_myselfAttriList = new List<UnitAtrribute>();
    [HideInInspector]
    public List<Unit> m_myselfData = new List<Unit>();
    [HideInInspector]
    public List<SpawnerUnit> m_myselfUnitList;
    [HideInInspector]
    public List<GameObject> m_myselfPrefabs = new List<GameObject>();   //自己部队prefab列表
    public List<int> m_myselfCountList = new List<int>();
    public List<Weight> m_myselfWeightList = new List<Weight>();
    
    public EncodeIntValue RemainMyself = new EncodeIntValue();  //自己生成部队当前剩下个数
    public EncodeIntValue DeadMyselfCount = new EncodeIntValue();   //自己生成部队当前死亡个数
    public EncodeIntValue DeadMyselfUnit1Count = new EncodeIntValue();
    public EncodeIntValue DeadMyselfUnit2Count = new EncodeIntValue();
    public bool MySelfHeroIsDie = false;
    public bool EnemyHeroIsDie = false;
    private Dictionary<Actor, float> m_myselfSoulMap = new Dictionary<Actor, float>();
    public float myselfUnit1MaxHpNoBuff;
    public float myselfUnit2MaxHpNoBuff;

    //敌方
    public GameObject enemyBasePos;    //生成基地位置
    public GameObject enemyBasePrefab; //基地Prefab
    [HideInInspector]
    public GameObject enemyBase;    //基地对象

    [HideInInspector]
    public bool m_hasBegin = false;

    public int m_enemyActivePos = 15;   //敌方一次生成上场个数
    public List<GameObject> m_enemyPos = new List<GameObject>();    //敌方生成位置
    public List<float> m_enemyMoveLag = new List<float>();  //敌方生成位置延时
    public List<GameObject> m_enemyAddUnitPos = new List<GameObject>();
    public List<string> m_enemyIdList = new List<string>();
    public List<UnitAtrribute> m_enemyAttriList = new List<UnitAtrribute>();
    [HideInInspector]
    public List<Unit> m_enemyData = new List<Unit>();
    [HideInInspector]
    public List<SpawnerUnit> m_enemyUnitList;
    [HideInInspector]
    public List<GameObject> m_enemyPrefabs = new List<GameObject>();    //敌方部队prefab列表
    public List<int> m_enemyCountList = new List<int>();
    public List<Weight> m_enemyWeightList = new List<Weight>();

    public EncodeIntValue RemainEnemy = new EncodeIntValue();   //敌方生成部队当前剩下个数
    public EncodeIntValue DeadEnemyCount = new EncodeIntValue();    //敌方生成部队当前死亡个数
    public EncodeIntValue DeadEnemyUnit1Count = new EncodeIntValue();
    public EncodeIntValue DeadEnemyUnit2Count = new EncodeIntValue();
    private Dictionary<Actor, float> m_enemySoulMap = new Dictionary<Actor, float>();
    public float enemyUnit1MaxHpNoBuff;
    public float enemyUnit2MaxHpNoBuff;

    [HideInInspector]
    public float m_checkTime = 0f;
    public float CHECK_TIME = 10f;
    private float SOUL_TIME = 0.1f;
    private bool m_isHideGui = false;

    private bool m_IsContrlHero = false;

    private List<List<GameObject>> m_myselfPool = new List<List<GameObject>>(); //缓存UnitPrefab
    private List<List<bool>> m_myselfPoolActive = new List<List<bool>>();       //缓存池是否激活

    private List<List<GameObject>> m_enemyPool = new List<List<GameObject>>(); //缓存UnitPrefab
    private List<List<bool>> m_enemyPoolActive = new List<List<bool>>();       //缓存池是否激活

    //箭塔
    public List<GameObject> m_arrowTowerPrefabs;
    public List<GameObject> m_arrowTowerPos;
    private List<GameObject> m_arrowTowerObjs = new List<GameObject>();
    public bool m_isOutputAttributeInfo = true;

    public static Spawner Active;

    private bool m_isFromSlg = false;

    private bool m_isOtherPlayerReady = false;

    public bool IsHideGui
    {
        get { return m_isHideGui; }
        set
        {
            m_isHideGui = value;

            if (TestSceneGui.Active)
            {
                TestSceneGui.Active.SetBeginButtonActive(!m_isHideGui);
                TestSceneGui.Active.SetFieldMyselfActive(!m_isHideGui);
                TestSceneGui.Active.SetFieldEnemyActive(!m_isHideGui);
                TestSceneGui.Active.SetAttributeActive(!m_isHideGui);
            }
        }
    }

    private float m_UpdateSendmMySelfTimer;
    private int NetworkIndex = 0;

    public NwSlgArmy MyselfArmy;
    public NwSlgArmy EnemyArmy;
    static string Path = "Actor/";

    private bool NeedCreateNonBossUnits;
    private float CreateNonBossUnitsTimer;
    private float m_commandSkillTimer;
    private bool m_commandSkillTimerUpdate;
    private int m_commandSkillUnitId;
    private int m_commandSkillIndex;
    private string m_commandSkillUnitTag = string.Empty;
    public GUISkin gSkin;

    private void Awake()
    {

        GameObject gameSceneObj = (GameObject)UnityEngine.Object.Instantiate((GameObject)global::UnityEngine.Resources.Load("Battle/" + "BattleScene"));
    }

    void Start()
    {
        //FromSlg场景调过来，用服务器派色数据初始化数值
        NetworkIndex = 0;
        if (SlgManager.Attacker != null && SlgManager.BeAttacker != null)
        {
            IsLadderBattle = SlgManager.isLadderBattle;
            if (SlgManager.Attacker.m_isMyself)
            {
                MyselfArmy = SlgManager.Attacker;
                EnemyArmy = SlgManager.BeAttacker;
                InitSpawnerFromSlgArmyData(SlgManager.Attacker, SlgManager.BeAttacker);
            }
            else
            {
                MyselfArmy = SlgManager.BeAttacker;
                EnemyArmy = SlgManager.Attacker;
                InitSpawnerFromSlgArmyData(SlgManager.BeAttacker, SlgManager.Attacker);
            }
            m_isFromSlg = true;
        }

        if (!m_isFromSlg)
        {
            DebugFillAttributeList();
            GlobalFunction.InitUIManager((int)UIInfo.UIBattle, SlgManager.SlgMode.Network_Myself_Terr_Mode);
            UIManager.Active.InitUiForSlgMode();
        }

        if (!IsLadderBattle)
        {
            myselfHeroIdList.Clear();
            myselfHeroIdList.Add(myselfHeroId);

            enemyHeroIdList.Clear();
            enemyHeroIdList.Add(enemyHeroId);
        }

        if (!m_isFromSlg)
        {
            for (int i = 0; i < myselfHeroIdList.Count; i++)
            {
                int heroId = myselfHeroIdList[i];
                var nwHero = new NwHero();
                nwHero.InitDataFromTable(heroId);
                myselfHeroList.Add(nwHero);
                if (i == 0)
                {
                    myselfHero = nwHero;
                }
            }

            for (int i = 0; i < enemyHeroIdList.Count; i++)
            {
                int heroId = enemyHeroIdList[i];
                var nwHero = new NwHero();

                if (!nwHero.InitDataFromTable(heroId))
                {
                    Tab_UnitAttribute Data = TableManager.GetUnitAttributeByID(heroId);
                    if (Data != null)
                    {
                        nwHero.HeroNeedFight = true;
                        nwHero.UnitId = enemyHeroId;
                        nwHero.PortraitId = Data.LeaderPortrait;
                        nwHero.PerfabId = Data.Prefab;
                        nwHero.HeroNpcPowLv = 10;
                    }
                }
                enemyHeroList.Add(nwHero);
                if (i == 0)
                {
                    enemyHero = nwHero;
                }
            }
        }
        else
        {
            myselfHero = MyselfArmy.m_newHero;
            enemyHero = EnemyArmy.m_newHero;
            myselfHeroList.Clear();
            enemyHeroList.Clear();
            foreach (var hero in MyselfArmy.m_newHeroList)
            {
                myselfHeroList.Add(hero);
            }
            foreach (var hero in EnemyArmy.m_newHeroList)
            {
                enemyHeroList.Add(hero);
            }
        }

        RefreshPrefab(m_myselfAttriList, ref m_myselfPrefabs, true);
        RefreshPrefab(m_enemyAttriList, ref m_enemyPrefabs, false);
        CameraControl.IsHideGui = true;

        Active = this;
        if (!m_isFromSlg)
        {
            GlobalFunction.InitUIManager((int)UIInfo.UIBattle, SlgManager.GetSlgMode());
            GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIBattle, true, false);
        }
        else
        {
            GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIBattle, true, false);
        }
        IsHideGui = false;

        if (m_isFromSlg)
        {
            InitSpawnerData(MyselfArmy, EnemyArmy);
        }
        else
        {
            TroopInfo.FillTempData(myselfHeroList, enemyHeroList);
            InitSpawnerData(null, null);
        }

        //界面数值显示初始化
        if (m_isFromSlg)
        {
            BattleProcess.Active.EnterState(BattleProcess.BattleState.LoadScene);
        }
        else
        {
            if (TestSceneGui.Active)
            {
                TestSceneGui.Active.InitFieldMyself(m_myselfPrefabs, m_myselfCountList);
                TestSceneGui.Active.InitFieldEnemy(m_enemyPrefabs, m_enemyCountList);
                TestSceneGui.Active.InitBalanceBar();
                TestSceneGui.Active.InitResultButton();
                GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIBattle, true, true);
            }
        }


        MySelfHeroIsDie = false;
        EnemyHeroIsDie = false;
    }

    public bool IsTestBattle()
    {
        return !m_isFromSlg;

    }

    public void CreateGodActor(bool isMyself, GameObject godObj, ref Actor actor)
    {
        if (isMyself)
        {
            godObj.tag = Global.TAG_MYSELF;
            godObj.layer = Global.LAYER_MYSELF;
        }
        else
        {
            godObj.tag = Global.TAG_ENEMY;
            godObj.layer = Global.LAYER_ENEMY;
        }

        actor = godObj.GetComponent<Actor>();
        actor.CreateManagers();

        if (IsLadderBattle)
        {
            if (isMyself)
            {
                actor.InitGodActorData(MyselfArmy.m_serverLadderData);
            }
            else
            {
                actor.InitGodActorData(EnemyArmy.m_serverLadderData);
            }
        }
        else
        {
            actor.InitGodActorData(null);
        }
    }

    public void InitSpawnerFromSlgArmyData(NwSlgArmy armyMyself, NwSlgArmy armyEnemy)
    {
        m_myselfPrefabs.Clear();
        m_myselfAttriList.Clear();
        m_myselfCountList.Clear();
        m_myselfWeightList.Clear();

        if (armyMyself != null)
        {
            UnitAtrribute unitInfo = new UnitAtrribute();
            unitInfo.attrbuteId = armyMyself.m_unit_1.unitId;
            unitInfo.extraLv1 = armyMyself.m_unit_1.unitExLv1;
            unitInfo.extraLv2 = armyMyself.m_unit_1.unitExLv2;
            unitInfo.armyUnitType = armyMyself.m_unit_1.armyType;
            unitInfo.unitIndex = armyMyself.m_unit_1.unitIndex;
            unitInfo.model = armyMyself.m_unit_1.model;
            m_myselfAttriList.Add(unitInfo);

            UnitAtrribute unitInfo2 = new UnitAtrribute();
            unitInfo2.attrbuteId = armyMyself.m_unit_2.unitId;
            unitInfo2.extraLv1 = armyMyself.m_unit_2.unitExLv1;
            unitInfo2.extraLv2 = armyMyself.m_unit_2.unitExLv2;
            unitInfo2.armyUnitType = armyMyself.m_unit_2.armyType;
            unitInfo2.unitIndex = armyMyself.m_unit_2.unitIndex;
            unitInfo2.model = armyMyself.m_unit_2.model;
            m_myselfAttriList.Add(unitInfo2);

            m_myselfCountList.Add(armyMyself.m_unit_1.unitCount);
            m_myselfCountList.Add(armyMyself.m_unit_2.unitCount);

            m_myselfWeightList.Add(Spawner.Weight.Level_1);
            m_myselfWeightList.Add(Spawner.Weight.Level_2);
        }

        //NPC军队初始化：
        m_enemyPrefabs.Clear();
        m_enemyAttriList.Clear();
        m_enemyCountList.Clear();
        m_enemyWeightList.Clear();

        if (armyEnemy != null)
        {
            UnitAtrribute unitInfo = new UnitAtrribute();
            unitInfo.attrbuteId = armyEnemy.m_unit_1.unitId;
            unitInfo.extraLv1 = armyEnemy.m_unit_1.unitExLv1;
            unitInfo.extraLv2 = armyEnemy.m_unit_1.unitExLv2;
            unitInfo.armyUnitType = armyEnemy.m_unit_1.armyType;
            unitInfo.unitIndex = armyEnemy.m_unit_1.unitIndex;
            unitInfo.model = armyEnemy.m_unit_1.model;
            m_enemyAttriList.Add(unitInfo);

            UnitAtrribute unitInfo2 = new UnitAtrribute();
            unitInfo2.attrbuteId = armyEnemy.m_unit_2.unitId;
            unitInfo2.extraLv1 = armyEnemy.m_unit_2.unitExLv1;
            unitInfo2.extraLv2 = armyEnemy.m_unit_2.unitExLv2;
            unitInfo2.armyUnitType = armyEnemy.m_unit_2.armyType;
            unitInfo2.unitIndex = armyEnemy.m_unit_2.unitIndex;
            unitInfo2.model = armyEnemy.m_unit_2.model;
            m_enemyAttriList.Add(unitInfo2);

            m_enemyCountList.Add(armyEnemy.m_unit_1.unitCount);
            m_enemyCountList.Add(armyEnemy.m_unit_2.unitCount);

            m_enemyWeightList.Add(Spawner.Weight.Level_1);
            m_enemyWeightList.Add(Spawner.Weight.Level_2);
        }
    }

    public void InitSpawnerData(NwSlgArmy MyselfArmy, NwSlgArmy EnemyArmy)
    {
        m_myselfData.Clear();
        for (int i = 0; i < m_myselfPrefabs.Count; i++)
        {
            Unit data = new Unit(); 
            NwSlgArmyUnit armyUnitData = null;
            if (MyselfArmy != null)
            {
                if (m_myselfAttriList[i].unitIndex == 0)
                {
                    armyUnitData = MyselfArmy.m_unit_1;
                }
                else
                {
                    armyUnitData = MyselfArmy.m_unit_2;
                }
            }
            data.Init(m_myselfAttriList[i].attrbuteId, armyUnitData);
            data.num = m_myselfCountList[i];

            if (data.id > 0)
            {
                m_myselfData.Add(data);
                TroopInfo.GetMyselfTroopData().m_ArmyUnitMap[i] = data;
            }
            else
            {
                m_myselfData.Add(null);
            }

        }

        m_enemyData.Clear();
        for (int i = 0; i < m_enemyPrefabs.Count; i++)
        {
            Unit data = new Unit();
            NwSlgArmyUnit armyUnitData = null;
            if (EnemyArmy != null)
            {
                if (m_enemyAttriList[i].unitIndex == 0)
                {
                    armyUnitData = EnemyArmy.m_unit_1;
                }
                else
                {
                    armyUnitData = EnemyArmy.m_unit_2;
                }
            }
            data.Init(m_enemyAttriList[i].attrbuteId, armyUnitData);
            data.num = m_enemyCountList[i];
            if (data.id > 0)
            {
                m_enemyData.Add(data);
                TroopInfo.GetEnemyTroopData().m_ArmyUnitMap[i] = data;
            }
            else
            {
                m_enemyData.Add(null);
            }
        }

        BattleScene.Active.ActiveTeamAi();
        BattleScene.Active.InitBattleDetail();
    }

    public Tab_UnitAttribute GetLevelUpData(int Id,ref int nextId)
    {
        Tab_UnitAttribute Data = TableManager.GetUnitAttributeByID(Id);
        if (Data != null)
        {
            int level = Data.Level;
            int nextLevel = level + 1;
            nextId = Id + 1;
            Tab_UnitAttribute DataNext = TableManager.GetUnitAttributeByID(nextId);
            if (DataNext != null)
            {
                if(DataNext.Level == nextLevel)
                {
                    return DataNext;
                }
            }
        }
        return null;
    }
    
    public int GetMyselfDeathCountUnit1()
    {

        float rate = 1;
        if (m_myselfAttriList.Count > 0)
        {
            rate = GlobalFunction.GetDeathRate(m_myselfAttriList[0].attrbuteId, myselfHero);
        }
        int remainCount = (int)((float)DeadMyselfUnit1Count.IntValue * rate);
        return remainCount;
    }
    public int GetMyselfDeathCountUnit2()
    {
        float rate = 1;
        if (m_myselfAttriList.Count > 1)
        {
            rate = GlobalFunction.GetDeathRate(m_myselfAttriList[1].attrbuteId, myselfHero);
        }
        int remainCount = (int)((float)DeadMyselfUnit2Count.IntValue * rate);
        return remainCount;
    }

    public int GetMyselfHurtCountUnit1()
    {
        return DeadMyselfUnit1Count.IntValue - GetMyselfDeathCountUnit1();
    }

    public int GetMyselfHurtCountUnit2()
    {
        return DeadMyselfUnit2Count.IntValue - GetMyselfDeathCountUnit2();
    }

    public int GetMyselfDeathCount()
    {
        return GetMyselfDeathCountUnit1() + GetMyselfDeathCountUnit2();
    }

    public int GetMyselfHurtCount()
    {
        return DeadMyselfCount.IntValue - GetMyselfDeathCount();
    }

    public int GetEnemyDeathCountUnit1()
    {
        float rate = 1;
        if (m_enemyAttriList.Count > 0)
        {
            rate = GlobalFunction.GetDeathRate(m_enemyAttriList[0].attrbuteId, enemyHero);
        }
        int remainCount = (int)((float)DeadEnemyUnit1Count.IntValue * rate);
        return remainCount;
    }
    public int GetEnemyDeathCountUnit2()
    {
        float rate = 1;
        if (m_enemyAttriList.Count > 1)
        {
            rate = GlobalFunction.GetDeathRate(m_enemyAttriList[1].attrbuteId, enemyHero);
        }
        int remainCount = (int)((float)DeadEnemyUnit2Count.IntValue * rate);
        return remainCount;
    }

    public int GetEnemyHurtCountUnit1()
    {
        return DeadEnemyUnit1Count.IntValue - GetEnemyDeathCountUnit1();
    }

    public int GetEnemyHurtCountUnit2()
    {
        return DeadEnemyUnit2Count.IntValue - GetEnemyDeathCountUnit2();
    }

    public int GetEnemyDeathCount()
    {
        return GetEnemyDeathCountUnit1() + GetEnemyDeathCountUnit2();
    }

    public int GetEnemyHurtCount()
    {
        return DeadEnemyCount.IntValue - GetEnemyDeathCount();
    }

    public void InitNetWorkReady()
    {
        m_isOtherPlayerReady = false;
    }

    public void RefreshPrefab(List<UnitAtrribute> attriList, ref List<GameObject> Prefabs,bool myself)
    {
        Prefabs.Clear();

        foreach (var attri in attriList)
        {
            Tab_UnitAttribute attriData = TableManager.GetUnitAttributeByID(attri.attrbuteId);
            if (attriData != null)
            {
                GameObject prefab = (GameObject)global::UnityEngine.Resources.Load(Path + (myself ? GlobalFunction.GetMySelfPrefabName(attriData) : GlobalFunction.GetEnemyPrefabName(attri.model, attriData)));
                Prefabs.Add(prefab);
            }
            else
                Prefabs.Add(null);
        }
    }

    public void EndScene()
    {
        FeatureTutorial.ClearData();
        SlgManager.SpawnerGotoSlgMap();
    }

    public void InstanceAllActorPerfab()
    {
        m_myselfPool.Clear();
        m_myselfPoolActive.Clear();

        List<int> unitNumList = new List<int>();

        int unitTotalNum = 0;

        for (int i = 0; i < m_myselfPrefabs.Count; i++)
        {
            unitTotalNum += m_myselfCountList[i];
        }
        for (int i = 0; i < m_myselfPrefabs.Count; i++)
        {
            unitNumList.Add((int)((float)m_myselfCountList[i] / (float)unitTotalNum * m_myselfPos.Count));
        }
        //自己部队prefab实例化
        for (int i = 0; i < m_myselfPrefabs.Count; i++)
        {

            

            if (m_myselfPrefabs[i])
            {
                List<GameObject> subPool = new List<GameObject>();
                List<bool> subActive = new List<bool>();
                int num = unitNumList[i] < m_myselfPos.Count ? unitNumList[i] : m_myselfPos.Count;
                if (num > m_myselfCountList[i])
                {
                    num = m_myselfCountList[i];
                }
                for (int k = 0; k < num; k++)
                {
                    GameObject obj = (GameObject)GameObject.Instantiate(m_myselfPrefabs[i]);
                    Actor actor = obj.GetComponent<Actor>();
                    if (actor)
                    {
                        int modelLevel = 0;
 
                        actor.m_unitAttributId = m_myselfAttriList[i].attrbuteId;
                        Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(actor.m_unitAttributId);
                        if (unitAttribute != null)
                        {
                            NwArmyTroop troop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(unitAttribute.DBSaveId);
                            if (troop != null)
                            {
                                modelLevel = troop.GetMySelfEffectModelId();
                            }
                        }
                        actor.m_unitModeId = GlobalFunction.GetActorPerfabId(m_myselfAttriList[i].attrbuteId);
                        actor.CreateManagers();
                        actor.m_spawnerIndex = i;
                        actor.m_NetworkId = NetworkIndex++;
                    }
                    obj.SetActive(false);
                    subPool.Add(obj);
                    subActive.Add(false);
                }
                m_myselfPool.Add(subPool);
                m_myselfPoolActive.Add(subActive);
            }
            else
            {
                m_myselfPool.Add(null);
                m_myselfPoolActive.Add(null);
            }
        }

        //敌方部队prefab实例化
        m_enemyPool.Clear();
        m_enemyPoolActive.Clear();
        List<int> unitNumList2 = new List<int>();
        int unitTotalNum2 = 0;
        for (int i = 0; i < m_enemyPrefabs.Count; i++)
        {
            unitTotalNum2 += m_enemyCountList[i];
        }
        for (int i = 0; i < m_enemyPrefabs.Count; i++)
        {
            unitNumList2.Add((int)((float)m_enemyCountList[i] / (float)unitTotalNum2 * m_enemyPos.Count));
        }
        for (int i = 0; i < m_enemyPrefabs.Count; i++)
        {
            if (m_enemyPrefabs[i])
            {
                List<GameObject> subPool = new List<GameObject>();
                List<bool> subActive = new List<bool>();
                int num = unitNumList2[i] < m_enemyPos.Count ? unitNumList2[i] : m_enemyPos.Count;
                if (num > m_enemyCountList[i])
                {
                    num = m_enemyCountList[i];
                }
                for (int k = 0; k < num; k++)
                {
                    GameObject obj = (GameObject)GameObject.Instantiate(m_enemyPrefabs[i]);
                    Actor actor = obj.GetComponent<Actor>();

                    if (actor)
                    {
                        actor.m_unitAttributId = m_enemyAttriList[i].attrbuteId;
                        actor.m_unitModeId = GlobalFunction.GetActorPerfabId(m_enemyAttriList[i].attrbuteId);
                        actor.CreateManagers();
                        actor.m_spawnerIndex = i;
                        actor.m_NetworkId = NetworkIndex++;
                    }
                    obj.SetActive(false);
                    subPool.Add(obj);
                    subActive.Add(false);
                }
                m_enemyPool.Add(subPool);
                m_enemyPoolActive.Add(subActive);
            }
            else
            {
                m_enemyPool.Add(null);
                m_enemyPoolActive.Add(null);
            }
        }
    }

    public float GetMyBattleRate()
    {
        float enemy = DeadEnemyCount.IntValue;
        float myself = DeadMyselfCount.IntValue;
        float r = 0.5f + ((enemy - myself) / 40f);

        return r;
    }
   
    private void CreateBaseWithLordModel()
    {
        GameObject myselfBaseObj = myselfBasePrefab;
        GameObject enemyBaseObj = enemyBasePrefab;

        bool myIsLondModel = false;
        string dir = "Actor/";
        int MyModelLevel = 0;
        if (null == MyselfArmy)
        {
            Tab_ActorPrefab TabLordData = TableManager.GetActorPrefabByID(3);
            if (TabLordData != null)
            {

                myselfBaseObj = (GameObject)global::UnityEngine.Resources.Load(dir + TabLordData.ActorPrefab);
                myIsLondModel = true;
            }
        }

        bool enIsLondModel = false;
        int enModelLevel = 0;
        if (null != EnemyArmy)
        {
            if (EnemyArmy.ModleLevel > 0 && EnemyArmy.IsNpcArmy())
            {

                Tab_ActorPrefab TabLordData = TableManager.GetActorPrefabByID(EnemyArmy.ModleLevel);
                if (TabLordData != null)
                {
                    enModelLevel = TabLordData.UnitSaveId;
                    enemyBaseObj = (GameObject)global::UnityEngine.Resources.Load(dir + TabLordData.ActorPrefab);
                    if (EnemyArmy.islordModle)
                    {
                        enIsLondModel = true;
                    }
                }
            }
        }
        else
        {
            Tab_ActorPrefab TabLordData = TableManager.GetActorPrefabByID(4);
            if (TabLordData != null)
            {
                enemyBaseObj = (GameObject)global::UnityEngine.Resources.Load(dir + TabLordData.ActorPrefab);
                enIsLondModel = true;
            }
        }
        myselfBase = CreateBase(myselfBaseObj, myselfBasePos, Global.TAG_BASE, myIsLondModel);
        enemyBase = CreateBase(enemyBaseObj, enemyBasePos, Global.TAG_ENEMY_BASE, enIsLondModel);

        //如果是凌天雪龙，就把Base模型去掉，以显示为Boss本体。
        if (enemyHeroActor != null && enemyHeroActor.IsDragonBoss)
        {
            enemyBase.GetComponent<Actor>().m_meshObject.SetActive(false);
            Transform shadow = enemyBase.transform.FindChild("shadow");
            Destroy(shadow.gameObject);
        }
    }

    public void BeginBattle()
    {
        if (!m_isFromSlg)
        {
            RefreshPrefab(m_myselfAttriList, ref m_myselfPrefabs, true);
            RefreshPrefab(m_enemyAttriList, ref m_enemyPrefabs, false);
        }

        InstanceAllActorPerfab();

        CreateGodActor(true, MySelfGodObj, ref MySelfGodActor);
        if (Spawner.Active.IsLadderBattle)
        {
            CreateGodActor(false, EnemyGodObj, ref EnemyGodActor);
        }

        CreateHero();

        CreateBaseWithLordModel();

        BuildSpawnerList(m_myselfPrefabs, m_myselfCountList, m_myselfWeightList, out m_myselfUnitList);
        RemainMyself.IntValue = m_myselfUnitList.Count;
        CreateUnits(m_myselfPos, m_myselfMoveLag, ref m_myselfUnitList, Mathf.Min(m_myselfActivePos, m_myselfUnitList.Count), Global.TAG_MYSELF);

        BuildSpawnerList(m_enemyPrefabs, m_enemyCountList, m_enemyWeightList, out m_enemyUnitList);
        RemainEnemy.IntValue = m_enemyUnitList.Count;
        NeedCreateNonBossUnits = false;
        bool hasBoss = false;
        for (int i = 0; i < m_enemyUnitList.Count; ++i)
        {
            int aid = m_enemyAttriList[m_enemyUnitList[i].prefabIdx].attrbuteId;
         
            if (GlobalFunction.IsBoss(aid))
            {
                hasBoss = true;
                break;
            }
        }
        CreateUnits(m_enemyPos, m_enemyMoveLag, ref m_enemyUnitList, Mathf.Min(m_enemyActivePos, m_enemyUnitList.Count), Global.TAG_ENEMY);

        IsHideGui = true;
        CameraControl.IsHideGui = false;
        m_hasBegin = true;

        if (!m_isFromSlg)
        {
            InitSpawnerData(null, null);
        }

        if (!m_isFromSlg)
        {
		GlobalFunction.GetSoundManager().PlayBGM("BattleBGM", 1.0f, 1.0f, true);
	}
    }

    public void InitBattleTime()
    {
        if (BattleScene.Active)
        {
            float time = 100.0f;//测试场比赛出结果等

            bool isBossBattle = BattleProcess.Active && BattleProcess.Active.IsBossBattle();

            if (SlgManager.IsInPvEMode())
            {
                if (!isBossBattle)
                {
                    time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 0);
                }
                else
                {
                    time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 1);
                }
            }
            else if (SlgManager.IsInNVNMode())
            {
                if (!isBossBattle)
                {
                    time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 2);
                }
                else
                {
                    time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 3);
                }
            }
            else if (SlgManager.isExtraBattle)
            {
                if (!isBossBattle)
                {
                    time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 4);
                }
                else
                {
                    time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 5);
                }
            }
            else if (SlgManager.isAncientTowerBattle)
            {
                if (LobbyNetworkManager.playerAncientTower.GetCurEnemy().isBoss == 1)
                {
                    time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 6);
                }
                else
                {
                    time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 7);
                }
            }
            else if(SlgManager.IsInNewRaid)
            {
                time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 8);
            }else if (SlgManager.isBossRushBattle)
            {
                time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 9);
            }else if (SlgManager.isLadderBattle)
            {
                time = Global.GetGameConfig(Global.GameConfigType.BattleTime, 9);
            }

            BattleScene.Active.BattleRemainTime = time;
            BattleScene.Active.TotalTime = BattleScene.Active.BattleRemainTime;
        }
    }

    public void SwitchBattleMode(bool isPlayerControl)
    {
        if (BattleScene.Active.BattleHasEnded())
            return;

        if (isPlayerControl)
        {
            BattleProcess.Active.AttackCamera.GetComponent<CameraControl>().SetLookAtHero(myselfHeroActor.gameObject);
            myselfHeroActor.PlayerControl = true;
        }
        else
        {
            BattleProcess.Active.AttackCamera.GetComponent<CameraControl>().SetGlobal();
            myselfHeroActor.PlayerControl = false;
        }
    }

    void LateUpdate()
    {
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.I))
            {
                UiBattleScene.Active.SwitchAiOrPlayerControl();
            }

            if (myselfHeroActor != null && myselfHeroActor.PlayerControl)
            {
                if (Input.GetKeyDown(KeyCode.J))
                {
                    UiBattleScene.Active.UseSkill("2");
                }

                if (Input.GetKeyDown(KeyCode.K))
                {
                    UiBattleScene.Active.UseSkill("0");
                }

                if (Input.GetKeyDown(KeyCode.L))
                {
                    UiBattleScene.Active.UseSkill("1");
                }
            }
        }
    }

    private bool CreateHero()
    {
        if (myselfHeroPosList.Count == 0)
        {
            myselfHeroPosList.Add(myselfHeroPos);
        }

        if (enemyHeroPosList.Count == 0)
        {
            enemyHeroPosList.Add(enemyHeroPos);
        }

        for (int i = 0; i < myselfHeroList.Count; i++)
        {
            Actor myselfHeroActor = CreateMySelfHeroActor(myselfHeroPosList[i], i);
            if (i == 0)
            {
                this.myselfHeroActor = myselfHeroActor;
            }
            myselfHeroActorList.Add(myselfHeroActor);
        }

        for (int i = 0; i < enemyHeroList.Count; i++)
        {
            Actor enemyHeroActor = CreateEnemyHeroActor(enemyHeroPosList[i], i);
            if (i == 0)
            {
                this.enemyHeroActor = enemyHeroActor;
            }
            enemyHeroActorList.Add(enemyHeroActor);
        }



        return false;
    }

    private Actor CreateMySelfHeroActor(GameObject pos, int index)
    {
        NwHero attribute = myselfHeroList[index];

        GameObject obj = CreateHeroUnit(pos, attribute, Global.TAG_MYSELF, Global.LAYER_MYSELF, index);

        Actor myselfHeroActor = obj.GetComponent<Actor>();

        //创建建筑校正目标
        GameObject EmptyActorPrefab = (global::UnityEngine.Resources.Load("Actor/" + "Empty_Target") as GameObject);
        GameObject EmptyActorObj = (GameObject)GameObject.Instantiate(EmptyActorPrefab);
        myselfHeroActor.EmptyTargetActor = EmptyActorObj.GetComponent<Actor>();
        myselfHeroActor.EmptyTargetActor.CreateEmptyManager();
        EmptyActorObj.SetActive(false);

        return myselfHeroActor;
    }

    private Actor CreateEnemyHeroActor(GameObject pos, int index)
    {
        NwHero attribute = enemyHeroList[index];

        if (attribute == null || !attribute.HeroNeedFight || attribute.UnitId <= 0)
        {
            return null;
        }

        GameObject obj = CreateHeroUnit(pos, attribute, Global.TAG_ENEMY, Global.LAYER_ENEMY, index);

        Actor enemyHeroAcotr = obj.GetComponent<Actor>();

        if (enemyHeroAcotr != null && enemyHeroAcotr.IsDragonBoss)
        {
            enemyHeroAcotr.HideFootMark();
        }

        return enemyHeroAcotr;
    }

 
    void Update()
    {
        UpdateSpawner();
        UpdateCreateNonBossUnits();
        UpdateCommandSkillTimer();
    }

    private void UpdateSendMySelfReady()
    {
        m_UpdateSendmMySelfTimer -= Time.deltaTime;
        if (m_UpdateSendmMySelfTimer < 0f)
        {
            m_UpdateSendmMySelfTimer = 1.0f;
        }
    }


    private void UpdateSpawner()
    {
        if (TestSceneGui.Active)
        {
            TestSceneGui.Active.UpdateFieldMyself(ref m_myselfCountList);
            TestSceneGui.Active.UpdateFieldEnemy(ref m_enemyCountList);
        }

        if (!BattleScene.Active.BattleHasEnded() && !BattleScene.Active.IsGamePause())
        {
            UpdateSoulList();
        }
    }

    public void StartCreateNonBossUnits()
    {
        if (NeedCreateNonBossUnits)
        {
            NeedCreateNonBossUnits = false;
            CreateNonBossUnitsTimer = 0;
        }
    }

    private void UpdateCreateNonBossUnits()
    {
        if (CreateNonBossUnitsTimer > 0)
        {
            CreateNonBossUnitsTimer -= Time.deltaTime;
            if (CreateNonBossUnitsTimer <= 0.0f)
            {
                CreateNonBossUnitsTimer = 0.0f;

                CreateUnits(m_enemyPos, m_enemyMoveLag, ref m_enemyUnitList, Mathf.Min(m_enemyActivePos - 1, m_enemyUnitList.Count), Global.TAG_ENEMY, true);
            }
        }
    }

    public int CreateUnits(List<GameObject> posList, List<float> lagList, ref List<SpawnerUnit> unitList, int Count, string tag)
    {
        return CreateUnits(posList, lagList, ref unitList, Count, tag, false);
    }

    public int CreateUnits(List<GameObject> posList, List<float> lagList, ref List<SpawnerUnit> unitList, int Count, string tag, bool playEffect)
    {
        if (Count > posList.Count)
        {
            Count = posList.Count;
        }

        if (Count > unitList.Count)
        {
            Count = unitList.Count;
        }

        int createdCount = Count;

        List<SpawnerUnit> createUnitList = new List<SpawnerUnit>();

        for (int i = 0; i < Count; i++)
        {
            createUnitList.Add(unitList[i]);
        }

        unitList.RemoveRange(0, Count);

        createUnitList.Sort(delegate(SpawnerUnit unit1, SpawnerUnit unit2)
        {
            return unit1.weight.CompareTo(unit2.weight);
        });

        int posIndex = 0;

        for (int i = 0; i < createUnitList.Count; i++)
        {
            int posloopCount = posList.Count;

            bool create = false;

            do
            {
                posloopCount--;

                if (posloopCount <= 0)
                {
                    createdCount--;
                    break;
                }

                createUnitList[i].lagTime = lagList[posIndex];
                create = CreateUnit(posList[posIndex], createUnitList[i], tag);

                if (create)
                {
                    if (playEffect)
                    {
                        //生成特效
                        GlobalFunction.CreateEffectObjFromResource("Particles/spawner", posList[posIndex].transform.position, Quaternion.identity);
                    }
                    posIndex++;
                }

                if (posIndex >= posList.Count)
                {
                    posIndex = 0;
                }
            }
            while (!create);
        }

        return createdCount;
    }

    private GameObject CreateBase(GameObject prefab, GameObject objPos, string tag, bool isLordModel)
    {
        if (prefab)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(prefab, objPos.transform.position, objPos.transform.rotation);
            if (obj != null)
            {
                Actor actor = obj.GetComponent<Actor>();
                if (actor != null)
                {
                    actor.CreateShowManagers();
                    actor.m_hurtManager.DisableAllHurtType();
                    actor.m_hurtManager.EnableHurtType(HurtManager.HurtType.Hit);
                    actor.rigidbody.mass = 99999f;
                    actor.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                    actor.tag = tag;
                    if (m_isFromSlg)
                    {
                        actor.MAX_HP = float.MaxValue;
                        actor.Init();
                    }
                    else
                    {
                        actor.Init();
                    }
                    actor.m_NetworkId = NetworkIndex++;
                    actor.IsLordModle = false;

                    ActionManagerGuider guider = actor.GetComponentInChildren<ActionManagerGuider>();
                    if (tag == Global.TAG_ENEMY_BASE)
                    {
                        actor.gameObject.layer = Global.LAYER_ENEMY;
                        if (isLordModel)
                        {
                            actor.IsLordModle = true;
                            GlobalFunction.ChangeMeshMaterial(guider.m_ManMesh, guider.m_RedManMaterial);
                            GlobalFunction.ChangeMeshMaterial(guider.m_HouseMesh, guider.m_RedHouseMaterial);
                        }
                    }
                    else if (tag == Global.TAG_BASE)
                    {
                        actor.gameObject.layer = Global.LAYER_MYSELF;
                        if (isLordModel)
                        {
                            actor.IsLordModle = true;
                            GlobalFunction.ChangeMeshMaterial(guider.m_ManMesh, guider.m_BuleManMaterial);
                            GlobalFunction.ChangeMeshMaterial(guider.m_HouseMesh, guider.m_BuleHouseMaterial);
                        }
                    }

                    NavMeshAgent agent = obj.GetComponent<NavMeshAgent>();
                    if (agent != null)
                    {
                        agent.updatePosition = false;
                        agent.updateRotation = false;
                    }

                    if (actor.m_actionManager != null)
                    {
                        actor.m_actionManager.PlayLoop(Global.ActionIdle);
                    }

                    return obj;
                }
            }
        }

        return null;
    }

    private void CreateArrowTowers()
    {
        m_arrowTowerObjs.Clear();
        for (int i = 0; i < m_arrowTowerPrefabs.Count; ++i)
        {
            if (i < m_arrowTowerPos.Count && m_arrowTowerPrefabs[i] != null)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(m_arrowTowerPrefabs[i], m_arrowTowerPos[i].transform.position, m_arrowTowerPos[i].transform.rotation);
                if (obj != null)
                {
                    Actor actor = obj.GetComponent<Actor>();
                    if (actor != null)
                    {
                        actor.CreateManagers();

                        actor.tag = Global.TAG_ENEMY;

                        actor.m_NetworkId = NetworkIndex++;

	                    actor.ShowFootMark();

						actor.gameObject.layer = Global.LAYER_ENEMY;

                        BattleScene.Active.AddActorObj(obj, actor);
                    }

                    m_arrowTowerObjs.Add(obj);
                }
            }
        }
    }

    public GameObject CreateHeroUnit(GameObject objPos, NwHero hero , string tag, int layer, int index)
    {
        string dir = "Actor/";

        string path = dir + TableManager.GetActorPrefabByID(hero.PerfabId).ActorPrefab;
        GameObject prefab = (GameObject)UnityEngine.Object.Instantiate((GameObject)global::UnityEngine.Resources.Load(path));
        int idx = -1;

        Actor actor = prefab.GetComponent<Actor>();
        if (actor)
        {
            actor.m_unitAttributId = hero.UnitId;
            prefab.tag = tag;
            prefab.layer = layer;
            actor.m_spawnerPoolIndex = idx;
            actor.m_forward = objPos.transform.forward;
            actor.LagTime = 0;
            actor.ReadyToDie = false;
            actor.m_isHero = true;
            actor.HeroIndex = index;
            actor.CreateManagers();
            actor.Start();
            actor.ShowFootMark();
            actor.Reset();
            actor.m_actionManager.Play(Global.ActionIdle);
            actor.InitHeroActorData(hero);
            actor.m_spawnerIndex = -1;
            actor.m_unitModeId = hero.PerfabId;

            if (tag == Global.TAG_MYSELF && !IsLadderBattle)
            {
                actor.AICommandSkill = false;
            }
            else
            {
                actor.AICommandSkill = true;
            }
        }

        prefab.transform.position = new Vector3(objPos.transform.position.x, 0, objPos.transform.position.z);
        prefab.transform.rotation = objPos.transform.rotation;
        prefab.SetActive(true);

        BattleScene.Active.AddActorObj(prefab, actor);

        return prefab;
    }

    private bool CreateUnit(GameObject objPos, SpawnerUnit unit, string tag, bool checkCollide = false)
    {
        if (checkCollide)
        {
            Vector3 start = objPos.transform.position;
            Vector3 end = start + Vector3.up * 2.0f;
            int layer = (1 << Global.LAYER_MYSELF) + (1 << Global.LAYER_ENEMY);
            bool isOccupy = Physics.CheckCapsule(start, end, 0.5f, layer);

            if (isOccupy)
                return false;
        }

        GameObject prefab;

        int idx = -1;

        if (tag == Global.TAG_MYSELF)
        {
            int Id = unit.prefabIdx;

            idx = UseAvailableIndexInPool(m_myselfPoolActive[Id]);

            if (idx == -1)
            {
                prefab = (GameObject)Instantiate(m_myselfPrefabs[Id]);
                Actor actor = prefab.GetComponent<Actor>();
                if (actor)
                {
                    actor.m_unitAttributId = m_myselfAttriList[Id].attrbuteId;
                    actor.CreateManagers();
                    actor.m_spawnerIndex = Id;
                }
                m_myselfPool[Id].Add(prefab);
                m_myselfPoolActive[Id].Add(true);

                idx = m_myselfPool[Id].IndexOf(prefab);
            }
            else
            {
                prefab = m_myselfPool[Id][idx];
            }
        }
        else
        {
            int Id = unit.prefabIdx;

            idx = UseAvailableIndexInPool(m_enemyPoolActive[Id]);

            if (idx == -1)
            {
                prefab = (GameObject)Instantiate(m_enemyPrefabs[Id]);
                Actor actor = prefab.GetComponent<Actor>();
                if (actor)
                {
                    actor.m_unitAttributId = m_enemyAttriList[Id].attrbuteId;
                    actor.CreateManagers();
                    actor.m_spawnerIndex = Id;
                }
                m_enemyPool[Id].Add(prefab);
                m_enemyPoolActive[Id].Add(true);

                idx = m_enemyPool[Id].IndexOf(prefab);
            }
            else
            {
                prefab = m_enemyPool[Id][idx];
            }
        }

        prefab.transform.position = objPos.transform.position;
        prefab.transform.rotation = objPos.transform.rotation;
        prefab.SetActive(true);

        if (prefab != null)
        {
            Actor actor = prefab.GetComponent<Actor>();
            if (actor != null)
            {
                actor.tag = tag;
                actor.m_spawnerPoolIndex = idx;
                actor.m_forward = objPos.transform.forward;
                actor.LagTime = unit.lagTime;
                actor.ReadyToDie = false;

                if (tag == Global.TAG_ENEMY)
                {
                    actor.gameObject.layer = Global.LAYER_ENEMY;
                    actor.m_unitAttributId = m_enemyAttriList[unit.prefabIdx].attrbuteId;
                    actor.InitDataFromTable(m_enemyData[unit.prefabIdx], !m_isFromSlg, enemyHero);

					//创建模型
                    actor.m_unitModeId = GlobalFunction.GetActorPerfabId(m_enemyAttriList[unit.prefabIdx].attrbuteId);

                    actor.Start();
                    actor.ShowFootMark();
                }
                else if (tag == Global.TAG_MYSELF)
                {
                    actor.gameObject.layer = Global.LAYER_MYSELF;
                    actor.m_unitAttributId = m_myselfAttriList[unit.prefabIdx].attrbuteId;
                    //创建模型
                    int modelLevel = 0;
                    Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(actor.m_unitAttributId);
                    if (unitAttribute != null)
                    {
                        NwArmyTroop troop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(unitAttribute.DBSaveId);
                        if (troop != null)
                        {
                            modelLevel = troop.GetMySelfEffectModelId();
                        }
                    }
                    actor.InitDataFromTable(m_myselfData[unit.prefabIdx], !m_isFromSlg, myselfHero);

                    actor.m_unitModeId = GlobalFunction.GetActorPerfabId(m_myselfAttriList[unit.prefabIdx].attrbuteId);

                    actor.Start();
                    actor.ShowFootMark();
                }

                actor.Reset();
                actor.m_actionManager.Play(Global.ActionIdle);
                if (CommandSkillTimer > 0.0f && actor.m_unitAttributId == CommandSkillUnitId && actor.tag == CommandSkillUnitTag)
                {
                    actor.m_aiManager.PushCommandSkill(CommandSkillIndex);                 
                }
                BattleScene.Active.CheckActorCareUnitCreate(actor);
                BattleScene.Active.AddActorObj(prefab, actor);
                return true;
            }
        }
        return false;
    }

    private bool AddUnit(int prefabIdx, ref List<SpawnerUnit> unitList, List<GameObject> posList, string tag)
    {
        bool isCreate = false;
        foreach (SpawnerUnit unit in unitList)
        {
            if (unit.prefabIdx == prefabIdx)
            {
                unit.lagTime = GameConst.NewUnitMoveLag;
                foreach (GameObject objPos in posList)
                {
                    isCreate = CreateUnit(objPos, unit, tag, true);
                    if (isCreate)
                    {
                        //生成特效
                        GlobalFunction.CreateEffectObjFromResource("Particles/spawner", objPos.transform.position, Quaternion.identity);

                        unitList.Remove(unit);
                        return true;
                    }
                }
            }
        }

        if (!isCreate)
        {
            if (unitList.Count <= 0)
            {
                return false;
            }
            foreach (GameObject objPos in posList)
            {
                isCreate = CreateUnit(objPos, unitList[0], tag, true);
                if (isCreate)
                {
                    //生成特效
                    GlobalFunction.CreateEffectObjFromResource("Particles/spawner", objPos.transform.position, Quaternion.identity);

                    unitList.RemoveAt(0);
                    return true;
                }
            }
        }

        return false;
    }

    private void UpdateSoulList()
    {
        List<Actor> fuSoulList = new List<Actor>(m_myselfSoulMap.Keys);
        foreach (Actor s in fuSoulList)
        {
            if (m_myselfSoulMap[s] > 0.0f)
            {
                m_myselfSoulMap[s] -= Time.deltaTime;
                continue;
            }
            if (AddUnit(s.m_spawnerIndex, ref m_myselfUnitList, m_myselfAddUnitPos, s.tag))
            {
                m_myselfSoulMap.Remove(s);
            }
        }

        List<Actor> enSoulList = new List<Actor>(m_enemySoulMap.Keys);
        foreach (Actor s in enSoulList)
        {
            if (m_enemySoulMap[s] > 0.0f)
            {
                m_enemySoulMap[s] -= Time.deltaTime;
                continue;
            }
            if (AddUnit(s.m_spawnerIndex, ref m_enemyUnitList, m_enemyAddUnitPos, s.tag))
            {
                m_enemySoulMap.Remove(s);
            }
        }
    }

    public void CalcActorCount(string tag, int spawnerIndex)
    {
        if (BattleScene.Active.BattleHasEnded())
            return;
        if (tag == Global.TAG_MYSELF)
        {
            RemainMyself.IntValue--;
            DeadMyselfCount.IntValue ++;
            if (spawnerIndex >= 0)
            {
                if (spawnerIndex == 0)
                {
                    DeadMyselfUnit1Count.IntValue++;
                }
                else
                {
                    DeadMyselfUnit2Count.IntValue++;
                }
            }
        }
        else if (tag == Global.TAG_ENEMY)
        {
            RemainEnemy.IntValue--;
            DeadEnemyCount.IntValue++;
            if (spawnerIndex >= 0)
            {
                if (spawnerIndex == 0 )
                {
                    DeadEnemyUnit1Count.IntValue++;
                }
                else
                {
                    DeadEnemyUnit2Count.IntValue++;
                }
            }
        }

    }

    private void UnitEnterSoulList(float time, Actor actor)
    {
        if (actor.tag == Global.TAG_MYSELF)
        {
            m_myselfSoulMap[actor] = time;
        }
        else if (actor.tag == Global.TAG_ENEMY)
        {
            m_enemySoulMap[actor] = time;
        }
    }

    public void UnitDestroy(Actor actor)
    {
        if (m_arrowTowerObjs.Contains(actor.gameObject))
            return;

        if (actor != null)
        {
            UnitEnterSoulList(SOUL_TIME, actor);
        }
    }

    private void UnitDie(object param)
    {
    }

    private void BuildSpawnerList(List<GameObject> prefabList, List<int> countList, List<Weight> weightList, out List<SpawnerUnit> unitList)
    {
        unitList = new List<SpawnerUnit>();

        //查找数量最多部队
        int mainIdx = 0;
        int mainCount = countList[mainIdx];
        for (int i = 0; i < countList.Count; i++)
        {
            if (countList[i] > countList[mainIdx])
            {
                mainIdx = i;
                mainCount = countList[i];
            }
        }
        //写入最多部队
        if (prefabList[mainIdx] != null)
        {
            for (int i = 0; i < mainCount; i++)
            {
                SpawnerUnit sunit = new SpawnerUnit(mainIdx, weightList[mainIdx], 0);
                unitList.Add(sunit);
            }
        }
        //写入其他部队
        for (int cidx = 0; cidx < countList.Count; cidx++)
        {
            if (cidx == mainIdx || prefabList[cidx] == null)
                continue;

            int step = unitList.Count / (countList[cidx] + 1);
            int drift = unitList.Count % (countList[cidx] + 1);
            if (drift >= (countList[cidx] + 1) / 2)
            {
                step++;
            }
            int pos = 0;
            for (int i = 0; i < countList[cidx]; i++)
            {
                SpawnerUnit sunit = new SpawnerUnit(cidx, weightList[cidx], 0);
                if (pos == 0)
                {
                    unitList.Insert(0, sunit);
                    pos++;
                }
                else
                {
                    pos += step;
                    if (pos < unitList.Count)
                    {
                        unitList.Insert(pos, sunit);
                        pos++;
                    }
                    else
                    {
                        unitList.Add(sunit);
                    }
                }
            }
        }
        
    }

    private int UseAvailableIndexInPool(List<bool> activelist)
    {
        if (activelist == null) return -1;
        for (int i = 0; i < activelist.Count; i++)
        {
            if (activelist[i] == false)
            {
                activelist[i] = true;

                return i;
            }
        }

        return -1;
    }

    public void ResetPoolStatus(string t, int spawnerIdx, int poolIdx)
    {
        if (spawnerIdx >= 0 && poolIdx >= 0)
        {
            if (t == Global.TAG_MYSELF)
            {
                m_myselfPoolActive[spawnerIdx][poolIdx] = false;
            }
            else if (t == Global.TAG_ENEMY)
            {
                m_enemyPoolActive[spawnerIdx][poolIdx] = false;
            }
        }
    }

    public float CommandSkillTimer
    {
        get { return m_commandSkillTimer; }
        set { m_commandSkillTimer = value; }
    }

    public bool CommandSkillTimerUpdate
    {
        get { return m_commandSkillTimerUpdate; }
        set { m_commandSkillTimerUpdate = value; }
    }

    public int CommandSkillUnitId
    {
        get { return m_commandSkillUnitId; }
        set { m_commandSkillUnitId = value; }
    }

    public string CommandSkillUnitTag
    {
        get { return m_commandSkillUnitTag; }
        set { m_commandSkillUnitTag = value; }
    }

    public int CommandSkillIndex
    {
        get { return m_commandSkillIndex; }
        set { m_commandSkillIndex = value; }
    }

    private void UpdateCommandSkillTimer()
    {
        if (CommandSkillTimer > 0.0f && Active.CommandSkillTimerUpdate)
        {
            CommandSkillTimer -= Time.deltaTime;
            if (CommandSkillTimer <= 0.0f)
            {
                CommandSkillTimer = 0.0f;
            }
        }
    }

    public bool IsMouseInRect(Rect rect)
    {
#if !UNITY_WEBGL
        if (Input.GetMouseButton(0))
#else
        if (GameInput.OnHeld(0))
#endif
        {
            Vector2 pos;
#if !UNITY_WEBGL
            pos = Input.mousePosition;
#else
            pos = GameInput.GetMousePoint(0);
#endif
            pos.y = Screen.height - pos.y;

            if (rect.Contains(pos))
                return true;
        }

        return false;
    }

    public void EndBattle()
    {
        BattleScene.Active.RemoveAllEnemies();
        BattleScene.Active.RemoveAllMyTroops();
        GameObject.Destroy(MySelfGodObj);
        GameObject.Destroy(EnemyGodObj);
        RemoveAllTroops();
        m_checkTime = 0.0f;
        m_enemyUnitList.Clear();
        m_myselfUnitList.Clear();
        DestroyArrowTowers();
        DestroyBases();

        GameObject.Destroy(myselfHeroActor.gameObject);
        if (enemyHeroActor != null)
        {
            GameObject.Destroy(enemyHeroActor.gameObject);
        }

        CameraControl.Active.ResetCamera();

        m_myselfSoulMap.Clear();
        m_enemySoulMap.Clear();
    }

    private void DestroyBases()
    {
        if (myselfBase != null)
        {
            Actor actor = myselfBase.GetComponent<Actor>();
            if (actor != null)
                actor.DestroySelf();
        }

        if (enemyBase != null)
        {
            Actor actor = enemyBase.GetComponent<Actor>();
            if (actor != null)
                actor.DestroySelf();
        }
    }

    private void DestroyArrowTowers()
    {
        for (int i = 0; i < m_arrowTowerObjs.Count; ++i)
        {
            Actor actor = m_arrowTowerObjs[i].GetComponent<Actor>();
            if (actor != null)
                actor.DestroySelf();
        }
    }

    public void RemoveAllTroops()
    {
        for (int i = 0; i < m_myselfPool.Count; i++)
        {
            List<GameObject> objs = m_myselfPool[i];
            if (objs != null)
            {
                for (int j = 0; j < objs.Count; j++)
                {
                    GameObject obj = objs[j];
                    GameObject.Destroy(obj);
                }

                objs.Clear();
            }

            List<bool> actives = m_myselfPoolActive[i];
            if (actives != null)
            {
                actives.Clear();
            }
        }

        m_myselfPool.Clear();
        m_myselfPoolActive.Clear();

        for (int i = 0; i < m_enemyPool.Count; i++)
        {
            List<GameObject> objs = m_enemyPool[i];
            if (objs != null)
            {
                for (int j = 0; j < objs.Count; j++)
                {
                    GameObject obj = objs[j];
                    GameObject.Destroy(obj);
                }
                objs.Clear();
            }

            List<bool> actives = m_enemyPoolActive[i];
            if (actives != null)
            {
                actives.Clear();
            }
        }

        m_enemyPool.Clear();
        m_enemyPoolActive.Clear();
    }

    public void InitCamera()
    {
    }

    public void InvokeEndScene()
    {
        Invoke("EndScene", 2.0f);
    }

    public void ProcessSynReady()
    {
        if (!m_isOtherPlayerReady)
        {
            m_isOtherPlayerReady = true;
            BeginBattle();
        }
    }

    public void ProcessSynBanerceBar(int myTotalDie, int enemyTotalDie)
    {
        DeadMyselfCount.IntValue = myTotalDie;
        DeadEnemyCount.IntValue = enemyTotalDie;
    }

    public void ProcessSynCreateUnits(int count, string tag)
    {
        if (tag == Global.TAG_MYSELF)
        {
            CreateUnits(m_myselfPos, m_myselfMoveLag, ref m_myselfUnitList, count, Global.TAG_MYSELF);
        }
        else if (tag == Global.TAG_ENEMY)
        {
            CreateUnits(m_enemyPos, m_enemyMoveLag, ref m_enemyUnitList, count, Global.TAG_ENEMY);
        }
    }

    public void DebugFillAttributeList()
    {
        foreach (var s in m_myselfIdList)
        {
            string[] ss = s.Split(new char[] { '*' });
            UnitAtrribute att = new UnitAtrribute();
            if (ss.Length > 0)
            {
                att.attrbuteId = Int32.Parse(ss[0]);
                if (ss.Length > 1)
                {
                    att.extraLv1 = Int32.Parse(ss[1]);
                    if (ss.Length > 2)
                    {
                        att.extraLv2 = Int32.Parse(ss[2]);
                    }
                }
            }

            m_myselfAttriList.Add(att);
        }

        foreach (var s in m_enemyIdList)
        {
            string[] ss = s.Split(new char[] { '*' });
            UnitAtrribute att = new UnitAtrribute();
            if (ss.Length > 0)
            {
                att.attrbuteId = Int32.Parse(ss[0]);
                if (ss.Length > 1)
                {
                    att.extraLv1 = Int32.Parse(ss[1]);
                    if (ss.Length > 2)
                    {
                        att.extraLv2 = Int32.Parse(ss[2]);
                    }
                }
            }

            m_enemyAttriList.Add(att);
        }
    }

    public class SpawnerUnit
    {
        public Weight weight;
        public float lagTime;
        public int prefabIdx = -1;

        public SpawnerUnit(int _prefabIdx, Weight _weight, float _time)
        {
            prefabIdx = _prefabIdx;
            weight = _weight;
            lagTime = _time;
        }
    }

    public class UnitAtrribute
    {
        public int attrbuteId;
        public int extraLv1;
        public int extraLv2;
        public int armyUnitType;
        public int unitIndex;
        public int model;
    }
}
