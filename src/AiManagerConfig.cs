/*
 * Holds the inspector-set AI setup: the global, starting and battle-control state names, plus the
 * list of AI states.
 */
using UnityEngine;
using System.Collections.Generic;

public class AiManagerConfig : MonoBehaviour {

	public string GlobleStateName = "None State";
	public string StartStateName = "None State";
	public string BattleControlStateName = "battle_control";
	public List<AiState> AiStateArray = new List<AiState>();
}
