/*
 * Holds the client-side data for one SLG army, made of two troop slots and a hero. It converts
 * that data to and from SmartFoxServer SFSObjects and derives counts, names, boss and NPC flags,
 * and a displayed power score from it. NwSlgArmy owns two NwSlgArmyUnit slots and an NwHero, and
 * its SFSObject methods delegate to their own converters. Its healing methods give each slot a cap
 * equal to the hero's leadership minus the other slot's total. The tutorial and ladder
 * initialisers fill these same fields locally instead of from network data. NwSlgArmyHero is a
 * separate hero record, and PlayerAchievement keeps a lazily created shared set of achievement id
 * lists parsed from an SFSObject.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;
using VelbeRio.Table;
using System;

[System.Serializable]
public class NwSlgArmy
    {
        public byte m_NodeId;
        public byte m_armyId;
        /// <summary>
        /// The two troop slots: this one is index 0 in GetArmyAllNumByIndex and key unit1 on the
        /// wire, while m_unit_2 is every other index and key unit2. Most counts and scores sum both
        /// slots.
        /// </summary>
        public NwSlgArmyUnit m_unit_1 = new NwSlgArmyUnit();
        public NwSlgArmyUnit m_unit_2 = new NwSlgArmyUnit();
        public int m_ShadowVipLv;
        /// <summary>
        /// The army's hero, whose LeaderShip attribute is the troop cap in GetMaxArmyNum.
        /// InitLadderArmy and InitTutorialEnemyBoss replace this reference instead of filling the
        /// existing object.
        /// </summary>
        public NwHero m_newHero = new NwHero();
        public List<NwHero> m_newHeroList = new List<NwHero>();
        [HideInInspector]
        public bool m_isAttack = false;
        [HideInInspector]
        public bool m_isInTactics = false;
        [HideInInspector]
        public bool m_isMyself = false;
        [HideInInspector]
        public NwSlgArmy m_beAttackPlayerData = null;
        [HideInInspector]
        public NwSlgArmy m_Enemy = null;
        public Vector3 m_lastPos = Global.InvalidPosition;
        /// <summary>
        /// GetArmyName falls back to the localized text of m_armyNameId only while this field
        /// equals the empty string.
        /// </summary>
        public string m_armyName = string.Empty;
        public int m_armyNameId;
        public string m_uuid = string.Empty;
        public byte m_lastFhId;
        public byte m_curFhId;
        public int UserId;
        public string PlayerName = string.Empty;
        public enum State
        {
            MOVE,
            IDLE,
            REFIT,
            OCCUPY,
            DEPLOY,
            ATTACK,
            TACTICS,
            REORGANIZE_OR_ROUT,
            REORGANIZE,
            ROUT,
            SHOW,
            EXPLORE,
            ROB,
            ARRIVE,
            ATTACK_SHOW,
            BATTLE_RESULT_SHOW,
            WAIT, DEAD, STANDBY, Free,      // tested by callers; no code enters them
        }
        /// <summary>
        /// Backing field for ArmyState; assigning it directly skips the bookkeeping done in the
        /// property setter.
        /// </summary>
        private State m_armyState = State.IDLE;
        public float logicTime;
        public float OccupyTime;
        public byte OccupyId;  //参与者列表的压栈顺序
        public bool isMoving;  //当前是否正在移动
        public float moveTime; //当前移动时间(结合logicTime判断现在是正在移动还是已经结束移动)
        public bool isBattleEnd;
        public bool isBattleLose;
        public int LoseCount = 0;

        public Global.FthOwnerType ArmyOwnerType;
        /// <summary>
        /// The setter's order matters: the old state is copied to m_clientPlayer.m_lastState before
        /// the new one is stored. A progress display is hidden whenever the state being left is
        /// OCCUPY or EXPLORE, even if the new value is the same. With no m_clientPlayer the value
        /// is stored without either step.
        /// </summary>
        public State ArmyState
        {
            get { return m_armyState; }
            set
            {
                if(m_clientPlayer != null)
                {
                    m_clientPlayer.m_lastState = m_armyState;
                    if(m_armyState == State.OCCUPY || m_armyState == State.EXPLORE)
                    {
                        m_clientPlayer.HideProgress();
                    }
                }
                m_armyState = value;
            }
        }
        //需要数据标记，正在剿灭过程中
        bool m_hasRout = false;
        /// <summary>
        /// Plain flag set by callers; IsInRout reports true while it is set, whatever ArmyState
        /// holds.
        /// </summary>
        public bool HasRout
        {
            get { return m_hasRout; }
            set { m_hasRout = value; }
        }

        [HideInInspector]
        //暂时数据不能清理，因为comePlayer时候并没有手动删除
        public ClientArmyData m_clientPlayer = null;
        public bool IsVirtualArmy = false;//是否为虚拟军队
        public int ModleLevel = 0;
        public bool islordModle = false;
        /// <summary>
        /// SP values sit in EncodeIntValue wrappers and are read or written through IntValue,
        /// serialisation included.
        /// </summary>
        public EncodeIntValue m_sp = new EncodeIntValue();
        public EncodeIntValue m_heroSp = new EncodeIntValue();

        //排序用途
        public EncodeIntValue ActionForce = new EncodeIntValue();

        /// <summary>
        /// 编辑器模式下随机新手教程对阵军队
        /// </summary>
        public void InitTutorialEnemyArmy()
        {
            // Fills slot 0 with 25 NPC units of unit 22001 at power level 34, so GetArmyNum gives
            // 25. Slot 1 stays empty with a zero id and count. The hero keeps its current object
            // and is reinitialised from table row 1.
            m_unit_1.unitId = 22001;
            m_unit_1.unitCount = 25;
            m_unit_1.powLv = 34;
            m_unit_1.armyType = (int)Global.ArmyType.Npc;
            m_unit_1.unitIndex = 0;

            m_unit_2.unitId = 0;
            m_unit_2.unitCount = 0;
            m_unit_2.powLv = 0;
            m_unit_2.armyType = (int)Global.ArmyType.Npc;
            m_unit_2.unitIndex = 1;

            m_newHero.HeroDbSaveId = 1;
            m_newHero.InitDataFromTable(1);
        }
        /// <summary>
        /// 构建由敌方 识破伏兵后 新手战斗略有改动。。整出   来的 
        /// </summary>
        public void InitTutorialEnemyBoss()
        {
            // A fresh NwHero replaces the current one, so any hero data loaded earlier is dropped.
            // If unit 30000 has no attribute row, the hero keeps its defaults and HeroNeedFight
            // stays unset.
            m_newHero = new NwHero();
            int bossNpcId = 30000;
            Tab_UnitAttribute unitNpcAttribute = TableManager.GetUnitAttributeByID(bossNpcId);
            if (unitNpcAttribute != null)
            {
                m_newHero.HeroNeedFight = true;
                m_newHero.UnitId = bossNpcId;
                m_newHero.PortraitId = unitNpcAttribute.LeaderPortrait;
                m_newHero.PerfabId = unitNpcAttribute.Prefab;
                m_newHero.HeroNpcPowLv = 10;
            }
          
        }

        /// <summary>
        /// 恶霸跨服赛教程敌方小怪
        /// </summary>
        public void InitNVNTutorialEnemyArmy()
        {
            // Unlike InitTutorialEnemyBoss, this keeps the existing m_newHero object and
            // overwrites only its ids. When the table row exists it also sets the name, prefab and
            // power level, and takes the army's own name id from the same row.
            int playerUnitId = 21000;//兵营单位的id
            m_unit_1.unitId = playerUnitId;
            m_unit_1.unitCount = 1;//小怪数量不多 一个人就足够了
            m_unit_1.powLv = 1;
            m_unit_1.armyType = (int)Global.ArmyType.Npc;
            m_unit_1.unitIndex = 0;
            //兵种数
            m_unit_2.unitId = 0;//队伍兵种类型 0位置不可省略
            m_unit_2.unitCount = 0;
            m_unit_2.powLv = 0;
            m_unit_2.armyType = (int)Global.ArmyType.Npc;
            m_unit_2.unitIndex = 1;

            m_newHero.HeroDbSaveId = 0;
            m_newHero.UnitId = playerUnitId;
            Tab_UnitAttribute unitNpcAttribute = TableManager.GetUnitAttributeByID(m_newHero.UnitId);
            if (unitNpcAttribute != null)
            {
                m_armyNameId = unitNpcAttribute.DisplayName;
                m_newHero.HeroNameId = unitNpcAttribute.DisplayName;
                m_newHero.PerfabId = unitNpcAttribute.Prefab;
                m_newHero.HeroNpcPowLv = 0;
            }
        }

        /// <summary>
        /// 恶霸跨服赛 攻防双方的信息构造
        /// </summary>
        public void InitLadderArmy(ServerLadderData sld)
        {
            // The ladder data is stored by reference, and m_newHero becomes the same object as
            // heroList[0], so later changes made through either are seen by both. heroList must
            // hold at least one hero, or the indexing throws.
            m_serverLadderData = sld;
            m_newHero = sld.heroList[0];
            //武将只有一个
        }

        /// <summary>
        /// Writes the fields that FromSFSObject reads, under the same keys. m_serverLadderData is
        /// not written here, although FromSFSObject reads it when present. ArmyOwnerType travels as
        /// a single byte.
        /// </summary>
        public ISFSObject ToSFSObject()
		{
            ISFSObject obj = new SFSObject();
            obj.PutSFSObject("unit1", m_unit_1.ToSFSObject());
            obj.PutSFSObject("unit2", m_unit_2.ToSFSObject());
            obj.PutByte("fid", this.m_NodeId);
            obj.PutByte("aid", this.m_armyId);
            obj.PutByte("tid", (byte)this.ArmyOwnerType);
            obj.PutInt("sp", m_sp.IntValue);
            obj.PutInt("heroSp", m_heroSp.IntValue);
            obj.PutInt("shadowVipLv", m_ShadowVipLv);
            obj.PutSFSObject("newHero", m_newHero.ToSFSObject());
            obj.PutUtfString("armyName", m_armyName);
            obj.PutInt("armyNameId", m_armyNameId);
            obj.PutUtfString("uuid", m_uuid);
            return obj;
        }

        public void FromSFSObject(ISFSObject data)
        {
            m_unit_1.FromSFSObject(data.GetSFSObject("unit1"));
            m_unit_2.FromSFSObject(data.GetSFSObject("unit2"));
            this.m_NodeId = data.GetByte("fid");
            this.m_armyId = data.GetByte("aid");
            this.ArmyOwnerType = (Global.FthOwnerType)data.GetByte("tid");
            m_sp.IntValue = data.GetInt("sp");
            m_heroSp.IntValue = data.GetInt("heroSp");
            m_ShadowVipLv = data.GetInt("shadowVipLv");
            m_newHero.FromSFSObject(data.GetSFSObject("newHero"));
            m_armyName = data.GetUtfString("armyName");
            m_armyNameId = data.GetInt("armyNameId");
            m_uuid = data.GetUtfString("uuid");
            // Ladder data is optional in the payload; without the key, m_serverLadderData keeps
            // its previous contents.
            if (data.ContainsKey("serverLadderData"))
            {
                m_serverLadderData.FromSFSObject(data.GetSFSObject("serverLadderData"));
            }
        }
        /// <summary>
        /// Partial refresh: only the two slots, both SP values and the hero are overwritten. Ids,
        /// owner type, names and uuid keep their current values.
        /// </summary>
        public void FromSFSObjectForHeroUpdate(ISFSObject data)
        {
            m_unit_1.FromSFSObject(data.GetSFSObject("unit1"));
            m_unit_2.FromSFSObject(data.GetSFSObject("unit2"));
            m_sp.IntValue = data.GetInt("sp");
            m_heroSp.IntValue = data.GetInt("heroSp");
            m_newHero.FromSFSObject(data.GetSFSObject("newHero"));
        }

        public int GetArmyId()
        {
            return m_armyId;
        }

        /// <summary>
        /// Counts active troops in both slots; wounded troops are counted separately by
        /// GetHurtArmyNum.
        /// </summary>
        public int GetArmyNum()
        {
            return m_unit_1.unitCount + m_unit_2.unitCount;
        }

        public int GetHurtArmyNum()
        {
            return m_unit_1.hurtCount + m_unit_2.hurtCount;
        }

        /// <summary>
        /// Returns the active plus wounded count for one slot. Index 0 selects m_unit_1, and every
        /// other index, negatives included, selects m_unit_2.
        /// </summary>
        public int GetArmyAllNumByIndex(int index)
        {
            if (index == 0)
            {
                return (m_unit_1.unitCount + m_unit_1.hurtCount);
            }
            else
            {
                return (m_unit_2.unitCount + m_unit_2.hurtCount);
            }
        }

        /// <summary>
        /// The troop cap used by the healing methods: the hero's LeaderShip attribute truncated
        /// toward zero.
        /// </summary>
        public int GetMaxArmyNum()
        {
            return (int)m_newHero.GetHeroAttribute(Global.HeroAttribute.LeaderShip);
        }

        //返回军名
        public string GetArmyName()
        {
            // For strings, == compares values, so any empty name falls back to the localized text.
            // A null name is not equal to string.Empty and is returned as null.
            if (m_armyName == string.Empty)
                return Global.GetString(this.m_armyNameId);
            else
                return m_armyName;
        }

        //修复伤兵，num表示数量
        public void ResumeHurtArmy(short num)
        {
            // Non-positive amounts do nothing. Each slot heals up to num and is capped at
            // leadership minus the other slot's active plus wounded total. For example, with
            // leadership 200 and slot 1 holding 60 active and 20 wounded, slot 0 is capped at 120.
            // Slot 1's cap is computed after slot 0 has healed, from slot 0's new total.
            if (num > 0)
            {
                m_unit_1.ResumeHurtArmy(num, this.GetMaxArmyNum() - GetArmyAllNumByIndex(1));
                m_unit_2.ResumeHurtArmy(num, this.GetMaxArmyNum() - GetArmyAllNumByIndex(0));
            }
        }

        //修复伤兵，全部回复
        public void ResumeMaxHurtArmy()
        {
            // Asks each slot to heal its whole wounded count, with the same caps as
            // ResumeHurtArmy; each count is cast to short first.
            m_unit_1.ResumeHurtArmy((short)m_unit_1.hurtCount, this.GetMaxArmyNum() - GetArmyAllNumByIndex(1));
            m_unit_2.ResumeHurtArmy((short)m_unit_2.hurtCount, this.GetMaxArmyNum() - GetArmyAllNumByIndex(0));
        }

        //判断是否为羽翼未丰
        public bool IsArmyVeryLittle()
        {
            // Counts wounded as well as active troops. Outside PvE mode the result is always
            // false; in PvE a total of 9 or fewer gives true.
            int total = GetArmyNum() + GetHurtArmyNum();
            if (SlgManager.IsInPvEMode())
            {
                return total < 10;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Computes the power number shown for the army from config weights. Both branches add a
        /// hero part to an army part. The hero part is built from the hero's point level and an
        /// equip or leadership score. The army part is the count-weighted average point level of
        /// the two slots, scaled by maxOverForce. The NPC branch then applies ratios from a table
        /// row, while the other branch applies the hero's fix percentages, initial-skill items,
        /// troop skill levels and equipment refinement.
        /// </summary>
        public int GetArmyPointForShow()
        {
            int totalCount = m_unit_1.unitCount + m_unit_2.unitCount;
            float armyPowLv = 0;
            int totalCountTemp = totalCount + 1;
            // BattlePointWeight config slots 0 and 3 to 8 feed both branches; slot 8 is the
            // overflow ratio R used by maxOverForce.
            float ArmyRandomNumber = Global.GetGameConfig(Global.GameConfigType.BattlePointWeight, 0);
            float HeroAutoSkillPower = Global.GetGameConfig(Global.GameConfigType.BattlePointWeight, 3);
            float HeroAutoSkillNum = Global.GetGameConfig(Global.GameConfigType.BattlePointWeight, 4);
            float ArmyPowLvPowerRatio = Global.GetGameConfig(Global.GameConfigType.BattlePointWeight, 5);
            float AutoSkillPower = Global.GetGameConfig(Global.GameConfigType.BattlePointWeight, 6);
            float ArmyNumPowerRatio = Global.GetGameConfig(Global.GameConfigType.BattlePointWeight, 7);
            int ArmyOverFlowRatio = Global.GetGameConfigInt(Global.GameConfigType.BattlePointWeight, 8);
            // Here T is active troops plus 1. Below R, T % R is T and Min(T / R, 1) is 0 in
            // integer division, so the value is T. From R upward it equals R + (T - R) * R / T.
            // With R = 100: T = 50 gives 50, T = 200 gives 0 + (100 * 0.5 + 100 - 0) = 150, and T
            // = 250 gives 50 + (150 * 0.4 + 100 - 50) = 160.
            float maxOverForce = totalCountTemp % ArmyOverFlowRatio + Mathf.Min(totalCountTemp / ArmyOverFlowRatio, 1) * ((totalCountTemp - ArmyOverFlowRatio) * ((float)ArmyOverFlowRatio / (float)totalCountTemp) + ArmyOverFlowRatio - totalCountTemp % ArmyOverFlowRatio);
            // With no active troops, armyPowLv stays 0 and the division is skipped. A slot whose
            // unit id has no attribute row adds nothing to the sum, but its count stays in the
            // divisor. For example, slot levels 10 and 20 with 30 and 10 troops give (300 + 200) /
            // 40 = 12.5.
            if (totalCount > 0)
            {
                Tab_UnitAttribute tabUnitAttribute = TableManager.GetUnitAttributeByID(m_unit_1.unitId);
                if (tabUnitAttribute != null)
                {
                    int pointLvTemp = GlobalFunction.CountFinalPointLv(m_unit_1.unitId, m_unit_1.powLv);
                    armyPowLv += pointLvTemp * m_unit_1.unitCount;
                }
                tabUnitAttribute = TableManager.GetUnitAttributeByID(m_unit_2.unitId);
                if (tabUnitAttribute != null)
                {
                    int pointLvTemp = GlobalFunction.CountFinalPointLv(m_unit_2.unitId, m_unit_2.powLv);
                    armyPowLv += pointLvTemp * m_unit_2.unitCount;
                }
                armyPowLv = armyPowLv / totalCount;
            }

            // heroPowLv comes from the hero's unit id and HeroNpcPowLv; for NPC heroes it also
            // serves as heroForceEquip below.
            int heroPowLv = GlobalFunction.CountFinalPointLv(m_newHero.UnitId, m_newHero.HeroNpcPowLv);

            float heroForceEquip = 0;
            Tab_UnitAttribute npcUnit = TableManager.GetUnitAttributeByID(m_newHero.UnitId);
            // NPC heroes use their point level in place of an equipment score, and other heroes
            // use CountEquipPoint. That equip value then scales both heroForceSkill and
            // heroOverFlowRocket.
            if (npcUnit.IsNpc == 1)//如果是Npc加成按统帅来算
            {
                heroForceEquip = heroPowLv;
            }
            else
            {
                heroForceEquip = m_newHero.CountEquipPoint();
            }
            float heroForceSkill = heroForceEquip * HeroAutoSkillPower;
            float heroOverFlowRocket = heroForceEquip * AutoSkillPower;

            // The PowerFixForShow weights below are read for every army but used only by the
            // non-NPC branch.
            float powerBase = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 0);
            float powerRandom = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 1);
            float powerSkill = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 2);

            float powerSoliderHp = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 3);
            float powerSoliderAp = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 4);
            float powerSoliderAps = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 5);

            float powerHeroPower = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 6);
            float powerHeroMaxHp = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 7);
            float powerHeroArmyAp = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 8);
            float powerHeroArmyAps = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 9);
            float powerHeroArmyHp = Global.GetGameConfig(Global.GameConfigType.PowerFixForShow, 10);

            int finalPower = 0;
            if (npcUnit.IsNpc == 1)
            {
                float HeroQualityR = 1;
                float HeroCombinationR = 1;
                float TroopCombinationR = 1;
                float TroopR = 1;
                float ArmyOverflowR = 1;
                // HeroNpcPowLv is used as the id of the NPC unit attribute row; if no row exists,
                // every ratio stays 1.
                int npcid = m_newHero.HeroNpcPowLv;
                Tab_NpcUnitAttribute npcUnitAttribute = TableManager.GetNpcUnitAttributeByID(npcid);
                if (npcUnitAttribute != null)
                {
                    HeroQualityR = npcUnitAttribute.HeroR;
                    HeroCombinationR = npcUnitAttribute.SR;
                    TroopCombinationR = npcUnitAttribute.TSR;
                    TroopR = npcUnitAttribute.TroopR;
                    ArmyOverflowR = npcUnitAttribute.TroopR;
                }
                // Sums the hero part and the army part, scales the total by ArmyOverflowR, and
                // truncates toward zero.
                finalPower = (int)(((heroPowLv + HeroAutoSkillNum + heroForceSkill) * ArmyRandomNumber * HeroQualityR * HeroCombinationR
                    + (armyPowLv + ArmyPowLvPowerRatio + heroOverFlowRocket) * maxOverForce * ArmyNumPowerRatio * TroopR * TroopCombinationR) * ArmyOverflowR);
            }
            else
            {
                // Hero fix values are percentages: a FinalPowerFix of 10 with weight 0.5 adds 10 /
                // 100 * 0.5 = 0.05 to the ratio's base of 1.
                float HeroPowerRatio = 1 + m_newHero.FinalPowerFix / 100f * powerHeroMaxHp + m_newHero.FinalMaxHpFix / 100f * powerHeroArmyAp;
                float TroopRatio = 1 + m_newHero.FinalArmyApFix / 100f * powerHeroArmyAps + m_newHero.FinalArmyStaFix / 100f * powerHeroArmyHp;
                // The flags start at 1, so a missing initial skill, or one whose item row is
                // absent, adds (1 - 1) = 0 to FinalManyF. Only the first three entries of
                // initialSkillMap are read.
                int massFlag1 = 1, massFlag2 = 1, massFlag3 = 1;
                for (int i = 0; i < 3; i++)
                {
                    if (m_newHero.initialSkillMap.Count > i)
                    {
                        int Itemid = m_newHero.initialSkillMap[i];
                        Tab_Item itemDataTable = TableManager.GetItemByID(Itemid);
                        if (itemDataTable != null)
                        {
                            int EquipEffectPro = itemDataTable.GetEquipEffectProbyIndex(1);
                            switch (i)
                            {
                                case 0:
                                    massFlag1 = EquipEffectPro;
                                    break;
                                case 1:
                                    massFlag2 = EquipEffectPro;
                                    break;
                                case 2:
                                    massFlag3 = EquipEffectPro;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // A weighted mean of the flag excesses, plus 1. With massFlag1 = 3 and the others
                // 1, the result is (2 * powerRandom * 2) / 4 + 1 = powerRandom + 1.
                float FinalManyF = ((massFlag1 - 1) * powerRandom * 2 + (massFlag2 - 1) * powerSkill + (massFlag3 - 1) * powerSoliderHp) / 4 + 1;

                //兵种技能
                int autoAttackLv1 = 1;
                int autoAttackLv2 = 1;
                int ArmyPersonnelID1 = 0;//兵种技能类型（如果是自己军队：1阵营卡 2个人阵容卡）
                int autoAttackLv3 = 1;
                int autoAttackLv4 = 1;
                int ArmyPersonnelID2 = 0;//兵种技能类型（如果是自己军队：1阵营卡 2个人阵容卡）
                //兵种技能
                if (IsMySelf())
                {
                    // For the local player's own army, skill levels come from the player's troop
                    // record, found by the unit's DBSaveId. That troop's command skill level
                    // counts only when it has a self effect model. For other armies, levels come
                    // from the lists received with the unit, and missing entries keep the defaults
                    // of level 1 and id 0.
                    Tab_UnitAttribute tabUnitAttribute = TableManager.GetUnitAttributeByID(m_unit_1.unitId);
                    if (tabUnitAttribute != null)
                    {
                        NwArmyTroop tempArmy = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(tabUnitAttribute.DBSaveId);
                        autoAttackLv1 = tempArmy.m_autoskillLv[0];
                        autoAttackLv2 = tempArmy.m_autoskillLv[1];
                        if (tempArmy.GetMySelfEffectModelId() > 0)
                        {
                            ArmyPersonnelID1 = tempArmy.m_commondskillLv[0];
                        }
                    }
                }
                else
                {
                    if (m_unit_1.autoSkillLvList.Count > 0)
                    {
                        autoAttackLv1 = m_unit_1.autoSkillLvList[0];
                    }
                    if (m_unit_1.autoSkillLvList.Count > 1)
                    {
                        autoAttackLv2 = m_unit_1.autoSkillLvList[1];
                    }
                    if (m_unit_1.commondSkillLvList.Count > 0)
                    {
                        ArmyPersonnelID1 = m_unit_1.commondSkillLvList[0];
                    }
                }
                if (IsMySelf())
                {
                    Tab_UnitAttribute tabUnitAttribute = TableManager.GetUnitAttributeByID(m_unit_2.unitId);
                    if (tabUnitAttribute != null)
                    {
                        NwArmyTroop tempArmy = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(tabUnitAttribute.DBSaveId);
                        autoAttackLv3 = tempArmy.m_autoskillLv[0];
                        autoAttackLv4 = tempArmy.m_autoskillLv[1];
                        if (tempArmy.GetMySelfEffectModelId() > 0)
                        {
                            ArmyPersonnelID2 = tempArmy.m_commondskillLv[0];
                        }
                    }
                }
                else
                {
                    if (m_unit_2.autoSkillLvList.Count > 0)
                    {
                        autoAttackLv3 = m_unit_2.autoSkillLvList[0];
                    }
                    if (m_unit_2.autoSkillLvList.Count > 1)
                    {
                        autoAttackLv4 = m_unit_2.autoSkillLvList[1];
                    }
                    if (m_unit_2.commondSkillLvList.Count > 0)
                    {
                        ArmyPersonnelID2 = m_unit_2.commondSkillLvList[0];
                    }
                }
                // Each auto skill adds (level - 1) times its weight and the command value adds its
                // own weight, per troop. Both slots are weighted by their counts, divided by total
                // troops plus 1, and then 1 is added. With all levels at 1 and command values at
                // 0, the factor is exactly 1.
                float FinalArmySkill = (((autoAttackLv1 - 1) * powerSoliderAp + (autoAttackLv2 - 1) * powerSoliderAps + ArmyPersonnelID1 * powerHeroPower) * m_unit_1.unitCount + ((autoAttackLv3 - 1) * powerSoliderAp + (autoAttackLv4 - 1) * powerSoliderAps + ArmyPersonnelID2 * powerHeroPower) * m_unit_2.unitCount)
                    / (totalCount + 1) + 1;

                // Each equipped item adds 1 plus its refine count times powerBase percent, and the
                // sum is divided by 5. Five unrefined items give 1.0, while a hero with no
                // equipment gives 0 and so a final power of 0.
                float FinalEquipF = 0;
                for (int i = 0; i < m_newHero.equipList.Count; i++)
                {
                    FinalEquipF += 1 + m_newHero.equipList[i].refineTime * powerBase / 100f;
                }
                FinalEquipF /= 5f;
                finalPower = (int)(((heroPowLv + HeroAutoSkillNum + heroForceSkill) * ArmyRandomNumber * HeroPowerRatio * FinalManyF +
                        (armyPowLv + ArmyPowLvPowerRatio + heroOverFlowRocket) * maxOverForce * ArmyNumPowerRatio * TroopRatio * FinalArmySkill) * FinalEquipF);
            }


            return finalPower;
        }

        //获取战斗地图配表
        public string GetArmyConstitution()
        {
            // Joins with "+" the DBSaveIds of the slots that have an attribute row and at least
            // one active troop. Ids 3 and 7 give "3+7", only slot 2 gives "7", and neither gives
            // an empty string.
            string levelUnitName = string.Empty;
            Tab_UnitAttribute tabUnitAttrubiteT1 = TableManager.GetUnitAttributeByID(m_unit_1.unitId);
            if (null != tabUnitAttrubiteT1 && m_unit_1.unitCount > 0)
            {
                levelUnitName += tabUnitAttrubiteT1.DBSaveId;
            }
            Tab_UnitAttribute tabUnitAttrubiteT2 = TableManager.GetUnitAttributeByID(m_unit_2.unitId);
            if (null != tabUnitAttrubiteT2 && m_unit_2.unitCount > 0)
            {
                if (string.IsNullOrEmpty(levelUnitName) == false)
                {
                    levelUnitName += "+";
                }
                levelUnitName += tabUnitAttrubiteT2.DBSaveId;
            }
            return levelUnitName;
        }

        //获取军队的兵种
        public int GetArmyType()
        {
            // Reports only slot 0's army type; slot 1's type is not consulted.
            return (int)(m_unit_1.armyType);
        }

        //判断是否为Boss军队
        public bool HasBoss()
        {
			// && binds tighter than ||, so this reads as: the hero is present and a boss, or slot
			// 0 is a boss with troops, or slot 1 is a boss with troops. A null hero alone does not
			// stop the slot checks.
			if( m_newHero != null && GlobalFunction.IsBoss(m_newHero.UnitId)  || (GlobalFunction.IsBoss(m_unit_1.unitId) && m_unit_1.unitCount > 0)
                || (GlobalFunction.IsBoss(m_unit_2.unitId) && m_unit_2.unitCount > 0))
            {
                return true;
            }
            return false;
        }
        //判断是否为雷霆讨伐的Boss,这个方法过滤了hero的boss标记
        public bool HasBossForRaidBoss()
        {
            // Checks only the two slot unit ids, ignoring both the hero and whether the slots hold
            // any troops.
            return GlobalFunction.IsBoss(m_unit_1.unitId) || GlobalFunction.IsBoss(m_unit_2.unitId);
        }

        public bool IsNpcArmy()
        {
            // True if slot 0, slot 1 or the hero has an attribute row with IsNpc above zero. Ids
            // without a row count as non-NPC, and troop counts are not checked.
            int army1UnitId = m_unit_1.unitId;
            int army2UnitId = m_unit_2.unitId;
            Tab_UnitAttribute tabUnitAttribute1 = TableManager.GetUnitAttributeByID(army1UnitId);
            Tab_UnitAttribute tabUnitAttribute2 = TableManager.GetUnitAttributeByID(army2UnitId);
            Tab_UnitAttribute tabUnitAttribute3 = TableManager.GetUnitAttributeByID(m_newHero.UnitId);
            if (tabUnitAttribute1 != null && tabUnitAttribute1.IsNpc > 0)
            {
                return true;
            }
            else if (tabUnitAttribute2 != null && tabUnitAttribute2.IsNpc > 0)
            {
                return true;
            }
			else if(tabUnitAttribute3 != null && tabUnitAttribute3.IsNpc > 0)
			{return true;}
			 
			return false;
        }
        #region extension
        public bool IsInRout()
        {
            // REORGANIZE alone does not count; only ROUT, REORGANIZE_OR_ROUT or the HasRout flag
            // do.
            return this.HasRout ||  ArmyState == State.ROUT || ArmyState == State.REORGANIZE_OR_ROUT;
        }

        /// <summary>
        /// 是不是玩家自己的部队
        /// </summary>
        /// <returns></returns>
        public bool IsMySelf()
        {
            // Ownership is decided by player name alone, compared with the local player's name.
            return PlayerName == SlgManager.GetMySelfName();
        }
        #endregion

        #region restless servers data define
        /// <summary>
        /// Filled by InitLadderArmy, or by FromSFSObject when its key is present. It starts as an
        /// empty instance so FromSFSObject can fill it in place.
        /// </summary>
        public ServerLadderData m_serverLadderData = new ServerLadderData();
        #endregion
    }

    [System.Serializable]
    public class NwSlgArmyHero
    {
        public short m_hero_id;
        public int m_vipLevel;
        public short m_leadership = 200;
        public short m_sp_max = 50;
        public string m_hero_name = "Hero";
        public string m_uuid = string.Empty;

        public void Clone(NwSlgArmyHero hero)
        {
            this.m_hero_id = hero.m_hero_id;
            this.m_leadership = hero.m_leadership;
            this.m_sp_max = hero.m_sp_max;
            this.m_hero_name = hero.m_hero_name;
            this.m_uuid = hero.m_uuid;
            this.m_vipLevel = hero.m_vipLevel;
        }

		/// <summary>
		/// Uses the same key set that FromSFSObject reads back; leadership and SP max travel as
		/// shorts.
		/// </summary>
		public ISFSObject ToSFSObject()
        {
            ISFSObject obj = new SFSObject();
            obj.PutShort("id", m_hero_id);
            obj.PutShort("ls", m_leadership);
            obj.PutShort("spMax", m_sp_max);
            obj.PutUtfString("name", m_hero_name);
            obj.PutUtfString("uuid", m_uuid);
            obj.PutInt("vipLevel", m_vipLevel);

            return obj;
        }

        public void FromSFSObject(ISFSObject data)
        {
            m_hero_id = data.GetShort("id");
            m_leadership = data.GetShort("ls");
            m_sp_max = data.GetShort("spMax");
            m_hero_name = data.GetUtfString("name");
            m_uuid = data.GetUtfString("uuid");
            m_vipLevel = data.GetInt("vipLevel");
            // When the received uuid is the local player's or is empty, the received name is
            // replaced by the local player's nickname.
            if (m_uuid.Equals(LobbyNetworkManager.playerInfo.GetUUID()) || string.IsNullOrEmpty(m_uuid))
            {
                m_hero_name = LobbyNetworkManager.playerInfo.GetNickName();
            }
        }
    }

    [System.Serializable]
    public class NwSlgArmyUnit
    {
        public byte unitIndex;
        public int unitId = 0;
        /// <summary>
        /// The counts live in EncodeIntValue wrappers; every access goes through the unitCount and
        /// hurtCount properties, which read and write IntValue.
        /// </summary>
        private EncodeIntValue UnitCount = new EncodeIntValue(0);
        private EncodeIntValue HurtCount = new EncodeIntValue(0);
        public int unitCount { get { return UnitCount.IntValue; } set { UnitCount.IntValue = value; } }
        public int hurtCount { get { return HurtCount.IntValue; } set { HurtCount.IntValue = value; } }
        public int hurtVipCount = 0;
        public int unitExLv1 = 0;
        public int unitExLv2 = 0;
        public int powLv = 0;
        public int itemCommondId = 0;
        public int itemSacristyId = 0;//神器Id
        public int itemSacristyCount = 0;//神器数量
        public int model = 0;

        public int armyType = 0;
        public List<int> autoSkillList = new List<int>();
        public List<int> autoSkillLvList = new List<int>();
        public List<int> autoSkillItemIdList = new List<int>();
        public List<int> commondSkillList = new List<int>();
        public List<int> commondSkillLvList = new List<int>();
        public List<int> passiveSkillList = new List<int>();
        public List<int> passiveSkillLvList = new List<int>();

        /// <summary>
        /// True for the local player's own and allied army types; every other type, NPC included,
        /// gives false.
        /// </summary>
        public bool IsMySelfArmy()
        {
            if (this.armyType == (int)Global.ArmyType.MySelf ||
                this.armyType == (int)Global.ArmyType.TYPE_MY_ALLIED_ARMY)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
		public bool IsEnemyArmy()
		{
			if (this.armyType == (int)Global.ArmyType.Enemy)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
        /// <summary>
        /// Rebuilds both lists from paired inputs. lvList must be at least as long as idList, and
        /// extra levels are ignored. The values are copied, so later changes to the input lists do
        /// not reach this unit.
        /// </summary>
        public void SetAutoSkillList(List<int> idList, List<int> lvList)
        {
            autoSkillList.Clear();
            autoSkillLvList.Clear();
            for (int i = 0; i < idList.Count; i++)
            {
                autoSkillList.Add(idList[i]);
                autoSkillLvList.Add(lvList[i]);
            }
        }

        public void SetCommondSkill(List<int> idList, List<int> lvList)
        {
            commondSkillList.Clear();
            commondSkillLvList.Clear();
            for (int i = 0; i < idList.Count; i++)
            {
                commondSkillList.Add(idList[i]);
                commondSkillLvList.Add(lvList[i]);
            }
        }

        public void SetPassiveSkillList(List<int> idList, List<int> lvList)
        {
            passiveSkillList.Clear();
            passiveSkillLvList.Clear();
            for (int i = 0; i < idList.Count; i++)
            {
                passiveSkillList.Add(idList[i]);
                passiveSkillLvList.Add(lvList[i]);
            }
        }

        public List<int> GetAutoSkillList()
        {
            return autoSkillList;
        }

        public List<int> GetAutoSkillLvList()
        {
            return autoSkillLvList;
        }

        public List<int> GetCommondSkill()
        {
            return commondSkillList;
        }

        public List<int> GetCommondSkillLv()
        {
            return commondSkillLvList;
        }

        public List<int> GetPassiveSkillList()
        {
            return passiveSkillList;
        }

        public List<int> GetPassiveSkillLvList()
        {
            return passiveSkillLvList;
        }

        #region extensions

        /// <summary>
        /// Skill arrays are written only for Enemy armies; for other types, the null checks in
        /// FromSFSObject leave the lists empty. unitExLv1 and unitExLv2 are not sent.
        /// </summary>
        public ISFSObject ToSFSObject()
        {
            ISFSObject obj = new SFSObject();
            obj.PutByte("uindex", unitIndex);
            obj.PutInt("uid", unitId);
            obj.PutInt("uc", unitCount);
            obj.PutInt("hc", hurtCount);
            obj.PutInt("hvc", hurtVipCount);
            obj.PutInt("pow", powLv);
            obj.PutInt("type", armyType);
            obj.PutInt("itemCommondId", itemCommondId);
            obj.PutInt("itemSacristyId", itemSacristyId);
            obj.PutInt("itemSacristyCount", itemSacristyCount);
            obj.PutInt("model", model);
            if (armyType == (int)Global.ArmyType.Enemy)//敌方军队
            {
                obj.PutIntArray("autoSkill", autoSkillList.ToArray());
                obj.PutIntArray("autoSkilllV", autoSkillLvList.ToArray());
                obj.PutIntArray("commondSkill", commondSkillList.ToArray());
                obj.PutIntArray("commondSkilllV", commondSkillLvList.ToArray());
                obj.PutIntArray("passiveSkill", passiveSkillList.ToArray());
                obj.PutIntArray("passiveSkilllV", passiveSkillLvList.ToArray());
            }
            return obj;
        }

        public void FromSFSObject(ISFSObject data)
        {
            unitIndex = data.GetByte("uindex");
            unitId = data.GetInt("uid");
            unitCount = data.GetInt("uc");
            hurtCount = data.GetInt("hc");
            hurtVipCount = data.GetInt("hvc");
            powLv = data.GetInt("pow");
            armyType = data.GetInt("type");
            itemCommondId = data.GetInt("itemCommondId");
            itemSacristyId = data.GetInt("itemSacristyId");
            itemSacristyCount = data.GetInt("itemSacristyCount");
            model = data.GetInt("model");

            // All six skill lists are cleared before reading, so skills from an earlier payload
            // never survive. Each array that comes back null leaves its list empty.
            autoSkillList.Clear();
            autoSkillLvList.Clear();
            commondSkillList.Clear();
            commondSkillLvList.Clear();
            passiveSkillList.Clear();
            passiveSkillLvList.Clear();
            int[] tempSkill = data.GetIntArray("autoSkill");
            if (tempSkill != null)
            {
                for (int i = 0; i < tempSkill.Length; i++)
                {
                    autoSkillList.Add(tempSkill[i]);
                }
            }
            tempSkill = data.GetIntArray("autoSkilllV");
            if (tempSkill != null)
            {
                for (int i = 0; i < tempSkill.Length; i++)
                {
                    autoSkillLvList.Add(tempSkill[i]);
                }
            }
            tempSkill = data.GetIntArray("commondSkill");
            if (tempSkill != null)
            {
                for (int i = 0; i < tempSkill.Length; i++)
                {
                    commondSkillList.Add(tempSkill[i]);
                }
            }
            tempSkill = data.GetIntArray("commondSkilllV");
            if (tempSkill != null)
            {
                for (int i = 0; i < tempSkill.Length; i++)
                {
                    commondSkillLvList.Add(tempSkill[i]);
                }
            }
            tempSkill = data.GetIntArray("passiveSkill");
            if (tempSkill != null)
            {
                for (int i = 0; i < tempSkill.Length; i++)
                {
                    passiveSkillList.Add(tempSkill[i]);
                }
            }
            tempSkill = data.GetIntArray("passiveSkilllV");
            if (tempSkill != null)
            {
                for (int i = 0; i < tempSkill.Length; i++)
                {
                    passiveSkillLvList.Add(tempSkill[i]);
                }
            }
        }

        /// <summary>
        /// unitIndex, powLv and model keep their current values, while the skill lists are copied
        /// by value through the Set methods.
        /// </summary>
        public void Clone(NwSlgArmyUnit unit)
        {
            this.unitId = unit.unitId;
            this.unitExLv1 = unit.unitExLv1;
            this.unitExLv2 = unit.unitExLv2;
            this.unitCount = unit.unitCount;
            this.hurtCount = unit.hurtCount;
            this.hurtVipCount = unit.hurtVipCount;
            this.itemCommondId = unit.itemCommondId;
            this.itemSacristyId = unit.itemSacristyId;
            this.itemSacristyCount = unit.itemSacristyCount;
            this.armyType = unit.armyType;

            this.SetAutoSkillList(unit.autoSkillList, unit.autoSkillLvList);
            this.SetCommondSkill(unit.commondSkillList, unit.commondSkillLvList);
            this.SetPassiveSkillList(unit.passiveSkillList, unit.passiveSkillLvList);
        }

        //修复伤兵，num表示数量
        public void ResumeHurtArmy(short num, int maxCount)
        {
            // Wounded troops move to active up to num; when fewer are wounded, all of them move.
            // The cap then applies only within this branch. For example, 50 active, 30 wounded,
            // num 40 and cap 60 move 30, giving 80 active, which is cut to 60 with 0 wounded, so
            // the 20 above the cap are kept nowhere.
            if (this.hurtCount > 0)
            {
                if (this.hurtCount >= num)
                {
                    this.hurtCount -= num;
                    this.unitCount += num;
                }
                else
                {
                    num = (short)this.hurtCount;
                    this.hurtCount -= num;
                    this.unitCount += num;
                }

                if (unitCount >= maxCount)
                {
                    unitCount = (short)maxCount;
                }
            }
        }
        #endregion
    }

    public class PlayerAchievement
    {
        public List<int> doing;
        public List<int> done;
        public Dictionary<int, int> dyndata;
		public PlayerAchievement()
		{
			doing = new List<int>();
			done = new List<int>();
			dyndata = new Dictionary<int, int>();
		}
		
        /// <summary>
        /// A shared instance is created on the first read of Inst and reused afterwards. The public
        /// constructor still allows separate instances.
        /// </summary>
        private static PlayerAchievement inst = null;
        public static PlayerAchievement Inst
        {
            get
            {
                if (inst == null)
                    inst = new PlayerAchievement();
                return inst;
            }
        }

        /// <summary>
        /// Replaces the doing and done lists from the int arrays of the same names, so both arrays
        /// must be present. dyndata is a comma-separated list of key,value pairs, such as
        /// "4,10,9,2" giving keys 4 and 9. It needs an even count of integers and unique keys,
        /// because Dictionary.Add throws on a repeated key.
        /// </summary>
        public void FromSFSObject(ISFSObject data)
        {
            int[] doneTemp = data.GetIntArray("doing");
            doing.Clear();
            for (int i = 0; i < doneTemp.Length; i++)
            {
                doing.Add(doneTemp[i]);
            }
            int[] doingTemp = data.GetIntArray("done");
            done.Clear();
            for (int i = 0; i < doingTemp.Length; i++)
            {
                done.Add(doingTemp[i]);
            }
            dyndata.Clear();
            string dynstr = data.GetUtfString("dyndata");
            if (!dynstr.Equals(string.Empty))
            {
                string[] dyndataTemp = dynstr.Split(',');
                for (int i = 0; i < dyndataTemp.Length; i += 2)
                {
                    int key = int.Parse(dyndataTemp[i]);
                    int val = int.Parse(dyndataTemp[i + 1]);
                    dyndata.Add(key, val);
                }
            }
        }

        /// <summary>
        /// An id still in progress counts as finished too: the result is true when the id appears
        /// in either doing or done.
        /// </summary>
        public bool IsFinishedAchievement(int id)
        {
            if (doing.Contains(id)
                || done.Contains(id))
            {
                return true;
            }
            return false;
        }
    }
