/*
 * Binds one world-map atlas entry to its UI. InitMapList reads the entry's table row, keeps the
 * map ids that exist in the map table and records their lowest lord level. It then creates a PVE
 * or NVN item under this object and calls InitUi, which gives the item's buttons the atlas id and,
 * for world NVN, loads start times from server info. SetState toggles the item's parts for a state
 * and stores the timer labels, and Update drives the PVE lock-hint animations or the NVN countdown
 * each frame. Everything that touches wus needs InitMapList to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using VelbeRio.Table;

public class MapAtlas : MonoBehaviour {
    public int id;                                                                  //地图配置表各大分页
    public GameObject item;                                                         //地图配置表各大分页对应的界面
    public List<int> mapList = new List<int>();                                     //根据各大分表页配置转换的地图字典数据
    public ATLAS_TYPE type = ATLAS_TYPE.PVE;
    /// <summary>
    /// Values match the table's AtlasType integers, because InitMapList casts AtlasType straight
    /// into this enum; only PVE, WORLD_NVN and RAID are dispatched in Update.
    /// </summary>
    public enum ATLAS_TYPE
    {
        PVE = 1,
        GUILD_NVN = 2,
        WORLD_NVN = 3,                                                              //世界战争据点
        RAID = 4                                                                    //资源 到达据点后可以采集资源
    }

    public enum ATLAS_STATE
    {
        INVALID = 0,
        NOVALIDMAP = 1,
        EXPLORE = 2,
        WAR = 3,
        WAITE_SERVER = 4,
    }

    /// <summary>
    /// Holds the last state passed to SetState; in this class it is read only by SetState's own
    /// switch.
    /// </summary>
    public ATLAS_STATE state;

    public enum PVE_LOCK_ANI_TYPE
    {
        NONE = 1,
        APPEAR = 2,
        DISAPPEAR = 3,
    }

    private PVE_LOCK_ANI_TYPE pveLockAniState = PVE_LOCK_ANI_TYPE.NONE;           //当前处于显示或消失动画的哪个过程 初始为 无动画阶段

    /// <summary>
    /// Lowest LordLv among this atlas's valid maps, filled by InitMapList; it stays 999 when no map
    /// qualifies, and it is written into both PVE unlock-requirement labels.
    /// </summary>
    public int minLordLv = 0;

    public bool IsLeftMode = false;                                                 //是否处于左边模式

    private ActiveAnimation pveAppearAni = null;                                    //pve据点显示动画
    private ActiveAnimation pveDisAppearAni = null;                                 //pve据点消失动画

    public WalnutUiStructure wus;

    /// <summary>
    /// Start times come from server info in InitUi and total durations from the map table; SetTime
    /// subtracts elapsed server time from the total to get the seconds remaining.
    /// </summary>
    private long fightStartTime;
    private long fightTotalTime;
    private long exploreStartTime;
    private long exploreTotalTime;
    private Global.NvnState nvnState;
    private UILabel expolreTimeLabel;
    private UILabel fightTimeLabel;
    private UILabel waitServerDataLabel;
    private bool reqUpdateIcon = false;

    void Start()
    {
    }
    /// <summary>
    /// Runs every frame; GUILD_NVN entries match no case and get no per-frame work.
    /// </summary>
    public void Update()
    {
        switch(type)
        {
            case ATLAS_TYPE.PVE:
                UpdatePve();
                break;
            case ATLAS_TYPE.WORLD_NVN:
                UpdateNvn();
                break;
            case ATLAS_TYPE.RAID:
                UpdateRaid();
                break;
        }
    }

    private void UpdateRaid()
    {

    }
    private void UpdateNvn()
    {
        // The tutorial atlas never runs a countdown, in line with SetState hiding its fight timer.
        if (id == NVNTutorial.NVNTutorialSceneMapAtlasId)
        {
            return;
        }
        // Uses the state cached by InitUi, so None, which is set when the map row is missing, and
        // any state other than Fight or Explore show no countdown.
        switch (nvnState)
        {
            case Global.NvnState.Fight:
                SetTime(fightTimeLabel, fightStartTime, fightTotalTime,3600);
                break;
            case Global.NvnState.Explore:
                SetTime(expolreTimeLabel, exploreStartTime, exploreTotalTime,3600);
                break;
        }
    }
    /// <summary>
    /// Writes the seconds remaining as HH:MM:SS and turns on the label's TweenColor once no more
    /// than animationTime seconds are left. A null label, as before SetState has assigned one,
    /// makes the call do nothing. For example, a total of 7200 that started 3475 seconds ago leaves
    /// 3725, shown as 01:02:05, and the tween stays off because 3725 is over 3600.
    /// </summary>
    private void SetTime(UILabel lable, long starTime, long totalTime,long animationTime)
    {
        if (lable == null)
        {
            return;
        }
        long time = totalTime - (Global.GetCurServerTime() - starTime);
        // Once elapsed time passes the total, the display clamps to zero and a world-info request
        // is sent. This happens on every call while the time stays expired, because nothing here
        // changes the start time.
        if (time < 0)
        {
            time = 0;
            NetworkNVN.SendNvnGainWorldInfo();
            reqUpdateIcon = true;
        }
        else
        {
            reqUpdateIcon = false;
        }
        // Only single digits get a leading zero, so 100 hours or more prints with three digits.
        long hours = time / 3600;
        long minute = (time - hours * 3600) / 60;
        long sconds = (time - hours * 3600 - minute * 60);
        lable.text = (hours > 9 ? "" + hours : "0"+hours) + ":" + (minute > 9 ? "" + minute : "0" + minute) + ":" + (sconds > 9 ? "" + sconds : "0" + sconds);
        // At zero remaining, 0 is within animationTime, so the tween stays on after expiry; the
        // label must carry a TweenColor component.
        if (animationTime > 0 && time <= animationTime)
        {
            lable.GetComponent<TweenColor>().enabled = true;
        }
        else
        {
            lable.GetComponent<TweenColor>().enabled = false;
        }
    }

    /// <summary>
    /// Advances the lock-hint animation state machine. When the appear clip ends, the label is
    /// shown and the clip handle dropped, but the state stays APPEAR so that
    /// PlayerNovalidPveDisappearAni can start the disappear later. When the disappear clip ends,
    /// the label is shown again and the state returns to NONE, which allows a new appear.
    /// </summary>
    private void UpdatePve()
    {
        switch (pveLockAniState)
        {
            case PVE_LOCK_ANI_TYPE.NONE:
                break;
            case PVE_LOCK_ANI_TYPE.APPEAR:
                // Clearing pveAppearAni after the first finished check makes this branch act only
                // once per appear.
                if (pveAppearAni != null && !pveAppearAni.isPlaying)
                {
                    if (IsLeftMode) 
                    {
                        wus.GetObj<UILabel>("Unlock_Lable_Left").gameObject.SetActive(true);
                    }
                    else
                    {
                        wus.GetObj<UILabel>("Unlock_Lable").gameObject.SetActive(true);
                    }
                    pveAppearAni = null;
                }
                break;
            case PVE_LOCK_ANI_TYPE.DISAPPEAR:
                if ((pveDisAppearAni != null) && (!pveDisAppearAni.isPlaying))
                {
                    if (IsLeftMode) 
                    {
                        wus.GetObj<UILabel>("Unlock_Lable_Left").gameObject.SetActive(true);
                    }
                    else
                    {
                        wus.GetObj<UILabel>("Unlock_Lable").gameObject.SetActive(true);
                    }
                    pveDisAppearAni = null;
                    pveLockAniState = PVE_LOCK_ANI_TYPE.NONE;
                }
                break;
        }
    }

    public ATLAS_TYPE GetAtlasType()
    {
        return type;
    }

    /// <summary>
    /// Rebuilds mapList from the atlas row, skipping ids 0 and -1 and ids missing from the map
    /// table. If the atlas row is missing, nothing else happens: mapList and item keep their old
    /// contents and minLordLv is left at 999. The item is created only once, so later calls reuse
    /// it even if the atlas type no longer matches the prefab first chosen.
    /// </summary>
    public void InitMapList(GameObject pveItem,GameObject nvnItem)
    {
        Tab_MapAtlas tabAtlas = TableManager.GetMapAtlasByID(id);
        // Starts high so that the first valid map's LordLv replaces it; for levels 12, 5 and 20 it
        // ends as 5.
        minLordLv = 999;
        if (tabAtlas != null)
        {
            mapList.Clear();
            for (int i = 0; i < tabAtlas.GetMapIDCount(); ++i)
            {
                int mapId = tabAtlas.GetMapIDbyIndex(i);
                if ((mapId != 0) && (mapId != -1))
                {
                    Tab_Map tabMap = TableManager.GetMapByID(mapId);
                    if (tabMap != null)
                    {
                        mapList.Add(mapId);
                        if (minLordLv > tabMap.LordLv)
                        {
                            minLordLv = tabMap.LordLv;
                        }
                    }
                }
            }
            if (item == null)
            {
                // AtlasType 1 is PVE; every other type, RAID included, uses the NVN prefab.
                if (tabAtlas.AtlasType == 1)
                {
                    item = NGUITools.AddChild(gameObject, pveItem, false);
                }
                else
                {
                    item = NGUITools.AddChild(gameObject, nvnItem, false);
                }
                item.transform.parent = transform;
                item.transform.localPosition = Vector3.zero;
                item.SetActive(true);
            }
            // type has to be set before InitUi, which branches on it.
            type = (ATLAS_TYPE)tabAtlas.AtlasType;
            wus = item.GetComponent<WalnutUiStructure>();
            InitUi();
        }
    }

    /// <summary>
    /// Resets both animation handles and sets each button's strParam to the atlas id as text, so
    /// every button on the item carries which atlas it belongs to.
    /// </summary>
    public void InitUi()
    {
        pveAppearAni = null;
        pveDisAppearAni = null;
        switch (type)
        {
            case ATLAS_TYPE.PVE:
                wus.GetObj<GameObject>("Enable_Obj").GetComponent<UIButtonMessage>().strParam = "" + id;
                wus.GetObj<GameObject>("Disable_Obj").GetComponent<UIButtonMessage>().strParam = "" + id;
                break;
            case ATLAS_TYPE.WORLD_NVN:
                wus.GetObj<GameObject>("War_Obj").GetComponent<UIButtonMessage>().strParam = "" + id;
                wus.GetObj<GameObject>("Explore_Obj").GetComponent<UIButtonMessage>().strParam = "" + id;
                wus.GetObj<GameObject>("Lock_Obj").GetComponent<UIButtonMessage>().strParam = "" + id;
                // This local shadows the field. The field takes its value only when the server's
                // map id resolves to a table row; otherwise it becomes None and UpdateNvn shows no
                // timer.
                Global.NvnState nvnState = NetworkNVN.serverNvnInfo.GetMapAtlasState(id);
                fightStartTime = NetworkNVN.serverNvnInfo.GetMapAtlasFightingTime(id);
                exploreStartTime = NetworkNVN.serverNvnInfo.GetMapAtlasExploreTime(id);
                int mapId = NetworkNVN.serverNvnInfo.GetMapAtlasMapId(id);
                Tab_Map tabMap = TableManager.GetMapByID(mapId);
                if(tabMap != null)
                {
                    // Multiplying by 60 gives durations in the seconds that SetTime works in; a
                    // WarTime of 30 becomes 1800.
                    fightTotalTime = tabMap.WarTime * 60;
                    exploreTotalTime = tabMap.ExploreTime * 60;
                    this.nvnState = nvnState;
                }
                else
                {
                    this.nvnState = Global.NvnState.None;
                }
                break;
        }
    }

    /// <summary>
    /// Picks a map from mapList by weight, among those that CheckMap accepts for the given levels
    /// and flag, and returns 0 when none pass.
    /// </summary>
    public int GetRandomMap(int loadLvl, int transLvl, int transFlag)
    {
        Dictionary<int, int> tempList = new Dictionary<int, int>();                             //存放满足条件的 地图id
        int weight = 0;                                                                         //总权重
        // index advances for every map in mapList, accepted or not, so each weight is read at that
        // map's position in mapList.
        int index = 0;
        foreach (int mapId in mapList)
        {
            Tab_Map tabMap = TableManager.GetMapByID(mapId);
            if (WorldMapManager.CheckMap(tabMap, loadLvl, transLvl, transFlag))
            {
                Tab_MapAtlas tabAtlas = TableManager.GetMapAtlasByID(id);
                int w = tabAtlas.GetWeightbyIndex(index);
                weight += w;
                // Stores running totals. For weights 3 and 5 the dictionary holds {A:3, B:8}, and
                // rand in 0..7 selects A for 0 to 2 and B for 3 to 7. Adding the same map id twice
                // throws.
                tempList.Add(mapId, weight);
            }
            index++;
        }
        if (tempList.Count > 0)
        {
            // Integer Range excludes its upper bound, so rand lies in 0 to weight minus 1. If
            // every weight is 0, rand is 0, no running total exceeds it and the method returns 0.
            int rand = UnityEngine.Random.Range(0, weight);
            foreach (int mapId in tempList.Keys)
            {
                if (rand < tempList[mapId])
                    return mapId;
            }
        }
        return 0;
    }

    /// <summary>
    /// Stores the state and reshapes the item for it, branching on the atlas row's AtlasType, 1 for
    /// PVE and 3 for world NVN. The row is read again here, so InitMapList must already have run
    /// with a valid row and bound wus. WAR and WAITE_SERVER don't check the type. WAR and the type
    /// 3 EXPLORE branch set the timer labels that UpdateNvn reads.
    /// </summary>
    public void SetState(ATLAS_STATE _state)
    {
        state = _state;
        Tab_MapAtlas tabAtlas = TableManager.GetMapAtlasByID(id);
        switch (state)
        {
            case ATLAS_STATE.INVALID:
                if (tabAtlas.AtlasType == 3)
                {
                    // A world NVN entry with a positive WorldCondition stays visible but disabled
                    // and shows the next opening hour; without one, the whole item is hidden.
                    if (tabAtlas.WorldCondition > 0)
                    {
                        wus.gameObject.SetActive(true);
                        wus.GetObj<GameObject>("War_Obj").SetActive(false);
                        wus.GetObj<GameObject>("Explore_Obj").SetActive(false);
                        wus.GetObj<GameObject>("Lock_Obj").SetActive(false);
                        wus.GetObj<GameObject>("DisableObj").SetActive(true);
                        string name = GlobalFunction.GetNameWithoutColor(Global.GetString(tabAtlas.Name));
                        wus.GetObj<UILabel>("Nvn_Name").text = name;
                        wus.GetObj<UILabel>("EnableName").text = name;
                        wus.GetObj<UILabel>("DisableName").text = name;
                        waitServerDataLabel = wus.GetObj<UILabel>("WaitTime");
                        // Treats server time as seconds since 1970 and builds a DateTime from it
                        // only to read the current hour.
                        DateTime t = new DateTime(1970, 1, 1, 0, 0, 0);
                        t = t.AddSeconds(Global.GetCurServerTime());
                        string[] strs = tabAtlas.GetWorldConditionProbyIndex(0).Split('|');
                        int hour = 0;
                        // Takes the first listed hour at or after the current hour. For 10|14|20
                        // at hour 15 it picks 20. At hour 21 no entry matches, so hour keeps the
                        // last parsed value, 20. An entry that fails to parse sets hour to 0.
                        for (int i = 0; i < strs.Length; i++)
                        {
                            int.TryParse(strs[i], out hour);
                            if (hour >= t.Hour)
                            {
                                break;
                            }
                        }
                        waitServerDataLabel.text = string.Format(Global.GetString(410), hour + ":00");
                        wus.GetObj<UILabel>("Explore_Time").gameObject.SetActive(false);
                    }
                    else
                    {
                        wus.gameObject.SetActive(false);
                    }
                }
                break;
            case ATLAS_STATE.NOVALIDMAP:
                if (tabAtlas.AtlasType == 1)
                {
                    wus.gameObject.SetActive(true);
                    wus.GetObj<GameObject>("Enable_Obj").SetActive(false);
                    wus.GetObj<GameObject>("Disable_Obj").SetActive(true);
                    // Both the right and left unlock labels get the same minimum-level text but
                    // start hidden; PlayNovalidPveAppearAni and UpdatePve show the one that
                    // matches IsLeftMode.
                    wus.GetObj<UILabel>("Unlock_Lable").text = string.Format(Global.GetString(754), minLordLv.ToString());
                    wus.GetObj<UILabel>("Unlock_Lable").gameObject.SetActive(false);
                    wus.GetObj<UILabel>("Unlock_Lable_Left").text = string.Format(Global.GetString(754), minLordLv.ToString());
                    wus.GetObj<UILabel>("Unlock_Lable_Left").gameObject.SetActive(false);
                    wus.GetObj<GameObject>("Unlock_Obj").SetActive(false);
                    wus.GetObj<GameObject>("Unlock_Obj_Left").SetActive(false);
                    wus.GetObj<UILabel>("EnablePveName").text = Global.GetString(tabAtlas.Name);
                    wus.GetObj<UILabel>("UnlockPveName").text = Global.GetString(tabAtlas.Name);
                }
                else if (tabAtlas.AtlasType == 3)
                {
                    wus.GetObj<GameObject>("War_Obj").SetActive(false);
                    wus.GetObj<GameObject>("Explore_Obj").SetActive(false);
                    wus.GetObj<GameObject>("Lock_Obj").SetActive(true);
                    wus.GetObj<GameObject>("DisableObj").SetActive(false);
                    string name = GlobalFunction.GetNameWithoutColor(Global.GetString(tabAtlas.Name));
                    wus.GetObj<UILabel>("Nvn_Name").text = name;
                    wus.GetObj<UILabel>("EnableName").text = name;
                    wus.GetObj<UILabel>("DisableName").text = name;
                    // A locked world NVN entry shows, as its requirement, the description of the
                    // achievement named in game config.
                    string des = UIPlayerAchievementItem.GetDescOnly(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 1), false);
                    wus.GetObj<UILabel>("Lock_Requist").text = des;
                    wus.gameObject.SetActive(true);
                }
                break;
            case ATLAS_STATE.WAR:
                wus.gameObject.SetActive(true);
                wus.GetObj<GameObject>("War_Obj").SetActive(true);
                wus.GetObj<GameObject>("Explore_Obj").SetActive(false);
                wus.GetObj<GameObject>("Lock_Obj").SetActive(false);
                wus.GetObj<GameObject>("DisableObj").SetActive(false);
                {
                    string name = GlobalFunction.GetNameWithoutColor(Global.GetString(tabAtlas.Name));
                    wus.GetObj<UILabel>("Nvn_Name").text = name;
                    wus.GetObj<UILabel>("EnableName").text = name;
                    wus.GetObj<UILabel>("DisableName").text = name;
                    // The tutorial atlas puts a fixed string on all three name labels and hides
                    // its fight timer further down.
                    if (id == NVNTutorial.NVNTutorialSceneMapAtlasId)
                    {
                        //block map
                        name = Global.GetString(2481);
                        wus.GetObj<UILabel>("Nvn_Name").text = name;
                        wus.GetObj<UILabel>("EnableName").text = name;
                        wus.GetObj<UILabel>("DisableName").text = name;
                    }
                }
                fightTimeLabel = wus.GetObj<UILabel>("War_Time");
                expolreTimeLabel = wus.GetObj<UILabel>("Explore_Time");
                waitServerDataLabel = wus.GetObj<UILabel>("WaitTime");
                // Unlike the INVALID branch, this shows the first WorldCondition entry as it
                // stands instead of choosing an hour from the list.
                waitServerDataLabel.text = string.Format(Global.GetString(410), tabAtlas.GetWorldConditionProbyIndex(0)+":00");
                if(id == NVNTutorial.NVNTutorialSceneMapAtlasId)
                {
                    fightTimeLabel.gameObject.SetActive(false);
                }
                break;
            case ATLAS_STATE.WAITE_SERVER:
                wus.gameObject.SetActive(true);
                wus.GetObj<GameObject>("War_Obj").SetActive(true);
                wus.GetObj<GameObject>("Explore_Obj").SetActive(false);
                wus.GetObj<GameObject>("Lock_Obj").SetActive(false);
                {
                    string name = GlobalFunction.GetNameWithoutColor(Global.GetString(tabAtlas.Name));
                    wus.GetObj<UILabel>("Nvn_Name").text = name;
                    wus.GetObj<UILabel>("EnableName").text = name;
                    wus.GetObj<UILabel>("DisableName").text = name;
                }
                // In this state War_Time shows a fixed waiting text. fightTimeLabel is not
                // reassigned, so it keeps whatever an earlier SetState stored.
                waitServerDataLabel = wus.GetObj<UILabel>("War_Time");
                waitServerDataLabel.text = Global.GetString(266);
                wus.GetObj<UILabel>("Explore_Time").gameObject.SetActive(false);
                wus.GetObj<GameObject>("DisableObj").SetActive(false);
                break;
            case ATLAS_STATE.EXPLORE:
                if (tabAtlas.AtlasType == 1)
                {
                    wus.gameObject.SetActive(true);
                    wus.GetObj<UILabel>("EnablePveName").text = Global.GetString(tabAtlas.Name);
                    wus.GetObj<UILabel>("UnlockPveName").text = Global.GetString(tabAtlas.Name);
                    wus.GetObj<UILabel>("RecommendLv").text = string.Format(Global.GetString(409), tabAtlas.RecommendLv);
                    bool playAnim = false;
                    // An atlas with no progress shows the New badge. Either New or an unclaimed
                    // reward makes the icon play its explore loop; otherwise the animation is
                    // stopped.
                    if (WorldMapManager.CountMapAtlarsProgress(this) > 0)
                    {
                        wus.GetObj<UILabel>("New").gameObject.SetActive(false);
                    }
                    else
                    {
                        wus.GetObj<UILabel>("New").gameObject.SetActive(true);
                        playAnim = true;
                    }
                    if (WorldMapManager.CheckMapAtlarsHaveReward(this))
                    {
                        playAnim = true;
                        wus.GetObj<GameObject>("Reward").SetActive(true);
                    }
                    else
                    {
                        wus.GetObj<GameObject>("Reward").SetActive(false);
                    }
                    if (playAnim)
                    {
                        wus.GetObj<GameObject>("Enable_Icon").animation.Play("Button_Explore");
                    }
                    else
                    {
                        wus.GetObj<GameObject>("Enable_Icon").animation.Stop();
                    }
                    wus.GetObj<GameObject>("Enable_Obj").SetActive(true);
                    wus.GetObj<GameObject>("Disable_Obj").SetActive(false);
                    wus.GetObj<GameObject>("TutorialArrow").SetActive(false);
                    GlobalFunction.ChangeSpriteAtlas(wus.GetObj<UISprite>("icon"), tabAtlas.ExploreIcon);
                }
                else if (tabAtlas.AtlasType == 3)
                {
                    wus.gameObject.SetActive(true);
                    wus.GetObj<GameObject>("War_Obj").SetActive(false);
                    wus.GetObj<GameObject>("Explore_Obj").SetActive(true);
                    wus.GetObj<GameObject>("Lock_Obj").SetActive(false);
                    wus.GetObj<GameObject>("DisableObj").SetActive(false);
                    {
                        string name = GlobalFunction.GetNameWithoutColor(Global.GetString(tabAtlas.Name));
                        wus.GetObj<UILabel>("Nvn_Name").text = name;
                        wus.GetObj<UILabel>("EnableName").text = name;
                        wus.GetObj<UILabel>("DisableName").text = name;
                    }
                    // Of the EXPLORE paths, only this AtlasType 3 branch assigns the labels that
                    // UpdateNvn counts down on.
                    fightTimeLabel = wus.GetObj<UILabel>("War_Time");
                    expolreTimeLabel = wus.GetObj<UILabel>("Explore_Time");
                }
                break;
        }
    }

    /// <summary>
    /// Plays the press animation only when the atlas has progress and no reward, which is exactly
    /// when SetState's EXPLORE branch stops the explore loop.
    /// </summary>
    public void PlayerPressAni()
    {
        if (WorldMapManager.CountMapAtlarsProgress(this) > 0)
        {
            if (!WorldMapManager.CheckMapAtlarsHaveReward(this))
            {
                wus.GetObj<GameObject>("Enable_Icon").animation.Play("PvE_Icon_Press");
            }
        }
    }

    /// <summary>
    /// Toggles the lock hint for a PVE entry. From NONE it shows the left or right unlock object,
    /// keeps its label hidden until the appear clip ends, and enters APPEAR. In any other state it
    /// asks for the disappear instead.
    /// </summary>
    public void PlayNovalidPveAppearAni()
    {
        if (type == ATLAS_TYPE.PVE)
        {
            if (pveLockAniState == PVE_LOCK_ANI_TYPE.NONE)
            {
                GameObject obj = null;
                UILabel lable = null;
                if (IsLeftMode)
                {
                    obj = wus.GetObj<GameObject>("Unlock_Obj_Left");
                    lable = wus.GetObj<UILabel>("Unlock_Lable_Left");
                }
                else
                {
                    obj = wus.GetObj<GameObject>("Unlock_Obj");
                    lable = wus.GetObj<UILabel>("Unlock_Lable");
                }
                obj.SetActive(true);
                lable.gameObject.SetActive(false);
                pveAppearAni = ActiveAnimation.Play(obj.animation, "PvE_Unlock_Requirement_Appear", AnimationOrTween.Direction.Forward);
                pveLockAniState = PVE_LOCK_ANI_TYPE.APPEAR;
            }
            else
            {
                PlayerNovalidPveDisappearAni();
            }
        }
    }
    public void PlayerNovalidPveDisappearAni()
    {
        // Starts the disappear only from APPEAR and only when no disappear is running, so repeated
        // presses during it do nothing; it can start while the appear clip is still playing.
        if ((type == ATLAS_TYPE.PVE)&&(pveDisAppearAni==null)&&(pveLockAniState==PVE_LOCK_ANI_TYPE.APPEAR))
        {
            GameObject obj = null;
            UILabel lable = null;
            if (IsLeftMode)
            {
                obj = wus.GetObj<GameObject>("Unlock_Obj_Left");
                lable = wus.GetObj<UILabel>("Unlock_Lable_Left");
            }
            else
            {
                obj = wus.GetObj<GameObject>("Unlock_Obj");
                lable = wus.GetObj<UILabel>("Unlock_Lable");
            }
            pveDisAppearAni = ActiveAnimation.Play(obj.animation, "PvE_Unlock_Requirement_Disppear", AnimationOrTween.Direction.Forward);
            lable.gameObject.SetActive(false);
            pveLockAniState = PVE_LOCK_ANI_TYPE.DISAPPEAR;
        }
    }

}
