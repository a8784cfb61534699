using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

/// <summary>
/// Controller of an SLG map scene (own territory, raid, PvE and NvN maps). Its start loads the
/// map of the current mode into SlgManager, unless the mode holds it already (a return from a
/// battle), and binds the client footholds and armies to that data and to the map screen's
/// items; it keeps the selected army and foothold, the tutorial indicator, the path lines and
/// their arrows and the entrance effects, ticks the SLG simulation (SlgManager.Update)
/// every frame while the game is not paused, and takes the taps on the map.
/// The path line prefab holds, for one link drawn from its origin along +z over one unit, line
/// segments and "Child" groups that each hold one arrow (ClientArmyData walks this layout).
/// </summary>
public class SlgGame : MonoBehaviour
{
	public static SlgGame Active = null;

	// resource paths of the army model, the foothold number label and the army cursors
	public static string ResPlayer = "SlgRes/SlgResMode/Player";
	public static string ResNodeNum = "SlgRes/SlgResMode/NodeNum";
	public static string ResPlayerCursor = "SlgRes/SlgResMode/PlayerCursor";
	public static string ResEnemyCursor = "SlgRes/SlgResMode/EnemyCursor";

	public enum RaidEndType
	{
		ResLoot,            // the enemy has nothing left to loot
		AttackerArmyOut,    // every attacking army is wiped out
	}

	public SlgCameraControl m_SlgCameraControl = null;
	public GameObject footholdIndicatorPrefab = null;
	public GameObject linePrefab = null;
	public GameObject armyDispatchEffectPrefab = null;
	public GameObject raidEnemyEntranceEffectPrefab = null;

	public int E_cityFootholdId = 0;     // foothold of the city building
	public int E_TempLateId = 0;         // map template of this map
	public bool isStart = false;
	public bool PostPerformanceFlag = false;   // a battle show ended; release its lock and run the after-battle checks

	private const float NVN_UPDATE_DELAY = 1.0f;

	private GameObject m_footholdIndicator = null;
	private GameObject m_armyDispatchEffect = null;
	private GameObject m_raidEnemyEntranceEffect = null;
	private GameObject m_footholdRoot = null;

	private Dictionary<int, string> m_fhModelPath = new Dictionary<int, string>();
	private List<int> m_upgradeModelIds = new List<int>();
	private List<GameObject> m_fhEffectList = new List<GameObject>();

	private class PathLine
	{
		public int fromId;
		public int toId;
		public GameObject root;
	}
	private List<PathLine> m_lineList = new List<PathLine>();
	private List<GameObject> m_arrowTotalOrdered = new List<GameObject>();

	private bool m_raidEnded = false;
	private bool m_raidCountdownStarted = false;
	private float m_nvnUpdateTimer = -1f;
	private Vector2 m_tapPoint = Global.InvalidPosition;

	void Awake()
	{
		Active = this;
	}

