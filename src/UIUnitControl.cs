/*
 * Drives a unit training screen. It loads a unit's attribute row and the next level's row, spawns
 * a 3D actor model under a UI anchor, fills the skill slots, and enables the train or transfer
 * buttons by comparing the player's EXP to the costs. InitUIData (or, in debug mode, Start) runs
 * InitUnit, CreateActor, ChooseSkill and RefreshOutput in that order, because RefreshOutput reads
 * the rows that InitUnit stored. LevelUp and Transfer either send a network request or update
 * locally in debug mode. Troop replies come back through HandleLevelUp or HandlerTransfer, which
 * rebuild the display via RefreshUI.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

public class UIUnitControl : UIControl {

    /// <summary>
    /// Set by the first instance to wake and cleared by ReleaseMemory. A later instance destroys
    /// itself in Awake.
    /// </summary>
    public static UIUnitControl Active;

    public GameObject m_buttonTrain;
    public GameObject m_buttonTrainDisable;
    public GameObject m_needHighLevelBuilding;

    public GameObject m_character;
    public GameObject m_classSelect;
    public GameObject m_map;
    public GameObject m_back;

    public GameObject m_anchorOptionSkillReview;
    public GameObject m_skillOptionReview;
    public List<GameObject> m_listSkillCheckBox = new List<GameObject>();

    public GameObject m_enterTransferMenu;
    public GameObject m_buttonTransfer;
    public GameObject m_buttonTransferDisable;

    public GameObject m_transferSelect;
    public GameObject m_characterTransfer;

    public GameObject m_text;

    /// <summary>
    /// Attribute row loaded only by the debug path in Start.
    /// </summary>
    public int m_AttributeId1 = 1101;

    public string m_idleActionName = Global.ActionIdleUI;
    public string m_levelupActionName = "levelup";
    public string m_transferActionName = "levelup";

    private static string Path = "Actor/";

    [HideInInspector]
    public DataMode m_dataMode = DataMode.TrainData;
    [HideInInspector]
    public int m_fhId;
    [HideInInspector]
    public UnitPrefabData m_prefabData = new UnitPrefabData();
    /// <summary>
    /// Player EXP, loaded from player resources outside debug mode. It is compared against
    /// nextData.Exp and against transfer costs.
    /// </summary>
    public int m_exp;

    [System.Serializable]
    public class UnitPrefabData
    {
        public int id;
        public GameObject prefab;
        public Actor actor;
        public Tab_UnitAttribute data;
        public Tab_UnitAttribute nextData;
        public List<UnitAttributeData> transDataList = new List<UnitAttributeData>();
        public List<Actor> transActorList = new List<Actor>();
        public List<Tab_Skill> skillList = new List<Tab_Skill>();
        public List<int> extraLevel = new List<int>();
    }

    public enum DataMode
    {
        TrainData,
        TransferData
    }

    [HideInInspector]
    public int m_selectTransIndex;
    [HideInInspector]
    public int m_selectSkillIndex;

    public int m_extraLv1;
    public int m_extraLv2;

    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
        else if (Active != this)
        {
            Destroy(gameObject);
            Debug.LogError("Error! Destroyed a second UIUnitControl.");
        }
    }

    /// <summary>
    /// Loads the row for attributeId, then loads the row at attributeId + 1 as the next level (for
    /// example 1101, then 1102). If the first row is missing, it returns after setting id and
    /// leaves the earlier data and nextData in place. If only the next row is missing, nextData
    /// keeps its old value. The transfer list is emptied on each successful load.
    /// </summary>
    void InitUnit(ref UnitPrefabData prefabData, int attributeId)
    {
        prefabData.id = attributeId;
        Tab_UnitAttribute data = TableManager.GetUnitAttributeByID(prefabData.id);
        if (data == null) return;
        prefabData.data = data;
        Tab_UnitAttribute nextData = TableManager.GetUnitAttributeByID(prefabData.id + 1);
        if (nextData != null)
            prefabData.nextData = nextData;
        prefabData.transDataList.Clear();
    }

    public override void ReleaseMemory()
    {
        Active = null;
    }

    /// <summary>
    /// Loads the actor prefab named from the current row, spawns it, sets up its managers, and
    /// places it in the world at the screen point under m_character. A missing prefab or Actor
    /// component returns early, before any positioning or scaling.
    /// </summary>
    void CreateActor(UnitPrefabData prefabData)
    {
        prefabData.prefab = Resources.Load(Path + GlobalFunction.GetMySelfPrefabName(prefabData.data)) as GameObject;

        if (prefabData.prefab == null)
        {
            return;
        }

        GameObject game = Instantiate(prefabData.prefab) as GameObject;
        prefabData.actor = game.GetComponent<Actor>();

        if (prefabData.actor == null)
        {
            return;
        }

        prefabData.actor.CreateManagersMini();
        prefabData.skillList.Clear();

        // trans pos from UGUI to ngui

        Vector3 localRadarPos = Vector3.zero;

        float res = GlobalFunction.GetResolutionRatio();

        // Converts the anchor's local position to screen pixels. It is scaled by the resolution
        // ratio when either UI scaling flag is on, then offset by half the screen size using
        // integer division. For example, x 100, ratio 1.5 and width 1920 give 150 + 960 = 1110.
        localRadarPos.x = m_character.transform.localPosition.x * ((Global.UiNeedScale || Global.UiNeedScaleRoot) ? res : 1) + Screen.width / 2;
        localRadarPos.y = m_character.transform.localPosition.y * ((Global.UiNeedScale || Global.UiNeedScaleRoot) ? res : 1) + Screen.height / 2; ;
        localRadarPos.z = m_character.transform.localPosition.z;

        List<GameObject> uiList = new List<GameObject>();
        GlobalFunction.GetUIManager().GetUIObjList(UIInfo.Block, ref uiList);
        // Uses the camera of the first Block-layer UI object whose name contains "3D" and has a
        // camera child, with depth taken from the anchor's local z. If none is found, the actor
        // stays where it spawned and is not scaled.
        foreach (var ui in uiList)
        {
            if (ui.name.Contains("3D"))
            {
                Camera cam = ui.GetComponentInChildren<Camera>();
                if (cam != null)
                {
                    Vector3 actorPos = cam.ScreenToWorldPoint(localRadarPos);
                    prefabData.actor.transform.position = actorPos;
                    ScaleToFit(prefabData.actor);
                    break;
                }
            }
        }
    }

    void Start()
    {
        // The screen only sets itself up here in debug mode. Otherwise InitUIData does this work.
        if (GlobalFunction.GetUIManager().isDebug)
        {
            InitUnit(ref m_prefabData, m_AttributeId1);
            CreateActor(m_prefabData);
            ChooseSkill(m_selectSkillIndex);
            RefreshOutput();
			GlobalFunction.GetUIManager().SetUIActive(UIInfo.Block, true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_prefabData.actor != null)
        {
            // Whenever no action is playing, such as after the level-up action ends, the idle loop
            // restarts.
            if (!m_prefabData.actor.m_actionManager.m_isPlaying)
            {
                // Idle loop
                m_prefabData.actor.m_actionManager.PlayLoop(m_idleActionName);
            }
        }
    }

    /// <summary>
    /// Adds hp and power from both extra-level rows to data. A level with no row adds nothing.
    /// </summary>
    public void AddExtraData(ref UnitAttributeData data, int extra1Lv, int extra2Lv)
    {
        Tab_ExtraLv extraLv1 = DataTables.GetExtraLevelData(extra1Lv);
        if (extraLv1 != null)
        {
            data.m_hp += extraLv1.Hp;
            data.m_power += extraLv1.Power;
        }

        Tab_ExtraLv extraLv2 = DataTables.GetExtraLevelData(extra2Lv);
        if (extraLv2 != null)
        {
            data.m_hp += extraLv2.Hp;
            data.m_power += extraLv2.Power;
        }
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
		base.InitUIData(fhId, dbIndex);
        // In debug mode m_exp is left as it is, and DebugLevelUp spends from it locally.
        if(!GlobalFunction.GetUIManager().isDebug)
            m_exp = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.EXP);
        m_fhId = fhId;

        NwArmyTroop armyTroop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(dbIndex);
        // If there is no troop for dbIndex, the screen gets no actor or button refresh, and the
        // attribute event is not raised.
        if (armyTroop == null)
        {
            return;
        }
        
        InitUnit(ref m_prefabData, armyTroop.m_UnitAttributeid);
        CreateActor(m_prefabData);
        ChooseSkill(m_selectSkillIndex);
        RefreshOutput();

        DataManager.Active.TriggerEvent(DataManager.DataEventType.AttributeChange);
    }

    /// <summary>
    /// Multiplies the actor's current scale by 0.7, reduced further when root scaling is on and the
    /// real resolution ratio exceeds 1. For example, ratio 1.4 gives 0.5, which turns a scale of 2
    /// into 1. The factor compounds if applied twice to the same actor.
    /// </summary>
    void ScaleToFit(Actor actor)
    {
        Vector3 scale = actor.transform.localScale;
        float scaleratio = 0.7f;
        if (Global.UiNeedScaleRoot)
        {
            float ratio = GlobalFunction.GetRealResolutionRatio();
            if (ratio > 1.0f)
            {
                scaleratio /= ratio;
            }
        }
        actor.transform.localScale = new Vector3(scale.x * scaleratio, scale.y * scaleratio, scale.z * scaleratio);
    }

    public override void ReleaseUIData()
    {
        // Without a main actor nothing is released, including the transfer actors, the animation
        // rewind and the return to the training view.
        if (m_prefabData == null) return;

        if (m_prefabData.actor == null) return;

        m_prefabData.actor.DestroySelf();
        
        foreach(Actor actor in m_prefabData.transActorList)
        {
            if(actor!=null)
            {
                actor.DestroySelf();
            }
        }
        if(m_anchorOptionSkillReview!=null)
        {
            Animation anim = m_anchorOptionSkillReview.GetComponent<Animation>();
            if (anim)
            {
                // Rewinds each animation state to time zero and samples it while the component is
                // briefly enabled. The skill panel then shows its first frame and stays still.
                foreach(AnimationState state in anim)
                {
                    state.time = 0;
                    anim.enabled = true;
                    anim.Sample();
                    anim.enabled = false;
                }
            }
            
        }

        BackTrainMenu();
    }

    /// <summary>
    /// Toggles the child named skill_icon_pulse on the checkbox at index. The index must lie inside
    /// m_listSkillCheckBox.
    /// </summary>
    public void SetCheckBoxParticle(int index, bool bValue)
    {
        GameObject skillBg = m_listSkillCheckBox[index];
        if (skillBg)
        {
            GameObject pusle = skillBg.transform.FindChild("skill_icon_pulse").gameObject;
            if (pusle)
            {
                pusle.SetActive(bValue);
            }
        }
    }

    public void ChooseSkill(int index)
    {
        // Clears the pulse on the previous slot before marking the new one, so only one slot
        // pulses.
        SetCheckBoxParticle(m_selectSkillIndex, false);
        m_selectSkillIndex = index;
        SetCheckBoxParticle(m_selectSkillIndex, true);
    }

    public Tab_UnitAttribute GetAttributeData()
    {
        // Rows with an id of zero or below count as absent.
        if (m_prefabData.data==null || m_prefabData.data.Id<=0)
        {
            return null;
        }

        return m_prefabData.data;
    }

    public Tab_UnitAttribute GetNextAttributeData()
    {
        if (m_prefabData.nextData == null || m_prefabData.nextData.Id <= 0)
        {
            return null;
        }

        return m_prefabData.nextData;
    }

    public Tab_UnitAttribute GetTransferAttibuteData()
    {
        return null;
    }

    public int GetTransferNum()
    {
        return m_prefabData.transDataList.Count;
    }

    public string GetSkillName(int index)
    {
        Tab_Skill data = GetSkillData(index);
        if (data!=null)
        {
            return Global.GetString(data.SkillName);
        }

        return "error skill Id";
    }

    public string GetSkillDesc(int index)
    {
        Tab_Skill data = GetSkillData(index);
        if (data!=null)
        {
            return Global.GetString(data.Desc);
        }

        return "error skill Id";
    }

    public void SetSkillIcon(UISprite sprite, int index)
    {
        Tab_Skill data = GetSkillData(index);
        if (data != null)
        {
            GlobalFunction.ChangeSpriteAtlas(sprite, data.Icon);
        }
    }

    public Tab_Skill GetSkillData(int index)
    {
        // An index at or past the skill count gives null, which the name and description getters
        // turn into a placeholder string.
        if (index < m_prefabData.skillList.Count)
        {
            return m_prefabData.skillList[index];
        }

        return null;
    }

    public int GetSkillNum()
    {
        return m_prefabData.skillList.Count;
    }

    public void RefreshOutput()
    {
        // Walks one slot per child of m_skillOptionReview, so m_listSkillCheckBox needs at least
        // that many entries. Slots past the skill count are hidden.
        int childCount = m_skillOptionReview.transform.childCount;
        for(int i = 0;i< childCount; ++i)
        {
            GameObject skillBg = m_listSkillCheckBox[i];
            if(skillBg)
            {
                if (i < GetSkillNum())
                {
                    skillBg.SetActive(true);
                    UISprite[] icons = skillBg.GetComponentsInChildren<UISprite>();
                    foreach (var icon in icons)
                    {
                        if(icon)
                        {

                            SetSkillIcon(icon, i);
                        }
                    }
                } 
                else
                {
					skillBg.SetActive(false);
				}
            }
        }

        // A Next of 0 marks the top level, so the disabled button shows without its cost.
        // Otherwise, EXP below the next row's cost (for example 300 against 500) shows the
        // disabled button with its cost. In every other case the train button is enabled.
        if (m_prefabData.data.Next == 0)
        {
            m_buttonTrainDisable.SetActive(true);
            m_buttonTrainDisable.transform.FindChild("EXP Cost").gameObject.SetActive(false);
            m_buttonTrain.SetActive(false);
        }
        else if (m_exp < m_prefabData.nextData.Exp)
        {
            m_buttonTrainDisable.SetActive(true);
            m_buttonTrainDisable.transform.FindChild("EXP Cost").gameObject.SetActive(true);
            m_buttonTrain.SetActive(false);
        }
        else
        {
            NwFoothold nwFoothold = SlgManager.FindFhDataById(m_fhId);

            if(nwFoothold != null)
            {
                m_buttonTrainDisable.SetActive(false);
                m_buttonTrain.SetActive(true);
            }
            else
            {
                m_buttonTrainDisable.SetActive(false);
                m_buttonTrain.SetActive(true);
            }
        }
        m_enterTransferMenu.SetActive(false);
    }

    /// <summary>
    /// Shows one transfer slot per candidate, hides the rest, hides the training buttons, then
    /// checks the selected candidate's cost. Only the unaffordable case changes the transfer
    /// buttons here; EnterTransferMenu switches the transfer button on beforehand.
    /// </summary>
    public void RefreshTransferOutput()
    {
        int count = GetTransferNum();
        int max = m_transferSelect.transform.GetChildCount();
        for (int i = 0; i < max; ++i)
        {
            if (i < count)
            {
                m_transferSelect.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                m_transferSelect.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        m_buttonTrain.SetActive(false);
        m_buttonTrainDisable.SetActive(false);
        m_needHighLevelBuilding.SetActive(false);

        // An out-of-range selection, such as when there are no candidates, leaves the transfer
        // buttons as they were.
        if (m_selectTransIndex >= m_prefabData.transDataList.Count)
        {
            return;
        }
        UnitAttributeData selectedTransferData = m_prefabData.transDataList[m_selectTransIndex];
        if (selectedTransferData == null)
        {
            return;
        }

        if (selectedTransferData.m_exp > m_exp)
        {
            m_buttonTransfer.SetActive(false);
            m_buttonTransferDisable.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing at the top level or when EXP falls short of the next row's cost. Otherwise,
    /// debug mode levels up locally and normal mode sends the current row id, with the reply
    /// arriving through HandleLevelUp.
    /// </summary>
    public void LevelUp()
    {
        Tab_UnitAttribute data = m_prefabData.data;
        if (data.Next==0)
            return;

        Tab_UnitAttribute nextData = m_prefabData.nextData;
        if (nextData.Exp > m_exp)
        {
            return;
        }
        if(GlobalFunction.GetUIManager().isDebug)
            DebugLevelUp();
        else
            LobbyNetworkManager.SendArmyTroopLevelUp(data.Id);
    }

    public void HandleLevelUp(NwArmyTroop armyTroop)
    {
        RefreshUI(armyTroop);
    }

    public void RefreshUI(NwArmyTroop armyTroop)
    {
		if(!GlobalFunction.GetUIManager().isDebug)
            m_exp = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.EXP);
        // The old prefab name is read before InitUnit replaces data, so a level change that swaps
        // the model can be detected.
        string oriActor = GlobalFunction.GetMySelfPrefabName(m_prefabData.data);

        InitUnit(ref m_prefabData, armyTroop.m_UnitAttributeid);
        // Skill selection goes back to the first slot for the new row.
        m_selectSkillIndex = 0;

        // If the model changed, the old actor is destroyed and a fresh one spawned. Either way the
        // level-up action plays, and Update returns the actor to idle once it ends.
        if (oriActor != GlobalFunction.GetMySelfPrefabName(m_prefabData.data))
        {
            m_prefabData.actor.DestroySelf();
            CreateActor(m_prefabData);
            m_prefabData.actor.m_actionManager.Play(m_levelupActionName);
        }
        else
        {
            m_prefabData.actor.m_actionManager.Play(m_levelupActionName);
        }

        RefreshOutput();

        DataManager.Active.TriggerEvent(DataManager.DataEventType.AttributeChange);
    }

    /// <summary>
    /// RefreshTransferOutput runs once here for the buttons. It runs again through
    /// ChooseTransUnit(0) at the end of CreateActorForTrans, after the transfer actors exist.
    /// </summary>
    public void EnterTransferMenu()
    {
        m_dataMode = DataMode.TransferData;
        m_classSelect.SetActive(false);
        m_transferSelect.SetActive(true);
        m_enterTransferMenu.SetActive(false);
        m_back.SetActive(true);
        m_map.SetActive(false);
        m_buttonTransfer.SetActive(true);
        m_text.SetActive(true);
        RefreshTransferOutput();
        CreateActorForTrans();
    }

    public void BackTrainMenu()
    {
        m_dataMode = DataMode.TrainData;
        m_classSelect.SetActive(true);
        m_transferSelect.SetActive(false);
        m_back.SetActive(false);
        m_map.SetActive(true);
        m_buttonTransfer.SetActive(false);
        m_text.SetActive(false);
        RefreshOutput();

        // Transfer actors stay alive; only their UI pivots are hidden.
        foreach (Actor actor in m_prefabData.transActorList)
        {
            actor.m_uiPivotObject.SetActive(false);
        }
    }

    public void ChooseTransUnit(int index)
    {
        // The bounds checks still store an index beyond the spawned actors and pass it on to
        // RefreshTransferOutput. The idle loop plays only on an active actor.
        if (m_selectTransIndex < m_prefabData.transActorList.Count)
        {
            m_prefabData.transActorList[m_selectTransIndex].m_uiPivotObject.SetActive(false);
        }
        m_selectTransIndex = index;
        if (m_selectTransIndex < m_prefabData.transActorList.Count)
        {
            m_prefabData.transActorList[m_selectTransIndex].m_uiPivotObject.SetActive(true);
            if (m_prefabData.transActorList[m_selectTransIndex].gameObject.activeSelf)
            {
                m_prefabData.transActorList[m_selectTransIndex].m_actionManager.PlayLoop(m_idleActionName);
            }
        }
        RefreshTransferOutput();
    }

    /// <summary>
    /// Destroys any earlier transfer actors, then spawns one per candidate, placing and scaling
    /// each like CreateActor but under m_characterTransfer. Candidates with null data, a missing
    /// prefab or no Actor component are skipped, so actor positions match transDataList positions
    /// only when nothing is skipped.
    /// </summary>
    void CreateActorForTrans()
    {
        foreach (Actor actor in m_prefabData.transActorList)
        {
            if(actor!=null)
                actor.DestroySelf();
        }
        m_prefabData.transActorList.Clear();
        foreach (UnitAttributeData data in m_prefabData.transDataList)
        {
            if (data == null)
            {
                continue;
            }

            GameObject prefab = Resources.Load(Path + data.m_prefab) as GameObject;

            if (prefab == null)
            {
                continue;
            }

            GameObject game = Instantiate(prefab) as GameObject;
            Actor actor = game.GetComponent<Actor>();

            if (actor == null)
            {
                continue;
            }

            actor.CreateManagersMini();

            // The pivot starts hidden; ChooseTransUnit shows it only for the selected actor.
            actor.m_uiPivotObject.SetActive(false);
            Vector3 rot = new Vector3(0, 0, 0);
            
            // trans pos from UGUI to ngui


            Vector3 localRadarPos = Vector3.zero;

            float res = GlobalFunction.GetResolutionRatio();

            localRadarPos.x = m_characterTransfer.transform.localPosition.x * ((Global.UiNeedScale || Global.UiNeedScaleRoot)? res : 1) + Screen.width / 2;
            localRadarPos.y = m_characterTransfer.transform.localPosition.y * ((Global.UiNeedScale || Global.UiNeedScaleRoot)? res : 1) + Screen.height / 2; ;
            localRadarPos.z = m_characterTransfer.transform.localPosition.z;

            List<GameObject> uiList = new List<GameObject>();
            GlobalFunction.GetUIManager().GetUIObjList(UIInfo.Block, ref uiList);
            foreach (var ui in uiList)
            {
                if (ui.name.Contains("3D"))
                {
                    Camera cam = ui.GetComponentInChildren<Camera>();
                    if (cam != null)
                    {
                        Vector3 actorPos = cam.ScreenToWorldPoint(localRadarPos);
                        actor.transform.position = actorPos;
                        ScaleToFit(actor);
                        break;
                    }
                }
            }
            actor.m_uiPivotObject.transform.eulerAngles = actor.m_uiPivotObject.transform.eulerAngles + rot;

            m_prefabData.transActorList.Add(actor);
        }
        ChooseTransUnit(0);
    }

    /// <summary>
    /// m_selectTransIndex must lie inside transDataList. A candidate costing more EXP than the
    /// player has is ignored. Otherwise the request carries the foothold id, the candidate's id and
    /// the city foothold id.
    /// </summary>
    public void Transfer()
    {
        UnitAttributeData data = m_prefabData.transDataList[m_selectTransIndex];
        if (data == null)
        {
            return;
        }

        if (data.m_exp > m_exp)
        {
            return;
        }

        if(GlobalFunction.GetUIManager().isDebug)
            DebugTransfer();
        else
            LobbyNetworkManager.SendArmyTroopTransfer(m_fhId, data.m_id, SlgGame.Active.E_cityFootholdId);
    }

    /// <summary>
    /// Called with the troop after a transfer. It destroys the transfer actors, resets both
    /// selections to the first entry, returns to the training view and rebuilds it from the troop's
    /// new attribute id.
    /// </summary>
    public void HandlerTransfer(NwArmyTroop armyTroop)
    {
        foreach(Actor actor in m_prefabData.transActorList)
        {
            if(actor!=null)
            {
                actor.DestroySelf();
            }
        }

        m_selectTransIndex = 0;
        m_selectSkillIndex = 0;
        BackTrainMenu();
        RefreshUI(armyTroop);
    }


    /// <summary>
    /// Local debug path for leveling up. It spends the next row's cost from m_exp and passes a
    /// troop whose attribute id is the current id plus one (for example 1101 to 1102) through the
    /// normal reply handler.
    /// </summary>
    public void DebugLevelUp()
    {
        m_exp -= m_prefabData.nextData.Exp;

        NwArmyTroop armyTroop = new NwArmyTroop();
        armyTroop.m_UnitAttributeid = (short)(m_prefabData.id+1);
        HandleLevelUp(armyTroop);
    }

    public void DebugTransfer()
    {

    }
}
