/*
 * Scene-wide holder that creates one TeamAi for each side at Start, setting its flag before
 * entering AutoLoop, and ticks every team AI each frame. Active is assigned in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamAiManager : MonoBehaviour {

	public static TeamAiManager Active = null;

	public List<TeamAi> m_teamAiList = new List<TeamAi>();

	void Awake() {
		Active = this;
	}

	// Use this for initialization
	void Start () {
		TeamAi myselfTeamAi = new TeamAi();
		myselfTeamAi.m_currFlag = TeamFlag.Myself;
		myselfTeamAi.EnterAiMode(TeamAiMode.AutoLoop);
		m_teamAiList.Add(myselfTeamAi);

		TeamAi enemyTeamAi = new TeamAi();
		enemyTeamAi.m_currFlag = TeamFlag.Enemy;
		enemyTeamAi.EnterAiMode(TeamAiMode.AutoLoop);
		m_teamAiList.Add(enemyTeamAi);
	}
	
	// Update is called once per frame
	void Update () {
		foreach (TeamAi teamAi in m_teamAiList) {
			teamAi.Update();
		}
	}
}