	void Start()
	{
		if (m_SlgCameraControl == null)
		{
			m_SlgCameraControl = SlgCameraControl.Active;
		}
		// A return from a battle switches no mode, so the map that the mode holds stays.
		bool isMapLoaded = SlgManager.IsInit();
		SlgManager.Init();

		E_TempLateId = GetMapTemplateId();
		SlgManager.CUR_MAP_TEMPLET = E_TempLateId;

		if (!isMapLoaded)
		{
			LoadMap();
		}
		BindFootholds();
		CreatePathLines();
		foreach (NwSlgArmy army in SlgManager.GetArmyList())
		{
			if (army.m_clientPlayer == null)
			{
				AddNewPlayerArmy(army);
			}
		}
		if (!isMapLoaded && SlgManager.IsInSelfMode())
		{
			// my armies stand on the node the territory saved for them
			foreach (NwSlgArmy army in SlgManager.FindMySelfArmy())
			{
				if (SlgManager.FindFhDataById(army.m_NodeId) != null)
				{
					DispathArmyByFhId(army, army.m_NodeId);
				}
			}
		}
		if (SlgManager.IsInNVNMode())
		{
			SlgManager.InitNvNArmy();
		}

		NwFoothold cityFh = SlgManager.GetFhViaBuildingKind(DataTables.GameConst.CityBuildingKind);
		if (cityFh != null)
		{
			E_cityFootholdId = cityFh.m_id;
			LobbyNetworkManager.TerrCoreBuildId = cityFh.m_id;
		}
		SlgManager.InitExploreResData();
		SlgManager.InitExploreData();
		isStart = true;
		if (SlgManager.IsInSelfMode())
		{
			// the territory starts the tutorial of the player's current step
			Tutorial.CheckTutorialProgress();
		}
		if (SlgMissionManager.Active)
		{
			SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_SCENE_START, LobbyNetworkManager.playerMisc.TutorialProgress);
		}
	}

	void Update()
	{
		if (!SlgManager.IsPaused)
		{
			SlgManager.Update(Time.deltaTime);
		}

		if (PostPerformanceFlag)
		{
			PostPerformanceFlag = false;
			Tutorial.IgnoreOperation = false;
			SlgManager.CheckArmyLoss();
		}

		if (m_nvnUpdateTimer >= 0f)
		{
			m_nvnUpdateTimer -= Time.deltaTime;
			if (m_nvnUpdateTimer < 0f)
			{
				CheckUpdateNvN();
			}
		}
		UpdateTap();
	}

	/// <summary>
	/// A tap on the map, a press and release at one point (the camera drags on any move between them), off
	/// the screens, while the UI manager lets operations through and the map runs: my army is selected; a
	/// foothold takes the selected army unless it has routed, or else is selected. While a tutorial locks the
	/// map, only its focus foothold takes a tap.
	/// </summary>
	void UpdateTap()
	{
		if (GameInput.OnPressed(0))
		{
			m_tapPoint = GameInput.GetMousePoint(0);
		}
		if (!GameInput.OnReleased(0) || GameInput.GetMousePoint(0) != m_tapPoint || GlobalFunction.IsInNguiArea() || SlgManager.IsPaused
			|| (GlobalFunction.GetUIManager() && GlobalFunction.GetUIManager().IgnoreOperation))
		{
			return;
		}
		RaycastHit hit;
		Ray ray = m_SlgCameraControl.camera.ScreenPointToRay(m_tapPoint);
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, (1 << Global.LAYER_FOOT_HOLD) | (1 << Global.LAYER_PLAYER)))
		{
			ClientArmyData cArmy = hit.collider.GetComponent<ClientArmyData>();
			ClientFoothold cfh = hit.collider.GetComponent<ClientFoothold>();
			if (Tutorial.IgnoreOperation && (cfh == null || cfh.data.m_id != Tutorial.FocusOperationFootholdId))
			{
				return;
			}
			if (cArmy != null && cArmy.IsMySelf())
			{
				ProcessSelectArmy(cArmy.playerData.m_armyId);
			}
			else if (cfh != null && SlgManager.m_selectArmy != null && !SlgManager.m_selectArmy.IsInRout())
			{
				DispatchArmy(cfh.data.m_id, true);
			}
			else
			{
				SelectClientFootHold(cfh);
			}
		}
	}

	void OnDestroy()
	{
		if (Active == this)
		{
			Active = null;
		}
	}

	int GetMapTemplateId()
	{
		int mapId = 0;
		if (SlgManager.IsInPvEMode())
		{
			mapId = SlgManager.PVE_MAP_ID;
		}
		else if (SlgManager.IsInNVNMode())
		{
			mapId = SlgManager.NVN_MAP_ID;
		}
		else
		{
			return LobbyNetworkManager.playerInfo.GetTemplateId();
		}
		Tab_Map tabMap = TableManager.GetMapByID(mapId);
		return tabMap != null ? tabMap.MapTempletID : 0;
	}

	/// <summary>
	/// Fills the map of the current mode, which every mode switch left empty: the footholds (the
	/// own or the raided city, or the PvE/NvN map file), my armies and, in a raid, the defender's,
	/// and the map event listener of the mode.
	/// </summary>
	void LoadMap()
	{
		Global.FthOwnerType myForces = Global.FthOwnerType.Forces_1;
		if (SlgManager.IsInPvEMode() || SlgManager.IsInNVNMode())
		{
			myForces = (Global.FthOwnerType)SlgManager.PLAYER_FORCE_ID;
			SlgManager.InitSingleMapData(SlgManager.IsInPvEMode() ? SlgManager.PVE_MAP_ID : SlgManager.NVN_MAP_ID);
		}
		else if (SlgManager.IsInRaidMode())
		{
			myForces = Global.FthOwnerType.Forces_2;
			SlgManager.InitNetWorkMapData(LobbyNetworkManager.enemyPlayerCity.ToSFSArray());
		}
		else
		{
			SlgManager.InitNetWorkMapData(LobbyNetworkManager.playerCity.ToSFSArray());
		}
		SlgManager.SetMySelfForces(myForces);
		SlgManager.InitNetWorkArmyData(LobbyNetworkManager.playerArmy.ToSFSArray(), SlgManager.GetMySelfName(), myForces);

		if (SlgManager.IsInPvEMode())
		{
			MapFunctionLisener.RegisterPveLisener();
		}
		else if (SlgManager.IsInNVNMode())
		{
			MapFunctionLisener.RegisterNvnLisener();
		}
		else if (SlgManager.IsInRaidMode())
		{
			SlgManager.InitNetWorkArmyData(LobbyNetworkManager.enemyPlayerArmy.ToSFSArray(), LobbyNetworkManager.enemyPlayerInfo.GetNickName(), SlgManager.GetRaidEnemyForcesId());
			MapFunctionLisener.RegisterRaidLisener();
		}
		else
		{
			MapFunctionLisener.RegisterSelfLisener();
		}
	}

	#region footholds

	/// <summary>
	/// Gives every foothold of the map data a client foothold: one of the scene's with the same
	/// id, or a new one made from the model of its building.
	/// </summary>
	void BindFootholds()
	{
		Dictionary<int, ClientFoothold> sceneFootholds = new Dictionary<int, ClientFoothold>();
		if (StrategySceneMap.Active != null)
		{
			foreach (ClientFoothold cfh in StrategySceneMap.Active.m_list)
			{
				if (cfh != null)
				{
					sceneFootholds[cfh.data.m_id] = cfh;
				}
			}
		}
		foreach (NwFoothold fh in SlgManager.GetFhData())
		{
			if (fh.GetOwner() != null)
			{
				continue;
			}
			ClientFoothold cfh = null;
			if (sceneFootholds.TryGetValue(fh.m_id, out cfh))
			{
				cfh.data = fh;
				fh.SetOwner(cfh);
				AddUiItem(cfh);
			}
			else
			{
				int param;
				CreateClientFoothold(fh, Global.GetBuildResPath(fh, out param));
			}
		}
	}

	ClientFoothold CreateClientFoothold(NwFoothold fh, string modelPath)
	{
		if (string.IsNullOrEmpty(modelPath))
		{
			return null;
		}
		GameObject prefab = Resources.Load(modelPath) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("SlgGame: no foothold model " + modelPath);
			return null;
		}
		if (m_footholdRoot == null)
		{
			m_footholdRoot = new GameObject("FootholdList");
		}
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.name = "foothold_" + fh.m_id;
		obj.transform.parent = m_footholdRoot.transform;
		ClientFoothold cfh = obj.GetComponent<ClientFoothold>();
		if (cfh == null)
		{
			cfh = obj.AddComponent<ClientFoothold>();
		}
		cfh.m_obj = obj;
		cfh.data = fh;
		fh.SetOwner(cfh);
		m_fhModelPath[fh.m_id] = modelPath;
		AddUiItem(cfh);
		return cfh;
	}

	/// <summary>
	/// The map's screen, when there is one, gives the client foothold its name item.
	/// </summary>
	static void AddUiItem(ClientFoothold cfh)
	{
		if (UiSlgBaseManager.Active)
		{
			UiSlgBaseManager.Active.AddNewUiFootHoldItem(cfh);
		}
	}

	public ClientFoothold FindFhWithID(int id)
	{
		NwFoothold fh = SlgManager.FindFhDataById(id);
		return fh != null ? fh.GetOwner() : null;
	}

	public List<ClientFoothold> FindFhList()
	{
		List<ClientFoothold> list = new List<ClientFoothold>();
		foreach (NwFoothold fh in SlgManager.GetFhData())
		{
			if (fh.GetOwner() != null)
			{
				list.Add(fh.GetOwner());
			}
		}
		return list;
	}

	/// <summary>
	/// Brings the foothold's model in line with its current building. When the building needs
	/// another model, a new client foothold replaces this one, which is destroyed; the one in use
	/// afterwards is returned.
	/// </summary>
	public ClientFoothold ChangeCleintFootholdMode(ClientFoothold cfh)
	{
		if (cfh == null || SlgManager.IsNewCityMap())
		{
			return cfh;
		}
		int param;
		string modelPath = Global.GetBuildResPath(cfh.data, out param);
		string curPath = null;
		m_fhModelPath.TryGetValue(cfh.data.m_id, out curPath);
		if (string.IsNullOrEmpty(modelPath) || modelPath == curPath)
		{
			return cfh;
		}
		ClientFoothold newCfh = CreateClientFoothold(cfh.data, modelPath);
		if (newCfh == null)
		{
			return cfh;
		}
		Destroy(cfh.gameObject);
		return newCfh;
	}

	/// <summary>
	/// Colours the foothold's node after its owner.
	/// </summary>
	public void UpdateClientNodeMode(ClientFoothold cfh)
	{
		if (cfh == null)
		{
			return;
		}
		if (cfh.m_nodeObj != null)
		{
			SetColor(cfh.m_nodeObj, GetForceColor(cfh.data.m_currentOwnerType));
		}
		cfh.UpdateNvNTrigger();
	}

	public void ChangeFootholdForce(int fhId, int force, bool playAnim = false)
	{
		NwFoothold fh = SlgManager.FindFhDataById(fhId);
		if (fh == null)
		{
			return;
		}
		Global.FthOwnerType oldType = fh.m_currentOwnerType;
		Global.FthOwnerType newType = (Global.FthOwnerType)force;
		fh.m_currentOwnerType = newType;
		if (oldType != newType)
		{
			UpdateNodeLineConnectByoccupy(oldType, newType);
			foreach (SlgManageAi ai in GetManageAiList())
			{
				ai.OwnerChange(fh.m_id, oldType, newType);
			}
		}
		UpdateClientNodeMode(fh.GetOwner());
		if (playAnim && fh.GetOwner() != null)
		{
			fh.GetOwner().PlayPointAnimation();
		}
	}

	/// <summary>
	/// A foothold takes effect while it is operating and reachable.
	/// </summary>
	public bool IsEffective(NwFoothold fh)
	{
		return fh != null && fh.m_operatActive && fh.m_pathActive;
	}

	/// <summary>
	/// A boost lasts while the foothold and a linked foothold of the same owner take effect;
	/// otherwise its boost effects are removed.
	/// </summary>
	public void CheckClientBuildIsBoost(ClientFoothold cfh)
	{
		bool boosted = false;
		if (IsEffective(cfh.data))
		{
			foreach (byte linkId in cfh.data.m_linkFT)
			{
				NwFoothold link = SlgManager.FindFhDataById(linkId);
				if (link != null && link.m_currentOwnerType == cfh.data.m_currentOwnerType && IsEffective(link))
				{
					boosted = true;
					break;
				}
			}
		}
		if (!boosted)
		{
			cfh.RemoveBoostEffect();
		}
	}

	/// <summary>
	/// An army may occupy a foothold it does not own while no army of another force holds it.
	/// </summary>
	public bool CheckFootholdCanBeOccupy(Global.FthOwnerType ownerType, NwFoothold fh)
	{
		return fh.m_currentOwnerType != ownerType && SlgManager.GetEnemyArmyCountWithFhId(fh.m_id, ownerType) == 0;
	}

	/// <summary>
	/// Worth of a foothold to a force's AI: 1 plus its strategic, stronghold and resource values,
	/// doubled when it is the force's own entrance held by another force.
	/// </summary>
	public float GetFootholdWeight(NwFoothold fh, Global.FthOwnerType ownerType)
	{
		float weight = 1f;
		Tab_BattleAttribute battle = DataTables.GetSlgBuildBattleAttributeData(fh.m_currentBuildId);
		if (battle != null)
		{
			weight += battle.StrategicPivot + battle.Stronghold + battle.Resouce;
			if (battle.Entrance == (int)ownerType && fh.m_currentOwnerType != ownerType)
			{
				weight *= 2f;
			}
		}
		return weight;
	}

	public void SelectClientFootHold(ClientFoothold cfh)
	{
		if (cfh == null)
		{
			return;
		}
		if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
		{
			UiSlgManager.Active.ShowBuildUi(cfh);
		}
		else if (SlgManager.IsInPvEMode() && UiPVEManager.Active)
		{
			UiPVEManager.Active.CFH = cfh;
		}
		else if (SlgManager.IsInNVNMode() && UiNVNManager.Active)
		{
			UiNVNManager.Active.CFH = cfh;
		}
		cfh.PlayPointAnimation();
		if (SlgMissionManager.Active)
		{
			SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_NODE_SELECTED, (int)cfh.data.m_id);
		}
	}

	public void CancelSelectFoothold()
	{
		ClientFoothold selected = null;
		if (UiSlgManager.Active)
		{
			selected = UiSlgManager.Active.CFH;
			UiSlgManager.Active.HideBuildUi();
		}
		if (UiPVEManager.Active)
		{
			selected = selected ?? UiPVEManager.Active.CFH;
			UiPVEManager.Active.CFH = null;
		}
		if (UiNVNManager.Active)
		{
			selected = selected ?? UiNVNManager.Active.CFH;
			UiNVNManager.Active.CFH = null;
		}
		if (selected != null && SlgMissionManager.Active)
		{
			SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_NODE_DESELECT, (int)selected.data.m_id);
		}
	}

	/// <summary>
	/// A foothold whose building is new pulses until the player has looked at it.
	/// </summary>
	public void FootholdPlayPulse(ClientFoothold cfh)
	{
		if (cfh != null && LobbyNetworkManager.playerMisc.GetBuildingIsNew(cfh.data.m_currentBuildId))
		{
			cfh.PlayAnimationEmptyPulse();
		}
	}

	public void RefreshAllPlayPulse()
	{
		foreach (ClientFoothold cfh in FindFhList())
		{
			FootholdPlayPulse(cfh);
		}
	}

	public void UpdateFootholdNameScale(float scale)
	{
		foreach (ClientFoothold cfh in FindFhList())
		{
			cfh.UpdateNameItemAdjustCameraZoom(scale);
		}
	}

	public GameObject GetGuildObj()
	{
		NwFoothold fh = SlgManager.GetFhViaBuildingKind(DataTables.GameConst.GuildBuildingKind);
		if (fh == null || fh.GetOwner() == null)
		{
			return null;
		}
		return fh.GetOwner().gameObject;
	}

	/// <summary>
	/// The guild building keeps its lock until the city reaches the guild unlock level.
	/// </summary>
	public void UpdateGuildFlag()
	{
		GameObject guildObj = GetGuildObj();
		if (guildObj == null)
		{
			return;
		}
		Transform lockTrigger = guildObj.transform.FindChild("LockTrigger");
		if (lockTrigger != null)
		{
			lockTrigger.gameObject.SetActive(GlobalFunction.GetMainCityLv() < SlgManager.GetGuildUnlockLv());
		}
	}

	public void CheckShowPortalEffect()
	{
		if (UiSlgManager.Active)
		{
			UiSlgManager.Active.InitPortalButton();
		}
		else
		{
			SlgManager.SwitchPortalReminder();
		}
	}

	public void AddUpgradeModelId(int fhId)
	{
		if (!m_upgradeModelIds.Contains(fhId))
		{
			m_upgradeModelIds.Add(fhId);
		}
	}

	public void RemoveUpgradeModelId(int fhId)
	{
		m_upgradeModelIds.Remove(fhId);
	}

	public string GetUpgradeModelIdsString()
	{
		List<string> ids = new List<string>();
		foreach (int id in m_upgradeModelIds)
		{
			ids.Add(id.ToString());
		}
		return string.Join(",", ids.ToArray());
	}

	/// <summary>
	/// Puts the upgrade markers saved by GetUpgradeModelIdsString back on their footholds.
	/// </summary>
	public void ReadUpgradeModelIdsFromString(string ids)
	{
		if (string.IsNullOrEmpty(ids))
		{
			return;
		}
		foreach (string s in ids.Split(','))
		{
			int fhId = 0;
			if (int.TryParse(s, out fhId))
			{
				ClientFoothold cfh = FindFhWithID(fhId);
				if (cfh != null)
				{
					cfh.AddUpgradeModel();
				}
			}
		}
	}

	public void AddFhEffect(GameObject effect)
	{
		m_fhEffectList.Add(effect);
	}

	public void RemoveFhEffect(GameObject effect)
	{
		m_fhEffectList.Remove(effect);
	}

	#endregion

	#region indicator and effects

	/// <summary>
	/// Shows the tutorial indicator at pos at its normal size; onNode turns it to face the camera
	/// (it stands over a building), flip turns it upside down.
	/// </summary>
	public void ShowFootholdIndicator(Vector3 pos, bool onNode, bool flip = false)
	{
		GameObject indicator = GetFootholdIndicator();
		if (indicator == null)
		{
			return;
		}
		indicator.transform.position = pos;
		indicator.transform.localScale = Vector3.one;
		Quaternion rot = Quaternion.identity;
		if (onNode && Camera.main != null)
		{
			rot = Camera.main.transform.rotation;
		}
		if (flip)
		{
			rot = rot * Quaternion.Euler(0f, 0f, 180f);
		}
		indicator.transform.rotation = rot;
		indicator.SetActive(true);
	}

	public void HideFootholdIndicator()
	{
		if (m_footholdIndicator != null)
		{
			m_footholdIndicator.SetActive(false);
		}
	}

	public GameObject GetFootholdIndicator()
	{
		if (m_footholdIndicator == null && footholdIndicatorPrefab != null)
		{
			m_footholdIndicator = (GameObject)Instantiate(footholdIndicatorPrefab);
			m_footholdIndicator.SetActive(false);
		}
		return m_footholdIndicator;
	}

	public void ShowArmyDispatchEffect(ClientFoothold cfh)
	{
		m_armyDispatchEffect = ShowEffectAt(m_armyDispatchEffect, armyDispatchEffectPrefab, cfh);
	}

	public void HideArmyDispatchEffect()
	{
		if (m_armyDispatchEffect != null)
		{
			m_armyDispatchEffect.SetActive(false);
		}
	}

	public void ShowRaidEnemyEntranceEffect(ClientFoothold cfh)
	{
		m_raidEnemyEntranceEffect = ShowEffectAt(m_raidEnemyEntranceEffect, raidEnemyEntranceEffectPrefab, cfh);
	}

	public void HideRaidEnemyEntranceEffect()
	{
		if (m_raidEnemyEntranceEffect != null)
		{
			m_raidEnemyEntranceEffect.SetActive(false);
		}
	}

	GameObject ShowEffectAt(GameObject effect, GameObject prefab, ClientFoothold cfh)
	{
		if (effect == null && prefab != null)
		{
			effect = (GameObject)Instantiate(prefab);
		}
		if (effect != null && cfh != null)
		{
			effect.transform.position = cfh.transform.position;
			effect.SetActive(true);
		}
		return effect;
	}

	/// <summary>
	/// Only the selected army shows its select cursor.
	/// </summary>
	public void CheckArmyIndicator()
	{
		foreach (NwSlgArmy army in SlgManager.FindMySelfArmy())
		{
			if (army.m_clientPlayer != null)
			{
				army.m_clientPlayer.ActiveSelectCursor(army == SlgManager.m_selectArmy);
			}
		}
	}

	public void AddNewGameMeesage(string msg)
	{
		Debug.Log("SlgGame: " + msg);
		if (UIGlobalManager.Active)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(msg);
		}
	}

	#endregion

	#region path lines

	/// <summary>
	/// One line per pair of linked footholds.
	/// </summary>
	void CreatePathLines()
	{
		if (linePrefab == null)
		{
			return;
		}
		foreach (NwFoothold fh in SlgManager.GetFhData())
		{
			foreach (byte linkId in fh.m_linkFT)
			{
				if (linkId > fh.m_id && FindLine(fh.m_id, linkId) == null)
				{
					NwFoothold other = SlgManager.FindFhDataById(linkId);
					if (other != null && fh.GetOwner() != null && other.GetOwner() != null)
					{
						PathLine line = new PathLine();
						line.fromId = fh.m_id;
						line.toId = linkId;
						line.root = (GameObject)Instantiate(linePrefab);
						line.root.name = "Line_" + fh.m_id + "_" + linkId;
						PlaceLine(line, fh.m_id, linkId);
						m_lineList.Add(line);
					}
				}
			}
		}
		ResetAllLineShowOrHide(true);
		RecolorLines(false, Global.FthOwnerType.Forces_0, Global.FthOwnerType.Forces_0);
	}

	PathLine FindLine(int id1, int id2)
	{
		foreach (PathLine line in m_lineList)
		{
			if ((line.fromId == id1 && line.toId == id2) || (line.fromId == id2 && line.toId == id1))
			{
				return line;
			}
		}
		return null;
	}

	/// <summary>
	/// Stretches the line from one foothold to the other, so its arrows point that way.
	/// </summary>
	void PlaceLine(PathLine line, int fromId, int toId)
	{
		Vector3 from = FindFhWithID(fromId).transform.position;
		Vector3 to = FindFhWithID(toId).transform.position;
		line.root.transform.position = from;
		line.root.transform.LookAt(to);
		line.root.transform.localScale = new Vector3(1f, 1f, Vector3.Distance(from, to));
	}

	/// <summary>
	/// Shows or hides the lines of a foothold; withPath keeps a line hidden while the foothold at
	/// its other end has no active path.
	/// </summary>
	public void LineShowOrHide(int fhId, bool show, bool withPath = false)
	{
		foreach (PathLine line in m_lineList)
		{
			if (line.fromId == fhId || line.toId == fhId)
			{
				bool visible = show;
				if (withPath)
				{
					NwFoothold other = SlgManager.FindFhDataById(line.fromId == fhId ? line.toId : line.fromId);
					visible = show && other != null && other.m_pathActive;
				}
				line.root.SetActive(visible);
			}
		}
	}

	/// <summary>
	/// Turns the segments of every line on or off and hides all arrows.
	/// </summary>
	public void ResetAllLineShowOrHide(bool show)
	{
		foreach (PathLine line in m_lineList)
		{
			foreach (Renderer r in line.root.GetComponentsInChildren<Renderer>())
			{
				r.enabled = IsArrow(r.transform) ? false : show;
			}
		}
		m_arrowTotalOrdered.Clear();
	}

	/// <summary>
	/// Along a path of foothold ids, the arrows of each line replace its segments.
	/// </summary>
	public void ShowArrowReplaceLine(List<int> path)
	{
		m_arrowTotalOrdered.Clear();
		for (int i = 0; i + 1 < path.Count; i++)
		{
			PathLine line = FindLine(path[i], path[i + 1]);
			if (line == null)
			{
				continue;
			}
			PlaceLine(line, path[i], path[i + 1]);
			foreach (Renderer r in line.root.GetComponentsInChildren<Renderer>())
			{
				bool isArrow = IsArrow(r.transform);
				r.enabled = isArrow;
				if (isArrow)
				{
					m_arrowTotalOrdered.Add(r.gameObject);
				}
			}
		}
	}

	public void HideAllArrowAndShowLine()
	{
		ResetAllLineShowOrHide(true);
	}

	/// <summary>
	/// The arrows of the path shown last, in path order.
	/// </summary>
	public List<GameObject> GetArrowTotalOrdered()
	{
		return m_arrowTotalOrdered;
	}

	static bool IsArrow(Transform t)
	{
		return t.parent != null && t.parent.name == "Child";
	}

	/// <summary>
	/// Recolours the lines after footholds changed hands between two forces: a line between two
	/// footholds of one owner takes that owner's colour.
	/// </summary>
	public void UpdateNodeLineConnectByoccupy(Global.FthOwnerType oldType, Global.FthOwnerType newType)
	{
		RecolorLines(true, oldType, newType);
	}

	/// <summary>
	/// Recolours every line, or with onlyTouched only those with an end owned by one of the two
	/// forces.
	/// </summary>
	void RecolorLines(bool onlyTouched, Global.FthOwnerType oldType, Global.FthOwnerType newType)
	{
		foreach (PathLine line in m_lineList)
		{
			NwFoothold from = SlgManager.FindFhDataById(line.fromId);
			NwFoothold to = SlgManager.FindFhDataById(line.toId);
			if (from == null || to == null)
			{
				continue;
			}
			bool touched = from.m_currentOwnerType == oldType || from.m_currentOwnerType == newType
				|| to.m_currentOwnerType == oldType || to.m_currentOwnerType == newType;
			if (onlyTouched && !touched)
			{
				continue;
			}
			Color color = Color.white;
			if (from.m_currentOwnerType == to.m_currentOwnerType)
			{
				color = GetForceColor(from.m_currentOwnerType);
			}
			SetColor(line.root, color);
		}
	}

	/// <summary>
	/// The foothold is linked, through footholds of the force, to the force's entrance.
	/// </summary>
	public bool CheckNodeLink(ClientFoothold cfh, Global.FthOwnerType force)
	{
		NwFoothold entrance = SlgManager.GetEntranceFh(force);
		if (cfh == null || entrance == null)
		{
			return false;
		}
		List<int> visited = new List<int>();
		List<int> open = new List<int>();
		open.Add(entrance.m_id);
		while (open.Count > 0)
		{
			int id = open[0];
			open.RemoveAt(0);
			if (visited.Contains(id))
			{
				continue;
			}
			visited.Add(id);
			NwFoothold fh = SlgManager.FindFhDataById(id);
			if (fh == null)
			{
				continue;
			}
			foreach (byte linkId in fh.m_linkFT)
			{
				if (linkId == cfh.data.m_id)
				{
					return true;
				}
				NwFoothold link = SlgManager.FindFhDataById(linkId);
				if (link != null && link.m_currentOwnerType == force)
				{
					open.Add(linkId);
				}
			}
		}
		return false;
	}

	Color GetForceColor(Global.FthOwnerType type)
	{
		if (type == Global.FthOwnerType.Forces_0)
		{
			return Color.white;
		}
		return type == SlgManager.GetMyForcesId() ? DataTables.GameConst.Color_NvnPalm_MyForce : DataTables.GameConst.Color_NvnPalm_EnemyForce;
	}

	static void SetColor(GameObject obj, Color color)
	{
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>())
		{
			r.material.color = color;
		}
	}

	#endregion

	#region armies

	/// <summary>
	/// Gives a new army of the map data its model, at its foothold or else at its force's
	/// entrance.
	/// </summary>
	public void AddNewPlayerArmy(NwSlgArmy army)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load(ResPlayer));
		obj.name = "Army_" + army.PlayerName + "_" + army.m_armyId;
		ClientArmyData cArmy = obj.AddComponent<ClientArmyData>();
		cArmy.playerData = army;
		army.m_clientPlayer = cArmy;
		cArmy.CreateMesh(false);
		if (UiSlgBaseManager.Active)
		{
			cArmy.SetNguiItem(UiSlgBaseManager.Active.AddNewUiArmyItem(cArmy));
			cArmy.SetUiBriefCombat(UiSlgBaseManager.Active.AddUiBriefCombat(cArmy));
		}
		NwFoothold fh = SlgManager.FindFhDataById(army.m_curFhId);
		if (fh == null)
		{
			fh = SlgManager.GetEntranceFh(army.ArmyOwnerType);
		}
		if (fh != null && fh.GetOwner() != null)
		{
			cArmy.SetPosition(fh.GetOwner().transform.position);
		}
	}

	public void SetSelectArmy(ClientArmyData cArmy)
	{
		if (SlgManager.m_selectArmy != null && SlgManager.m_selectArmy.m_clientPlayer != null && SlgManager.m_selectArmy.m_clientPlayer != cArmy)
		{
			SlgManager.m_selectArmy.m_clientPlayer.SwitchSelect(false);
		}
		SlgManager.m_selectArmy = cArmy != null ? cArmy.playerData : null;
		if (cArmy != null)
		{
			cArmy.SwitchSelect(true);
		}
		CheckArmyIndicator();
	}

	/// <summary>
	/// Drops the selected army; unless it is being replaced it is remembered as the last one
	/// cancelled.
	/// </summary>
	public void CancelSelectArmy(bool isReplace)
	{
		NwSlgArmy army = SlgManager.m_selectArmy;
		if (army == null)
		{
			return;
		}
		if (!isReplace)
		{
			SlgManager.m_lastCancleArmy = army;
		}
		SlgManager.m_selectArmy = null;
		if (army.m_clientPlayer != null)
		{
			army.m_clientPlayer.SwitchSelect(false);
		}
		HideAllArrowAndShowLine();
		CheckArmyIndicator();
	}

	/// <summary>
	/// Selects one of my armies by id and brings the camera to it when it is on the map.
	/// </summary>
	public NwSlgArmy ProcessSelectArmy(int armyId)
	{
		NwSlgArmy army = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), armyId);
		if (army == null || army.m_clientPlayer == null)
		{
			return null;
		}
		if (army != SlgManager.m_selectArmy)
		{
			CancelSelectArmy(false);
			SetSelectArmy(army.m_clientPlayer);
		}
		if (army.m_curFhId > 0 && m_SlgCameraControl != null)
		{
			m_SlgCameraControl.FocusPos(army.m_clientPlayer.transform.position, null);
		}
		return army;
	}

	/// <summary>
	/// Armies may be picked and sent while the selected one is not on the map or has routed.
	/// </summary>
	public bool CanDisposeArmy()
	{
		NwSlgArmy army = SlgManager.m_selectArmy;
		return army == null || army.m_curFhId <= 0 || army.HasRout || army.ArmyState == NwSlgArmy.State.ROUT;
	}

	/// <summary>
	/// Sends an army, placed on the map at once if need be, to a foothold.
	/// </summary>
	public void DispathArmyByFhId(NwSlgArmy army, int fhId)
	{
		NwFoothold fh = SlgManager.FindFhDataById(fhId);
		if (army != null && fh != null)
		{
			SlgManager.ProcessPlayerMove(army, fh, true, true);
		}
	}

	/// <summary>
	/// Sends the selected army to a foothold; the missions hear of the dispatch and of the node it leaves.
	/// </summary>
	public void DispatchArmy(int fhId, bool isNeedMessage)
	{
		NwFoothold fh = SlgManager.FindFhDataById(fhId);
		NwSlgArmy army = SlgManager.m_selectArmy;
		if (army != null && fh != null)
		{
			int leftFhId = army.m_curFhId;
			if (SlgManager.ProcessPlayerMove(army, fh, isNeedMessage) && SlgMissionManager.Active)
			{
				SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_ARMY_DISPATCH, LobbyNetworkManager.playerMisc.TutorialProgress);
				SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_ARMY_LEAVE, leftFhId);
			}
		}
	}

	/// <summary>
	/// Spreads the armies staying at the army's foothold around it so they do not overlap.
	/// </summary>
	public void ResetArmyPosition(NwSlgArmy army)
	{
		NwFoothold fh = SlgManager.FindFhDataById(army.m_curFhId);
		if (fh == null || fh.GetOwner() == null)
		{
			return;
		}
		List<NwSlgArmy> staying = new List<NwSlgArmy>();
		foreach (NwSlgArmy a in SlgManager.FindArmyListInFh(fh.m_id))
		{
			if (a.m_clientPlayer != null && (a == army || SlgManager.IsStayingAtFh(a)))
			{
				staying.Add(a);
			}
		}
		Vector3 center = fh.GetOwner().transform.position;
		for (int i = 0; i < staying.Count; i++)
		{
			Vector3 offset = Vector3.zero;
			if (staying.Count > 1)
			{
				float angle = Mathf.PI * 2f * i / staying.Count;
				offset = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * 0.5f;
			}
			staying[i].m_clientPlayer.SetPosition(center + offset);
		}
	}

	/// <summary>
	/// After an army went idle, the map lines and cursors show no pending move.
	/// </summary>
	public void ProcessArmyIdle()
	{
		if (SlgManager.m_selectArmy == null || SlgManager.m_selectArmy.ArmyState == NwSlgArmy.State.IDLE)
		{
			HideAllArrowAndShowLine();
		}
		CheckArmyIndicator();
	}

	public void FocusEntrance(Global.FthOwnerType force)
	{
		NwFoothold fh = SlgManager.GetEntranceFh(force);
		if (fh != null && fh.GetOwner() != null && m_SlgCameraControl != null)
		{
			m_SlgCameraControl.FocusPos(fh.GetOwner().transform.position, fh.GetOwner());
		}
	}

	public bool CheckMyArmiesAllRout()
	{
		return SlgManager.CheckAllMyselfArmyRout();
	}

	public bool CheckArmiesAllRout(Global.FthOwnerType force)
	{
		foreach (NwSlgArmy army in SlgManager.GetArmyList())
		{
			if (army.ArmyOwnerType == force && !army.HasRout && army.ArmyState != NwSlgArmy.State.ROUT)
			{
				return false;
			}
		}
		return true;
	}

	public void HideAllArmyName()
	{
		foreach (NwSlgArmy army in SlgManager.GetArmyList())
		{
			if (army.m_clientPlayer != null)
			{
				army.m_clientPlayer.HideArmyName();
			}
		}
	}

	public void ShowAllArmyName()
	{
		foreach (NwSlgArmy army in SlgManager.GetArmyList())
		{
			if (army.m_clientPlayer != null)
			{
				army.m_clientPlayer.ShowArmyName();
			}
		}
	}

	public List<SlgManageAi> GetManageAiList()
	{
		return SlgManager.m_manageAiList;
	}

	/// <summary>
	/// Every force other than mine gets a managing AI that drives its armies.
	/// </summary>
	public void InitArmyAi()
	{
		if (SlgManager.m_hasInitAi)
		{
			return;
		}
		SlgManager.m_hasInitAi = true;
		Dictionary<Global.FthOwnerType, SlgManageAi> manageAis = new Dictionary<Global.FthOwnerType, SlgManageAi>();
		foreach (NwSlgArmy army in SlgManager.GetArmyList())
		{
			if (army.ArmyOwnerType == SlgManager.GetMyForcesId() || army.m_clientPlayer == null)
			{
				continue;
			}
			SlgManageAi manageAi = null;
			if (!manageAis.TryGetValue(army.ArmyOwnerType, out manageAi))
			{
				manageAi = new GameObject("ManageAi_" + army.ArmyOwnerType).AddComponent<SlgManageAi>();
				manageAi.OwnerType = army.ArmyOwnerType;
				manageAis.Add(army.ArmyOwnerType, manageAi);
				SlgManager.m_manageAiList.Add(manageAi);
			}
			SlgArmyAi armyAi = army.m_clientPlayer.gameObject.AddComponent<SlgArmyAi>();
			armyAi.m_armyInfo = army;
			armyAi.m_manageAi = manageAi;
			army.m_clientPlayer.ArmyAi = armyAi;
			manageAi.AddArmyAi(armyAi);
		}
	}

	#endregion

	#region raid

	public bool RaidHasEnded()
	{
		return m_raidEnded;
	}

	/// <summary>
	/// Ends the raid once: the map stops and the end is reported to the server.
	/// </summary>
	public void HandleRaidEnd(RaidEndType type)
	{
		if (m_raidEnded)
		{
			return;
		}
		m_raidEnded = true;
		SlgManager.Pause();
		SlgManager.LogEventRaidEnd(type.ToString());
		LobbyNetworkManager.SendRaidEnd(SlgManager.CheckRaidWin());
	}

	/// <summary>
	/// The raid clock starts when the first army leaves the entrance.
	/// </summary>
	public void InitRaidStartCountdown()
	{
		if (m_raidCountdownStarted)
		{
			return;
		}
		m_raidCountdownStarted = true;
		SlgManager.m_enterTime = Time.realtimeSinceStartup;
	}

	public void DisablePostPerformance()
	{
		PostPerformanceFlag = false;
	}

	#endregion

	#region NvN

	/// <summary>
	/// Applies the server's node owners of this NvN war to the footholds.
	/// </summary>
	public void ProcessNvnFootHold()
	{
		Dictionary<int, NwServerNvnNodeInfo> nodeInfo = NetworkNVN.serverNvnInfo.GetNodeInfoDic(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
		if (nodeInfo == null)
		{
			return;
		}
		foreach (NwFoothold fh in SlgManager.GetFhData())
		{
			NwServerNvnNodeInfo info = null;
			if (nodeInfo.TryGetValue(fh.m_id, out info))
			{
				fh.m_currentOwnerType = (Global.FthOwnerType)info.owner_forceid;
			}
		}
	}

	/// <summary>
	/// Redraws owners, lines and attack icons of the NvN map from the server data.
	/// </summary>
	public void UpdateNvNData()
	{
		if (!SlgManager.IsInNVNMode())
		{
			return;
		}
		ProcessNvnFootHold();
		RecolorLines(false, Global.FthOwnerType.Forces_0, Global.FthOwnerType.Forces_0);
		foreach (NwFoothold fh in SlgManager.GetFhData())
		{
			UpdateClientNodeMode(fh.GetOwner());
			SlgManager.UpdateNvNAttackIcon(fh);
		}
	}

	/// <summary>
	/// After a server update of this war, the nodes that changed hands play their change.
	/// </summary>
	public void UpdateAllNvNData(NwServerNvnInfo oldInfo, NwServerNvnInfo curInfo)
	{
		foreach (KeyValuePair<int, NwServerNvnNodeInfo> kv in curInfo.nodeInfoList)
		{
			NwServerNvnNodeInfo oldNode = null;
			if (oldInfo.nodeInfoList.TryGetValue(kv.Key, out oldNode) && oldNode.owner_forceid != kv.Value.owner_forceid)
			{
				ChangeFootholdForce(kv.Key, kv.Value.owner_forceid, true);
			}
		}
		UpdateNvNData();
	}

	/// <summary>
	/// Refreshes the NvN map unless a battle show is still running; then it waits.
	/// </summary>
	public void CheckUpdateNvN()
	{
		if (!SlgManager.IsInNVNMode())
		{
			m_nvnUpdateTimer = -1f;
			return;
		}
		if (SlgManager.HasArmyInShow())
		{
			m_nvnUpdateTimer = NVN_UPDATE_DELAY;
			return;
		}
		m_nvnUpdateTimer = -1f;
		UpdateNvNData();
	}

	public void CheckUpdateNvNDelay()
	{
		if (SlgManager.IsInNVNMode())
		{
			m_nvnUpdateTimer = NVN_UPDATE_DELAY;
		}
	}

	/// <summary>
	/// The judgement show at the end of a battle is over; the map shows the judged state.
	/// </summary>
	public void FinishedJudgementShow()
	{
		UpdateNvNData();
	}

	#endregion
}
