/*
 * Runs the world-map screen: it shows PvE, NvN and raid map atlases, lets the player pick one, and
 * opens the matching mission, force or force-selection panel. InitUIData sets the screen up on
 * each open. It reads the entry conditions from the foothold's building function data, builds
 * every atlas's map list and state, places the camera for the entry mode and pauses the SLG layer;
 * ReleaseUIData resumes it. Update advances three frame-driven animations, each with its own flag
 * and timer: the PvE panel fly-in, the three-card slide when paging PvE atlases, and a two-stage
 * mission refresh. pveVaildIdList, filled while PvE states are set, bounds the paging by
 * SortIndex. The cur* fields carry the selection to the attack and force calls.
 */
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;
using System;

public class UIWorldMapManager : UIControl
{
	/// <summary>
	/// Chosen through SetWorldMapEntryMode. InitCameraPosition sends NVN and RAID to fixed default
	/// atlases, and PVE to specPveMapAtlasId or to the PvE atlas the player is currently
	/// progressing.
	/// </summary>
	public enum CameraPositionType
	{
		NVN,
		PVE,
		RAID
	}
	/// <summary>
	/// Set in Awake and cleared in ReleaseMemory; many methods reach the screen through this static
	/// rather than through this.
	/// </summary>
	public static UIWorldMapManager Active;

	public UILabel raidResNum;
	public GameObject tutorialEnter;
	public GameObject tutorialEnterBtn;
	public GameObject tutorialEnter2;
	public GameObject tutorialEnterBtn2;
	public GameObject m_worldMap;
	public Camera m_uiCamera;
	public GameObject m_Pve_Item;
	public GameObject m_Nvn_Item;
	/// <summary>
	/// GetMapAtlasByID walks this list in order, so an atlas missing from it cannot be selected,
	/// focused or given a state, and the first entry with a given id wins.
	/// </summary>
	public List<MapAtlas> m_mapAtlasList = new List<MapAtlas>();

	public UILabel pveLvl;
	public UILabel pveDes;
	public UILabel pveName;
	
	public UILabel myForceName;
	public UILabel myForceRate;
	public UILabel myForceActivityRate;
	
	public UISprite myForceIcon;
	public UISprite myForceIcon2;
	public UISlider myForceSlider;
	public UILabel title;

    public GameObject nvnInfo;
	public GameObject pve1stInfo;
	public GameObject pve2stInfo;
	
	public UIPlayerMissionReminder reminder;
	
	public UIGrid mapResGrid;
	public List<UISprite> mapResList = new List<UISprite>();

	/// <summary>
	/// Stays -1 until an atlas is selected; GotoPVEAttack sends nothing while this or curMapID is
	/// still -1.
	/// </summary>
	public int curMapAtlasID = -1;                // 当前地图集ID
	int curMapID = -1;                  // 当前地图ID

	/// <summary>
	/// For NvN both fields are loaded from server data in OnSelectMapAtlas. OnSelectForce can then
	/// overwrite the force, and both are sent by the force-join and battle requests.
	/// </summary>
	int curSelectForceID = -1;              //当前选中的阵营id
	int curWarIndex = -1;                  //当前战区

	/// <summary>
	/// Holds the task shown in the mission panel, or -1 once every task of the atlas is done.
	/// OnReceiveMisssion acts only when it is above 0, and RefeshReceiveMissionUi refreshes only
	/// for this id.
	/// </summary>
	int curSelectMissionId = -1;


	// 地图相关参数
	int transLvl = 0;                     // 进入条件：玩家等级
	int transFlag = 0;                  // 进入条件：指挥部好感度(已废弃)

	/// <summary>
	/// Cleared only at the start of a PVE state pass and refilled by InitPveMa with every atlas it
	/// shows, locked ones included. All paging lookups search only these ids.
	/// </summary>
	List<int> pveVaildIdList = new List<int>();   // 已经解锁的地图列表

	
	/// <summary>
	/// Shared by PlayPanel1stApearAni, which starts the fly-in, and UpdatePlayPanel1stApearAni,
	/// which advances it each frame.
	/// </summary>
	float pve1stAniMaxTime = 0.0f;		    //动画总时间
	float pve1stAniTimer = 0.0f;			//动画计时器
	bool pve1stAnimationFlag = false;		//动画播放标志

	GameObject panel1stObj = null;		//每日推全玩法动画物体
	Vector3 panel1stStarV = Vector3.zero;		//初始位置
	Vector3 panel1stEndV = Vector3.zero;		//结束位置


	/// <summary>
	/// Last factor applied in CheckWorldMapScale: the larger of width/1024 and height/768.
	/// </summary>
	float m_scaleRatio = 0f;
	ActiveAnimation panel1stAni = null;	//每日推全玩法动画

	/// <summary>
	/// The next-or-previous slide state. Slot i of the three arrays matches the child
	/// "Panel/Animation(i+1)" captured when the slide starts.
	/// </summary>
	bool Panel1stNextOrPreview_AniFlag = false;	//向后，向前推进位置的动画标志
	public enum Panel1stAniPos
	{
		Left,
		Middle,
		Right
	}
	Panel1stAniPos Panel1stNextOrPreview_AniPos = Panel1stAniPos.Middle;
	float Panel1stNextOrPreviewAni_Timer;
	float Panel1stNextOrPreviewAni_MaxTime = 0.2f;
	Vector3[] Panel1stNextOrPreviewAni_StarV = new Vector3[3];
	Vector3[] Panel1stNextOrPreviewAni_EndV = new Vector3[3];
	Transform[] Panel1stNextOrPreviewAni_AniTra = new Transform[3];

	/// <summary>
	/// Unscaled localScale of the map, captured the first time scaling applies; zero means it has
	/// not been captured yet. Each rescale multiplies from this base, so repeated resolution
	/// changes do not compound.
	/// </summary>
	Vector3 m_scale = Vector3.zero;
	
	CameraPositionType m_entryCameraPostionType = CameraPositionType.PVE;
	public int specPveMapAtlasId = 0;

    /// <summary>
    /// Static screen size that CheckWorldMapScale last handled; UpdateOrientation compares against
    /// it every frame.
    /// </summary>
    public static int m_width = 0;
    public static int m_height = 0;

	public GameObject map;

	Vector3 lastPos;

	/// <summary>
	/// MissionState 0 means idle, 1 waits for the reward-get animation, and 2 waits for the out
	/// animations. While MissionAniFlag is set, CloseMissionInfo and OnReceiveMisssion do nothing.
	/// </summary>
	bool MissionAniFlag = false;
	ActiveAnimation MissionAniObj;
	ActiveAnimation MissionGrilAniObj;
	ActiveAnimation MissionRewardAniObj;
	GameObject MissionMaterialObj;
	GameObject MissionRewardTagGet;
	int MissionState = 0;

	/// <summary>
	/// Maps a resource id (the same id CheckReward casts to PlayerRes.RES_TYPE) to the string id of
	/// its overflow warning. CheckReward indexes this directly, so an overflowing resource whose id
	/// is not listed throws KeyNotFoundException.
	/// </summary>
	Dictionary<int, int> resourceWarningDic = new Dictionary<int, int>()
	{
		{ 1, 4550 },
		{ 3, 4551 },
		{ 4, 4552 },
		{ 6, 4553 },
		{ 5, 4554 }
	};

	public GameObject RaidObj;
	public GameObject RaidObjArrow;
	public GameObject PveTutorialObj;
	public GameObject PveTutorialObjArrow;
	public GameObject QuitButton;
	public GameObject PveCloseButton;
	public GameObject PveExploreButton;
	public GameObject ReceiveMisssionButton;
	public GameObject BattlePrepare;

	UITutorialArrow ta;
	/// <summary>
	/// Set by CheckNvNTutorial and cleared by EndNvNTutorialDialog or ReleaseUIData. While it is
	/// true, OnQuit and OnSelectMapAtlas return at once, so the tutorial appear sequence cannot be
	/// interrupted.
	/// </summary>
	bool isInNVNAppearShow = false;

	public GameObject armyRecuitTips;

	/// <summary>
	/// Subscribing to ResolutionChange rescales the map when the UI manager reports a change;
	/// UpdateOrientation also polls each frame.
	/// </summary>
	void Awake()
	{
		Active = this;
		UIManager.ResolutionChange += new System.Action(CheckWorldMapScale);
	}

    /// <summary>
    /// Rescales only when the screen size differs from the size recorded by the last successful
    /// CheckWorldMapScale.
    /// </summary>
    void UpdateOrientation()
    {
        if (Screen.width != UIWorldMapManager.m_width || Screen.height != UIWorldMapManager.m_height)
        {
            CheckWorldMapScale();
        }
    }

	void Start()
	{
		CheckWorldMapScale();
		InitCameraPosition();
	}
	
	public override void ReleaseMemory()
	{
		Active = null;
	}
	
	/// <summary>
	/// Scales the map up only when the screen is wider than 1024 or taller than 768, keeping the
	/// aspect by using the larger ratio. For 1280x720, scaleX is 1.25 and scaleY is 0.9375, so x
	/// and y become 1.25 times the base scale and z stays as it is. At or below 1024x768 the
	/// current scale is left unchanged, not reset. When the map is inactive, nothing is recorded,
	/// so UpdateOrientation keeps retrying each frame.
	/// </summary>
	void CheckWorldMapScale()
	{
		if ((null != m_worldMap) && m_worldMap.activeInHierarchy)
		{
			Transform trans = m_worldMap.transform;
			if ((Screen.width > 1024) || (Screen.height > 768))
			{	
				Vector3 v3Scale = trans.localScale;
				if (m_scale == Vector3.zero)
					m_scale = v3Scale;
				float scaleX = (float)Screen.width/1024.0f;
				float scaleY = (float)Screen.height/768.0f;
				float scaleXY = (scaleX > scaleY ? scaleX : scaleY);
				m_scaleRatio = scaleXY;
				trans.localScale = new Vector3(m_scale.x*scaleXY, m_scale.y*scaleXY, m_scale.z);
			}
			
			// Runs the anchor once for the new size, then disables it so it stops repositioning
			// the map afterwards.
			m_worldMap.GetComponent<UIAnchor>().Update();
			m_worldMap.GetComponent<UIAnchor>().enabled = false;

            // Recording the size only here stops UpdateOrientation from calling this again until
            // the screen changes.
            UIWorldMapManager.m_width = Screen.width;
            UIWorldMapManager.m_height = Screen.height;
		}
	}
	
