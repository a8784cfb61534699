/*
 * Static helpers for the SLG map scene. They read and change the shared lists m_fhList
 * (footholds), m_pdList (armies) and m_thiefList, plus the local player's name, forces and current
 * mode. ChangeToAttackShow pairs two armies through m_Enemy, gives the opponent a scene object
 * when it needs one, and stages them. ChangeToBattleResultShow later reads that m_Enemy link, so
 * it must run after the pairing. The map loaders rebuild m_fhList and then pass it to m_bfManager.
 * The lookups are linear scans that return the first match in list order, or null, 0 or an empty
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using VelbeRio.Table;
using Sfs2X;
using Sfs2X.Requests;
public partial class SlgManager : MonoBehaviour
{
	/// <summary>
	/// Stages the opening of a fight. When enemyData is given, that army and its existing scene
	/// object are used unchanged. Otherwise the opponent is BeAttacker or a new army built from the
	/// unit id, force and vip level, and it always gets a freshly spawned scene object.
	/// </summary>
	public static void ChangeToAttackShow(NwSlgArmy playerData, int enemyUnitID, string enemyName, int forceID = 0, int enemyVipLevel = 0, NwSlgArmy enemyData = null)
	{
		// UI is hidden only when the scene allows UI and the army's name matches the local
		// nickname.
		if (UIChannelManager.CheckCanShowUI(Application.loadedLevelName))
		{
			if (playerData.PlayerName.Equals(LobbyNetworkManager.playerInfo.GetNickName()))
				UIChannelManager.Active.HideAllUI();
		}

		NwSlgArmy enemy;
		ClientArmyData enemyClintData;
		if (enemyData != null)
		{
			enemy = enemyData;
			enemyClintData = enemyData.m_clientPlayer;
		}
		else
		{
			// A new army is built when there is no BeAttacker or in NvN. Otherwise BeAttacker is
			// reused, but its hero unit id is still overwritten at the step below.
			if (BeAttacker == null || playerData.m_clientPlayer.IsNvNPlayer)
			{
				enemy = new NwSlgArmy();
				enemy.m_curFhId = playerData.m_curFhId;
				enemy.m_unit_1.unitId = enemyUnitID;
				enemy.ArmyOwnerType = (Global.FthOwnerType)forceID;
				enemy.m_ShadowVipLv = enemyVipLevel;
			}
			else
			{
				enemy = BeAttacker;
			}

			GameObject o = (GameObject)Object.Instantiate(Resources.Load(SlgGame.ResPlayer));
			enemyClintData = o.AddComponent<ClientArmyData>();
			enemy.m_newHero.UnitId = enemyUnitID;

			// The prefab id is copied only when both the unit row and its actor prefab row exist.
			// Otherwise it keeps its old value, and a value of 0 falls through to the fallback
			// below.
			Tab_UnitAttribute unitData = TableManager.GetUnitAttributeByID(enemyUnitID);
			if (unitData != null)
			{
				Tab_ActorPrefab actorData = TableManager.GetActorPrefabByID(unitData.Prefab);
				if (actorData != null)
				{
					enemy.m_newHero.PerfabId = unitData.Prefab;
				}
			}

			enemyClintData.playerData = enemy;
			if (!string.IsNullOrEmpty(enemyName))
			{
				enemyClintData.playerData.m_armyName = enemyName;
			}
			enemyClintData.playerData.m_clientPlayer = enemyClintData;

			// With no prefab, the opponent borrows the hero prefab of the selected army, or else
			// of army 1 from the lobby army list.
			if (enemyClintData.playerData.m_newHero.PerfabId == 0)
			{
				if (m_selectArmy != null && m_selectArmy.m_newHero != null)
					enemyClintData.playerData.m_newHero.PerfabId = m_selectArmy.m_newHero.PerfabId;
				else
					enemyClintData.playerData.m_newHero.PerfabId = LobbyNetworkManager.playerArmy.GetArmy(1).m_newHero.PerfabId;
			}

			enemyClintData.CreateMesh(false);
			enemyClintData.ActiveSelectCursor(false);
		}

		// The two-way link is what ChangeToBattleResultShow later follows through
		// playerData.m_Enemy.
		playerData.m_Enemy = enemy;
		enemy.m_Enemy = playerData;

		enemyClintData.OpAttackShow();
		enemyClintData.IsNvNPlayer = playerData.m_clientPlayer.IsNvNPlayer;
		playerData.m_clientPlayer.OpAttackShow();
		playerData.ArmyState = NwSlgArmy.State.ATTACK_SHOW;
		enemy.ArmyState = NwSlgArmy.State.ATTACK_SHOW;
		// Both armies record the player's position before the meshes are pushed apart, so both
		// m_lastPos values are the shared centre.
		Vector3 localpos = playerData.m_clientPlayer.transform.position;
		playerData.m_lastPos = localpos;
		enemy.m_lastPos = localpos;

		if (playerData.m_clientPlayer.IsNvNPlayer || playerData.m_clientPlayer.IsEEFPlayer)
		{
			// If the opponent belongs to the local forces, it goes on the camera's left and the
			// player army on the right; otherwise the sides swap. Each mesh sits BattleMeshOffset
			// from localpos, so an offset of 2 leaves them 4 units apart.
			if (enemy.ArmyOwnerType == GetMyForcesId())
			{
				enemyClintData.transform.position = localpos - Camera.main.transform.right * BattleMeshOffset;
				playerData.m_clientPlayer.transform.position = localpos + Camera.main.transform.right * BattleMeshOffset;
			}
			else
			{
				playerData.m_clientPlayer.transform.position = localpos - Camera.main.transform.right * BattleMeshOffset;
				enemyClintData.transform.position = localpos + Camera.main.transform.right * BattleMeshOffset;
			}

			playerData.m_clientPlayer.transform.LookAt(enemyClintData.transform);
			enemyClintData.transform.LookAt(playerData.m_clientPlayer.transform);

			playerData.m_clientPlayer.Play(Global.ActionBattleSlg, WrapMode.Once);
			playerData.m_clientPlayer.Play(Global.ActionIdle, WrapMode.Loop, true);
			enemyClintData.Play(Global.ActionBattleSlg, WrapMode.Once);
			enemyClintData.Play(Global.ActionIdle, WrapMode.Loop, true);
			// Both armies get the same logicTime, so their show timers run in step.
			playerData.logicTime = 1.5f;
			enemy.logicTime = 1.5f;
		}
		else
		{
			// Outside NvN and EEF the meshes stay where they are; the camera focuses on the shared
			// point instead. Only an opponent spawned here is set to idle, and one passed in as
			// enemyData keeps its state.
			float cameraDis = SlgCameraControl.Active.StartCombatFocus(localpos);
			UiSlgBaseManager.Active.ShowCombat(0.1f);
			if (enemyData == null) enemyClintData.OpIdle();
		}
	}

	/// <summary>
	/// Stages the end of a fight and needs playerData.m_Enemy to be set. isBattleLose picks the
	/// winner on both paths. isNeedDelay is only passed on to the win and knock animations of the
	/// non-crash path.
	/// </summary>
	public static void ChangeToBattleResultShow(NwSlgArmy playerData, bool isNeedDelay, bool isBattleCrash)
	{
		NwFoothold fh = FindFhDataById(playerData.m_curFhId);
		if (isBattleCrash)
		{
			playerData.ArmyState = NwSlgArmy.State.BATTLE_RESULT_SHOW;
			// An enemy that came from the server may have no scene object yet, so one is spawned
			// and linked both ways before the win move and CheckNvnStrakProcess calls reach it.
			if (playerData.m_Enemy.m_clientPlayer == null)
			{
				GameObject crashObj = (GameObject)Object.Instantiate(Resources.Load(SlgGame.ResPlayer));
				ClientArmyData crashClient = crashObj.AddComponent<ClientArmyData>();
				crashClient.playerData = playerData.m_Enemy;
				crashClient.playerData.m_clientPlayer = crashClient;
				crashClient.CreateMesh(false);
				crashClient.ActiveSelectCursor(false);
				crashClient.IsNvNPlayer = playerData.m_clientPlayer.IsNvNPlayer;
			}
			{
				playerData.m_Enemy.ArmyState = NwSlgArmy.State.BATTLE_RESULT_SHOW;
			}

			// Only the winning side's scene object starts the win move.
			if (!playerData.isBattleLose)
				playerData.m_clientPlayer.StartWinMove();
			else
				playerData.m_Enemy.m_clientPlayer.StartWinMove();

			playerData.m_clientPlayer.CheckNvnStrakProcess();
			playerData.m_Enemy.m_clientPlayer.CheckNvnStrakProcess();

			// After a crash in NVN mode, only the currently selected army is sent to reorganize.
			if (IsInNVNMode() && playerData == m_selectArmy)
			{
				ChangeToReorganize(playerData);
			}
		}
		else
		{
			// reset position to position of foothold
			if (fh != null && fh.GetOwner() != null)
			{
				playerData.m_clientPlayer.SetPosition(fh.GetOwner().transform.position);
			}

			// The opponent is moved onto the player's foothold and renamed to the player's name
			// plus "_enemy", so it never shares the player's name.
			NwSlgArmy metPlayer = playerData.m_Enemy;
			metPlayer.m_curFhId = playerData.m_curFhId;
			metPlayer.PlayerName = playerData.PlayerName + "_enemy";
			//给遭遇战追加部队
			ClientArmyData clientData = metPlayer.m_clientPlayer;
			// Same spawn-and-link steps as the crash path. IsNvNPlayer below is copied whether or
			// not a new object was made.
			if (clientData == null)
			{
				GameObject o1 = (GameObject)Object.Instantiate(Resources.Load(SlgGame.ResPlayer));
				clientData = o1.AddComponent<ClientArmyData>();
				clientData.playerData = metPlayer;
				clientData.playerData.m_clientPlayer = clientData;
				clientData.CreateMesh(false);
				clientData.ActiveSelectCursor(false);
			}

			clientData.IsNvNPlayer = playerData.m_clientPlayer.IsNvNPlayer;
			// Result shows run for 3 on both armies, twice the 1.5 used by the attack show.
			playerData.logicTime = 3f;
			metPlayer.logicTime = 3f;
			playerData.ArmyState = NwSlgArmy.State.BATTLE_RESULT_SHOW;
			metPlayer.ArmyState = NwSlgArmy.State.BATTLE_RESULT_SHOW;
			// The winner plays PlayWinOver and the loser PlayKnock.
			if (playerData.isBattleLose == false)
			{
				playerData.m_clientPlayer.PlayWinOver(isNeedDelay);
				clientData.PlayKnock(isNeedDelay);
			}
			else
			{
				playerData.m_clientPlayer.PlayKnock(isNeedDelay);
				clientData.PlayWinOver(isNeedDelay);
			}

			// Same left/right rule as the attack show. Here it is measured from the player's
			// position after it was snapped to the foothold.
			Vector3 locPos = playerData.m_clientPlayer.transform.position;
			if (metPlayer.ArmyOwnerType == GetMyForcesId())
			{
				clientData.SetPosition(locPos - Camera.main.transform.transform.right * BattleMeshOffset);
				playerData.m_clientPlayer.SetPosition(locPos + Camera.main.transform.transform.right * BattleMeshOffset);
			}
			else
			{
				playerData.m_clientPlayer.SetPosition(locPos - Camera.main.transform.transform.right * BattleMeshOffset);
				clientData.SetPosition(locPos + Camera.main.transform.transform.right * BattleMeshOffset);
			}

			playerData.m_clientPlayer.transform.LookAt(clientData.transform);
			clientData.transform.LookAt(playerData.m_clientPlayer.transform);
		}

		// An army's name label stays only when it did not lose and its name is the local player's.
		// Every other army's label is hidden.
		if (playerData.isBattleLose || playerData.PlayerName != SlgManager.GetMySelfName())
		{
			playerData.m_clientPlayer.HideArmyName();
		}
		if (playerData.m_Enemy.isBattleLose || playerData.m_Enemy.PlayerName != SlgManager.GetMySelfName())
		{
			playerData.m_Enemy.m_clientPlayer.HideArmyName();
		}

		// Tutorial.IgnoreOperation is only ever set to true here, and only outside NvN, EEF and
		// raid mode.
		if (!playerData.m_clientPlayer.IsNvNPlayer && !playerData.m_clientPlayer.IsEEFPlayer)
		{
			if (IsInRaidMode()==false)
				Tutorial.IgnoreOperation = true;
		}
	}

	/// <summary>
	/// Resolves the map id through map, templet and map-info rows to a resource path. These lookups
	/// sit outside the try, so a failure there is not caught by it.
	/// </summary>
	public static void InitSingleMapData(int mapId)
	{
		Tab_Map mapCfg = TableManager.GetMapByID(mapId);
		Tab_MapTemplet mapTempData = TableManager.GetMapTempletByID(mapCfg.MapTempletID);
		Tab_MapInfo mapInfoData = TableManager.GetMapInfoByID(mapTempData.MapInfoID);
		string infoName = Global.MapInfoPath + mapInfoData.MapInfoName;

		try
		{
			TextAsset txt = Resources.Load(infoName) as TextAsset;
			if (txt)
			{
				// Splitting on '\r' leaves a leading "\n" on later lines of CRLF text. For
				// "a\r\nb\r\n" the parts are "a", "\nb" and "\n", and only the last is skipped,
				// giving two footholds.
				string[] fhInfoList = txt.text.Split('\r');
				// The list is cleared only when the asset loads. If it is missing, the previous
				// footholds stay and m_bfManager is not re-initialised.
				m_fhList.Clear();
				for (int i = 0; i < fhInfoList.Length; ++i)
				{
					if (fhInfoList[i] != string.Empty && fhInfoList[i] != "\n")
					{
						NwFoothold fh = new NwFoothold();
						fh.ReadDataFormString(fhInfoList[i]);
						m_fhList.Add(fh);
					}
				}

				//nvn地图需要读取基地和堡垒的占领信息
				if (IS_NVN_MAP)
				{
					// Server node info, keyed by foothold id, overrides the owner read from the
					// file. Footholds with no entry keep the file's owner.
					Dictionary<int, NwServerNvnNodeInfo> nodeInfo = NetworkNVN.serverNvnInfo.GetNodeInfoDic(NVN_MAP_ATLARS, NVN_MAP_WARINDEX);
					if (nodeInfo != null)
					{
						for (int i = 0; i < m_fhList.Count; i++)
						{
							int index = m_fhList[i].m_id;
							if (nodeInfo.ContainsKey(index))
							{
								m_fhList[i].m_currentOwnerType = (Global.FthOwnerType)nodeInfo[index].owner_forceid;
							}
						}
					}
				}

				if (m_bfManager != null)
				{
					m_bfManager.InitBuildFunctionManager(m_fhList);
				}
			}
		}
		catch (System.Exception e)
		{
			// An exception while reading lines leaves m_fhList holding only the footholds parsed
			// before the failure.
			Debug.LogError("The Map path:" + infoName + "could not be read!!!");
			Debug.LogError(e.Message);
		}
	}

	/// <summary>
	/// Rebuilds m_fhList from the server array in array order. Unlike the single-map path, it
	/// applies no NVN ownership overlay.
	/// </summary>
	public static void InitNetWorkMapData(ISFSArray mapArray)
	{
		m_fhList.Clear();
		for (int i = 0; i < mapArray.Size(); i++)
		{
			ISFSObject fhSfsData = mapArray.GetSFSObject(i);
			NwFoothold fhData = new NwFoothold();
			fhData.FromSFSObject(fhSfsData);
			m_fhList.Add(fhData);
		}
		if (m_bfManager != null)
		{
			m_bfManager.InitBuildFunctionManager(m_fhList);
		}
	}

	/// <summary>
	/// 初始化网络数据，ownerName使用userName而不是logicUserName
	/// </summary>
	public static void InitNetWorkArmyData(ISFSArray armyArray, string ownerName, Global.FthOwnerType forcesType)
	{
		// Armies are appended to whatever is already registered. Nothing is cleared first, so
		// passing the same array twice registers each army twice.
		for (int i = 0; i < armyArray.Size(); i++)
		{
			ISFSObject armySfsData = armyArray.GetSFSObject(i);
			NwSlgArmy pData = new NwSlgArmy();
			pData.FromSFSObject(armySfsData);
			AddNewArmy(pData, ownerName, forcesType);
		}
	}

	public static void CreateNpcArmy()
	{
	}

	public static void CreatePlayerArmy()
	{
	}

	/// <summary>
	/// Heals the scene army. For the local forces it also heals the lobby army with the same id, if
	/// there is one, and refreshes the lobby UI either way.
	/// </summary>
	public static void ResumeArmyAllHurt(NwSlgArmy playerData)
	{
		if (playerData != null)
		{
			playerData.ResumeMaxHurtArmy();
			if (playerData.ArmyOwnerType == GetMyForcesId())
			{
				NwSlgArmy myArmy = LobbyNetworkManager.playerArmy.GetArmy(playerData.m_armyId);
				if (myArmy != null) myArmy.ResumeMaxHurtArmy();
				LobbyNetworkManager.UpdatePlayerArmyUI();
			}
		}
	}

	public static bool IsMySelfIsAttacker()
	{
		// With no Attacker set, the local player counts as the attacker.
		if (Attacker != null)
		{
			if (Attacker.PlayerName == m_mySelfName)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return true;
		}
	}

	public static void SetSlgMode(SlgMode mode)
	{
		SlgManagerMode = mode;
	}

	public static SlgMode GetSlgMode()
	{
		return SlgManagerMode;
	}

	public static List<NwFoothold> GetFootholdList()
	{
		return m_fhList;
	}

	//获取我控制的基地和堡垒
	public static List<NwFoothold> GetMySelfFootholdList()
	{
		List<NwFoothold> resultFhList = new List<NwFoothold>();
		foreach (NwFoothold tempFoot in m_fhList)
		{
			if (tempFoot.m_currentOwnerType == m_myForces)
			{
				resultFhList.Add(tempFoot);
			}
		}
		return resultFhList;
	}

    /// <summary>
    /// Keeps footholds whose owner object has both operatActive and pathActive set. Unlike
    /// GetMySelfFootholdList, it does not filter by the local forces.
    /// </summary>
    public static List<NwFoothold> GetMyTotalEnableFootholdList()
    {
        List<NwFoothold> resultFhList = new List<NwFoothold>();
        foreach (NwFoothold tempFoot in m_fhList)
        {
            if(tempFoot.GetOwner().data.m_operatActive && tempFoot.GetOwner().data.m_pathActive)
            {
                resultFhList.Add(tempFoot);
            }   
        }
        return resultFhList;
    }

    public static List<NwSlgArmy> GetArmyList()
	{
		return m_pdList;
	}

	public static NwSlgArmy GetActiveArmy(Global.FthOwnerType type)
	{
		// Returns the first army of that force in any state other than IDLE, REORGANIZE or ROUT.
		// States such as REORGANIZE_OR_ROUT still count as active.
		for (int i = 0; i < m_pdList.Count; i++)
		{
			if (type == m_pdList[i].ArmyOwnerType &&
				m_pdList[i].ArmyState != NwSlgArmy.State.IDLE && // 非空闲状态
				m_pdList[i].ArmyState != NwSlgArmy.State.REORGANIZE && // 非重组状态
				m_pdList[i].ArmyState != NwSlgArmy.State.ROUT)  // 非溃败状态
			{
				return m_pdList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Keeps picking random nodes until it finds an entrance with no army on it. If no such node
	/// exists, or the list is empty, it returns without moving the army. It also assumes every
	/// node's build id has a battle attribute row.
	/// </summary>
	public static void RandomPlayToFoothold(NwSlgArmy playerData)
	{
		bool hasFreeEntrance = false;
		// This pre-scan guarantees the loop below has at least one eligible index to find.
		for (int i = 0; i < m_fhList.Count && !hasFreeEntrance; i++)
		{
			Tab_BattleAttribute tabCheck = DataTables.GetSlgBuildBattleAttributeData(m_fhList[i].m_currentBuildId);
			hasFreeEntrance = tabCheck.Entrance != 0 && FindFhPlayerCount(m_fhList[i].m_id) == 0;
		}
		if (!hasFreeEntrance)
			return;
		// Picks are made with replacement. With one eligible node among ten, it takes about ten
		// tries on average.
		while (true)
		{
			int num = Random.Range(0, m_fhList.Count);
			Tab_BattleAttribute tabBattle = DataTables.GetSlgBuildBattleAttributeData(m_fhList[num].m_currentBuildId);
			if (tabBattle.Entrance != 0 &&
				FindFhPlayerCount(m_fhList[num].m_id) == 0)
			{
				ChangeToRefit(playerData, m_fhList[num], true);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the id of the first foothold whose building kind matches, or 0 if none does. A
	/// foothold with id 0 therefore looks the same as no match. Footholds with no base row are
	/// skipped.
	/// </summary>
	public static int GetBuildingKindId(int buildingKind)
	{
		for (int i = 0; i < m_fhList.Count; i++)
		{
			Tab_BuildingBase tabBase = DataTables.GetSlgBuildBaseData(m_fhList[i].m_currentBuildId);
			if (tabBase != null && tabBase.Kind == buildingKind)
			{
				return m_fhList[i].m_id;
			}
		}
		return 0;
	}

	public static bool HasBuilding(int buildingKind)
	{
		for (int i = 0; i < m_fhList.Count; i++)
		{
			Tab_BuildingBase tabBase = DataTables.GetSlgBuildBaseData(m_fhList[i].m_currentBuildId);
			if (tabBase != null && tabBase.Kind == buildingKind)
			{
				return true;
			}
		}
		return false;
	}

	public static bool HasBuildingClass(int buildingClass)
	{
		for (int i = 0; i < m_fhList.Count; i++)
		{
			Tab_BuildingBase tabBase = DataTables.GetSlgBuildBaseData(m_fhList[i].m_currentBuildId);
			if (tabBase != null && tabBase.Class == buildingClass)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts every army on the foothold, whatever its force or state.
	/// </summary>
	public static int FindFhPlayerCount(byte fhId)
	{
		int result = 0;
		for (int i = 0; i < m_pdList.Count; i++)
		{
			if (m_pdList[i].m_curFhId == fhId)
			{
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// True as soon as two armies on the foothold belong to different forces. The first force seen
	/// is remembered, and -1 means none yet. For forces 1, 1, 2 it returns true at the third army.
	/// </summary>
	public static bool IsFootHoldAttack(byte fhId)
	{
		int forcesType = -1;
		for (int i = 0; i < m_pdList.Count; i++)
		{
			if (m_pdList[i].m_curFhId == fhId)
			{
				if (forcesType == -1)
				{
					forcesType = (int)m_pdList[i].ArmyOwnerType;
				}
				else if (forcesType != (int)m_pdList[i].ArmyOwnerType)
				{
					return true;
				}
			}
		}
		return false;
	}

	private static void AddNewArmy(NwSlgArmy army, string PlayerName, Global.FthOwnerType forcesType)
	{
		AddNewPlayerArmy(army);
		army.PlayerName = PlayerName;
		army.ArmyOwnerType = forcesType;
	}

	public static int GetMySelfHeadIcon()
	{
		return GlobalFunction.GetLordPotraitId(LobbyNetworkManager.playerInfo.LordPortrait);
	}

	public static int GetPlayerHeadIcon(int lordPortrait)
	{
		return GlobalFunction.GetLordPotraitId(lordPortrait);
	}

	public static int GetArmyHeadIcon(int id)
	{
		NwSlgArmy selfArmy = LobbyNetworkManager.playerArmy.GetArmy(id);
		return selfArmy.m_newHero.PortraitId;
	}

	public static string GetMySelfName()
	{
		return m_mySelfName;
	}

	public static Global.FthOwnerType GetMyForcesId()
	{
		return m_myForces;
	}

	public static void SetMySelfForces(Global.FthOwnerType forces)
	{
		m_myForces = forces;
	}

	public static void SetMySelfName(string name)
	{
		m_mySelfName = name;
	}
    public static Global.FthOwnerType GetRaidEnemyForcesId()
    {
        return Global.FthOwnerType.Forces_1;
    }
	public static bool IsInSelfMode()
	{
		if (GetSlgMode() == SlgMode.Network_Myself_Terr_Mode)
		{
			return true;
		}
		return false;
	}

	public static bool IsInRaidMode()
	{
		if (GetSlgMode() == SlgMode.Network_Attack_Terr_Mode)
		{
			return true;
		}
		return false;
	}

	public static bool IsInPvEMode()
	{
		if (GetSlgMode() == SlgMode.Network_PVE_Mode)
		{
			return true;
		}
		return false;
	}

	public static bool IsInNVNMode()
	{
		if (GetSlgMode() == SlgMode.Network_NVN_Mode)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Matches by owner name rather than force, and only armies whose state counts as staying (see
	/// IsStayingAtFh).
	/// </summary>
	public static NwSlgArmy FindEnemyPlayerWithFhId(byte fhId, string userName)
	{
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.m_curFhId == fhId && tempData.PlayerName != userName)
			{
				if (IsStayingAtFh(tempData))
				{
					return tempData;
				}
			}
		}
		return null;
	}

	public static NwSlgArmy FindEnemyPlayerWithFhId(byte fhId, Global.FthOwnerType type)
	{
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.m_curFhId == fhId && tempData.ArmyOwnerType != type && IsStayingAtFh(tempData))
			{
				// An army with no scene object is treated as not a thief, so it can still be
				// returned.
				if (tempData.m_clientPlayer == null || tempData.m_clientPlayer.IsThief == false)
				{
					return tempData;
				}

			}
		}
		return null;
	}

	/// <summary>
	/// Thieves are read from m_thiefList through each entry's playerData, not from m_pdList.
	/// </summary>
	public static List<NwSlgArmy> FindEnemyThiefWithFhId(byte fhId, Global.FthOwnerType type)
	{
		List<NwSlgArmy> result = new List<NwSlgArmy>();
		for (int i = 0; i < m_thiefList.Count; ++i)
		{
			NwSlgArmy army = m_thiefList[i].playerData;
			if (army.m_curFhId == fhId && army.ArmyOwnerType != type && IsStayingAtFh(army))
			{
				result.Add(army);

			}
		}
		return result;
	}
	public static List<NwSlgArmy> FindSelfThiefWithFhId(byte fhId, Global.FthOwnerType type)
	{
		List<NwSlgArmy> result = new List<NwSlgArmy>();
		for (int i = 0; i < m_thiefList.Count; ++i)
		{
			NwSlgArmy army = m_thiefList[i].playerData;
			if (army.m_curFhId == fhId && army.ArmyOwnerType == type && IsStayingAtFh(army))
			{
				result.Add(army);

			}
		}
		return result;
	}

	/// <summary>
	/// An army counts as staying in the listed states. ROB counts only while the army is not
	/// moving.
	/// </summary>
	public static bool IsStayingAtFh(NwSlgArmy army)
	{
		return army.ArmyState == NwSlgArmy.State.DEPLOY ||
			army.ArmyState == NwSlgArmy.State.OCCUPY ||
			army.ArmyState == NwSlgArmy.State.REFIT ||
			army.ArmyState == NwSlgArmy.State.TACTICS  ||
			army.ArmyState == NwSlgArmy.State.EXPLORE  ||
			(army.ArmyState == NwSlgArmy.State.ROB && army.isMoving == false);

	}

	public static List<NwSlgArmy> GetEnemyArmyListWithFhId(byte fhId, Global.FthOwnerType type)
	{
		List<NwSlgArmy> pdList = new List<NwSlgArmy>();
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.m_curFhId == fhId && tempData.ArmyOwnerType != type)
			{
				pdList.Add(tempData);
			}
		}
		return pdList;
	}

	/// <summary>
	/// Counts armies of every force other than the local one, whatever their state or foothold.
	/// </summary>
	public static int GetEnemyArmyCount()
	{
		int result = 0;
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.ArmyOwnerType != GetMyForcesId())
			{
				result++;
			}
		}
		return result;
	}

	public static int GetEnemyArmyCountWithFhId(byte fhId, Global.FthOwnerType type)
	{
		int result = 0;
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.m_curFhId == fhId && tempData.ArmyOwnerType != type)
			{
				result++;
			}
		}
		return result;
	}

	public static NwFoothold GetMinEnemyCountFh(List<byte> fhIds, Global.FthOwnerType type)
	{
		// The starting value of 100 means a foothold with 100 or more enemies is never picked. On
		// ties the earlier entry wins, so counts 3, 1, 1 choose index 1. An empty list returns
		// null.
		int minCount = 100;
		int index = -1;
		for (int i = 0; i < fhIds.Count; i++)
		{
			int enemyCount = GetEnemyArmyCountWithFhId(fhIds[i], type);
			if (enemyCount < minCount)
			{
				minCount = enemyCount;
				index = i;
			}
		}
		if (index == -1)
		{
			return null;
		}
		return FindFhDataById(fhIds[index]);
	}

	/// <summary>
	/// Returns the first army whose force matches the foothold's current owner.
	/// </summary>
	public static NwSlgArmy FindFriendPlayerInFh(NwFoothold fh)
	{
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.m_curFhId == fh.m_id && tempData.ArmyOwnerType == fh.m_currentOwnerType)
			{
				return tempData;
			}
		}
		return null;
	}

	public static List<NwSlgArmy> GetFriendArmyListWithFhId(byte fhId, Global.FthOwnerType type)
	{
		List<NwSlgArmy> pdList = new List<NwSlgArmy>();
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.m_curFhId == fhId && tempData.ArmyOwnerType == type)
			{
				pdList.Add(tempData);
			}
		}
		return pdList;
	}

	/// <summary>
	/// True only when the foothold holds at least one army and all of them share one force. An
	/// empty foothold gives false.
	/// </summary>
	public static bool CheckOnlyOneForcesArmy(NwFoothold fh)
	{
		int forcesType = -1;
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.m_curFhId == fh.m_id)
			{
				if (forcesType == -1)
				{
					forcesType = (int)tempData.ArmyOwnerType;
				}
				else if (forcesType != (int)tempData.ArmyOwnerType)
				{
					return false;
				}
			}
		}
		if (forcesType == -1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same check. On true it also reports the shared force; on false the force is left as MaxNum.
	/// </summary>
	public static bool CheckOnlyOneForcesArmy(NwFoothold fh, out Global.FthOwnerType type)
	{
		type = Global.FthOwnerType.MaxNum;
		int forcesType = -1;
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.m_curFhId == fh.m_id)
			{
				if (forcesType == -1)
				{
					forcesType = (int)tempData.ArmyOwnerType;
				}
				else if (forcesType != (int)tempData.ArmyOwnerType)
				{
					return false;
				}
			}
		}
		if (forcesType == -1)
		{
			return false;
		}
		type = (Global.FthOwnerType)forcesType;
		return true;
	}

	/// <summary>
	/// Linear search. The int id is compared with each foothold's byte id, and null is returned
	/// when nothing matches.
	/// </summary>
	public static NwFoothold FindFhDataById(int id)
	{
		for (int i = 0; i < m_fhList.Count; i++)
		{
			NwFoothold tempData = m_fhList[i];
			if (tempData.m_id == id)
			{
				return tempData;
			}
		}
		return null;
	}

	public static List<NwFoothold> GetFhData()
	{
		return m_fhList;
	}

	/// <summary>
	/// Collects each distinct foothold that holds an army, in the order armies appear in m_pdList.
	/// An army whose foothold id matches nothing adds null once.
	/// </summary>
	public static List<NwFoothold> GetFootholdWithEnemy(Global.FthOwnerType type)
	{
		List<NwFoothold> footList = new List<NwFoothold>();
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwFoothold fh = SlgManager.FindFhDataById(m_pdList[i].m_curFhId);
			if (!footList.Contains(fh))
			{
				footList.Add(fh);
			}
		}
		return footList;
	}

	public static NwSlgArmy FindArmyDataById(Global.FthOwnerType type, int id)
	{
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.ArmyOwnerType == type && tempData.m_armyId == id)
			{
				return tempData;
			}
		}
		return null;
	}

	public static NwSlgArmy FindEnemyArmyDataById(Global.FthOwnerType type, int id)
	{
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.ArmyOwnerType != type && tempData.m_armyId == id)
			{
				return tempData;
			}
		}
		return null;
	}

	public static List<NwSlgArmy> FindMySelfArmy()
	{
		List<NwSlgArmy> mySelfArmy = new List<NwSlgArmy>();
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.PlayerName == m_mySelfName)
			{
				mySelfArmy.Add(tempData);
			}
		}
		return mySelfArmy;
	}

	public static NwSlgArmy FindMySelfActiveArmy()
	{
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			// Returns the local player's first army, matched by name, that is not IDLE.
			if (tempData.PlayerName == m_mySelfName && tempData.ArmyState != NwSlgArmy.State.IDLE)
			{
				return tempData;
			}
		}
		return null;
	}

	public static List<NwSlgArmy> FindPlayerArmys(string playerName)
	{
		List<NwSlgArmy> mySelfArmy = new List<NwSlgArmy>();
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.PlayerName == playerName)
			{
				mySelfArmy.Add(tempData);
			}
		}
		return mySelfArmy;
	}

	public static NwSlgArmy FindPlayerArmy(string playerName)
	{
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.PlayerName == playerName)
			{
				return tempData;
			}
		}
		return null;
	}

	public static List<NwSlgArmy> FindArmyListInFh(int fhid)
	{
		List<NwSlgArmy> npcArmy = new List<NwSlgArmy>();
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy in_NpcPDData = m_pdList[i];
			if (in_NpcPDData.m_curFhId == fhid)
			{
				npcArmy.Add(in_NpcPDData);
			}
		}
		return npcArmy;
	}

	public static NwSlgArmy FindMySelfArmyFirstInFh(int fhid)
	{
		for (int i = 0; i < m_pdList.Count; i++)
		{
			// Matches by name rather than force, and skips armies that are reorganizing, routed or
			// in the combined state.
			if (m_pdList[i].m_curFhId == fhid &&
				m_pdList[i].PlayerName == GetMySelfName() &&
				m_pdList[i].ArmyState != NwSlgArmy.State.REORGANIZE_OR_ROUT &&
				m_pdList[i].ArmyState != NwSlgArmy.State.REORGANIZE &&
				m_pdList[i].ArmyState != NwSlgArmy.State.ROUT)
			{
				return m_pdList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// True when every local-force army is ROUT. It is also true when the local forces have no
	/// armies at all.
	/// </summary>
	public static bool CheckAllMyselfArmyRout()
	{
		for (int i = 0; i < m_pdList.Count; i++)
		{
			NwSlgArmy tempData = m_pdList[i];
			if (tempData.ArmyOwnerType == GetMyForcesId())
			{
				if (tempData.ArmyState != NwSlgArmy.State.ROUT)
				{
					return false;
				}
			}
		}
		return true;
	}

	public static Dictionary<string, int> FindPlayersScore()
	{
		Dictionary<string, int> outResult = new Dictionary<string, int>();
		return outResult;
	}

	public static bool CheckHasLineBetweenNodes(NwSlgArmy army, NwFoothold fh1, NwFoothold fh2)
	{
		if (fh1.m_currentOwnerType == army.ArmyOwnerType || fh2.m_currentOwnerType == army.ArmyOwnerType)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// An army may enter a foothold it owns, or one linked to any foothold it owns. Link ids that
	/// match no foothold are skipped.
	/// </summary>
	public static bool CheckArmyCanMoveToNode(NwSlgArmy army, NwFoothold fh)
	{
		if (army.ArmyOwnerType == fh.m_currentOwnerType)
		{
			return true;
		}
		for (int i = 0; i < fh.m_linkFT.Count; i++)
		{
			NwFoothold linkFh = FindFhDataById(fh.m_linkFT[i]);
			if (linkFh != null && army.ArmyOwnerType == linkFh.m_currentOwnerType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// False when either id is unknown. Otherwise true when the force owns at least one end.
	/// </summary>
	public static bool CheckFootholdIsShowLine( Global.FthOwnerType forcesType, int id1, int id2)
	{
		NwFoothold fh1 = FindFhDataById(id1);
		NwFoothold fh2 = FindFhDataById(id2);
		if (fh1 != null && fh2 != null)
		{
			if (forcesType == fh1.m_currentOwnerType || forcesType == fh2.m_currentOwnerType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Chooses uniformly among the connected footholds, or returns null when there are none.
	/// </summary>
	public static NwFoothold FindRandomConnectedFootHoldByForce(int forceId, int targetFhId)
	{
		List<NwFoothold> footholds = FindFootHoldConectedByForce(forceId, targetFhId);
		if (footholds.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, footholds.Count);
			return footholds[index];
		}
		return null;
	}

	/// <summary>
	/// Keeps footholds owned by the force from which a path to the target exists, with ignorePath
	/// set. An owned target foothold qualifies itself, because start equal to end counts as
	/// reachable.
	/// </summary>
	public static List<NwFoothold> FindFootHoldConectedByForce(int forceId, int targetFhId)
	{
		List<NwFoothold> footholds = new List<NwFoothold>();
		foreach(NwFoothold fh in m_fhList)
		{
			if ((int)fh.m_currentOwnerType == forceId
				&& CheckFootholdFromAToB(fh.m_id, targetFhId, forceId, false, true)
				&& (int)fh.m_currentOwnerType == forceId)
			{
				footholds.Add(fh);
			}
		}
		return footholds;
	}

	/// <summary>
	/// Places a temporary army of the given force on fhStart and asks the path search for a route.
	/// Any non-empty path means reachable. Ids are cast to byte, so 256 would become 0.
	/// </summary>
	public static bool CheckFootholdFromAToB(int fhStart, int fhEnd, int forceId, bool ignoreOwnerLimit, bool ignorePath)
	{
		if (fhStart == fhEnd)
		{
			return true;
		}
		NwSlgArmy virtualArmy = new NwSlgArmy();
		virtualArmy.m_lastFhId = (byte)fhStart;
		virtualArmy.m_curFhId = (byte)fhStart;
		virtualArmy.ArmyOwnerType = (Global.FthOwnerType)forceId;

		List<int> resultPath = new List<int>();
		int resultCost = 0;
		FindFootHoldPath(virtualArmy, fhEnd, ref resultPath, ref resultCost, ignoreOwnerLimit, ignorePath);
		if (resultPath.Count > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Convenience overload that runs the search with both ignore flags off.
	/// </summary>
	public static void FindFootHoldPath(NwSlgArmy army, int TragetId, ref List<int> resultPath, ref int resultCost)
	{
		FindFootHoldPath(army, TragetId, ref resultPath, ref resultCost, false, false);
	}
}
