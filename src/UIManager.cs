/*
 * Switches screens by id over a list of UI groups, each an id with its root objects. SetUIActive
 * can first close every other group, then activates the matching roots and calls InitUIData on
 * their UIControl components. CloseUI resets state-memory components and animation speed, calls
 * ReleaseUIData and deactivates the roots. Both send opened and closed ids to the active mission
 * manager as tutorial events. Active is the single instance and survives scene loads. Each frame
 * the screen size is compared with the last stored size, and a change raises ResolutionChange,
 * whose CheckResolution handler rescales orthographic cameras.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    public static UIManager Active;
    /// <summary>
    /// Captured by InitUiForSlgMode; starts at Network_NONE.
    /// </summary>
    public static SlgManager.SlgMode CurUiSlgMode = SlgManager.SlgMode.Network_NONE;
	public bool isDebug = false;

	[Serializable]
	public class UIRoot
	{
		public GameObject ui;
		public string path = string.Empty;
		public Vector2 offset = new Vector2(0, 0);
	}

    /// <summary>
    /// Indexes UIGroup.loadType, and Max sets that array's length to 4.
    /// </summary>
    public enum UILoadType
    {
        Slg = 0,
        Pve,
        Nvn,
        Raid,
        Max
    };

    // Also passed to SetUIActive/CloseUI: GameType as a screen id, so its value follows UIInfo's; SceneID and
    // ThreeCoinType where the parallel calls pass literals, so they take those literals.
    public enum SceneID { Game = 0, Lobby = 9, Update = 28 }
    public enum GameType { TutorialActor = 321 }
    public enum ThreeCoinType { Diamond = 1 }

	[Serializable]
	public class UIGroup
	{
		public int id = 0;
		public bool unfolded = true;
		/// <summary>
		/// Looks only at the first root object; a group with no roots reports false.
		/// </summary>
		public bool active
		{
			get
			{
				if(rootObjList.Count > 0)
				{
					return rootObjList[0].activeInHierarchy;
				}

				return false;
			}
		}

		public string name = string.Empty;
		public bool[] loadType = new bool[(int)UILoadType.Max];
		public List<UIRoot> uiRootList = new List<UIRoot>();
		public List<GameObject> rootObjList = new List<GameObject>();
	}

	private bool m_ignoreOperation = false;
	public bool IgnoreOperation
	{
		get { return m_ignoreOperation; }
		set { m_ignoreOperation = value; }
	}

	public List<UIGroup> m_groupList = new List<UIGroup>();
	/// <summary>
	/// StartUIID is static and set before any instance exists, so this starts at 2 unless the
	/// inspector overrides it.
	/// </summary>
	public int defaultUIID = StartUIID;
	public static int StartUIID = 2;
	/// <summary>
	/// Last size stored by CheckResolution; both start at 0, so the first Update always sees a
	/// mismatch and raises ResolutionChange.
	/// </summary>
	public static int m_width;
	public static int m_height;

	/// <summary>
	/// Divisor for the camera scale: while it stays 1.0, a resolution ratio of 1.25 gives every
	/// orthographic camera a local scale of 1.25.
	/// </summary>
	public static float lastRatio = 1.0f;
	/// <summary>
	/// Static, so subscriptions outlive any one instance; each Awake adds another CheckResolution
	/// handler.
	/// </summary>
	public static event Action ResolutionChange;

	/// <summary>
	/// The first screen opens with closeOthers and data init before CheckResolution is subscribed;
	/// isDebug picks the inspector's defaultUIID over StartUIID.
	/// </summary>
	void Awake()
	{
		Active = this;
		DontDestroyOnLoad(gameObject);

		if(isDebug)
		{
			SetUIActive(defaultUIID, true, true);
		}
		else
		{
			SetUIActive(StartUIID, true, true);
		}

		ResolutionChange += CheckResolution;

        
	}
    /// <summary>
    /// Invoke calls InitModeUi by its string name 0.2 seconds later, so renaming that method stops
    /// the call without a compile error.
    /// </summary>
    public void InitUiForSlgMode()
    {
        CurUiSlgMode = SlgManager.GetSlgMode();
       
        Invoke("InitModeUi", 0.2f);
    }
    /// <summary>
    /// needUpdateUI is set before the count and score refresh, then achievement unlocks are checked
    /// last.
    /// </summary>
    void InitModeUi()
    {
        UIPlayerAchievementReminder.UpdateNewAchievement(true);
        UIPlayerAchievement.UpdateAchievementUI(false);
        UIPlayerAchievement.needUpdateUI = true;
        UIPlayerAchievement.UpdateAchievementCountUI();
        UIPlayerAchievement.UpdateAchievementScore();

        SlgManager.CheckAchievementUnclock();
    }
    void InitMyslefModeUi()
    {
        UIPlayerAchievementReminder.UpdateNewAchievement(true);
        UIPlayerAchievement.UpdateAchievementUI(false);
        UIPlayerAchievement.needUpdateUI = true;
        UIPlayerAchievement.UpdateAchievementCountUI();
        UIPlayerAchievement.UpdateAchievementScore();

        SlgManager.CheckAchievementUnclock();
    }
    /// <summary>
    /// The raid, PvE and NvN variants refresh only the new-achievement reminder.
    /// </summary>
    void InitRaidModeUi()
    {
        UIPlayerAchievementReminder.UpdateNewAchievement(true);
    }
    void InitPveModeUi()
    {
        UIPlayerAchievementReminder.UpdateNewAchievement(true);
    }
    void InitNvnModeUi()
    {
        UIPlayerAchievementReminder.UpdateNewAchievement(true);
    }
	void Start()
	{
	}


	void Update()
	{
		UpdateOrientation();
	}


	/// <summary>
	/// The stored size is updated inside CheckResolution, not here.
	/// </summary>
	void UpdateOrientation()
	{
		if (Screen.width != m_width || Screen.height != m_height)
		{
			if (ResolutionChange != null)
			{
				ResolutionChange();
			}
		}
	}

    /// <summary>
    /// Returns early when UI scaling is off, before the size is stored. Otherwise every root of
    /// every group gets its orthographic cameras scaled, and then the current screen size is
    /// recorded.
    /// </summary>
    public void CheckResolution()
	{
		if(!Global.UiNeedScale)
		{
			return;
		}

		float ratio = GlobalFunction.GetResolutionRatio();
		float scale = ratio / lastRatio;

		foreach (var group in m_groupList)
		{
			foreach (var obj in group.rootObjList)
			{
				SetCameraScale(obj, scale);
			}
		}

		m_width = Screen.width;
		m_height = Screen.height;
	}


	/// <summary>
	/// Searches inactive children too, and scales each orthographic camera's transform uniformly;
	/// perspective cameras are left alone.
	/// </summary>
	void SetCameraScale(GameObject go, float ratio)
	{
		if (go == null)
		{
			return;
		}

		var cams = go.GetComponentsInChildren<Camera>(true);
		if (cams != null && cams.Length > 0)
		{
			foreach (var cam in cams)
			{
				if (cam != null && cam.isOrthoGraphic)
				{
					cam.transform.localScale = new Vector3(ratio, ratio, ratio);
				}
			}
		}
	}

    /// <summary>
    /// Forwards with fhId and dbIndex both 0.
    /// </summary>
    public void SetUIActive(int id, bool closeOthers = false, bool isNeedInitData = true)
    {
        SetUIActive(0, 0, id, closeOthers, isNeedInitData);
    }

    /// <summary>
    /// Calls ReleaseMemory on each root's UIControl but leaves the objects' active state unchanged;
    /// destroyed roots are skipped by the Unity object test.
    /// </summary>
    public void ReleaseMemory()
    {
        foreach (var group in m_groupList)
        {
            foreach (var obj in group.rootObjList)
            {
                if(obj)
                {
                    UIControl ctrl = obj.GetComponent<UIControl>();
                    if (ctrl != null)
                        ctrl.ReleaseMemory();
                }
            }
        }
    }

    /// <summary>
    /// Other groups are closed with triggerEvent false, and only the ids that really had an active
    /// root are collected. Their close events are sent only after every close is done.
    /// </summary>
    public void SetUIActive(int fhId, int dbIndex, int id = 1, bool closeOthers = false, bool isNeedInitData = true)
    {
        List<int> uiIdLi = new List<int>();

        foreach (UIGroup group in m_groupList)
        {
            if (group.id != id && closeOthers == true)
            {
                if (CloseUI(group.id, false) == true)
                {
                    uiIdLi.Add(group.id);
                }
            }
        }

        // In self mode the resource info panel is hidden on every screen switch.
        if (SlgManager.IsInSelfMode() == true)
        {
            if (UiSlgManager.Active)
            {
                UiSlgManager.Active.HideResInfo();
            }
        }

        for (int i = 0; i < uiIdLi.Count; i++)
        {
            if (SlgMissionManager.Active)
            {
                SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_CLOSE_UI, uiIdLi[i]);
            }
        }
        
        foreach (UIGroup group in m_groupList)
        {
            if (group.id == id)
            {
                // All roots are activated before any InitUIData runs, so each control initializes
                // with its whole group already active.
                foreach (GameObject ui in group.rootObjList)
                {
                    ui.SetActive(true);
                }

                foreach (GameObject ui in group.rootObjList)
                {
                    UIControl ctrl = ui.GetComponent<UIControl>();
                    if (ctrl != null && isNeedInitData == true)
                        ctrl.InitUIData(fhId, dbIndex);
                }
            }
        }

        // The open event is sent even when no group has this id.
        if (SlgMissionManager.Active)
        {
            if (SlgMissionManager.Active)
            {
                SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_OPEN_UI, id);
            }
        }
    }

	/// <summary>
	/// The caller's list is cleared first, then filled with the roots of every group matching id.
	/// </summary>
	public void GetUIObjList(int id, ref List<GameObject> objList)
	{
		objList.Clear();

        foreach (var group in m_groupList)
        {
            if (group.id == id)
            {
                foreach (var ui in group.rootObjList)
                {
                    objList.Add(ui);
                }
            }
        }
    }

    

	/// <summary>
	/// Returns true if at least one root was active itself; only such roots get ReleaseUIData and
	/// are deactivated. With triggerEvent true the close event fires even when nothing was open.
	/// </summary>
	public bool CloseUI(int id, bool triggerEvent = true)
	{
		bool retResult = false;

		// ResetUI runs first, restoring animation speed and UiStateMemory while the roots are
		// still in their current state.
		ResetUI(id);

        foreach (UIGroup group in m_groupList)
        {
            if (group.id == id)
            {
                foreach (GameObject ui in group.rootObjList)
                {
                    if (ui.activeSelf == true)
                    {
                        retResult = true;

                        UIControl ctrl = ui.GetComponent<UIControl>();
                        if (ctrl != null)
                            ctrl.ReleaseUIData();

                        ui.SetActive(false);
                    }
                }
            }
        }

		if ((SlgMissionManager.Active != null)
			&& (triggerEvent))
		{
            if (SlgMissionManager.Active)
            {
                SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_CLOSE_UI, id);
            }
		}

		return retResult;
	}


	/// <summary>
	/// Closes every group silently, then sends one close event per group that actually had an
	/// active root.
	/// </summary>
	public void CloseAllUI()
	{
		List<int> uiIdLi = new List<int>();
        foreach (UIGroup group in m_groupList)
        {
            if (CloseUI(group.id, false) == true)
            {
                uiIdLi.Add(group.id);
            }
        }

		for (int i = 0; i < uiIdLi.Count; i++)
		{
			if (SlgMissionManager.Active)
			{
				SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_CLOSE_UI, uiIdLi[i]);
			}
		}
	}


	/// <summary>
	/// Unlike UIGroup.active, any root counts, and activeInHierarchy also requires active parents.
	/// </summary>
	public bool IsUiActive(int id)
	{
		foreach (var group in m_groupList)
		{
			if (group.id == id)
			{
				foreach (var ui in group.rootObjList)
				{
					if (ui.activeInHierarchy)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Restores normal animation speed, then resets every UiStateMemory under the roots, including
	/// those on inactive children.
	/// </summary>
	public void ResetUI(int id)
	{
        ResetFastForward(id);
		List<GameObject> list = new List<GameObject>();

        GetUIObjList(id, ref list);

		if (id == UIInfo.BattleResult)
		{
			for (int i = 0; i < list.Count; i++)
			{
				UiStateMemory[] states = list[i].GetComponentsInChildren<UiStateMemory>(true);
				if (states != null)
				{
					for (int t = 0; t < states.Length; t++)
					{
						if (states[t])
						{
							states[t].Reset();
						}
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < list.Count; i++)
			{
				UiStateMemory[] states = list[i].GetComponentsInChildren<UiStateMemory>(true);
				if (states != null)
				{
					for (int t = 0; t < states.Length; t++)
					{
						if (states[t])
						{
							states[t].Reset();
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Only animations and animation makers under orthographic cameras are changed, so a speed of 2
    /// doubles the 2D UI animations and leaves the rest at their own speed.
    /// </summary>
    public void SetFastForward(int id, float speed)
    {
        foreach (UIGroup group in m_groupList)
        {
            if (group.id == id)
            {
                foreach (GameObject ui in group.rootObjList)
                {
                    Camera[] cams = ui.GetComponentsInChildren<Camera>(true);
                    if (cams != null && cams.Length > 0)
                    {
                        for (int i = 0; i < cams.Length; i++)
                        {
                            GameObject go = cams[i].gameObject;
                            if (cams[i].isOrthoGraphic)
                            {
                                Animation[] animations = go.GetComponentsInChildren<Animation>(true);
                                if (animations != null)
                                {
                                    for (int k = 0; k < animations.Length; k++)
                                    {
                                        foreach (AnimationState a in animations[k])
                                        {
                                            a.speed = speed;
                                        }
                                    }
                                }

                                UIAnimationMaker[] uiMakers = go.GetComponentsInChildren<UIAnimationMaker>(true);
                                if (uiMakers != null)
                                {
                                    for (int k = 0; k < uiMakers.Length; k++)
                                    {
                                        uiMakers[k].SetInvokeSpeed(speed);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike SetFastForward, this resets every animation under each root regardless of camera;
    /// CloseUI reaches it through ResetUI on every close.
    /// </summary>
    public void ResetFastForward(int id)
    {
        foreach (UIGroup group in m_groupList)
        {
            if (group.id == id)
            {
                foreach (GameObject ui in group.rootObjList)
                {
                    Animation[] animations = ui.GetComponentsInChildren<Animation>(true);
                    if (animations != null)
                    {
                        for (int k = 0; k < animations.Length; k++)
                        {
                            foreach (AnimationState a in animations[k])
                            {
                                a.speed = 1.0f;
                            }
                        }
                    }

                    UIAnimationMaker[] uiMakers = ui.GetComponentsInChildren<UIAnimationMaker>(true);
                    if (uiMakers != null)
                    {
                        for (int k = 0; k < uiMakers.Length; k++)
                        {
                            uiMakers[k].SetInvokeSpeed(1.0f);
                        }
                    }
                }
            }
        }
    }

}