	/// <summary>
	/// Turns camera dragging on or off for the map background and for both state buttons of every
	/// atlas that has a WalnutUiStructure. ReleaseUIData turns it back on when the screen closes.
	/// </summary>
	public void SetCameraDragEnable(bool isEnable)
	{
		map.GetComponent<UIDragCamera>().enabled = isEnable;
		
		foreach(var item in m_mapAtlasList)
		{
			if (null != item.wus)
			{
				var enableBtn = item.wus.GetObj<GameObject>("Enable_Btn");
				var disableBtn = item.wus.GetObj<GameObject>("Disable_Btn");
				
				if (null != enableBtn)
				{
					UIDragCamera enableCamera = enableBtn.GetComponent<UIDragCamera>();
					if (null != enableCamera)
					{
						enableCamera.enabled = isEnable;
					}
				}
				
				if (null != disableBtn)
				{
					UIDragCamera disableCamera = disableBtn.GetComponent<UIDragCamera>();
					if (null != disableCamera)
					{
						disableCamera.enabled = isEnable;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each frame advances the fly-in, the slide and the mission-refresh state machines, then
	/// checks for a screen-size change.
	/// </summary>
	void Update()
	{
		UpdatePlayPanel1stApearAni();
		UpdatePlayPanelNextOrPreviewAni();
		UpdateMissionRefsh();
        UpdateOrientation();
	}

	/// <summary>
	/// Opening sequence. The foothold's building function parameters 2 and 3 become the level and
	/// flag entry conditions. The NvN world request is sent before Init, and Init's NvN pass uses
	/// IsNvnFirst so atlases show as WAITE_SERVER without server data. Tutorial colliders are reset
	/// before the camera is placed. CheckNvNTutorial runs after the camera so the tutorial can take
	/// over input. SlgManager.Pause is undone by SlgManager.Resume in ReleaseUIData.
	/// </summary>
	public override void InitUIData(int fhId, int dbIndex)
	{
		base.InitUIData(fhId, dbIndex);

		CloseArmyRecruit();
		var curFh = LobbyNetworkManager.playerCity.GetFootholdInfoById(fhId);
		var buildBaseData = DataTables.GetSlgBuildBaseData((int)curFh.m_currentBuildId);
		var functionData = DataTables.GetBuildFunctionData(buildBaseData.UseFunction);
		
		SetMapTransCnd(functionData.GetParbyIndex(2), functionData.GetParbyIndex(3));
		bool nvnIsUnlock = GlobalFunction.CheckNvNUnlock();
		if (nvnIsUnlock)
		{
			NetworkNVN.SendNvnGainWorldInfo();
		}
		Init();
		// The resource overflow reminder starts hidden; OnReceiveMisssion shows it only when a
		// reward would exceed a cap.
		NGUITools.SetActive(reminder.gameObject, false);
		InitTutorial();
		Active.tutorialEnter.SetActive(false);
		Active.tutorialEnter2.SetActive(false);
		InitCameraPosition();
		CheckNvNTutorial();
		SlgManager.Pause();
		CheckArmyRecuitUI();
		InitBattlePrepared();
	}

	/// <summary>
	/// Clears the tutorial input block and the requested PvE atlas, so the next open without a new
	/// request focuses the progress atlas.
	/// </summary>
	public override void ReleaseUIData()
	{
		base.ReleaseUIData();
		isInNVNAppearShow = false;
		specPveMapAtlasId = 0;
		SlgManager.Resume();
		Active.SetCameraDragEnable(true);
	}

	// 传入地图转换的条件
	public void SetMapTransCnd(int lvl, int flag)
	{
		transLvl = lvl;
		transFlag = flag;
	}

	/**
	 * 获取选中的地图战区编号，一般用于NVN的本军的参数使用
	 */
	public int GetSelectMapWarIndex()
	{
		return curWarIndex;
	}

	// 初始化
	void Init()
	{
		ShowQuitAndBattleButton();
		
		DisableAllMapButtonUI();
		InitMapList(MapAtlas.ATLAS_TYPE.PVE);
		InitMapAtlasState(MapAtlas.ATLAS_TYPE.PVE);

		InitMapList(MapAtlas.ATLAS_TYPE.WORLD_NVN);
		InitMapAtlasState(MapAtlas.ATLAS_TYPE.WORLD_NVN, true);
		
		HideInfoPanel();
		HideMaterialDetailInfoUi();
		InitPlanel1stAni();
		InitRaidRes();
		pve2stInfo.GetComponent<UiStateMemory>().Reset();
		pve2stInfo.SetActive(false);
	}
	
	/// <summary>
	/// Clears every animation flag and the mission state, so a reopened screen does not resume a
	/// half-played animation.
	/// </summary>
	void InitPlanel1stAni()
	{
		pve1stAniMaxTime = 0.0f;
		pve1stAniTimer = 0.0f;
		pve1stAnimationFlag = false;
		Panel1stNextOrPreview_AniFlag = false;
		MissionAniFlag = false;
		MissionState = 0;
	}

	//进入NiceVsNice后刷新相关UI数据
	public void InitNvN()
	{
		InitMapList(MapAtlas.ATLAS_TYPE.WORLD_NVN);
		InitMapAtlasState(MapAtlas.ATLAS_TYPE.WORLD_NVN);
	}
	
	public void CheckCanEntryNvn()
	{
		
	}

	/**
	 * 刷新资源点信息
	 */
	void InitRaidRes()
	{
		int resNum = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);

		int searchNum = GlobalFunction.GetRaidSearhGoldNum();
		raidResNum.text = searchNum.ToString();
		if (resNum < searchNum)
		{
			raidResNum.color = Color.red;
		}
		else
		{
			raidResNum.color = Color.white;
		}
	}
	
	// 初始化地图列表
	void InitMapList(MapAtlas.ATLAS_TYPE type)
	{
		foreach (var mapAtlas in m_mapAtlasList)
		{
			Tab_MapAtlas mapAtalsCfg = TableManager.GetMapAtlasByID(mapAtlas.id);
			if (mapAtalsCfg != null)
			{
				if (mapAtalsCfg.AtlasType == (int)type)
				{
					mapAtlas.InitMapList(m_Pve_Item, m_Nvn_Item);
				}
			}
		}
	}
	
	// 关闭所有Map按钮
	void DisableAllMapButtonUI()
	{
		foreach (var mapAtlas in m_mapAtlasList)
		{
			mapAtlas.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Linear search; returns null when no atlas in m_mapAtlasList has the id.
	/// </summary>
	public MapAtlas GetMapAtlasByID(int id)
	{
		foreach (var item in m_mapAtlasList)
		{
			if (item.id == id)
			{
				return item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Shows the start arrow on the atlas GetCurProgressPve picks. That atlas must be in
	/// m_mapAtlasList, because the result of GetMapAtlasByID is dereferenced without a null check.
	/// </summary>
	void InitPveEffect()
	{
		// PVE原图出发点效果
		var curPve = GetCurProgressPve();
		if (null != curPve)
		{
			MapAtlas item = Active.GetMapAtlasByID(curPve.ID);
			if (null != item.wus)
			{
				Transform arrow = item.wus.transform.FindChild("Status_Enable/PvE_Enable_Icon/Arrow");
				if (null != arrow)
				{
					arrow.gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the state and visibility of every atlas of type. PVE atlases go through InitPveMa. NvN
	/// atlases are decided in this order: not unlocked; the tutorial atlas; other atlases before
	/// the tutorial ends; after the tutorial, either the first-open placeholder or the server
	/// state. A PVE pass first empties pveVaildIdList, so the list always matches the latest pass.
	/// </summary>
	void InitMapAtlasState(MapAtlas.ATLAS_TYPE type, bool IsNvnFirst = false)
	{
		if (type == MapAtlas.ATLAS_TYPE.PVE)
		{
			pveVaildIdList.Clear();
		}
		
		foreach (var mapAtlas in m_mapAtlasList)
		{
			// 配置隐藏的直接关闭
			Tab_MapAtlas mapAtalsCfg = TableManager.GetMapAtlasByID(mapAtlas.id);
			if (mapAtalsCfg != null && (int)type == mapAtalsCfg.AtlasType)
			{
				if(mapAtlas.GetAtlasType() == MapAtlas.ATLAS_TYPE.PVE)
				{	
					InitPveMa(mapAtlas);
				}
				
				if(mapAtlas.GetAtlasType() == MapAtlas.ATLAS_TYPE.WORLD_NVN)
				{
					// Only when the atlas has an Effect child are the effect hidden, the click
					// collider set and the NvN_Teach animation recovered. During the WORLDMAP
					// tutorial step the tutorial atlas collider is disabled until the appear
					// sequence ends.
					if(mapAtlas.transform.GetChild(0).FindChild("Effect")!=null)
					{
						mapAtlas.transform.GetChild(0).FindChild("Effect").gameObject.SetActive(false);

						if (NVNTutorial.CheckIsInNVNTutorial(NVNTutorial.NvNTutorialStep.WORLDMAP)
						    && mapAtlas.id == NVNTutorial.NVNTutorialSceneMapAtlasId)
						{
							mapAtlas.transform.GetChild(0).Find("Status_Enable").collider.enabled = false;
						}
						else
						{
							mapAtlas.transform.GetChild(0).Find("Status_Enable").collider.enabled = true;
						}
						ActiveAnimation.Recover(mapAtlas.transform.GetChild(0).animation, "NvN_Teach");
					}
					
					mapAtlas.transform.GetChild(0).Find("Status_Enable/Arrow").gameObject.SetActive(false);
					bool nvnIsUnlock = GlobalFunction.CheckNvNUnlock();
					
					// NvN still locked: every NvN atlas is NOVALIDMAP and is shown only when its
					// WorldCondition is 1 or more.
					if (!nvnIsUnlock)
					{
						mapAtlas.SetState(MapAtlas.ATLAS_STATE.NOVALIDMAP);
						Tab_MapAtlas mapAtalsCfg1 = TableManager.GetMapAtlasByID(mapAtlas.id);
						if (mapAtalsCfg1 != null && mapAtalsCfg1.WorldCondition >= 1)
						{
							mapAtlas.gameObject.SetActive(true);
						}
						else
						{
							mapAtlas.gameObject.SetActive(false);
						}
					}
					else if (mapAtlas.id == NVNTutorial.NVNTutorialSceneMapAtlasId)
					{
						// 新手教程开启
						if (!NVNTutorial.IsNVNTutorialEnd())
						{
							mapAtlas.SetState(MapAtlas.ATLAS_STATE.WAR);
							mapAtlas.gameObject.SetActive(true);
						}
						else
						{
							mapAtlas.SetState(MapAtlas.ATLAS_STATE.INVALID);
							mapAtlas.gameObject.SetActive(false);
						}
					}
					else if (!NVNTutorial.IsNVNTutorialEnd())
					{
						// 新手教程开启前的其它点，隐藏显示
						mapAtlas.SetState(MapAtlas.ATLAS_STATE.INVALID);
						mapAtlas.gameObject.SetActive(false);
					}
					else
					{
						// 新手教程被结束
						if (IsNvnFirst)
						{
							// 从主城点进入本主界面，不需要数据，直接显示为NVN
							mapAtlas.SetState(MapAtlas.ATLAS_STATE.WAITE_SERVER);
							Tab_MapAtlas mapAtalsCfg2 = TableManager.GetMapAtlasByID(mapAtlas.id);
							if (mapAtalsCfg2 != null && mapAtalsCfg2.WorldCondition >= 1)
							{
								mapAtlas.gameObject.SetActive(true);
							}
							else
							{
								mapAtlas.gameObject.SetActive(false);
							}
						}
						else
						{
							// 从后续Nvn进入(需要区分状态加载状态)
							Global.NvnState state = NetworkNVN.serverNvnInfo.GetMapAtlasState(mapAtlas.id);
							int mapId = NetworkNVN.serverNvnInfo.GetMapAtlasMapId(mapAtlas.id);
							// None and Finished are tested before map eligibility, so an atlas
							// with no war shows as INVALID even when the player could not enter
							// it. A server state other than the four handled here leaves the
							// atlas's previous state and visibility as they were.
							if (state == Global.NvnState.None || state == Global.NvnState.Finished)
							{
								mapAtlas.SetState(MapAtlas.ATLAS_STATE.INVALID);
								mapAtlas.gameObject.SetActive(true);
							}
							else if (!WorldMapManager.CheckMap(mapId, LobbyNetworkManager.playerHero.GetHighestHeroLevel(), transLvl, transFlag))
							{
								mapAtlas.SetState(MapAtlas.ATLAS_STATE.NOVALIDMAP);
								mapAtlas.gameObject.SetActive(true);
							}
							else if (state == Global.NvnState.Fight)
							{
								mapAtlas.SetState(MapAtlas.ATLAS_STATE.WAR);
								mapAtlas.gameObject.SetActive(true);
							}
							else if(state == Global.NvnState.Explore)
							{
								mapAtlas.SetState(MapAtlas.ATLAS_STATE.EXPLORE);
								mapAtlas.gameObject.SetActive(true);
							}
						}
					}
				}
			}
		}

		// Runs after both the PVE and NVN passes, so the progress arrow is restored after
		// InitPveMa hides every PvE arrow.
		InitPveEffect();
	}

	/// <summary>
	/// Decides one PvE atlas. A bad config gives INVALID, hidden and not listed. If the player does
	/// not qualify, or no map passes the level and condition check, the state is NOVALIDMAP: the
	/// atlas is hidden under the special-hide rule, otherwise shown and listed. Otherwise it is
	/// EXPLORE, shown and listed. Locked atlases that are shown are therefore also reachable by
	/// paging, where InitPveExplainUI shows their lock info.
	/// </summary>
	void InitPveMa(MapAtlas mapAtals)
	{
		//EscortTutorial
		if(mapAtals.id ==11)
		{
			PveTutorialObj = mapAtals.wus.transform.FindChild("Status_Enable").gameObject;
			PveTutorialObjArrow = mapAtals.wus.transform.FindChild("Status_Enable/Tutorial_Map").gameObject;
		}
		
		Transform arrow = mapAtals.wus.transform.FindChild("Status_Enable/PvE_Enable_Icon/Arrow");
		if (null != arrow)
		{
			arrow.gameObject.SetActive(false);
		}

		if (!WorldMapManager.CheckPVEMapAtlasConfigValid(mapAtals))
		{
			mapAtals.SetState(MapAtlas.ATLAS_STATE.INVALID);
			mapAtals.gameObject.SetActive(false);
		}
		else if (!WorldMapManager.CheckPVEMapAtlasPlayerValid(mapAtals))
		{
			mapAtals.SetState(MapAtlas.ATLAS_STATE.NOVALIDMAP);
			if (WorldMapManager.CheckPVEMapAtlasNeedSpecialHide(mapAtals))
			{
				mapAtals.gameObject.SetActive(false);
			}
			else
			{
				mapAtals.gameObject.SetActive(true);
				pveVaildIdList.Add(mapAtals.id);
			}
		}
		else if (!WorldMapManager.CheckPVEMaps(mapAtals, LobbyNetworkManager.playerHero.GetHighestHeroLevel(), transLvl, transFlag))
		{
			mapAtals.SetState(MapAtlas.ATLAS_STATE.NOVALIDMAP);
			if (WorldMapManager.CheckPVEMapAtlasNeedSpecialHide(mapAtals))
			{
				mapAtals.gameObject.SetActive(false);
			}
			else
			{
				mapAtals.gameObject.SetActive(true);
				pveVaildIdList.Add(mapAtals.id);
			}
		}
		else
		{
			mapAtals.SetState(MapAtlas.ATLAS_STATE.EXPLORE);
			mapAtals.gameObject.SetActive(true);	
			pveVaildIdList.Add(mapAtals.id);
		}
	}
	
	/// <summary>
	/// Follows the same chain as InitPveMa but works from table config alone, passing 0 for both
	/// entry conditions and skipping the special-hide rule. A missing config returns INVALID.
	/// </summary>
	public static MapAtlas.ATLAS_STATE GetMapAtlasState(int id)
	{
		Tab_MapAtlas mapAtalsCfg = TableManager.GetMapAtlasByID(id);
		if (mapAtalsCfg == null)
		{
			return MapAtlas.ATLAS_STATE.INVALID;
		}
		else if (!WorldMapManager.CheckPVEMapAtlasConfigValid(mapAtalsCfg))
		{
			return MapAtlas.ATLAS_STATE.INVALID;
		}
		else if (!WorldMapManager.CheckPVEMapAtlasPlayerValid(mapAtalsCfg))
		{
			return MapAtlas.ATLAS_STATE.NOVALIDMAP;
		}
		else if (!WorldMapManager.CheckPVEMaps(mapAtalsCfg.ID, LobbyNetworkManager.playerHero.GetHighestHeroLevel(), 0, 0))
		{
			return MapAtlas.ATLAS_STATE.NOVALIDMAP;
		}
		else
		{
			return MapAtlas.ATLAS_STATE.EXPLORE;
		}
	}
	
	/// <summary>
	/// Does nothing during the NvN appear show. Otherwise it closes all UI, reopens the SLG base
	/// (the new-city variant when IsNewCityMap), resets the build state and re-enables the SLG
	/// camera. It then reselects the owner of foothold 20 when both exist. When the screen was
	/// entered from the battle guide, param "1" closes the guide and any other value resumes it.
	/// </summary>
	public void OnQuit(string param)
	{
		if(isInNVNAppearShow)
		{
			return;
		}

		GlobalFunction.GetUIManager().CloseAllUI();
		if (SlgManager.IsNewCityMap())
		{
			GlobalFunction.GetUIManager().SetUIActive(UIInfo.UIBASE_SLG_BASE_NEW, true, true);	
		}
		else
		{
			GlobalFunction.GetUIManager().SetUIActive(UIInfo.UIBASE_SLG_BASE, true, true);
		}

		if (UiSlgBuildManager.Active)
		{
			UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
		}
		
		if (SlgCameraControl.Active)
		{
			SlgCameraControl.Active.EnableCamera();
		}
		
		if (SlgGame.Active)
		{
			NwFoothold fh = SlgManager.FindFhDataById(20);
			if ((fh != null) && (fh.GetOwner() != null))
			{
				SlgGame.Active.SelectClientFootHold(fh.GetOwner());
			}
		}

		if (UiBattleGuide.EntryFormBattleGuild && UiBattleGuide.Active)
		{
			if (param == "1")
			{
				UiBattleGuide.Active.OnClose();
			}
			else
			{
				UiBattleGuide.Active.ResumeBattleGuide();
			}
		}
	}

	#region PVE任务界面

	/// <summary>
	/// Fills the mission panel for curMapAtlasID, because Middle returns that id unchanged; its
	/// table config must exist. Progress below 100 shows a bar, for example 45 gives slider 0.45
	/// and "45%"; 100 or more shows the completed object instead. The first task in the atlas task
	/// list that is open or waiting to be collected is shown. If there is none, the atlas finish
	/// text is shown instead.
	/// </summary>
	public void InitMissionInfo()
	{
		//任务刷新动画
		CloseMissionAniEffect();
		
		//地图UI绑定
		WalnutUiStructure wus = pve2stInfo.GetComponent<WalnutUiStructure>();
		UILabel mapName = wus.GetObj<UILabel>("mapName");
		UILabel mapRequirementLv = wus.GetObj<UILabel>("RequirementLv");
		
		GameObject progress1 = wus.GetObj<GameObject>("Progress1");
		GameObject progress2 = wus.GetObj<GameObject>("Progress2");
		
		GameObject missionAni = wus.GetObj<GameObject>("missionAni");
		ActiveAnimation.Finish(missionAni.animation, "PvE_Mission_Refresh_In");
		
		//数据
		int mapAtlasId = FindNextOrPrevieMapAtlasID(Panel1stAniPos.Middle);
		MapAtlas atlas = GetMapAtlasByID(mapAtlasId);

		//地图图标 说明 名字等数据绑定
		Tab_MapAtlas mapAtalsCfg = TableManager.GetMapAtlasByID(mapAtlasId);
		mapName.text = Global.GetString(mapAtalsCfg.Name);
		mapRequirementLv.text = string.Format(Global.GetString(218), mapAtalsCfg.RecommendLv);
		UISprite mapSprite = wus.GetObj<UISprite>("mapScript");
		GlobalFunction.ChangeSpriteAtlas(mapSprite, mapAtalsCfg.Thumbnail);
		
		int progress = WorldMapManager.CountMapAtlarsProgress(atlas);
		
		if (progress < 100)
		{
			progress1.SetActive(true);
			progress2.SetActive(false);
			WalnutUiStructure progressWus = progress1.GetComponent<WalnutUiStructure>();
			UISlider progressBar = progressWus.GetObj<UISlider>("bar");
			UILabel progressCount = progressWus.GetObj<UILabel>("num");
			progressBar.sliderValue = 0.0f;
			progressBar.sliderValue = (float)progress / 100.0f;
			progressCount.text = progress + "%";
		}
		else
		{
			progress1.SetActive(false);
			progress2.SetActive(true);
		}
		
		// 我们的任务玩法
		PlayerMission playerMission = LobbyNetworkManager.playerMission;

		WalnutUiStructure mission = wus.GetObj<WalnutUiStructure>("mission");
		UILabel npcDialogue = mission.GetObj<UILabel>("girl_1"); // NPC台词
		UILabel npcDialogueFinshed = mission.GetObj<UILabel>("girl_2"); // NPC台词(已经完成时多一个对话)
		
		UILabel mission_finished = mission.GetObj<UILabel>("mission_finished");
		UILabel mission_Unfinished = mission.GetObj<UILabel>("mission_Unfinished");
		UILabel mission_progress = mission.GetObj<UILabel>("mission_rpogress");
		
		GameObject btnback = mission.GetObj<GameObject>("button_backToSlg");//返回slg按钮
		GameObject btnFinshed = mission.GetObj<GameObject>("button_finshed");//已完成任务按钮
		GameObject btnUnFinshed = mission.GetObj<GameObject>("button_unFinshed");//未完成任务按钮
		
		GameObject frameFinshed = mission.GetObj<GameObject>("frame_finished");//已完成任务框框
		GameObject frameUnFinshed = mission.GetObj<GameObject>("frame_unfinished");//未完成任务框框
		
		GameObject icon4th = mission.GetObj<GameObject>("icon4th");//礼包图标

		GameObject finishedIcon = mission.GetObj<GameObject>("iconFinished"); //已完成任务图标
		GameObject unFinishedIcon = mission.GetObj<GameObject>("iconUnFinished"); //未完成任务图标
		
		UILabel finishedName = mission.GetObj<UILabel>("finishedName"); //任务标题
		UILabel unFinishedName = mission.GetObj<UILabel>("unfinishedName"); //任务标题

		WalnutUiStructure reward = mission.GetObj<WalnutUiStructure>("reward");
		ActiveAnimation.Play(wus.GetObj<GameObject>("grilAni").animation, "PvE_Mission_Girl_Dialog_Appear", AnimationOrTween.Direction.Forward);
		DelayDialogSfx();
		ActiveAnimation.Play(reward.gameObject.animation, "PvE_Mission_Reward", AnimationOrTween.Direction.Forward);
		
		btnback.SetActive(true);
		bool hasFinshedMission = true;
		
		for (int i = 0; i < mapAtalsCfg.GetTaskCount(); i++)
		{
			int id = mapAtalsCfg.GetTaskbyIndex(i);
			// Only the first matching task is used, thanks to the break below. A task waiting to
			// be collected switches the finished label, button, frame and icon on.
			if (playerMission.IsOpening(id) || playerMission.IsWaitingCollect(id))
			{
				Tab_TaskList missionCfg = TableManager.GetTaskListByID(id);
				if (null != missionCfg)
				{
					npcDialogue.text = Global.GetString(missionCfg.NpcDialogue);
					mission_finished.text = GlobalFunction.GetNameWithoutColor((Global.GetString(missionCfg.Desc)));
					mission_Unfinished.text = Global.GetString(missionCfg.Desc);
					finishedName.text = Global.GetString(missionCfg.Name);
					unFinishedName.text = Global.GetString(missionCfg.Name);
					
					mission_finished.gameObject.SetActive(false);
					mission_Unfinished.gameObject.SetActive(true);
					
					btnFinshed.SetActive(false);
					btnUnFinshed.SetActive(true);
					
					frameFinshed.SetActive(false);
					frameUnFinshed.SetActive(true);
					
					icon4th.SetActive(false);
					
					finishedIcon.SetActive(false);
					unFinishedIcon.SetActive(true);
					
					if (playerMission.IsWaitingCollect(id))
					{
						mission_finished.gameObject.SetActive(true);
						mission_Unfinished.gameObject.SetActive(false);
						
						btnFinshed.SetActive(true);
						btnUnFinshed.SetActive(false);
						
						frameFinshed.SetActive(true);
						frameUnFinshed.SetActive(false);
						
						finishedIcon.SetActive(true);
						unFinishedIcon.SetActive(false);
					}
				}
				
				// The task at index 1 of the atlas list also shows its progress text and the
				// second NPC line; other indexes hide them.
				if (i == 1)
				{
					// 最后一个NPC对话比较特殊
					mission_progress.text = Global.GetString(missionCfg.ProgressBar);
					npcDialogueFinshed.gameObject.SetActive(true);
					mission_progress.gameObject.SetActive(true);
				}
				else
				{
					npcDialogueFinshed.gameObject.SetActive(false);
					mission_progress.gameObject.SetActive(false);
				}
				
				//初始化任务奖励
				InitMissionReward(reward, id, playerMission);
				curSelectMissionId = id;
				hasFinshedMission = false;
				break;
			}
		}
		
		// No open task is left: the finish dialogue and gift icon appear, the reward block is
		// hidden, and curSelectMissionId becomes -1, which turns off OnReceiveMisssion.
		if (hasFinshedMission)
		{
			//代表任务主题已经完成
			
			// NPC对话
			npcDialogue.text = Global.GetString(mapAtalsCfg.FinishNpcDialogue);
			mission_finished.text = Global.GetString(mapAtalsCfg.FinishDesc);
			mission_Unfinished.text = Global.GetString(mapAtalsCfg.FinishDesc);
			
			mission_finished.gameObject.SetActive(false);
			mission_Unfinished.gameObject.SetActive(true);
			npcDialogueFinshed.gameObject.SetActive(true);
			mission_progress.gameObject.SetActive(false);
			
			btnFinshed.SetActive(false);
			btnUnFinshed.SetActive(true);
			
			frameFinshed.SetActive(false);
			frameUnFinshed.SetActive(true);
			
			icon4th.SetActive(true);
			finishedIcon.SetActive(false);
			unFinishedIcon.SetActive(false);
			
			reward.gameObject.SetActive(false);
			curSelectMissionId = -1;
		}
	}
	
	/// <summary>
	/// Fills the two fixed reward slots from the task's first two award entries. Both slot objects
	/// are added to missionRewardItemList in order, even when hidden, so the index written into
	/// strParam matches the list. Only RES and ITEM awards are shown. tagGet appears when the task
	/// is finished and no longer waiting to be collected.
	/// </summary>
	void InitMissionReward(WalnutUiStructure rewardWus, int taskId, PlayerMission playerMission)
	{
		Tab_TaskList taskCfg = TableManager.GetTaskListByID(taskId);
		if (null != taskCfg)
		{
			missionRewardItemList.Clear();
			int awardCount = 2;
			
			GameObject[] rewardObj = new GameObject[awardCount];
			UILabel[] rewardNum = new UILabel[awardCount];
			UISprite[] rewardIcon = new UISprite[awardCount];
			int[] rewardType = new int[awardCount];
			int[] rewardId = new int[awardCount];
			int[] rewardIconId = new int[awardCount];
			int[] rewardNumber = new int[awardCount];
			
			rewardObj[0] = rewardWus.GetObj<GameObject>("reawrd1");
			rewardObj[1] = rewardWus.GetObj<GameObject>("reawrd2");
			
			rewardNum[0] = rewardWus.GetObj<UILabel>("reawrd1_num");
			rewardNum[1] = rewardWus.GetObj<UILabel>("reawrd2_num");
			
			rewardIcon[0] = rewardWus.GetObj<UISprite>("reawrd1_icon");
			rewardIcon[1] = rewardWus.GetObj<UISprite>("reawrd2_icon");
			
			GameObject finishedLab = rewardWus.GetObj<GameObject>("lab_finished");
			GameObject unFinishedLab = rewardWus.GetObj<GameObject>("lab_unfinished");
			GameObject tagGetReward = rewardWus.GetObj<GameObject>("tagGet");
			
			UIGrid reawrdGrid = rewardWus.GetObj<UIGrid>("rewardList");
			
			tagGetReward.SetActive(false);
			
			if (playerMission.IsFinishedMission(taskId))
			{
				finishedLab.SetActive(true);
				unFinishedLab.SetActive(false);
				if (!playerMission.IsWaitingCollect(taskId))
				{
					tagGetReward.SetActive(true);
				}
			}
			else
			{
				finishedLab.SetActive(false);
				unFinishedLab.SetActive(true);
			}
			
			rewardType[0] = taskCfg.GetAwardTypebyIndex(0);
			rewardType[1] = taskCfg.GetAwardTypebyIndex(1);
			
			rewardIconId[0] = taskCfg.GetAwardIconbyIndex(0);
			rewardIconId[1] = taskCfg.GetAwardIconbyIndex(1);
			
			rewardNumber[0] = taskCfg.GetAwardNumberbyIndex(0);
			rewardNumber[1] = taskCfg.GetAwardNumberbyIndex(1);
			
			rewardId[0] = taskCfg.GetAwardIDbyIndex(0);
			rewardId[1] = taskCfg.GetAwardIDbyIndex(1);
			
			for (int i = 0; i < rewardType.Length; i++)
			{
				missionRewardItemList.Add(rewardObj[i]);
				if (rewardType[i] == (int)GlobalAward.AWARD_TYPE.RES
				    || rewardType[i] == (int)GlobalAward.AWARD_TYPE.ITEM)
				{
					// 资源或道具
					rewardNum[i].text = "" + rewardNumber[i];
					GlobalFunction.ChangeSpriteAtlas(rewardIcon[i], rewardIconId[i]);

					// Stays 0 when the resource or item config lookup fails.
					int strId = 0;
					if (rewardType[i] == (int)GlobalAward.AWARD_TYPE.RES)
					{
						Tab_ResourcesSetting resSetCfg = TableManager.GetResourcesSettingByID(rewardId[i]);
						if (null != resSetCfg)
						{
							strId = resSetCfg.Name;
						}
					}
					else
					{
						Tab_Item itemCfg = TableManager.GetItemByID(rewardId[i]);
						if (null != itemCfg)
						{
							strId = itemCfg.Name;
						}
					}

					UIButtonMessage btnMessage = rewardObj[i].GetComponent<UIButtonMessage>();
					// "index|nameStringId", read back by OnSelectItemShowName. Slot 1 with name
					// string 500 gives "1|500", which bubbles missionRewardItemList[1].
					btnMessage.strParam = i + "|" + strId;
					rewardObj[i].SetActive(true);
				}
				else
				{
					rewardObj[i].SetActive(false);
				}
			}
			
			rewardWus.gameObject.SetActive(true);
			reawrdGrid.repositionNow = true;
		}
	}
	#endregion

	#region PVE材料详细显示及刷新

	/// <summary>
	/// Destroys the clones from the last call, then builds one clone of the template item per boss
	/// pair in the map template's MapBoss string. The string is split on '|' into unitId and
	/// leader-flag pairs, and any field that does not parse becomes 0. For example, "1001|1|1002|0"
	/// gives two items, the first marked as leader. A one-entry list returns after the panel and
	/// description are set, leaving the grid empty. With an odd count the trailing entry is ignored
	/// by count/2.
	/// </summary>
	public void ShowMaterialDetailInfoUi()
	{
		UnityEngine.Debug.Log("curMapID:" + curMapID);
		for (int i = 0;i < materialDetaiItemlList.Count; i++)
		{
			Destroy(materialDetaiItemlList[i]);
		}
		materialDetaiItemlList.Clear();
		
		WalnutUiStructure wus = pve2stInfo.GetComponent<WalnutUiStructure>();
		GameObject moduleMaterial = wus.GetObj<GameObject>("material");
		WalnutUiStructure materialWus = moduleMaterial.GetComponent<WalnutUiStructure>();

		GameObject panel = materialWus.GetObj<GameObject>("panel");
		UILabel desc = materialWus.GetObj<UILabel>("desc");
		UIGrid grid = materialWus.GetObj<UIGrid>("grid");
		GameObject itemMaterial = materialWus.GetObj<GameObject>("item"); 

		//数据
		Tab_MapAtlas mapAtlasCfg = TableManager.GetMapAtlasByID(curMapAtlasID);

		Tab_MapTemplet mapTempCfg = TableManager.GetMapTempletByID(TableManager.GetMapByID(curMapID).MapTempletID);
		
		panel.SetActive(true);
		//材料详细UI
		desc.text = string.Format(Global.GetString(20070), Global.GetString(mapAtlasCfg.Name));
		List<int> bossList = new List<int>();
		string[] bossStrList = mapTempCfg.MapBoss.Split('|');
		for (int i = 0; i < bossStrList.Length; i++)
		{
			int bossStr = 0;
			int.TryParse(bossStrList[i], out bossStr);
			bossList.Add(bossStr);
		}
		
		if (bossList.Count == 1)
		{
			return;
		}
		
		int count = bossList.Count/2;
		for (int i = 0; i < count; i++)
		{
			int unitId = bossList[i*2];
			bool isLeader = (bossList[i*2 + 1] == 1);
			
			Tab_UnitAttribute unitCfg = TableManager.GetUnitAttributeByID(unitId);
			Tab_ActorPrefab actorPrebCfg = GlobalFunction.GetEnemyActorPrefab(unitCfg, unitCfg.Prefab);
			
			if (null != actorPrebCfg)
			{
				GameObject itemObj = (GameObject)Instantiate(itemMaterial);
				itemObj.transform.parent = grid.transform;
				itemObj.transform.localScale = Vector3.one;
				itemObj.transform.localPosition = Vector3.zero;
				
				GameObject disable = itemObj.transform.FindChild("Disable").gameObject;
				GameObject spec = itemObj.transform.FindChild("Spec").gameObject;
				UISprite icon =  itemObj.transform.FindChild("Icon").GetComponent<UISprite>();
				UISprite unitIcon =  itemObj.transform.FindChild("Race/Icon").GetComponent<UISprite>();
				itemObj.name = "Item" + i;
				
				disable.SetActive(false);
				spec.SetActive(isLeader);
				
				GlobalFunction.ChangeSpriteAtlas(icon, unitCfg.LeaderPortrait);
				GlobalFunction.ChangeSpriteAtlas(unitIcon, unitCfg.Portrait);
				itemObj.SetActive(true);
				materialDetaiItemlList.Add(itemObj);
				UIButtonMessage btnMessage = itemObj.GetComponent<UIButtonMessage>();
				// The index is the clone's position in materialDetaiItemlList, not i. When a unit
				// has no actor prefab config, the two differ, while the object name still uses i.
				btnMessage.strParam = (materialDetaiItemlList.Count - 1) + "|" + unitId;
			}
		}
		
		// The template is hidden after cloning, so only the clones show in the grid.
		itemMaterial.SetActive(false);
		grid.repositionNow = true;
	}
	
	public void HideMaterialDetailInfoUi()
	{
		WalnutUiStructure wus = pve2stInfo.GetComponent<WalnutUiStructure>();
		GameObject moduleMaterial = wus.GetObj<GameObject>("material");
		WalnutUiStructure materialWus = moduleMaterial.GetComponent<WalnutUiStructure>();
		
		GameObject panel = materialWus.GetObj<GameObject>("panel");
		panel.SetActive(false);
	}
	#endregion
	#region PVE界面显示

	/// <summary>
	/// posType picks both the card child (Animation1, 2 or 3) and the atlas: Left is the previous
	/// atlas in sort order, Middle the current one, Right the next. An atlas the player qualifies
	/// for shows its thumbnail and progress, for example 45 gives slider 0.45 and "45%", or the
	/// completed object at 100 and above. Any other atlas shows its lock tip instead.
	/// </summary>
	public void InitPveExplainUI(Panel1stAniPos posType)
	{
		WalnutUiStructure wus = pve1stInfo.GetComponent<WalnutUiStructure>();
		int mapAtlasId = FindNextOrPrevieMapAtlasID(posType);
		if (posType == Panel1stAniPos.Left)
		{
			wus = pve1stInfo.transform.FindChild("Panel/Animation1").GetComponent<WalnutUiStructure>();
		}
		if (posType == Panel1stAniPos.Middle)
		{
			wus = pve1stInfo.transform.FindChild("Panel/Animation2").GetComponent<WalnutUiStructure>();
		}
		if (posType == Panel1stAniPos.Right)
		{
			wus = pve1stInfo.transform.FindChild("Panel/Animation3").GetComponent<WalnutUiStructure>();
		}

		//数据
		MapAtlas atlas = GetMapAtlasByID(mapAtlasId);

		//界面初始化
		Tab_MapAtlas mapAtalsCfg = TableManager.GetMapAtlasByID(mapAtlasId);

		UILabel enterLvl = wus.GetObj<UILabel>("MapName");
		UILabel enterCdn = wus.GetObj<UILabel>("RecommendLv");
		UILabel mapDes1 = wus.GetObj<UILabel>("MapDesc");

		WalnutUiStructure unlockWus = wus.GetObj<WalnutUiStructure>("unlock_info");
		WalnutUiStructure lockWus = wus.GetObj<WalnutUiStructure>("lock_info");

		enterLvl.text = Global.GetString(mapAtalsCfg.Name);
		mapDes1.text = Global.GetString(mapAtalsCfg.Explain);
		enterCdn.text = string.Format(Global.GetString(218), mapAtalsCfg.RecommendLv);
		
		if (WorldMapManager.CheckPVEMapAtlasPlayerValid(atlas))
		{
			lockWus.gameObject.SetActive(false);
			unlockWus.gameObject.SetActive(true);
			
			GameObject progress1 = unlockWus.GetObj<GameObject>("ProgressObj1");
			GameObject progress2 = unlockWus.GetObj<GameObject>("ProgressObj2");
			UISprite mapIcon = unlockWus.GetObj<UISprite>("mapScript");
			UISlider progress = unlockWus.GetObj<UISlider>("ProgressBar");
			UILabel progressLable = unlockWus.GetObj<UILabel>("ProgressLable");
			
			GlobalFunction.ChangeSpriteAtlas(mapIcon, mapAtalsCfg.Thumbnail);
			
			int mapAtalsProgress = WorldMapManager.CountMapAtlarsProgress(atlas);
			
			if (mapAtalsProgress < 100)
			{
				progress1.SetActive(true);
				progress2.SetActive(false);
				progress.sliderValue = mapAtalsProgress / 100.0f;
				progressLable.text = mapAtalsProgress + "%";
			}
			else
			{
				progress1.SetActive(false);
				progress2.SetActive(true);
			}
		}
		else
		{
			lockWus.gameObject.SetActive(true);
			unlockWus.gameObject.SetActive(false);
			
			UISprite mapIcon = lockWus.GetObj<UISprite>("mapScript");
			UILabel whyNot = lockWus.GetObj<UILabel>("whyNotLable");
			GlobalFunction.ChangeSpriteAtlas(mapIcon, mapAtalsCfg.Thumbnail);
			whyNot.text = Global.GetString(mapAtalsCfg.UnlockTip);
		}
	}
	#endregion
	
	#region NVN界面显示
	/// <summary>
	/// Shows the player's force in an NvN atlas. The force index from the player's NvN info selects
	/// both the name and the template force config. The slider uses the force range ratio clamped
	/// to [0.3, 0.7], so 0.9 shows as 0.7 and 0.1 as 0.3.
	/// </summary>
	public void InitAndShowNvNForce(int atlasId)
	{
		//数据
		NwServerNvnInfo serverInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(atlasId);
		int forceId = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(atlasId, serverInfo.m_warindex);
		
		Tab_Map atlasMapCfg = TableManager.GetMapByID(serverInfo.m_mapid);
		Tab_MapTemplet atlasMapTempCfg = TableManager.GetMapTempletByID(atlasMapCfg.MapTempletID);

		myForceRate.text = serverInfo.GetForceValue(forceId).ToString("0");


		myForceName.text = GlobalFunction.GetForceNameInMapId(serverInfo.m_mapid, forceId);
		title.text = Global.GetString(atlasMapTempCfg.MapName);

		
		Tab_NPCForce forcecfg = TableManager.GetNPCForceByID(atlasMapTempCfg.GetForcesbyIndex(forceId));
		GlobalFunction.ChangeSpriteAtlas(myForceIcon, forcecfg.SelectIcon);
		GlobalFunction.ChangeSpriteAtlas(myForceIcon2, forcecfg.SelectIcon);
		float slierValue = Mathf.Max(0.3f, Mathf.Min(0.7f, NetworkNVN.serverNvnInfo.GetForceRangeRatio(serverInfo.m_mapatlas, forceId)));
		myForceSlider.sliderValue = slierValue;
		myForceActivityRate.text = "+" + NetworkNVN.serverNvnInfo.GetCreditsByForceValue(serverInfo.m_mapatlas, forceId, true).ToString();
		nvnInfo.SetActive(true);
	}
	#endregion

	#region NVN选择阵营界面显示
	/// <summary>
	/// Opens the separate NVNForceManager UI for the atlas instead of filling a panel here.
	/// </summary>
	public void InitAndShowNvNSelectForce(int atlasId)
	{	
		//数据
		NwServerNvnInfo serverInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(atlasId);
		
		GlobalFunction.GetUIManager().SetUIActive(atlasId, 0, UIInfo.NVNForceManager, false, true);
	}
	
	//阵营选择界面单独使用
	public void InitAndShowSelectForceObj(GameObject forceObj, int mapId, int forceId, int nodeNum)
	{
		UISprite forceIcon = forceObj.transform.FindChild("Logo").GetComponent<UISprite>();
		
		UILabel forceName = forceObj.transform.FindChild("Name").GetComponent<UILabel>();
		UILabel leftNodeNum = forceObj.transform.FindChild("Num").GetComponent<UILabel>();
		
		SetForceIconInMapId(mapId, forceId, forceIcon);
		forceName.text = GlobalFunction.GetForceNameInMapId(mapId, forceId);
		leftNodeNum.text = "" + nodeNum;
		
		forceObj.SetActive(true);
	}
	
	/// <summary>
	/// True only when selectForceId is inside the template's force list, the force id there is
	/// positive, its config exists and that config's PlayerCanUse is 0. Any other case returns
	/// false.
	/// </summary>
	public bool GetForceIsCanSelectInMapId(int mapID, int selectForceId)
	{
		Tab_Map atlasMapCfg = TableManager.GetMapByID(mapID);
		Tab_MapTemplet atlasMapTempCfg = TableManager.GetMapTempletByID(atlasMapCfg.MapTempletID);
		if (selectForceId < atlasMapTempCfg.GetForcesCount())
		{
			int forceId = atlasMapTempCfg.GetForcesbyIndex(selectForceId);
			if (forceId > 0)
			{
				Tab_NPCForce forceCfg = TableManager.GetNPCForceByID(forceId);
				if (null != forceCfg)
				{
					if (forceCfg.PlayerCanUse == 0)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Sets the sprite only when selectForceId is in range and maps to a positive force id;
	/// otherwise the sprite keeps its current icon.
	/// </summary>
	public string SetForceIconInMapId(int mapID, int selectForceId, UISprite sprite)
	{
		Tab_Map atlasMapCfg = TableManager.GetMapByID(mapID);
		Tab_MapTemplet atlasMapTempCfg = TableManager.GetMapTempletByID(atlasMapCfg.MapTempletID);
		string strForce = string.Empty;
		if (selectForceId < atlasMapTempCfg.GetForcesCount())
		{
			int forceId = atlasMapTempCfg.GetForcesbyIndex(selectForceId);
			if (forceId > 0)
			{
				Tab_NPCForce forceCfg = TableManager.GetNPCForceByID(forceId);
				GlobalFunction.ChangeSpriteAtlas(sprite, forceCfg.Icon);
			}
		}
		return strForce;
	}
	
	/// <summary>
	/// Returns the force's explain text, or an empty string when the index is out of range or maps
	/// to a non-positive id.
	/// </summary>
	public string GetForceExplainInMapId(int mapID, int selectForceId)
	{
		Tab_Map atlasMapCfg = TableManager.GetMapByID(mapID);
		Tab_MapTemplet atlasMapTempCfg = TableManager.GetMapTempletByID(atlasMapCfg.MapTempletID);
		string strForce = string.Empty;
		if (selectForceId < atlasMapTempCfg.GetForcesCount())
		{
			int forceId = atlasMapTempCfg.GetForcesbyIndex(selectForceId);
			if (forceId > 0)
			{
				Tab_NPCForce forceCfg = TableManager.GetNPCForceByID(forceId);
				strForce = Global.GetString(forceCfg.Explain);
			}
		}
		return strForce;
	}
	#endregion

	// 处理pve洗地图提示
	void DoPveNovalidTips(int selectAtlasId)
	{
		foreach (var mapAtlas in m_mapAtlasList)
		{
			if (mapAtlas.id == curMapAtlasID)
			{
				mapAtlas.PlayNovalidPveAppearAni();
			}
			else
			{
				mapAtlas.PlayerNovalidPveDisappearAni();
			}
		}
	}

	#region 推全玩法向后和向前的动画

	/// <summary>
	/// 推全界面切换
	/// </summary>
	/// <param name="AniPosType"></param>
	void PlayPanelNextOrPreviewAni(Panel1stAniPos AniPosType)
	{
		HideChangeLocation();
		Panel1stNextOrPreview_AniPos = AniPosType;
		Panel1stNextOrPreviewAni_Timer = 0.0f;
		Panel1stNextOrPreview_AniFlag = true;
		UIGrid uiGrid = pve1stInfo.transform.FindChild("Panel").GetComponent<UIGrid>();
		uiGrid.enabled = false;
		
		for (int i = 0; i < Panel1stNextOrPreviewAni_AniTra.Length; i++)
		{
			Panel1stNextOrPreviewAni_AniTra[i] = pve1stInfo.transform.FindChild("Panel/Animation" + (i + 1));
		}
		
		if (AniPosType == Panel1stAniPos.Left)
		{
			for (int i = 0; i < Panel1stNextOrPreviewAni_AniTra.Length; i++)
			{
				Panel1stNextOrPreviewAni_StarV[i] = Panel1stNextOrPreviewAni_AniTra[i].localPosition;
				Vector3 end = Panel1stNextOrPreviewAni_AniTra[i].localPosition;
				end.x -= uiGrid.cellWidth;
				Panel1stNextOrPreviewAni_EndV[i] = end;
			}
		}
		else if (AniPosType == Panel1stAniPos.Right)
		{
			for (int i = 0; i < Panel1stNextOrPreviewAni_AniTra.Length; i++)
			{
				Panel1stNextOrPreviewAni_StarV[i] = Panel1stNextOrPreviewAni_AniTra[i].localPosition;
				Vector3 end = Panel1stNextOrPreviewAni_AniTra[i].localPosition;
				end.x += uiGrid.cellWidth;
				Panel1stNextOrPreviewAni_EndV[i] = end;
			}
		}
	}
	
	/// <summary>
	/// 更新 播放推进和向后退动画
	/// </summary>
	void UpdatePlayPanelNextOrPreviewAni()
	{
		if (Panel1stNextOrPreview_AniFlag)
		{
			Panel1stNextOrPreviewAni_Timer += Time.deltaTime;
			if (Panel1stNextOrPreviewAni_Timer < Panel1stNextOrPreviewAni_MaxTime)
			{
				for (int i = 0; i < Panel1stNextOrPreviewAni_AniTra.Length; i++)
				{
					Panel1stNextOrPreviewAni_AniTra[i].localPosition = Vector3.Lerp(
						Panel1stNextOrPreviewAni_StarV[i],
						Panel1stNextOrPreviewAni_EndV[i],
						Panel1stNextOrPreviewAni_Timer / Panel1stNextOrPreviewAni_MaxTime);
				}
			}
			else
			{
				for (int i = 0; i < Panel1stNextOrPreviewAni_AniTra.Length; i++)
				{
					Panel1stNextOrPreviewAni_AniTra[i].localPosition = Panel1stNextOrPreviewAni_EndV[i];
					// Left slide: the old left card (slot 0) goes out of view and is renamed
					// Animation3, while the old middle and right become 1 and 2. The right slide
					// rotates the other way.
					if (Panel1stNextOrPreview_AniPos == Panel1stAniPos.Left)
					{
						switch (i)
						{
						case 0:
							Panel1stNextOrPreviewAni_AniTra[i].name = "Animation3";
							break;
						case 1:
							Panel1stNextOrPreviewAni_AniTra[i].name = "Animation1";
							break;
						case 2:
							Panel1stNextOrPreviewAni_AniTra[i].name = "Animation2";
							break;
						}
					}
					else
					{
						switch (i)
						{
						case 0:
							Panel1stNextOrPreviewAni_AniTra[i].name = "Animation2";
							break;
						case 1:
							Panel1stNextOrPreviewAni_AniTra[i].name = "Animation3";
							break;
						case 2:
							Panel1stNextOrPreviewAni_AniTra[i].name = "Animation1";
							break;
						}
					}
				}
				
				UIGrid uiGrid = pve1stInfo.transform.FindChild("Panel").GetComponent<UIGrid>();
				uiGrid.repositionNow = true;
				uiGrid.enabled = true;
				// The middle card already shows the new current atlas, because it was the
				// neighbour card before the slide; only the sides need new data.
				InitPveExplainUI(Panel1stAniPos.Left);
				InitPveExplainUI(Panel1stAniPos.Right);
				ShowChangeLocation();
				Panel1stNextOrPreview_AniFlag = false;
			}
		}
	}
	#endregion

	#region 任务刷新动画

	/// <summary>
	/// Starts the refresh sequence for a collected mission. The back button and material block are
	/// hidden, the reward tag is shown, the reward-get animation plays, and receiving is blocked by
	/// MissionAniFlag until the sequence ends.
	/// </summary>
	void PlayerMissionRefesh()
	{
		WalnutUiStructure wus = pve2stInfo.GetComponent<WalnutUiStructure>();
		MissionMaterialObj = wus.GetObj<GameObject>("material");
		
		WalnutUiStructure mission = wus.GetObj<WalnutUiStructure>("mission");
		WalnutUiStructure reward = mission.GetObj<WalnutUiStructure>("reward");
		MissionRewardTagGet = mission.GetObj<GameObject>("tagReward");

		GameObject btnback = mission.GetObj<GameObject>("button_backToSlg");//返回slg按钮
		
		btnback.SetActive(false);
		MissionMaterialObj.SetActive(false);

		//开启动画过渡
		MissionState = 1;
		MissionAniFlag = true;

		MissionRewardTagGet.SetActive(true);
		MissionRewardAniObj = ActiveAnimation.Play(reward.gameObject.animation, "PvE_Mission_Reward_Get", AnimationOrTween.Direction.Forward);
		ReceiveMisssionButton.SetActive(false);
	}

	/// <summary>
	/// State 1 waits for the reward-get animation, then plays the mission and girl out animations.
	/// State 2 waits for both to stop, then reloads the panel, plays the in animations and shows
	/// the refresh effect for 2 seconds. It then reruns the PVE state pass so atlas states and
	/// pveVaildIdList reflect the collected mission.
	/// </summary>
	void UpdateMissionRefsh()
	{
		if (MissionAniFlag)
		{
			switch (MissionState)
			{
			case 1:
				if (MissionRewardAniObj.isPlaying == false)
				{
					WalnutUiStructure wus = pve2stInfo.GetComponent<WalnutUiStructure>();				
					MissionAniObj = ActiveAnimation.Play(wus.GetObj<GameObject>("missionAni").gameObject.animation, "PvE_Mission_Refresh_Out", AnimationOrTween.Direction.Forward);
					MissionGrilAniObj = ActiveAnimation.Play(wus.GetObj<GameObject>("grilAni").gameObject.animation, "PvE_Mission_Girl_Dialog_Disappear", AnimationOrTween.Direction.Forward);
					MissionState = 2;
				}
				break;

				
			case 2:
				if (MissionAniObj.isPlaying == false && MissionGrilAniObj.isPlaying == false)
				{
					MissionRewardTagGet.SetActive(false);
					InitMissionInfo();
					
					WalnutUiStructure wus = pve2stInfo.GetComponent<WalnutUiStructure>();
					MissionAniObj = ActiveAnimation.Play(wus.GetObj<GameObject>("missionAni").gameObject.animation, "PvE_Mission_Refresh_In", AnimationOrTween.Direction.Forward);
					MissionGrilAniObj = ActiveAnimation.Play(wus.GetObj<GameObject>("grilAni").gameObject.animation, "PvE_Mission_Girl_Dialog_Appear", AnimationOrTween.Direction.Forward);
					
					MissionMaterialObj.SetActive(true);
					ShowMissionAniEffect();
					this.Invoke("CloseMissionAniEffect", 2.0f);
					InitMapAtlasState(MapAtlas.ATLAS_TYPE.PVE);					
					MissionAniFlag = false;
				}
				break;
			}
			
		}
	}

	/// <summary>
	/// Delays the bubble sound 0.4 s so it falls on the dialog appear animation started with it.
	/// </summary>
	public void DelayDialogSfx()
	{
		this.Invoke("PlayDialogSfx", 0.4f);
	}

	void PlayDialogSfx()
	{
		GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Bubble");
	}

	void ShowMissionAniEffect()
	{
		// 刷新mission特效播放
		WalnutUiStructure wus = pve2stInfo.GetComponent<WalnutUiStructure>();
		GameObject missionRefshEffect = wus.GetObj<GameObject>("missionRefshEffect");
		missionRefshEffect.SetActive(true);
	}

	void CloseMissionAniEffect()
	{
		WalnutUiStructure wus = pve2stInfo.GetComponent<WalnutUiStructure>();
		GameObject missionRefshEffect = wus.GetObj<GameObject>("missionRefshEffect");
		missionRefshEffect.SetActive(false);
	}
	#endregion

	#region 关闭切换按钮

	/// <summary>
	/// Hidden while any panel animation moves the cards; ShowChangeLocation brings it back when the
	/// animation ends.
	/// </summary>
	void HideChangeLocation()
	{
		WalnutUiStructure wus = pve1stInfo.GetComponent<WalnutUiStructure>();

		GameObject changeLocationObj = wus.GetObj<GameObject>("changeLocation");
		changeLocationObj.SetActive(false);
	}

	void ShowChangeLocation()
	{
		WalnutUiStructure wus = pve1stInfo.GetComponent<WalnutUiStructure>();
		
		GameObject changeLocationObj = wus.GetObj<GameObject>("changeLocation");
		changeLocationObj.SetActive(true);
	}
	#endregion

	#region 推全玩法（指定）的播放

	/// <summary>
	/// 播放 推全玩法出场动画
	/// </summary>
	void PlayPanel1stApearAni(MapAtlas ma)
	{
		WalnutUiStructure wus = pve1stInfo.GetComponent<WalnutUiStructure>();
		GameObject panel = wus.GetObj<GameObject>("panel");
		HideChangeLocation();
		panel1stStarV = ma.transform.position;
		panel1stEndV = panel.transform.position;
		panel1stObj = panel;

		panel1stAni = ActiveAnimation.Play(panel1stObj.animation, "PVE_1st_Info_Appear", AnimationOrTween.Direction.Forward);
		pve1stAniMaxTime = 0.3f;
		pve1stAniTimer = 0;
		panel.GetComponent<UIGrid>().repositionNow = true;
		pve1stAnimationFlag = true;
	}

	/// <summary>
	/// 更新 播放推全玩法出场动画的位移插值
	/// </summary>
	void UpdatePlayPanel1stApearAni()
	{
		if (pve1stAnimationFlag)
		{
			pve1stAniTimer += Time.deltaTime;
	
			if (panel1stObj != null && panel1stAni != null && panel1stAni.isPlaying)
			{
				panel1stObj.transform.position = Vector3.Lerp(panel1stStarV, panel1stEndV, pve1stAniTimer / pve1stAniMaxTime);
				
				UIPanel parentPanel = panel1stObj.GetComponent<UIPanel>();
			}
			else
			{
				panel1stObj.transform.localPosition = Vector3.zero;
				pve1stAniTimer = 0;
				pve1stAnimationFlag = false;
				ShowChangeLocation();
			}
		}
	}

	#endregion

	/// <summary>
	/// Runs last in InitUIData. It overrides the earlier ShowQuitAndBattleButton, so the battle
	/// button appears only once the tutorial is finished.
	/// </summary>
	void InitBattlePrepared()
	{
		BattlePrepare.SetActive(Tutorial.TutorialFinished());
	}

	public void HideQuitAndBattleButton()
	{
		QuitButton.SetActive(false);
		BattlePrepare.SetActive(false);
	}
	
	public void ShowQuitAndBattleButton()
	{
		QuitButton.SetActive(true);
		BattlePrepare.SetActive(true);
	}
	
	/// <summary>
	/// param is parsed before any check, so a non-numeric value throws. For PvE, a random eligible
	/// map is picked for the highest hero level. A locked PvE atlas returns before the quit buttons
	/// are hidden. For NvN, server data is loaded unless the atlas is WAITE_SERVER. In the Fight
	/// state the force panel is shown when the player already joined, otherwise force selection
	/// opens.
	/// </summary>
	public void OnSelectMapAtlas(string param)
	{
		int mapAtlasId = int.Parse(param);
		
		if(isInNVNAppearShow)
		{
			return;
		}
		
		if (GlobalFunction.CheckEquipPackageFull())
		{
			return;
		}
		
		HideInfoPanel();
		
		curMapAtlasID = mapAtlasId;
		Tab_MapAtlas mapAtalsCfg = TableManager.GetMapAtlasByID(mapAtlasId);
		MapAtlas atlas = GetMapAtlasByID(curMapAtlasID);
		if (mapAtalsCfg.AtlasType == (int)MapAtlas.ATLAS_TYPE.PVE)
		{
			// FeatureTutorial
			FeatureTutorial.DoNextStep(FeatureTutorial.Type.PVE, FeatureTutorial.Step.Step2);
			int minMap = atlas.GetRandomMap(LobbyNetworkManager.playerHero.GetHighestHeroLevel(), transLvl, transFlag);
			curMapID = minMap;
			
			if (WorldMapManager.CheckPVEMapAtlasPlayerValid(atlas))
			{
				OnEntryMissionInfo();
			}
			else
			{
				return;
			}
		}
		else if (mapAtalsCfg.AtlasType == (int)MapAtlas.ATLAS_TYPE.WORLD_NVN)
		{
			if (atlas.state != MapAtlas.ATLAS_STATE.WAITE_SERVER)
			{
				Global.NvnState state = NetworkNVN.serverNvnInfo.GetMapAtlasState(curMapAtlasID);
				curMapID = NetworkNVN.serverNvnInfo.GetMapAtlasMapId(curMapAtlasID);
				
				curWarIndex = NetworkNVN.serverNvnInfo.GetMapAtlasWarIndex(curMapAtlasID);
				curSelectForceID = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(curMapAtlasID, curWarIndex);
				if (state == Global.NvnState.Fight)
				{
					bool isSelectBefore = LobbyNetworkManager.playerNvnInfo.IsInNvNAtlas(curMapAtlasID, curWarIndex);
					if (isSelectBefore)
					{
						InitAndShowNvNForce(curMapAtlasID);
					}
					else
					{
						InitAndShowNvNSelectForce(curMapAtlasID);
					}
				}
				PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.NvN,"",false);//打开二联屏时去掉new图标
			}
		}
		
		HideQuitAndBattleButton();
		
		if (SlgMissionManager.Active)
		{
			SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_WORLD_MAP_OPEN_PVE_DETAIL, curMapAtlasID);
		}
	}

	// 隐藏面板上显示的信息
	public void HideInfoPanel()
	{
		pve1stInfo.SetActive(false);
		nvnInfo.SetActive(false);
	}

	/// <summary>
	/// 打开任务界面
	/// </summary>
	public void EntryMissionInfo()
	{		
		pve2stInfo.SetActive(true);
		InitMissionInfo();
	}
	
	/// <summary>
	/// 关闭任务界面
	/// </summary>
	public void CloseMissionInfo()
	{
		if (!MissionAniFlag)
		{
			pve2stInfo.SetActive(false);
		}
	}

	public void OnCloseNvNInfo()
	{
		nvnInfo.SetActive(false);
		ShowQuitAndBattleButton();
	}

	public void OnClosePvEInfo()
	{
		pve1stInfo.SetActive(false);
		ShowQuitAndBattleButton();
	}
	
	/// <summary>
	/// When any reward would push a resource over its cap, the reminder is shown and nothing is
	/// sent; otherwise the receive request goes out at once.
	/// </summary>
	public void OnReceiveMisssion()
	{
		if (!MissionAniFlag)
		{
			if (curSelectMissionId > 0)
			{
				bool hasMaterial = CheckReward(reminder.reward1, reminder.reward2, curSelectMissionId);
				NGUITools.SetActive(reminder.gameObject, hasMaterial);
				if (hasMaterial == false)
				{
					ReceiveMissionForce();
				}
			}
		}
	}
	
	/// <summary>
	/// Sends the receive request and shows the waiting overlay, which is hidden when the server's
	/// mission-receive reply arrives.
	/// </summary>
	void ReceiveMissionForce()
	{
		NetworkMission.Receive(curSelectMissionId);
		NGUITools.SetActive(reminder.gameObject, false);
		UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
		UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Mission_Receive);
	}
	
	/// <summary>
	/// Checks each RES award against the cap for the player's lord level. For a cap of 10000, 9500
	/// held and a reward of 800, the total is 10300, so a warning is shown. A cap of 0 is treated
	/// as no cap, and non-RES awards are skipped. The first overflow fills reward1 and later ones
	/// fill reward2, overwriting it. Returns true when at least one overflow was found.
	/// </summary>
	bool CheckReward(UIPlayerMissionReward reward1, UIPlayerMissionReward reward2, int missionId)
	{
		int hasResource = 0;
		Tab_TaskList task = TableManager.GetTaskListByID(missionId);
		
		NGUITools.SetActive(reward1.gameObject, false);
		NGUITools.SetActive(reward2.gameObject, false);
		
		for (int j = 0; j < task.GetAwardIDCount(); j++)
		{
			UIPlayerMissionReward reward = (hasResource == 0 ? reward1 : reward2);
			int type = task.GetAwardTypebyIndex(j);
			int id = task.GetAwardIDbyIndex(j);
			int num = task.GetAwardNumberbyIndex(j);
			int iconId = task.GetAwardIconbyIndex(j);
			if (type == (int)GlobalAward.AWARD_TYPE.RES)
			{
				GlobalFunction.ChangeSpriteAtlas(reward.icon, iconId);
				int playerResourceNum = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)id);
				Tab_LordLvAttribute lordLv = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
				int maxResNum = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), (PlayerRes.RES_TYPE)id, 0, 0);
				
				if (maxResNum > 0 && maxResNum < (playerResourceNum + num))
				{
					reward.num.gameObject.SetActive(true);
					reward.num.text = Global.GetString(resourceWarningDic[id]);
					hasResource++;
					NGUITools.SetActive(reward.gameObject, true);
				}
			}
		}
		
		UIGrid grid = NGUITools.FindInParents<UIGrid>(reward1.gameObject);
		if (null != grid)
		{
			grid.repositionNow = true;
		}
		
		return hasResource > 0;
	}
	
	public void OnEntryMaterial()
	{
		ShowMaterialDetailInfoUi();
	}
	
	public void OnCloseMaterial()
	{
		HideMaterialDetailInfoUi();
	}
	
	/// <summary>
	/// The refresh runs only when the received task is the one on screen.
	/// </summary>
	public void RefeshReceiveMissionUi(int taskId)
	{
		if (taskId == curSelectMissionId)
		{
			PlayerMissionRefesh();
		}
	}

	/// <summary>
	/// missionRewardItemList is rebuilt by InitMissionReward so its indexes match the reward
	/// buttons. materialDetaiItemlList holds the instantiated material clones, which are destroyed
	/// on the next ShowMaterialDetailInfoUi.
	/// </summary>
	List<GameObject> missionRewardItemList = new List<GameObject>();
	List<GameObject> materialDetaiItemlList = new List<GameObject>();

	/// <summary>
	/// param is "index|stringId". An index outside missionRewardItemList is ignored, and a
	/// non-numeric field throws from int.Parse.
	/// </summary>
	public void OnSelectItemShowName(string param)
	{
		string[] strParams = param.Split('|');
		if (strParams.Length == 2)
		{
			int idx = int.Parse(strParams[0]);
			int stringId = int.Parse(strParams[1]);
			if (idx >= 0 && idx < missionRewardItemList.Count)
			{
				UiItemBubbleManager.CreateItemBubble(missionRewardItemList[idx],
				                                     Global.GetString(stringId),
				                                     false,
				                                     true,
				                                     new Vector3(0.0f, 0.2f, 0.0f));
			}
		}
	}

	/// <summary>
	/// param is "index|unitId" as written in ShowMaterialDetailInfoUi; the bubble is anchored on
	/// that clone and shows the enemy name.
	/// </summary>
	public void OnSelectMaterialItemShowName(string param)
	{
		string[] strParams = param.Split('|');
		if (strParams.Length == 2)
		{
			int idx = int.Parse(strParams[0]);
			int unitId = int.Parse(strParams[1]);
			
			Tab_UnitAttribute unitCfg = TableManager.GetUnitAttributeByID(unitId);
			
			string strName = GlobalFunction.GetEnemyUnitName(unitCfg, unitCfg.Prefab);
			
			UiItemBubbleManager.CreateItemBubble(materialDetaiItemlList[idx],
			                                     strName,
			                                     false,
			                                     true,
			                                     new Vector3(0.05f, 0.15f, 0.0f));
		}

	}
	
	#region PVE进入战斗
	/// <summary>
	/// PvE attacks then advance the PvE feature tutorial. The NvN tutorial atlas skips the server
	/// and enters its scene directly with the tutorial map, war index and force. Other NvN atlases
	/// send a battle request.
	/// </summary>
	public void OnAttack()
	{
		MapAtlas atlas = GetMapAtlasByID(curMapAtlasID);
		if (atlas.GetAtlasType() == MapAtlas.ATLAS_TYPE.PVE)
		{
			OnPVEAttack();

			FeatureTutorial.DoNextStep(FeatureTutorial.Type.PVE, FeatureTutorial.Step.Step3);
		}
		else if (atlas.GetAtlasType() == MapAtlas.ATLAS_TYPE.WORLD_NVN)
		{
			if(atlas.id==NVNTutorial.NVNTutorialSceneMapAtlasId)
			{
				SlgManager.NVN_MAP_ATLARS = NVNTutorial.NVNTutorialSceneMapAtlasId;
				SlgManager.NVN_MAP_WARINDEX = NVNTutorial.NVNTutorialSceneMapWarIndex;
				SlgManager.MyselfToNvNScene(NVNTutorial.NVNTutorialSceneMapId,NVNTutorial.SelForceID);
			}
			else
			{
				OnPVPAttack();
			}
		}
	}
	/// <summary>
	/// param is ignored. The method is also named as a warning-dialog callback, and nothing is sent
	/// until both a map and an atlas are selected.
	/// </summary>
	public void GotoPVEAttack(string param)
	{
		if (curMapID != -1 && curMapAtlasID != -1)
		{
			NetworkPVE.SendRequstEntryPveMap(curMapAtlasID, curMapID);
			UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
			UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_PVE_ENTRY_MAP);
		}
	}
	/// <summary>
	/// Named as a warning-dialog callback: it closes the warning, then opens the UI for buying
	/// command points.
	/// </summary>
	public void GoToBuyCP()
	{
		UIGlobalManager.Active.CloseWarningMsg();
		GlobalFunction.GetUIManager().SetUIActive(121,1,UIInfo.UI_TYPE_SECOND,false ,true);
	}
	
	/// <summary>
	/// When command points are at or below Global.LimitCommondPointInPvENum, a warning dialog opens
	/// with GotoPVEAttack and GoToBuyCP as its callback method names. For example, with a limit of
	/// 5, 5 points opens the dialog and 6 attacks directly.
	/// </summary>
	public void OnPVEAttack()
	{
		
		int ncommondpoint = LobbyNetworkManager.playerInfo.CommandPoint;
		if(ncommondpoint <= Global.LimitCommondPointInPvENum)
		{
			UIGlobalManager.Active.AddAndShowWarningDialog(
				Global.GetString(957),
				Global.GetString(998),
				null,						//损失的内容
				null,						//物品的人物图标
				string.Empty,						//价格图标
				string.Empty,						//价格
				Global.GetString(270),				//取消按钮
				gameObject,
				"GotoPVEAttack",
				string.Empty,
				UIGlobalManager.WARNING_TYPE.HC_BUY_CP,
				string.Empty,
				this.gameObject,
				"GoToBuyCP",
				string.Empty,
				null,				//材料字典
				false);
		}
		else
		{
			GotoPVEAttack(string.Empty);
		}
	}
	
	public void OnPVPAttack()
	{
		// NVN功能先做成只要在本军最高战区就可进入页面，具体战斗开始还是走自节点战斗流程
		NetworkNVN.SendNvnGotoBattleScene(curMapAtlasID, curSelectForceID, curWarIndex);
		UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
		UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_NVN_GOTO_BATTALE_OK);
	}
	#endregion
	
	/// <summary>
	/// param is the force index as a number.
	/// </summary>
	public void OnSelectForce(string param)
	{
		curSelectForceID = int.Parse(param);
	}
	
	public void OnSelectForceDetailBack()
	{
		InitAndShowNvNSelectForce(curMapAtlasID);
	}
	
	/// <summary>
	/// Sends the join with the force index chosen through OnSelectForce, then closes the info
	/// panels.
	/// </summary>
	public void OnSelectForceDetailJoin()
	{
	
		NetworkNVN.SendNvnSelectForce(curMapAtlasID, curSelectForceID, curWarIndex);
		HideInfoPanel();
	}

	/// <summary>
	/// 下一个PVE界面
	/// </summary>
	public void OnNextPve()
	{
		curMapAtlasID = FindNextOrPrevieMapAtlasID(Panel1stAniPos.Right);
		curMapID = GetMapAtlasByID(curMapAtlasID).GetRandomMap(LobbyNetworkManager.playerHero.GetHighestHeroLevel(), transLvl, transFlag);
		PlayPanelNextOrPreviewAni(Panel1stAniPos.Left);
	}
	
	/// <summary>
	/// 前一个PVE界面
	/// </summary>
	public void OnPreviewPve()
	{
		curMapAtlasID = FindNextOrPrevieMapAtlasID(Panel1stAniPos.Left);
		curMapID = GetMapAtlasByID(curMapAtlasID).GetRandomMap(LobbyNetworkManager.playerHero.GetHighestHeroLevel(), transLvl, transFlag);
		PlayPanelNextOrPreviewAni(Panel1stAniPos.Right);
	}
	
	/// <summary>
	/// 进入mission界面
	/// </summary>
	public void OnEntryMissionInfo()
	{
		EntryMissionInfo();
		 if (SlgMissionManager.Active)
		 {
			SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_WORLD_MAP_OPEN_PVE_DETAIL2, curMapAtlasID);
		 }
	}
	/// <summary>
	/// 关闭mission界面
	/// </summary>
	public void OnCloseMissionInfo()
	{		
		CloseMissionInfo();
		ShowQuitAndBattleButton();
	}

	// 查找下一个或者前一个按钮
	int FindNextOrPrevieMapAtlasID(Panel1stAniPos type)
	{

		if (type == Panel1stAniPos.Left)
		{
			int minSortIndex = GetMinSortInPveMapAtlars();
			int maxSortIndex = GetMaxSortInPvEMapAtlars();
			
			Tab_MapAtlas mapAtlarsCfg = TableManager.GetMapAtlasByID(curMapAtlasID);
			int tarSortIndex = mapAtlarsCfg.SortIndex - 1;
			if (tarSortIndex < minSortIndex)
			{
				tarSortIndex = maxSortIndex;
			}
			return GetMapAtrlarsIdBySortIndex(tarSortIndex);
		}
		else if (type == Panel1stAniPos.Right)
		{
			int minSortIndex = GetMinSortInPveMapAtlars();
			int maxSortIndex = GetMaxSortInPvEMapAtlars();
			
			Tab_MapAtlas mapAtlarsCfg = TableManager.GetMapAtlasByID(curMapAtlasID);
			int tarSortIndex = mapAtlarsCfg.SortIndex + 1;
			if (tarSortIndex > maxSortIndex)
			{
				tarSortIndex = minSortIndex;
			}
			return GetMapAtrlarsIdBySortIndex(tarSortIndex);
		}
		
		return curMapAtlasID;
	}

	// 获取pve排序的最小值
	int GetMinSortInPveMapAtlars()
	{
		int minIndex = 100;
		for (int i = 0; i < pveVaildIdList.Count; i++)
		{
			Tab_MapAtlas mapAtlaCfg = TableManager.GetMapAtlasByID(pveVaildIdList[i]);
			if (mapAtlaCfg != null)
			{
				if (mapAtlaCfg.SortIndex < minIndex)
				{
					minIndex = mapAtlaCfg.SortIndex;
				}
			}		
		}
		return minIndex;
	}

	// 获取pve排序的最大值
	int GetMaxSortInPvEMapAtlars()
	{
		int maxIndex = 0;
		for (int i = 0; i < pveVaildIdList.Count; i++)
		{
			Tab_MapAtlas mapAtlaCfg = TableManager.GetMapAtlasByID(pveVaildIdList[i]);
			if (mapAtlaCfg != null)
			{
				if (mapAtlaCfg.SortIndex > maxIndex)
				{
					maxIndex = mapAtlaCfg.SortIndex;
				}
			}		
		}
		return maxIndex;
	}

	/// <summary>
	/// Returns the first listed atlas with the SortIndex, or 1 when none matches.
	/// </summary>
	int GetMapAtrlarsIdBySortIndex(int SortIndex)
	{
		for (int i = 0; i < pveVaildIdList.Count; i++)
		{
			Tab_MapAtlas mapAtlaCfg = TableManager.GetMapAtlasByID(pveVaildIdList[i]);
			if (mapAtlaCfg != null)
			{
				if (mapAtlaCfg.SortIndex == SortIndex)
				{
					return mapAtlaCfg.ID;
				}
			}		
		}
		return 1;
	}

	/// <summary>
	/// 水平方向拖动pve的信息界面
	/// </summary>
	private void OnPVEInfoDrag(object offset)
	{
		if (((Vector2)offset).x > 0)
		{
			OnPreviewPve();
		}
		else
		{
			OnNextPve();
		}
	}

	/// <summary>
	/// nvn地图显示定位
	/// </summary>
	public void SetCameraPositonNVNById(int id)
	{
		UIDraggableCamera uidragablecamera = m_uiCamera.GetComponent<UIDraggableCamera>();
		MapAtlas atlas = Active.GetMapAtlasByID(id);
		if (atlas != null)
		{
			Vector3 pos = atlas.transform.position;
			uidragablecamera.transform.position = new Vector3(pos.x, pos.y, uidragablecamera.transform.position.z);
			uidragablecamera.ConstrainToBounds(true);
		}
	}

	/// <summary>
	/// 新手教程地图显示定位
	/// </summary>
	public void SetCameraPositonTutorialNVN()
	{
		SetCameraPositonNVNById(NVNTutorial.NVNTutorialSceneMapAtlasId);
	}
	
	/// <summary>
	/// 默认的NVN地图显示定位
	/// </summary>
	public void SetCameraPositonNVN()
	{
		SetCameraPositonNVNById(Global.DEFAULT_NVN_MAP_ATLARS_ID);
	}
	
	/// <summary>
	/// 默认的RAID地图显示定位
	/// </summary>
	public void SetCameraPositonRaid()
	{
		SetCameraPositonNVNById(Global.DEFAULT_RAID_MAP_ATLARS_ID);
	}
	
	/// <summary>
	/// 默认或者获取当前需要马上显示的PVE位置
	/// </summary>
	public void SetCameraPositonNormal()
	{
		UIDraggableCamera uidragablecamera = m_uiCamera.GetComponent<UIDraggableCamera>();
		Tab_MapAtlas pveCfg = null;
		if (specPveMapAtlasId > 0)
		{
			pveCfg = TableManager.GetMapAtlasByID(specPveMapAtlasId);
		}
		else
		{
			pveCfg = GetCurProgressPve();
		}
		
		if (pveCfg != null)
		{
			MapAtlas atlas = Active.GetMapAtlasByID(pveCfg.ID);
			Vector3 pos = atlas.transform.position;
			uidragablecamera.transform.position = new Vector3(pos.x, pos.y, uidragablecamera.transform.position.z);
			if (null != atlas.wus)
			{
			}
		}
		uidragablecamera.ConstrainToBounds(true);
	}
	
	// 获取当前玩家进度最前的PVE
	static public Tab_MapAtlas GetCurProgressPve()
	{
		Tab_MapAtlas beginAtlas = null;
		foreach (Tab_MapAtlas mapAtalsCfg in TableManager.GetMapAtlas().Values)
		{
			if (mapAtalsCfg.AtlasType == (int)MapAtlas.ATLAS_TYPE.PVE
			    && (WorldMapManager.CheckPVEMapAtlasConfigValid(mapAtalsCfg))
			    && (WorldMapManager.CheckPVEMapAtlasPlayerValid(mapAtalsCfg)))
			{
				int count = WorldMapManager.CountMapAtlarsProgress(mapAtalsCfg);
				if (count < 100)
				{
					beginAtlas = mapAtalsCfg;
				}
			}
		}
		return beginAtlas;
	}
	
	/// <summary>
	/// 入口判断
	/// </summary>
	public void SetWorldMapEntryMode(CameraPositionType type)
	{
		m_entryCameraPostionType = type;
	}
	
	/// <summary>
	/// The NvN world-map tutorial step overrides the entry mode and focuses the tutorial atlas.
	/// </summary>
	void InitCameraPosition()
	{
		if (NVNTutorial.CheckIsInNVNTutorial(NVNTutorial.NvNTutorialStep.WORLDMAP))
		{
			SetCameraPositonTutorialNVN();
			return;
		}
	
		switch (m_entryCameraPostionType)
		{
		case CameraPositionType.NVN:
			SetCameraPositonNVN();
			break;
		case CameraPositionType.RAID:
			SetCameraPositonRaid();
			break;
		case CameraPositionType.PVE:
			SetCameraPositonNormal();
			break;
		}
	}
	
	
	/// <summary>
	/// Removes any live tutorial arrow and makes the quit and PvE close buttons clickable again.
	/// </summary>
	void InitTutorial()
	{
		if (ta)
		{
			ta.DestroySelf();
		}
		QuitButton.collider.enabled = true;
		PveCloseButton.collider.enabled = true;
		}

	public void ShowPveExploreArrow()
	{
		PveExploreButton.transform.FindChild("Arrow").gameObject.SetActive(true);

	}

	public void HidePveExploreArrow()
	{
		PveExploreButton.transform.FindChild("Arrow").gameObject.SetActive(false);

	}
	

	/// <summary>
	/// Atlas 11 must be in m_mapAtlasList. Its tutorial arrow is hidden, the first enter prompt is
	/// shown, and the quit and close buttons are made clickable.
	/// </summary>
	public void ShowDetailArrow()
	{
		if (ta)
		{
			ta.DestroySelf();
		}
		
		MapAtlas item = Active.GetMapAtlasByID(11);
		WalnutUiStructure wus = item.wus;
		wus.GetObj<GameObject>("TutorialArrow").SetActive(false);
		
		Active.tutorialEnter.SetActive(true);
		QuitButton.collider.enabled = true;
		PveCloseButton.collider.enabled = true;
	}
	
	public void ShowConfirmArrow()
	{
		if (ta)
		{
			ta.DestroySelf();
		}

		Active.tutorialEnter2.SetActive(true);
	}
	
	/// <summary>
	/// During the WORLDMAP step the tutorial atlas is made unclickable, and quitting and selecting
	/// are blocked. One second later the teach animation starts the appear sequence.
	/// </summary>
	void CheckNvNTutorial()
	{
		if (NVNTutorial.CheckIsInNVNTutorial(NVNTutorial.NvNTutorialStep.WORLDMAP))
		{
			MapAtlas mapAtlas = GetMapAtlasByID(NVNTutorial.NVNTutorialSceneMapAtlasId);
			mapAtlas.transform.GetChild(0).Find("Status_Enable").collider.enabled = false;
			Invoke("PlayTutorialDisappear",1.0f);
			isInNVNAppearShow = true;
		}
	}
	
	/// <summary>
	/// PlayNVNAppear runs through this callback only when Play returns an animation.
	/// </summary>
	void PlayTutorialDisappear()
	{
		MapAtlas mapAtlas = GetMapAtlasByID(NVNTutorial.NVNTutorialSceneMapAtlasId);
		
		ActiveAnimation aa = ActiveAnimation.Play(mapAtlas.transform.GetChild(0).animation, "NvN_Teach", AnimationOrTween.Direction.Forward);
		if(aa != null)
		{
			aa.callWhenFinished ="PlayNVNAppear";
			aa.eventReceiver = this.gameObject;
		}
	}
	
	/// <summary>
	/// The tutorial step is finished before InitNvN, so the state pass takes the post-tutorial
	/// branches. The other NvN atlases then play their appear animation with their effects on, and
	/// the dialog follows 2 seconds later.
	/// </summary>
	public void PlayNVNAppear()
	{		
		NVNTutorial.FinishTutorial(NVNTutorial.NvNTutorialStep.WORLDMAP);
		InitNvN();
		foreach (var mapAtlas in m_mapAtlasList)
		{
			if (mapAtlas.id != NVNTutorial.NVNTutorialSceneMapAtlasId && mapAtlas.GetAtlasType() == MapAtlas.ATLAS_TYPE.WORLD_NVN)
			{
				ActiveAnimation.Play(mapAtlas.transform.GetChild(0).animation, "NvN_Appear", AnimationOrTween.Direction.Forward);
				Transform effect = mapAtlas.transform.GetChild(0).FindChild("Effect");
				if (effect != null)
				{
					effect.gameObject.SetActive(true);
				}
			}
		}
		Invoke("EndNvNTutorialDialog", 2f);
	}
	
	/// <summary>
	/// Ends the input block set by CheckNvNTutorial, then opens the explore UI.
	/// </summary>
	public void EndNvNTutorialDialog()
	{
		isInNVNAppearShow = false;
		GlobalFunction.GetUIManager().SetUIActive(2019, -1, UIInfo.EXPLORE_UI, false, true);
	}
	
	/// <summary>
	/// CancelInvoke drops a close still pending from an earlier HideArmyRecruit, so the tip just
	/// shown is not hidden by it.
	/// </summary>
	void CheckArmyRecuitUI()
	{
		if (GlobalFunction.CheckNeedArmyNotEnoughTips())
		{
			armyRecuitTips.SetActive(true);
            ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward);
			CancelInvoke("CloseArmyRecruit");
		}
	}

	public void OnRecruit()
	{
		GlobalFunction.GetUIManager().SetUIActive(UIInfo.FU_TROOPCONTROL, false, true);
		HideArmyRecruit();
	}
	
	/// <summary>
	/// 隐藏一段时间后，完全消失
	/// </summary>
	public void HideArmyRecruit()
	{
        ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
		Invoke("CloseArmyRecruit", 0.8f);
	}
	
	public void CloseArmyRecruit()
	{
		armyRecuitTips.SetActive(false);
	}
	
	/// <summary>
	/// 打开商店界面
	/// </summary>
	void OpenItemShop()
	{
		UIManager.Active.SetUIActive(UIInfo.UI_ITEM_SHOP, false, true);
	}
	
	/// <summary>
	/// 打开搜索界面-暂时不用检查金币，服务器来控制
	/// </summary>
	void OpenRaidSearch()
	{
		if (GlobalFunction.CheckEquipPackageFull())
		{
			return;
		}
		if (!GlobalFunction.CheckRaidCondition())
		{
			return;
		}
		HideQuitAndBattleButton();
		GlobalFunction.GetUIManager().SetUIActive(7, 0, UIInfo.ERT_SEARCH, false, true);
	}
	
	
	/// <summary>
	/// 检查搜索条件-包括金币和行动力，只判定
	/// </summary>
	public void TryGotoRaidSearch(string param)
	{
		if (UIGlobalManager.Active.NextOperation == UIGlobalManager.ExchangeNextOperation.CheckGold)
		{
			if (GlobalFunction.CheckSearchGold())
			{
				if (GlobalFunction.CheckSearchCommand())
				{
					GotoRaidSearch(param);
				}
			}
		}
		else
		{
			GotoRaidSearch(param);
		}
	}
	/// <summary>
	/// 跳转到raid
	/// </summary>
	public void GotoRaidSearch(string param)
	{
		string[] strParams = param.Split('|');
		HideQuitAndBattleButton();
		GlobalFunction.GetUIManager().SetUIActive(int.Parse(strParams[0]), int.Parse(strParams[1]), int.Parse(strParams[2]), int.Parse(strParams[3]) == 1, true);
	}
}
