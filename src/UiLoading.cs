/*
 * Runs a persistent loading screen that covers scene loads and shows a smoothed progress bar.
 * Init, called from the logo screen, fills the labels, picks a panel and starts loading the target
 * scene through SceneMgr. InitAndShowUi instead loads the loading scene first; OnLevelWasLoaded
 * then rebuilds the UI manager and starts the target load. Each frame Update moves the displayed
 * progress toward the loader's reported progress, and at 100 it hides the screen and restores the
 * lobby UI. Static fields carry the target scene name, the background type and the visible flag
 * between scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class UiLoading : MonoBehaviour
{
    public Camera UiCamera;

    /// <summary>
    /// True from ShowUi until HideUi; while it is true, SwitchPanelType leaves the current panel in
    /// place.
    /// </summary>
    public static bool isLoadingUI = false;
    public static LoadingBGType type;
    public static SceneMgr sceneManager = null;

    public UILabel m_Tips;
    public UILabel m_Title;
    public UISlider m_slider;
    public UISlicedSprite m_Music = null;

    public UILabel m_nvnTips;
    public UILabel m_nvnTitle;
    public UISlider m_nvnSlider;

    public GameObject normalPanel;
    public GameObject nvnPanel;

    [System.Serializable]
    public class LoadingPrefabStruct
    {
        public string name;
        public int firstWeight;
        public int weight;
    }

    /// <summary>
    /// After NewLoadingNum non-NVN loads, panel selection switches from the no-repeat draw to a
    /// weighted draw that also includes the plain normal panel.
    /// </summary>
    public int NewLoadingNum = 10;
    private int curLoadingNum = 1;
    private string normalPanelName = "normal";
    public int normalPanelWeight = 100;
    public List<LoadingPrefabStruct> LoadingPrefabList = new List<LoadingPrefabStruct>();

    [HideInInspector]
    public int m_width = 0;
    [HideInInspector]
    public int m_height = 0;

    private int LoadingProcess = 0;
    private bool isCallFinished = false;
    public static UiLoading Active;

    /// <summary>
    /// Empty means LoadTagetScene falls back to the login scene.
    /// </summary>
    public static string LOAD_SCENE_NAME = string.Empty;

    private float waitingTime = 0f;
    private int curShowProcess = 0;

    private Vector3 m_scale = Vector3.zero;

    private bool hasInit = false;	// 防止Loading尚未進行Init就更新進度.

    private GameObject tempLoadingModel = null;

    private List<LoadingPrefabStruct> EnableLoadingPrefabList = new List<LoadingPrefabStruct>();

    private static bool showNewGiftTip = false;

    /// <summary>
    /// Registers the instance as Active before any other call, and DontDestroyOnLoad keeps the
    /// screen alive across every level it loads.
    /// </summary>
    private void Awake()
    {
        Active = this;
        CheckResolution();
        DontDestroyOnLoad(this);

        AudioListener.volume = PlayerSetting.LoadMusicConfig() ? 1 : 0;   
    }

    public void Start()
    {
        HideUi();
    }
    /// <summary>
    /// 初始化各類參數
    /// </summary>
    public void Init()
    {
        Global.InitLanguage();

        InitUiParam();
        ShowUi();

        LoadTagetScene();

        if (UIAnnouncement.Active)
            UIAnnouncement.Active.Close();

        hasInit = true;
        showNewGiftTip = true;
    }
    /// <summary>
    /// 读取工作
    /// </summary>
    public void LoadTagetScene()
    {
        // Clearing this flag lets Update track progress again for the new load.
        isCallFinished = false;

        if (!string.IsNullOrEmpty(LOAD_SCENE_NAME))
            SceneMgr.Get().LoadLevel(LOAD_SCENE_NAME, false);
        else
            SceneMgr.Get().LoadLevel(Global.LoginScene, false);
    }

    /// <summary>
    /// Refills the draw pool from the inspector list so every prefab becomes available again.
    /// </summary>
    private void InitLoadingList()
    {
        EnableLoadingPrefabList.Clear();
        foreach (var item in LoadingPrefabList)
        {
            EnableLoadingPrefabList.Add(item);
        }
    }
    /// <summary>
    /// *获取模型
    /// </summary>
    private void SwitchPanelType()
    {
        if (isLoadingUI)
            return;

        // The previous prefab instance is destroyed so only one loading model exists at a time.
        if (tempLoadingModel != null)
            Destroy(tempLoadingModel);

        if (type == LoadingBGType.NVN)
        {
            nvnPanel.SetActive(true);
            normalPanel.SetActive(false);

            m_slider = normalPanel.transform.FindChild("Slider").GetComponent<UISlider>();
        }
        else
        {
            nvnPanel.SetActive(false);
            GameObject temp = null;

            // Either enables the built-in normal panel or instantiates the chosen prefab under the
            // UI camera; the Slider is then taken from whichever one is shown.
            var newLoading = GetLoadingPrefab();
            if (newLoading == normalPanelName)
            {
                normalPanel.SetActive(true);
                temp = normalPanel;
            }
            else
            {
                normalPanel.SetActive(false);

                var prefabTemp = (GameObject)Resources.Load("NGUI/Loading_Model/" + newLoading);
                tempLoadingModel = NGUITools.AddChild(UiCamera.gameObject, prefabTemp, false);
                NGUITools.SetLayer(tempLoadingModel, normalPanel.layer);
                temp = tempLoadingModel;
            }

            m_slider = temp.transform.FindChild("Slider").GetComponent<UISlider>();
            // Only non-NVN loads are counted toward NewLoadingNum.
            curLoadingNum += 1;
        }
    }

    /// <summary>
    /// In the first phase, drawn entries are removed, so no prefab repeats until the pool is empty.
    /// An empty pool makes the draw return null and triggers a refill.
    /// </summary>
    private string GetLoadingPrefab()
    {
        string rtpv = string.Empty;

        //如果還沒超過規定的次數,用權重取出
        if (curLoadingNum <= NewLoadingNum)
        {
            var process = GetRandomNameByWeight(EnableLoadingPrefabList, true);
            if (process == null)
            {
                InitLoadingList();
                process = GetRandomNameByWeight(EnableLoadingPrefabList, true);
            }

            EnableLoadingPrefabList.Remove(process);
            rtpv = process.name;
        }
        else
        {
            //如果超過一定次數,要加入劇情專用的loading畫面
            InitLoadingList();

            // In the later phase a fresh pool plus a synthetic normal entry is drawn by weight and
            // nothing is removed, so repeats are possible.
            var normalPrefabStruct = new LoadingPrefabStruct();
            normalPrefabStruct.name = normalPanelName;
            normalPrefabStruct.firstWeight = normalPanelWeight;
            normalPrefabStruct.weight = normalPanelWeight;

            EnableLoadingPrefabList.Add(normalPrefabStruct);

            var process = GetRandomNameByWeight(EnableLoadingPrefabList, false);
            rtpv = process.name;
        }

        return rtpv;
    }

    /// <summary>
    /// Builds running totals and returns the first entry whose total exceeds a random number in [0,
    /// total). For weights 10 and 30 the totals are 10 and 40, so a roll of 25 picks the second. An
    /// empty list or a zero total returns null.
    /// </summary>
    private LoadingPrefabStruct GetRandomNameByWeight(List<LoadingPrefabStruct> nameList, bool isFirst)
    {
        LoadingPrefabStruct rtpv = null;
        var totalWeight = 0;
        List<int> tempWeightList = new List<int>();

        //算出總體加權
        for (int i = 0; i < nameList.Count; i++)
        {
            var item = nameList[i];
            if (isFirst)
            {
                totalWeight += item.firstWeight;
            }
            else
            {
                totalWeight += item.weight;
            }

            tempWeightList.Add(totalWeight);
        }

        //算出隨機數
        int rand = UnityEngine.Random.Range(0, totalWeight);
        for (int i = 0; i < tempWeightList.Count; i++)
        {
            if (rand < tempWeightList[i])
            {
                rtpv = nameList[i];
                break;
            }
        }

        return rtpv;
    }

    /// <summary>
    /// 數據初始化
    /// </summary>
    private void InitUiParam()
    {
        // SceneMgr is attached to this object once and then reused for later loads.
        if (sceneManager == null)
            sceneManager = gameObject.AddComponent<SceneMgr>();

        LobbyNetworkManager.ResetCheckConnectivityTime();
        LobbyNetworkManager.ResetCheckInpuitTime();

        //確保方便中斷連線，關閉所有UI.
        if (UIManager.Active)
            GlobalFunction.GetUIManager().CloseAllUI();

        if (SoundManager.Active)
            SoundManager.Active.StopAllSoundEffect();

        m_Title.text = Global.GetString(391);
        m_Tips.text = Global.GetString(GetTipsId());

        m_nvnTitle.text = Global.GetString(391);
        m_nvnTips.text = Global.GetString(GetTipsId());

        // Resetting both counters and the timer makes the bar start at zero for every load.
        curShowProcess = 0;
        LoadingProcess = 0;
        waitingTime = 0f;

        m_slider.sliderValue = curShowProcess / 100f;
        m_nvnSlider.sliderValue = curShowProcess / 100f;

        if (UiBattleGuide.Active)
            UiBattleGuide.Active.OnClose();
    }

    public void InitAndShowUi()
    {
        InitUiParam();
        ShowUi();
        // The short delay lets the just-shown screen render before the level switch blocks.
        Invoke("LoadLoadingScene", 0.2f);
    }

    public void LoadLoadingScene()
    {
        Application.LoadLevel(Global.LoadingScene);
    }

    /// <summary>
    /// UI顯示
    /// </summary>
    private void ShowUi()
    {
        SwitchPanelType();
        SetAndroidBackBtnEnable(false);

        NGUITools.SetActive(UiCamera.gameObject, true);

        isLoadingUI = true;

        UIChannelManager.Active.HideAllUI();
    }
    private void HideUi()
    {
        // Restores volume that OnLevelWasLoaded muted, but only if the player's music setting is
        // on.
        if (PlayerSetting.LoadMusicConfig() && IsCloseVolume)
        {
            IsCloseVolume = false;
            AudioListener.volume = 1f;
        }

        NGUITools.SetActive(UiCamera.gameObject, false);

        isLoadingUI = false;

        // The lobby UI, reminders and gift tips return only outside the listed scenes, the NvN
        // tutorial and battle.
        if (LOAD_SCENE_NAME != Global.SelectTerritoryScene
            && Global.LotteryScene != LOAD_SCENE_NAME
            && Global.LoginScene != LOAD_SCENE_NAME
            && !NVNTutorial.IsInNvNTutorialScene()
            && BattleScene.Active == null
            )
        {

            if (UIChannelManager.CheckCanShowUI(LOAD_SCENE_NAME))
            {
                UIRemindManager.Active.CheckNextRemind();
                UIChannelManager.Active.ShowUI(UIChannelManager.ShowType.Short);
            }


            if (showNewGiftTip)
            {
                LobbyNetworkManager.Instance.ShowNewGiftTips();
            }

        }

        SetAndroidBackBtnEnable(true);

        UiUnlockMessage.CheckShowUI();
    }

    void Update()
    {
        if (!hasInit) return;	//如果尚未init,則不更新.

        if (!isCallFinished)
        {
            // The displayed value climbs 5 per frame toward the loaded value. For example, with 42
            // loaded and 30 shown, it goes to 35, 40, then 45, which is clamped to 42.
            if (curShowProcess < LoadingProcess)
            {
                curShowProcess += 5;
                waitingTime = 0;
            }
            waitingTime += Time.deltaTime;
            if (waitingTime > 0.5f)
            {   //停0.5秒, 也讓進度條有動一下
                curShowProcess += 1;
                waitingTime = 0;
            }

            // Clamping keeps the bar from ever passing the real progress.
            if (curShowProcess > LoadingProcess)
                curShowProcess = LoadingProcess;

            int tempProcess = SceneMgr.Get().GetLoadProcess();

            // Taking the maximum means a lower report from SceneMgr never moves the bar backwards.
            if (tempProcess > LoadingProcess)
                LoadingProcess = tempProcess;

            if (curShowProcess >= 100)
            {
                curShowProcess = 100;
                isCallFinished = true;

                // The update stops once 100 is reached, and hiding waits 0.2 seconds so the full
                // bar is visible first.
                Invoke("HideUi", 0.2f);
            }
            else
            {   //這裡的問題是: 當玩家進入戰鬥，在UI Loading這邊畫面會很久都沒有更動 造成Timeout
                LobbyNetworkManager.ResetCheckParam();
            }

            m_slider.sliderValue = curShowProcess / 100f;
            m_nvnSlider.sliderValue = curShowProcess / 100f;
        }

        UpdateOrientation();
    }

    void UpdateOrientation()
    {
        if (Screen.width != m_width || Screen.height != m_height)
        {
            CheckResolution();
        }
    }

    /// <summary>
    /// The camera's original scale is captured once, using zero as the not-yet-set marker, so
    /// repeated resizes multiply the original scale and do not compound.
    /// </summary>
    private void CheckResolution()
    {
        if (Global.UiNeedScale && UiCamera != null && UiCamera.isOrthoGraphic)
        {
            if (m_scale == Vector3.zero)
            {
                m_scale = UiCamera.transform.localScale;
            }

            float scale = GlobalFunction.GetResolutionRatio();
            UiCamera.transform.localScale = new Vector3(m_scale.x * scale, m_scale.y * scale, m_scale.z);
            m_width = Screen.width;
            m_height = Screen.height;
        }
    }

    /// <summary>
    /// The tip range widens by 4 per lord level and is capped. At level 2 the end is 1408, so
    /// Random.Range(1400, 1409) picks 1400 to 1408; at level 10 the end is capped at 1418.
    /// </summary>
    private int GetTipsId()
    {
        PlayerInfo playerInfo = LobbyNetworkManager.playerInfo;
        int lv = playerInfo.GetLordLevel();

        int TipsIdStart = 1400;
        int TipsIdEnd = 1418; //等級不夠高時

        int TipsIdTopEnd = 1418; //等級到上限時
        int TipsIdShowCount = 19; //最多顯示19句

        TipsIdEnd = TipsIdStart + (lv * 4);
        if (TipsIdEnd > TipsIdTopEnd)
            TipsIdEnd = TipsIdTopEnd;

        if (TipsIdEnd - TipsIdStart > TipsIdShowCount)
            TipsIdStart = TipsIdEnd - TipsIdShowCount;

        return UnityEngine.Random.Range(TipsIdStart, TipsIdEnd + 1);//左閉右開
    }
    private void OnLevelWasLoaded(int level)
    {
        // When UIManager does not yet exist, audio stays muted until HideUi restores it.
        if (level == 1)
        {
            if (UIManager.Active == null)
            {
                AudioListener.volume = 0;
                IsCloseVolume = true;
            }

            GlobalFunction.InitUIManager(-1, SlgManager.GetSlgMode());
            UIManager.Active.InitUiForSlgMode();

            // The target load is delayed so the UI manager set up here is ready first.
            Invoke("LoadTagetScene", 0.2f);
        }
    }

    //重新Load一次UIScene
    public IEnumerator InitUIManager(int initId, SlgManager.SlgMode slgMode)
    {
        // Only runs when no UIManager exists; it waits five seconds and then loads UIScene
        // additively.
        if (UIManager.Active == null)
        {
            yield return new WaitForSeconds(5f);
            UIManager.StartUIID = initId;
            yield return Application.LoadLevelAdditiveAsync("UIScene");

            UIGlobalManager.Active.AddAndShowWarningDialog("11", "22");
        }
    }
    /// <summary>
    /// Set when OnLevelWasLoaded mutes audio; HideUi clears it after restoring volume.
    /// </summary>
    public static bool IsCloseVolume = false;

    public void SetAndroidBackBtnEnable(bool isEnable) 
    {
    } 
}
