/*
 * Decides, for one side, when to cast a command skill and which one to cast. In AutoLoop mode,
 * Update drives a polled state machine. Init first builds per-skill scoring data against the
 * opposing troop. SpCheck, CooldownCheck and ExistNumberCheck then gate in turn, each with a retry
 * delay. SkillSelect scores every listed skill, and TryCast attempts the cast before the loop
 * returns to SpCheck. m_currFlag must be set before EnterAiMode, because it decides which side's
 * troop data is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamAi {

	public enum State {
		Init = 0,
		Waiting,
		SpCheck,
		CooldownCheck,
		ExistNumberCheck,
		SkillSelect,
		TryCast,
	}

	public TeamAiMode m_currMode = TeamAiMode.None;
	public TeamFlag m_currFlag = TeamFlag.None;

	public State m_state = State.Waiting;
	public TroopData m_troopData;
	public float m_waitTimer;

	public class SkillInfo {
		public float PowerFactor;
		public Dictionary<int, float> ClassFactors = new Dictionary<int, float>();
	}
	/// <summary>
	/// Scoring data is keyed by command skill id and rebuilt by Init; ClassFactors maps each
	/// opposing unit-map key to that unit's defense against the skill's attack type.
	/// </summary>
	public Dictionary<int, SkillInfo> m_skillInfo = new Dictionary<int, SkillInfo>();

	public SkillPointer m_skillPointer = new SkillPointer();
	public float m_tryCastCount;

	public int m_currentSkillId;

	/// <summary>
	/// This is the base retry delay: a failed SP check waits 3 seconds, and every other failed
	/// check or cast waits 1 second.
	/// </summary>
	private float WAIT_TIME = 4f;

	public void SetState(State state) {
		m_state = state;

		// Entering a check or cast state clears the timer so that the first check runs on the next
		// update; other states keep the timer as it was.
		switch (state) {
			case State.SpCheck:
			case State.CooldownCheck:
			case State.ExistNumberCheck:
				m_waitTimer = 0f;
				break;
			case State.TryCast:
				m_waitTimer = 0f;
				m_tryCastCount = 0f;
				break;
		}
	}

	public void EnterAiMode(TeamAiMode mode) {
		EndAiMode(m_currMode);

		m_currMode = mode;
		BeginAiMode(m_currMode);
	}

	void BeginAiMode(TeamAiMode mode) {
		m_currentSkillId = 0;

		// This switches on m_currMode, which EnterAiMode has already set to the same value as
		// mode.
		switch (m_currMode) {
			case TeamAiMode.AutoLoop:
				BeginAiMode_AutoLoop();
				break;
		}
	}

	void EndAiMode(TeamAiMode mode) {
		switch (m_currMode) {
			case TeamAiMode.AutoLoop:
				break;
		}
	}

	public void Update() {
		// Nothing runs, and no timer counts down, unless the battle is in its BeginFight state.
		if (BattleProcess.Active.m_currState != BattleProcess.BattleState.BeginFight) {
			return;
		}

		switch (m_currMode) {
			case TeamAiMode.AutoLoop:
				Update_AutoLoop();
				break;
		}
	}

	void Init() {
		// 初始化任务技能列表数据
		int commandSkillNumber = GetCommandSkillNumber();

		// The count includes list entries with id 0, and with only one entry m_skillInfo is not
		// rebuilt, so SelectSkill uses its default factors.
		if (commandSkillNumber > 1) {
			// 清空任务技能表
			m_skillInfo.Clear();

			// 获得对方军队信息
			TroopData enemyTroopData = null;
			switch (m_currFlag) {
				case TeamFlag.Myself:
					enemyTroopData = TroopInfo.GetEnemyTroopData();
					break;
				case TeamFlag.Enemy:
					enemyTroopData = TroopInfo.GetMyselfTroopData();
					break;
			}

			// m_skillInfo has already been cleared at this point, so without opposing data every
			// skill is scored with the defaults.
			if (enemyTroopData == null) {
				return;
			}

			// 扫描自己每个存在单位的技能列表
			foreach (var pair in m_troopData.m_ArmyUnitMap) {
				if (pair.Value.num > 0) {
					for (int i = 0; i < pair.Value.commandSkillIdList.Count; i++) {
						if (pair.Value.commandSkillIdList[i] == 0) {
							continue;
						}

						SkillInfo info = new SkillInfo();

						// 从数据库中获得技能数据
						VelbeRio.Table.Tab_Skill skill = VelbeRio.Table.TableManager.GetSkillByID(pair.Value.commandSkillIdList[i]);
						// A skill missing from the table counts as rank 1. The power factor is 10,
						// plus 15 per rank above 1, plus the skill level: rank 1 at level 3 gives
						// 13, and rank 3 at level 2 gives 42.
						int skillRank = 1;
						if (skill != null){
							skillRank = skill.SkillRank;
						}
						//计算伤害系数
						info.PowerFactor = 10 + (skillRank - 1) * 15 + pair.Value.commandSkillLvList[i];

						// 获得自己的兵种类型
						var publicAttribute = GetPublicAttribute(pair.Value.id);
						if (publicAttribute != null) {
							// Attack types 1, 2 and 3 select the melee, ranged or magic defense of
							// each opposing unit. Any other type, or an own unit without public
							// attributes, leaves ClassFactors empty, and an opposing unit without
							// attributes gets defense 0.
							switch (publicAttribute.AtkAttribute) {
								case 1:
									//近战
									foreach (var enemyUnitPair in enemyTroopData.m_ArmyUnitMap) {
										var enemyPublicAttribute = GetPublicAttribute(enemyUnitPair.Value.id);
										int dvalue = 0;
										if (enemyPublicAttribute != null) {
											dvalue = enemyPublicAttribute.DefPhyMelee;
										}
										info.ClassFactors.Add(enemyUnitPair.Key, dvalue);
									}
									break;
								case 2:
									//远程
									foreach (var enemyUnitPair in enemyTroopData.m_ArmyUnitMap) {
										var enemyPublicAttribute = GetPublicAttribute(enemyUnitPair.Value.id);
										int dvalue = 0;
										if (enemyPublicAttribute != null) {
											dvalue = enemyPublicAttribute.DefPhyRange;
										}
										info.ClassFactors.Add(enemyUnitPair.Key, dvalue);
									}
									break;
								case 3:
									//法术
									foreach (var enemyUnitPair in enemyTroopData.m_ArmyUnitMap) {
										var enemyPublicAttribute = GetPublicAttribute(enemyUnitPair.Value.id);
										int dvalue = 0;
										if (enemyPublicAttribute != null) {
											dvalue = enemyPublicAttribute.DefMagic;
										}
										info.ClassFactors.Add(enemyUnitPair.Key, dvalue);
									}
									break;
							}
						}

						// If two units list the same skill id, the later unit's entry is kept.
						m_skillInfo[pair.Value.commandSkillIdList[i]] = info;
					}
				}
			}
		}
	}

	int GetCommandSkillNumber() {
		int ret = 0;
		foreach (var pair in m_troopData.m_ArmyUnitMap) {
			if (pair.Value.num > 0) {
				ret += pair.Value.commandSkillIdList.Count;
			}
		}

		return ret;
	}

	VelbeRio.Table.Tab_PublicAttribute GetPublicAttribute(int unitAttributeId) {
		// An unknown unit attribute falls back to public attribute id 0 for the second lookup.
		var unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitAttributeId);
		int publicAttributeId = 0;
		if (unitAttribute != null) {
			publicAttributeId = unitAttribute.PublicAttribute;
		}
		VelbeRio.Table.Tab_PublicAttribute publicAttribute = VelbeRio.Table.TableManager.GetPublicAttributeByID(publicAttributeId);
		return publicAttribute;
	}

	int GetAvailableSkillNumber() {
		int ret = 0;

		// Unlike the other counters, this one includes units with zero members, and a skill listed
		// by two units is counted twice.
		foreach (var pair in m_troopData.m_ArmyUnitMap) {
			for (int i = 0; i < pair.Value.commandSkillIdList.Count; i++) {
				if (SpEnough(pair.Value.commandSkillIdList[i])) {
					ret ++;
				}
			}
		}

		return ret;
	}

	bool SpEnough(int skillId) {
		VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(skillId);
		if (skillData != null && skillData.Cost <= m_troopData.CurSp) {
			return true;
		}

		return false;
	}

	bool CheckCoolDownReady() {
		return TroopInfo.commandSkillCD <= 0f;
	}

	bool CheckExistNumber() {
		// Without an active scene, or with flag None, the result is false.
		if (BattleScene.Active) {
			List<Actor> myselfActors = null;
			switch (m_currFlag) {
				case TeamFlag.Myself:
					myselfActors = BattleScene.Active.MyselfActors;
					break;
				case TeamFlag.Enemy:
					myselfActors = BattleScene.Active.EnemyActors;
					break;
			}

			if (myselfActors != null) {
				int notMarchingNumber = 0;
				for (int i = 0; i < myselfActors.Count; i ++) {
					if ((myselfActors[i].m_aiManager.m_currentState.m_behaviour is AiMarch)) {
						continue;
					}
					notMarchingNumber ++;
				}

				// Units whose current behaviour is AiMarch are not counted. The check passes when
				// more than 6 units, or more than 80% of them, are not marching: with 5 units all
				// 5 are needed, while with 10 units 7 are enough.
				if (notMarchingNumber > 6 || notMarchingNumber > myselfActors.Count * 0.8f) {
					return true;
				}
			}
		}

		return false;
	}
		
	int SelectSkill() {
		// 获得敌军
		TroopData enemyTroopData = null;
		switch (m_currFlag) {
			case TeamFlag.Myself:
				enemyTroopData = TroopInfo.GetEnemyTroopData();
				break;
			case TeamFlag.Enemy:
				enemyTroopData = TroopInfo.GetMyselfTroopData();
				break;
		}
		if (enemyTroopData == null) {
			return 0;
		}

		Dictionary<int, float> enemyClassNumbers = new Dictionary<int, float>();
		foreach (var enemyUnitPair in enemyTroopData.m_ArmyUnitMap) {
			enemyClassNumbers.Add(enemyUnitPair.Key, enemyUnitPair.Value.num);
		}

		// 分析所有可释放的技能ID
		Dictionary<int, float> skillRevalue = new Dictionary<int, float>();
		foreach (var pair in m_troopData.m_ArmyUnitMap) {
			if (pair.Value.num > 0) {
				for (int i = 0; i < pair.Value.commandSkillIdList.Count; i++) {
					float baseValue = 0;
					float totalNumber = 0;
					float classFactor = 1;
					if (m_skillInfo.ContainsKey(pair.Value.commandSkillIdList[i])) {
						foreach (var factorPair in m_skillInfo[pair.Value.commandSkillIdList[i]].ClassFactors) {
							// This is a weighted average of (100 - defense) over opposing units by
							// head count: defenses 20 and 60 with 10 and 30 units give (800 +
							// 1200) / 40 = 50. With no skill info or no opposing units, the factor
							// stays 1.
							baseValue += (100f - factorPair.Value) * enemyClassNumbers[factorPair.Key];
							totalNumber += enemyClassNumbers[factorPair.Key];
						}
						if (totalNumber > 0) {
							classFactor = baseValue / totalNumber;
						}
					}

					// The score grows linearly with member count; spFactor is the hero's current
					// SP over the skill cost, and a random factor between 0.8 and 1.2 varies the
					// result.
					float numFactor = pair.Value.num / 3f;
					float spFactor = 1f;
					VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(pair.Value.commandSkillIdList[i]);
					if (skillData != null) {
						spFactor = m_troopData.heroData.CurSp / skillData.Cost;
					}
					float random = Random.Range(0.8f, 1.2f);
					// A power factor of 11 is used for skills that Init did not record.
					float powerFactor = 11f;
					if (m_skillInfo.ContainsKey(pair.Value.commandSkillIdList[i])) {
						powerFactor = m_skillInfo[pair.Value.commandSkillIdList[i]].PowerFactor;
					}

					float value = classFactor * numFactor * spFactor * random * powerFactor;

					if (!skillRevalue.ContainsKey(pair.Value.commandSkillIdList[i])) {
						skillRevalue.Add(pair.Value.commandSkillIdList[i], value);
					}
					else {
						// A skill listed by several units keeps the score of the last unit
						// scanned.
						skillRevalue[pair.Value.commandSkillIdList[i]] = value;
					}
				}
			}
		}

		// 挑选最佳的技能ID
		int bestSkillId = 0;
		foreach (var pair in skillRevalue) {
			// The highest score wins; 0 is returned when nothing was scored or no opposing data
			// exists.
			if (bestSkillId == 0 || pair.Value > skillRevalue[bestSkillId]) {
				bestSkillId = pair.Key;
			}
		}

		return bestSkillId;
	}
		
	void BeginAiMode_AutoLoop() {
		string tag = "";
		// With flag None, m_troopData is left unchanged.
		switch (m_currFlag) {
			case TeamFlag.Myself:
				tag = Global.TAG_MYSELF;
				m_troopData = TroopInfo.GetMyselfTroopData();
				break;
			case TeamFlag.Enemy:
				tag = Global.TAG_ENEMY;
				m_troopData = TroopInfo.GetEnemyTroopData();
				break;
		}

		// With no command skills the AI stays in Waiting, which Update_AutoLoop never leaves;
		// otherwise Init runs on the next update.
		int commandSkillNumber = GetCommandSkillNumber();

		if (commandSkillNumber <= 0) {
			SetState(State.Waiting);
		}
		else {
			SetState(State.Init);
		}
	}

	void Update_AutoLoop() {
		switch (m_state) {
			case State.Init:
				Init();
				SetState(State.SpCheck);
				break;
			case State.Waiting:
				break;
			case State.SpCheck:
				// Each gate counts its timer down and runs its check once the timer reaches zero.
				// A failed check re-arms the delay and stays in the gate, and a passed check moves
				// to the next gate.
				if (m_waitTimer > 0f) {
					m_waitTimer -= Time.deltaTime;
				}
				if (m_waitTimer <= 0f) {
					m_waitTimer = 0f;

					int availableSkillNumber = GetAvailableSkillNumber();
					if (availableSkillNumber > 0) {
						SetState(State.CooldownCheck);
					}
					else {
						m_waitTimer = WAIT_TIME * 0.75f;
					}
				}
				break;
			case State.CooldownCheck:
				if (m_waitTimer > 0f) {
					m_waitTimer -= Time.deltaTime;
				}
				if (m_waitTimer <= 0f) {
					m_waitTimer = 0f;

					if (CheckCoolDownReady()) {
						SetState(State.ExistNumberCheck);
					}
					else {
						m_waitTimer = WAIT_TIME * 0.25f;
					}
				}
				break;
			case State.ExistNumberCheck:
				if (m_waitTimer > 0f) {
					m_waitTimer -= Time.deltaTime;
				}
				if (m_waitTimer <= 0f) {
					m_waitTimer = 0f;

					if (CheckExistNumber()) {
						SetState(State.SkillSelect);
					}
					else {
						m_waitTimer = WAIT_TIME * 0.25f;
					}
				}
				break;
			case State.SkillSelect:
				// Selection completes within a single update, and finding no usable skill sends
				// the loop back to SpCheck.
				m_currentSkillId = SelectSkill();
				if (m_currentSkillId > 0) {
					SetState(State.TryCast);
				}
				else {
					SetState(State.SpCheck);
				}
				break;
			case State.TryCast:
				if (m_waitTimer > 0f) {
					m_waitTimer -= Time.deltaTime;
				}
				if (m_waitTimer <= 0f) {
					m_waitTimer = 0f;

					bool isUse = false;
					// All three gates are checked again, because time has passed since selection.
					// The first attempt runs at once and failures retry every second. The fifth
					// failure, about 4 seconds in, returns to SpCheck, and so does a successful
					// cast.
					if (SpEnough(m_currentSkillId) && CheckCoolDownReady() && CheckExistNumber()) {
						isUse = TroopInfo.UseCommandSkill(m_currentSkillId, m_currFlag);
					}

					if (!isUse) {
						m_waitTimer = (WAIT_TIME * 0.25f);
						m_tryCastCount ++;
						if (m_tryCastCount >= 5f) {
							SetState(State.SpCheck);
						}
					}
					else {
						SetState(State.SpCheck);
					}
				}
				break;
		}
	}
}
