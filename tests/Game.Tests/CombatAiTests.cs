using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Battle AI
public class CombatAiTests : CombatTest
{
	const int Melee = 7201;
	const int Target = 7202;

	public CombatAiTests()
	{
		BuildBattleScene();
	}

	static AiState State(string name, AiBehaviour behaviour, string finishedGoTo)
	{
		AiState state = new AiState();
		state.Name = name;
		state.MyBehaviour = behaviour.gameObject;
		state.FinishedGoToStateName = finishedGoTo;
		return state;
	}

	static AiStart Behaviour(string name, bool updateThreats)
	{
		AiStart start = new GameObject(name).AddComponent<AiStart>();
		start.m_isUpdateThreatList = updateThreats;
		return start;
	}

	/// <summary>
	/// The AI prefab as the inspector sets it up: a start state that, when it ends, goes to "retreat" if the
	/// actor's hit points are at most 50%, and otherwise to "attack".
	/// </summary>
	static GameObject AiPrefab(bool updateThreats)
	{
		GameObject config = new GameObject("AiStateConfig");
		AiManagerConfig managerConfig = config.AddComponent<AiManagerConfig>();
		managerConfig.GlobleStateName = "global";
		managerConfig.StartStateName = "start";

		AiState start = State("start", Behaviour("Start", updateThreats), "attack");
		AiCondition condition = new GameObject("StartCondition").AddComponent<AiCondition>();
		AiConditionData lowHp = new AiConditionData();
		lowHp.CheckConditionType = AiConditionData.ConditionType.CheckHitpoint;
		lowHp.MinHp = 0;
		lowHp.MaxHp = 50;
		condition.AiConditionDataList.Add(lowHp);
		start.m_conditionObject = condition.gameObject;
		ConditionRespond retreat = new ConditionRespond();
		retreat.m_checkedResult.Add(true); // CheckHitpointTrue
		retreat.m_goToStateName = "retreat";
		start.AddResponds(retreat);

		managerConfig.AiStateArray.Add(start);
		managerConfig.AiStateArray.Add(State("global", Behaviour("Global", false), "None"));
		managerConfig.AiStateArray.Add(State("retreat", Behaviour("Retreat", false), "None"));
		managerConfig.AiStateArray.Add(State("attack", Behaviour("Attack", false), "None"));

		GameObject prefab = new GameObject("AiManager");
		prefab.AddComponent<AiManager>().AiStateConfig = config;
		return prefab;
	}

	[Theory]
	[InlineData(400f, "retreat")]
	[InlineData(800f, "attack")]
	public void WhenTheStartStateEndsItsConditionsChooseTheNextState(float hp, string next)
	{
		Actor actor = Spawn(Melee, Global.TAG_ENEMY, Global.LAYER_ENEMY, AiPrefab(false));
		actor.HP = hp;
		AiManager ai = actor.m_aiManager;
		ai.Reset();
		Assert.Equal("start", ai.m_currentState.Name);

		ai.AiUpdate();

		Assert.Equal(next, ai.m_currentState.Name);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void HitsFromTheOtherSideRankTheAttackersByTheirTotalDamage()
	{
		Actor target = Spawn(Target, Global.TAG_ENEMY, Global.LAYER_ENEMY, AiPrefab(true));
		AiManager ai = target.m_aiManager;
		ai.Reset();
		ai.AiUpdate();
		Actor first = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		Actor second = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		Actor friend = Spawn(Melee, Global.TAG_ENEMY, Global.LAYER_ENEMY);

		Hit(first, target, "100", "0", "0", "0", "0", "0");
		Hit(second, target, "150", "0", "0", "0", "0", "0");
		Hit(friend, target, "300", "0", "0", "0", "0", "0");
		Assert.Equal(new List<Actor> { second, first }, ai.ThreatList);

		Hit(first, target, "80", "0", "0", "0", "0", "0");
		Assert.Equal(new List<Actor> { first, second }, ai.ThreatList);
		Assert.Contains(first, ai.WatchList);
		Assert.DoesNotContain(friend, ai.WatchList);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A soldier circling its target (AiBattleMove2, then "attack"); the target leaves the field, so the AI drops it, and
	// when the circle ends the behaviour ends and the AI goes on to its next state.
	[Fact]
	public void ACircleWhoseTargetHasLeftEndsAndTheNextStateFollows()
	{
		GameObject config = new GameObject("AiStateConfig");
		AiManagerConfig managerConfig = config.AddComponent<AiManagerConfig>();
		managerConfig.GlobleStateName = "global";
		managerConfig.StartStateName = "circle";
		managerConfig.AiStateArray.Add(State("circle", new GameObject("Circle").AddComponent<AiBattleMove2>(), "attack"));
		managerConfig.AiStateArray.Add(State("global", Behaviour("Global", false), "None"));
		managerConfig.AiStateArray.Add(State("attack", Behaviour("Attack", false), "None"));
		GameObject prefab = new GameObject("AiManager");
		prefab.AddComponent<AiManager>().AiStateConfig = config;
		// The soldier with its nav agent and its action and movement managers, as its art carries them (the prefabs
		// under an inactive holder); its own frame update makes its HP bar from the HUD's prefab, so it stands disabled
		// and the test runs its AI each frame as that update does.
		Actor actor = Spawn(Melee, Global.TAG_ENEMY, Global.LAYER_ENEMY, prefab);
		actor.m_navMeshAgent = actor.gameObject.AddComponent<NavMeshAgent>();
		actor.m_actionManagerPrefab = Manager<ActionManager>("ActionManager");
		actor.m_movementManagerPrefab = Manager<MovementManager>("MovementManager");
		GameObject assets = new GameObject("Assets");
		assets.SetActive(false);
		foreach (GameObject asset in new[] { prefab, actor.m_actionManagerPrefab, actor.m_movementManagerPrefab })
		{
			asset.transform.parent = assets.transform;
		}
		actor.CreateManagers();
		actor.enabled = false;
		Actor target = Spawn(Target, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		target.enabled = false;
		EngineLoop.Tick();
		AiManager ai = actor.m_aiManager;
		ai.Reset();
		ai.CUR_TARGET = target;
		ai.AiUpdate();
		Assert.Equal(MovementManager.Movement.MoveRound, actor.m_movementManager.GetMovement());

		target.gameObject.SetActive(false);
		for (int i = 0; i < 240 && ai.m_currentState.Name == "circle"; i++)
		{
			EngineLoop.Tick();
			ai.AiUpdate();
		}

		Assert.Null(ai.CUR_TARGET);
		Assert.Equal("attack", ai.m_currentState.Name);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
