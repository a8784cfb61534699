/*
 * Drives the explore message UI, which shows either dialogue lines read from the node-function
 * table or fixed result messages. InitUIData chooses the path. Param -1 (tutorial) and 0 (normal)
 * show the table row for functionId, and any other param is cast to SUPER_UI_TYPE and handled by
 * InitOtherMsg. For table rows, SetUIType resets the panels and buttons for the row's UI type,
 * then either a speech bubble is attached to an army's head node or the dialogue or tutorial panel
 * is filled. LateUpdate keeps the bubble facing the main camera and reveals confirm buttons after
 * their delay. OnConfirm runs from a button or an Invoke timer: it removes the bubble, then chains
 * the next tutorial row, closes the UI and raises mission events, or advances exploration through
 * SlgManager.
 */
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

/// <summary>
/// 据点探索UI控制
/// </summary>
public class UIExploreControl : UIControl
{
    /// <summary>
    /// Set in Awake and cleared in ReleaseMemory, so it holds the live instance only while this UI
    /// exists.
    /// </summary>
    public static UIExploreControl Active;

    /// <summary>
    /// Passed to InitUIData as param. TUTORIAL (-1) and EXPLORE (0) select table-driven dialogue,
    /// and every other value selects a fixed message in InitOtherMsg; entries after EXPLORE count
    /// up from 1.
    /// </summary>
    public enum SUPER_UI_TYPE
    {
        TUTORIAL = -1,
        EXPLORE = 0,
        PVE_WIN,
        PVE_LOSE,
        PVE_NODE_OVER,
        NVN_TIME_UP,
        PVE_TIME_UP,
        NVN_LOSE,
        NVN_BACK_TO_ENTRANCE,
        BATTLE_LOSE_LEVEL,
        BATTLE_LOSE_NUMBER,
    };

    /// <summary>
    /// Read from slot 4 of a node-function row and cast directly, so the stored numbers must follow
    /// this declaration order (NONE is 0, TUTORIAL_WAIT_CENTER is 15). A number outside the list
    /// matches no case in SetUIType and leaves only panelMsg showing.
    /// </summary>
    public enum UI_TYPE
    {
        NONE, //无
        CONTINUE, //继续
        ATTACK, //出战
        YESORNO, //确认or取消
        DELAY, //无提示
        BUBBLE, //气泡提示
        TUTORIAL_CONFIRM, //教学-确认(屏幕中央)
        TUTORIAL_WAIT_TOP, //教学-等待(屏幕上)
        TUTORIAL_WAIT_BOTTOM, //教学-等待(屏幕下)
        TUTORIAL_CONFIRM_TOP, //教学-确认(屏幕上)		
        TUTORIAL_CONFIRM_BOTTOM, //教学-确认(屏幕下)
        BATTLE_POWER_CHECK, //结算-继续
        TUTORIAL_WAIT_LEFT, //教学-等待(屏幕左)
        TUTORIAL_CONFIRM_LEFT, //教学-确认(屏幕左)
        BUBBLE_THIEF, //气泡提示 Thief
        TUTORIAL_WAIT_CENTER, //教学-等待(屏幕中)
    };

    /// <summary>
    /// Row currently on screen; OnConfirm looks it up again and reports it in mission events.
    /// </summary>
    int currentFunctionId = 0;
    /// <summary>
    /// Slot 6 of the current row. In tutorial mode, a positive value makes OnConfirm show that row
    /// next instead of closing the UI.
    /// </summary>
    int confirmFunctionId = 0;

    public GameObject dialogLeft;
    public GameObject dialogRight;
    public UILabel dialogLeftLabel;
    public UILabel dialogRightLabel;
    public UILabel dialogLeftName;
    public UILabel dialogRightName;
    public UISprite dialogLeftIcon;
    public UISprite dialogRightIcon;

    public GameObject panelMsg;
    public GameObject BtnContinue;
    public GameObject BtnPowerCheck;
    public GameObject BtnBattleLose;
    public GameObject BtnAttack;
    public GameObject BtnConfirm;
    public GameObject BtnCancel;
    public GameObject BtnQuitPVE;
    public GameObject BtnQuitNVN;
    public GameObject BtnNodeOverPVE;
    public GameObject BtnNVNToEntrance;

    public GameObject BtnSkip;
    public GameObject bubble;
    /// <summary>
    /// Instance of the bubble prefab, non-null only while a bubble message is up; OnConfirm
    /// destroys it.
    /// </summary>
    GameObject bubbleInst = null;
    /// <summary>
    /// Used by UpdateBubble to turn the bubble's screen point back into a ray so BtnSkip can sit
    /// over the bubble.
    /// </summary>
    public Camera camera2D;

    // TUTORIAL
    public GameObject panelTutorialConfirm;
    public GameObject panelTutorialWait;
    public GameObject panelTutorialWaitBottom;
    public GameObject panelTutorialWaitLeft;
    public UILabel contentTutorialConfirm;
    public UILabel contentTutorialWait;
    public UILabel contentTutorialWaitBottom;
    public UILabel contentTutorialWaitLeft;
    public GameObject BtnTutorialCenter;
    public GameObject BtnTutorialTop;
    public GameObject BtnTutorialBottom;
    public GameObject BtnTutorialLeft;

    /// <summary>
    /// Set from param -1 in InitUIData; selects which branch OnConfirm takes.
    /// </summary>
    bool isTutorialDialog = false;
    /// <summary>
    /// Foothold id sent with the TUTORIAL_COMBAT_FAIL mission event in OnConfirm.
    /// </summary>
    int currentFhId = 0;

    /// <summary>
    /// Buttons waiting to be revealed by the timed display; DelayShowConfirmBtn() nulls them once
    /// shown.
    /// </summary>
    GameObject delayBtn1, delayBtn2;
    /// <summary>
    /// Time.realtimeSinceStartup at the start of the wait, with 0 meaning no wait is pending; real
    /// time keeps counting regardless of Time.timeScale.
    /// </summary>
    float delayStartTime;
    float delayTime;

    public int GetCurrentFunctionId()
    {
        return currentFunctionId;
    }

    public bool IsTutorialDialog
    {
        get { return this.isTutorialDialog; }
    }

    public int CurrentFootholdId
    {
        get
        {
            return this.currentFhId;
        }
        set
        {
            this.currentFhId = value;
        }
    }

    /// <summary>
    /// Clears only the static reference; panels and timers are left as they are.
    /// </summary>
    public override void ReleaseMemory()
    {
        Active = null;
    }

    void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// Asks the UI manager to activate the explore UI under UIInfo.PERSISTENT, passing the message
    /// type as an int.
    /// </summary>
    public static void OpenOtherMsgUI(SUPER_UI_TYPE type)
    {
        UIManager uim = GlobalFunction.GetUIManager();
        uim.SetUIActive(UIInfo.PERSISTENT, (int)type, (int)UIInfo.EXPLORE_UI, false, true);
    }

    /// <summary>
    /// The base call runs first. Params -1 and 0 both show the row for functionId and differ only
    /// in the tutorial flag that steers OnConfirm; for any other param functionId is not used.
    /// </summary>
    public override void InitUIData(int functionId, int param)
    {
        base.InitUIData(functionId, param);
        if (param == -1)
        {
            isTutorialDialog = true;
            InitExploreMsg(functionId);
        }
        else if (param == 0)
        {
            isTutorialDialog = false;
            InitExploreMsg(functionId);
        }
        else
        {
            isTutorialDialog = false;
            InitOtherMsg(param);
        }
    }

    /// <summary>
    /// Stores the current and follow-up ids before SetUIType rebuilds the panels, then shows either
    /// a bubble or a dialogue. OnConfirm also calls it to chain tutorial rows without closing the
    /// UI.
    /// </summary>
    public void InitExploreMsg(int functionId)
    {
        //头像表ID，人名表ID，是否是左侧，对话内容，UI类型，自动确定时间,确定跳转对话ID,单次任务ID
        Tab_NodeFunction tabNodeFunction = TableManager.GetNodeFunctionByID(functionId);
        // Slot 4 cast to UI_TYPE; for example, a stored 5 gives BUBBLE.
        UI_TYPE uiType = (UI_TYPE)tabNodeFunction.GetParbyIndex(4);
        this.currentFunctionId = functionId;
        this.confirmFunctionId = tabNodeFunction.GetParbyIndex(6);
        // Runs before any content is written, so HideObjects clears buttons left over from the
        // previous message.
        SetUIType(uiType);
        if (uiType == UI_TYPE.BUBBLE || uiType == UI_TYPE.BUBBLE_THIEF)
        {
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Bubble");

            // SetUIType already hides the panel for BUBBLE but not for BUBBLE_THIEF, so both
            // bubble types hide it here.
            panelMsg.SetActive(false);
            bubbleInst = (GameObject)Instantiate(bubble);

            NwSlgArmy bubbleSlgArmy = null;
            if (uiType == UI_TYPE.BUBBLE_THIEF)
            {
                // A thief bubble goes on the city thief army and is handed to its client player,
                // with the arrow child hidden; other bubbles go on the explore army and show the
                // arrow.
                bubbleSlgArmy = SlgManager.GetCityThief();
                bubbleSlgArmy.m_clientPlayer.SetThiefBubble(bubbleInst);
                bubbleInst.transform.FindChild("Child/Arrow").gameObject.SetActive(false);
            }
            else
            {
                bubbleSlgArmy = SlgManager.GetExploreArmy();
                bubbleInst.transform.FindChild("Child/Arrow").gameObject.SetActive(true);
            }

            // With no army, the bubble stays wherever Instantiate placed it.
            if (bubbleSlgArmy != null)
            {
                AnimationAndBindViewer animView = bubbleSlgArmy.m_clientPlayer.transform.GetComponentInChildren<AnimationAndBindViewer>();
                List<GameObject> heads = animView.GetNodeListByName(Global.NodeHeadName);
                // Parents the bubble to the first head node and zeroes its position;
                // UpdateUIBubble then offsets it slightly toward the camera every frame.
                if (heads.Count > 0)
                {
                    bubbleInst.transform.parent = heads[0].transform;
                    bubbleInst.transform.localPosition = Vector3.zero;
                }
            }
            // The label gets the localized string whose id is in slot 3.
            UILabel label = bubbleInst.GetComponent<WalnutUiStructure>().GetObj<UILabel>("label");
            label.text = Global.GetString(tabNodeFunction.GetParbyIndex(3));

            // 盗贼不让点击跳过
            if (uiType == UI_TYPE.BUBBLE_THIEF)
            {
                // Thief bubbles get no skip button; other bubbles show it, and UpdateBubble
                // positions it.
                BtnSkip.SetActive(false);
            }
            else
            {
                BtnSkip.SetActive(true);
            }

            // Slot 5 is the auto-confirm delay in seconds, and 0 or less falls back to 2 seconds,
            // so a bubble always closes itself. Any pending AutoDoFunction from an earlier message
            // is cancelled first so only one timer runs.
            float autoTime = tabNodeFunction.GetParbyIndex(5);
            this.CancelInvoke("AutoDoFunction");
            if (autoTime > 0)
            {
                this.Invoke("AutoDoFunction", autoTime);
            }
            else
            {
                this.Invoke("AutoDoFunction", 2.0f);
            }
        }
        else
        {
            ShowDialogue(tabNodeFunction, uiType);
            // A positive slot 5 auto-confirms after that many seconds. Otherwise only NONE and
            // DELAY, which show no button, auto-confirm after 3 seconds; other types wait for a
            // button press.
            float autoTime = tabNodeFunction.GetParbyIndex(5);
            if (autoTime > 0)
            {
                this.Invoke("AutoDoFunction", autoTime);
            }
            else
            {
                if (uiType == UI_TYPE.NONE || uiType == UI_TYPE.DELAY)
                {
                    this.Invoke("AutoDoFunction", 3.0f);
                }
            }
        }
    }

    public void InitOtherMsg(int param)
    {
        // Starts from a shared layout: panel shown, skip hidden, left dialogue and its icon frame
        // visible. Only the two BATTLE_LOSE cases switch to the right side.
        SUPER_UI_TYPE uiType = (SUPER_UI_TYPE)param;

        // HideObjects clears every action button first, so each case below enables just the one it
        // needs.
        HideObjects();
        panelMsg.SetActive(true);
        BtnSkip.SetActive(false);
        dialogRight.SetActive(false);
        dialogLeft.SetActive(true);
        dialogLeftIcon.transform.parent.gameObject.SetActive(true);

        switch (uiType)
        {
            case SUPER_UI_TYPE.NVN_LOSE:
                {
                    dialogLeftName.text = Global.GetString(1533);
                    GlobalFunction.ChangeSpriteAtlas(dialogLeftIcon, 2101);
                    dialogLeftLabel.text = Global.GetString(429); //YOU LOSE
                    BtnQuitNVN.SetActive(true);
                }
                break;
            case SUPER_UI_TYPE.NVN_TIME_UP:
                {
                    dialogLeftName.text = Global.GetString(1533);
                    GlobalFunction.ChangeSpriteAtlas(dialogLeftIcon, 514);
                    dialogLeftLabel.text = Global.GetString(496); //TIME UP
                    BtnQuitNVN.SetActive(true);

                    // Only this case pauses the SLG game while the message is shown.
                    SlgManager.Pause();
                }
                break;
            case SUPER_UI_TYPE.PVE_LOSE:
                {
                    dialogLeftName.text = Global.GetString(1533);
                    GlobalFunction.ChangeSpriteAtlas(dialogLeftIcon, 514);
                    dialogLeftLabel.text = Global.GetString(429); //YOU LOSE
                    BtnQuitPVE.SetActive(true);
                }
                break;
            case SUPER_UI_TYPE.PVE_WIN:
                {
                    dialogLeftName.text = Global.GetString(1533);
                    GlobalFunction.ChangeSpriteAtlas(dialogLeftIcon, 514);
                    // The victory text is a format string filled with the localized name of the
                    // map atlas row selected by SlgManager.PVE_ATLARS_ID.
                    Tab_MapTemplet tabMapTemplet = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
                    Tab_MapAtlas tabMapAtlas = TableManager.GetMapAtlasByID(SlgManager.PVE_ATLARS_ID);
                    dialogLeftLabel.text = string.Format(Global.GetString(381), Global.GetString(tabMapAtlas.Name));
                    BtnQuitPVE.SetActive(true);
                }
                break;
            case SUPER_UI_TYPE.PVE_NODE_OVER:
                {
                    dialogLeftName.text = Global.GetString(1533);
                    GlobalFunction.ChangeSpriteAtlas(dialogLeftIcon, 514);
                    dialogLeftLabel.text = Global.GetString(379);// "Node Explore Done";
                    BtnNodeOverPVE.SetActive(true);
                }
                break;
            case SUPER_UI_TYPE.NVN_BACK_TO_ENTRANCE:
                {
                    dialogLeftName.text = Global.GetString(1533);
                    GlobalFunction.ChangeSpriteAtlas(dialogLeftIcon, 514);
                    dialogLeftLabel.text = Global.GetString(495);// "Back to Entrance";
                    BtnNVNToEntrance.SetActive(true);
                }
                break;
            case SUPER_UI_TYPE.PVE_TIME_UP:
                {
                    dialogLeftName.text = Global.GetString(496);
                    GlobalFunction.ChangeSpriteAtlas(dialogLeftIcon, 514);
                    dialogLeftLabel.text = "NVN Time UP,";
                    BtnQuitPVE.SetActive(true);
                }
                break;
            case SUPER_UI_TYPE.BATTLE_LOSE_LEVEL:
                {
                    // Both battle-lose cases use the right-side dialogue and share BtnBattleLose,
                    // which OnBattleLose handles; they differ only in the string shown.
                    dialogRight.SetActive(true);
                    dialogLeft.SetActive(false);
                    dialogLeftIcon.transform.parent.gameObject.SetActive(false);
                    dialogRightIcon.transform.parent.gameObject.SetActive(true);
                    dialogRightName.text = Global.GetString(1533);
                    GlobalFunction.ChangeSpriteAtlas(dialogRightIcon, 514);
                    dialogRightLabel.text = Global.GetString(784);
                    BtnBattleLose.SetActive(true);
                }
                break;
            case SUPER_UI_TYPE.BATTLE_LOSE_NUMBER:
                {
                    dialogRight.SetActive(true);
                    dialogLeft.SetActive(false);
                    dialogLeftIcon.transform.parent.gameObject.SetActive(false);
                    dialogRightIcon.transform.parent.gameObject.SetActive(true);
                    dialogRightName.text = Global.GetString(1533);
                    GlobalFunction.ChangeSpriteAtlas(dialogRightIcon, 514);
                    dialogRightLabel.text = Global.GetString(785);
                    BtnBattleLose.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Runs after every Update, so the bubble and skip button are placed after this frame's
    /// movement, and pending buttons are checked once per frame.
    /// </summary>
    void LateUpdate()
    {
        UpdateBubble();
        UpdateDelayShowButton();
    }

    /// <summary>
    /// Does nothing when there is no bubble or no main camera.
    /// </summary>
    void UpdateBubble()
    {
        if (bubbleInst && Camera.main != null)
        {
            UpdateUIBubble(bubbleInst, Camera.main);

            // Projects the bubble to screen space with the main camera, casts a ray from that
            // point through camera2D, and puts BtnSkip 2 units along it so the skip button
            // overlays the bubble.
            Vector3 pos = Camera.main.WorldToScreenPoint(bubbleInst.transform.position);
            Ray r = camera2D.ScreenPointToRay(pos);
            BtnSkip.transform.position = r.origin + r.direction * 2.0f;
        }
    }

    /// <summary>
    /// Static, so any bubble object can be laid out the same way: it faces the camera, the
    /// background is sized to fit the text, and the arrow is placed at the background's edge.
    /// </summary>
    public static void UpdateUIBubble(GameObject bubbleInst, Camera cameraMain)
    {
        if (bubbleInst && cameraMain != null)
        {
            // Turns the bubble to the camera's facing, then sets it 0.1 units back along that
            // facing from its parent's origin, which moves it toward the camera.
            bubbleInst.transform.forward = Camera.main.transform.forward;
            bubbleInst.transform.localPosition = Vector3.zero - bubbleInst.transform.forward * 0.1f;

            UILabel label = bubbleInst.GetComponent<WalnutUiStructure>().GetObj<UILabel>("label");
            UISprite background = bubbleInst.GetComponent<WalnutUiStructure>().GetObj<UISprite>("background");

            // Setting lineWidth to 0 measures the label's natural width. If the scaled width
            // exceeds UIBubble_Width, the text wraps at that width and is measured again. For
            // example, at scale 1 with a natural width of 300 and a maximum of 200, the text wraps
            // to width 200 over more lines.
            int maxWidth = DataTables.GameConst.UIBubble_Width;
            label.lineWidth = 0;

            Vector2 size = label.relativeSize;
            if (size.x * label.transform.localScale.x > maxWidth)
            {
                label.lineWidth = maxWidth;
                size = label.relativeSize;
            }

            // Pads the scaled label size by 45 horizontally and 35 vertically; a 200×40 label at
            // scale 1 gives a 245×75 background.
            background.transform.localScale = new Vector3(size.x * label.transform.localScale.x + 45.0f,
                                                size.y * label.transform.localScale.y + 35.0f, 1);

            // Moves the arrow to the background's x plus its width minus 17, keeping y and z. A
            // background at x 0 and width 245 puts the arrow at x 228.
            GameObject arrow = bubbleInst.transform.FindChild("Child/Arrow").gameObject;
            arrow.transform.localPosition = new Vector3(background.transform.localPosition.x + background.transform.localScale.x - 17.0f, arrow.transform.localPosition.y, arrow.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Hides every button, tutorial panel and the skip button, and activates panelMsg and its
    /// parent before choosing a layout. NONE and BUBBLE then hide the panel, and DELAY keeps it
    /// with no button.
    /// </summary>
    private void SetUIType(UI_TYPE uiType)
    {
        HideObjects();
        BtnSkip.SetActive(false);

        panelMsg.transform.parent.gameObject.SetActive(true);
        panelMsg.SetActive(true);

        switch (uiType)
        {
            case UI_TYPE.NONE:
            case UI_TYPE.BUBBLE:
                {
                    panelMsg.SetActive(false);
                }
                break;
            case UI_TYPE.CONTINUE:
                {
                    // Confirm-style buttons appear 0.3 seconds of real time later through
                    // DelayShowConfirmBtn, not at once.
                    DelayShowConfirmBtn(0.3f, BtnContinue);
                }
                break;
            case UI_TYPE.BATTLE_POWER_CHECK:
                {
                    DelayShowConfirmBtn(0.3f, BtnPowerCheck);
                    // The power check also hides the SLG UI's online info when that UI exists.
                    if (UiSlgManager.Active)
                    {
                        UiSlgManager.Active.onlineInfo.SetActive(false);
                    }
                }
                break;
            case UI_TYPE.ATTACK:
                {
                    DelayShowConfirmBtn(0.3f, BtnAttack);
                }
                break;
            case UI_TYPE.YESORNO:
                {
                    DelayShowConfirmBtn(0.3f, BtnConfirm, BtnCancel);
                }
                break;
            case UI_TYPE.DELAY:
                break;
            case UI_TYPE.TUTORIAL_CONFIRM:
                {
                    panelMsg.SetActive(false);
                    panelTutorialConfirm.SetActive(true);
                    // Confirm layouts enable the collider on the panel's BG child and show a
                    // delayed button. Wait layouts disable it, show no button, and also activate
                    // the panel's parent.
                    panelTutorialConfirm.transform.FindChild("BG").collider.enabled = true;
                    DelayShowConfirmBtn(0.3f, BtnTutorialCenter);
                }
                break;
            case UI_TYPE.TUTORIAL_WAIT_TOP:
                {
                    panelMsg.SetActive(false);
                    panelTutorialWait.SetActive(true);
                    panelTutorialWait.transform.parent.gameObject.SetActive(true);
                    panelTutorialWait.transform.FindChild("BG").collider.enabled = false;
                }
                break;
            case UI_TYPE.TUTORIAL_WAIT_CENTER:
                {
                    // The center wait layout reuses the center confirm panel, with its collider
                    // off and no button.
                    panelMsg.SetActive(false);
                    panelTutorialConfirm.SetActive(true);
                    panelTutorialConfirm.transform.parent.gameObject.SetActive(true);
                    panelTutorialConfirm.transform.FindChild("BG").collider.enabled = false;
                }
                break;
            case UI_TYPE.TUTORIAL_WAIT_BOTTOM:
                {
                    panelMsg.SetActive(false);
                    panelTutorialWaitBottom.SetActive(true);
                    panelTutorialWaitBottom.transform.parent.gameObject.SetActive(true);
                    panelTutorialWaitBottom.transform.FindChild("BG").collider.enabled = false;
                }
                break;
            case UI_TYPE.TUTORIAL_CONFIRM_TOP:
                {
                    panelMsg.SetActive(false);
                    panelTutorialWait.SetActive(true);
                    DelayShowConfirmBtn(0.3f, BtnTutorialTop);
                    panelTutorialWait.transform.FindChild("BG").collider.enabled = true;
                }
                break;
            case UI_TYPE.TUTORIAL_CONFIRM_BOTTOM:
                {
                    panelMsg.SetActive(false);
                    panelTutorialWaitBottom.SetActive(true);
                    DelayShowConfirmBtn(0.3f, BtnTutorialBottom);
                    panelTutorialWaitBottom.transform.FindChild("BG").collider.enabled = true;
                }
                break;
            case UI_TYPE.TUTORIAL_WAIT_LEFT:
                {
                    panelMsg.SetActive(false);
                    panelTutorialWaitLeft.SetActive(true);
                    panelTutorialWaitLeft.transform.parent.gameObject.SetActive(true);
                    panelTutorialWaitLeft.transform.FindChild("BG").collider.enabled = false;
                }
                break;
            case UI_TYPE.TUTORIAL_CONFIRM_LEFT:
                {
                    panelMsg.SetActive(false);
                    panelTutorialWaitLeft.SetActive(true);
                    panelTutorialWaitLeft.transform.FindChild("BG").collider.enabled = true;
                    DelayShowConfirmBtn(0.3f, BtnTutorialLeft);
                }
                break;
        }
    }

    /// <summary>
    /// Plays the pop sound and resolves the text from slot 3. Tutorial types write the text into
    /// the same panel label that SetUIType activated. Other types fill the dialogue using slot 1
    /// for the name, slot 2 for the side and slot 0 for the icon.
    /// </summary>
    private void ShowDialogue(Tab_NodeFunction tabNodeFunction, UI_TYPE type)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Pop_menu_1");

        string content = Global.GetString(tabNodeFunction.GetParbyIndex(3));
        // For this one row, the text is a format string filled with
        // UITroopControl.Active.GetLackNum().
        if (tabNodeFunction.ID == 1314)
        {
            content = string.Format(content, UITroopControl.Active.GetLackNum());
        }

        if (type == UI_TYPE.TUTORIAL_CONFIRM)
        {
            contentTutorialConfirm.text = content;
        }
        else if (type == UI_TYPE.TUTORIAL_WAIT_TOP)
        {
            contentTutorialWait.text = content;
        }
        else if (type == UI_TYPE.TUTORIAL_WAIT_CENTER)
        {
            contentTutorialConfirm.text = content;
        }
        else if (type == UI_TYPE.TUTORIAL_WAIT_BOTTOM)
        {
            contentTutorialWaitBottom.text = content;
        }
        else if (type == UI_TYPE.TUTORIAL_CONFIRM_TOP)
        {
            contentTutorialWait.text = content;
        }
        else if (type == UI_TYPE.TUTORIAL_CONFIRM_BOTTOM)
        {
            contentTutorialWaitBottom.text = content;
        }
        else if (type == UI_TYPE.TUTORIAL_CONFIRM_LEFT)
        {
            contentTutorialWaitLeft.text = content;
        }
        else if (type == UI_TYPE.TUTORIAL_WAIT_LEFT)
        {
            contentTutorialWaitLeft.text = content;
        }
        else
        {
            // A positive name id is a string id, 0 blanks both names, and -1 shows the player's
            // own name in color markup; other negative values leave the names unchanged. Both
            // sides are set even though only one is shown.
            int nameId = tabNodeFunction.GetParbyIndex(1);
            if (nameId > 0)
            {
                dialogRightName.text = Global.GetString(nameId);
                dialogLeftName.text = Global.GetString(nameId);
            }
            else if (nameId == 0)
            {
                dialogRightName.text = string.Empty;
                dialogLeftName.text = string.Empty;
            }
            else if (nameId == -1)
            {
                dialogRightName.text = "[00BFFF]" + SlgManager.GetMySelfName() + "[-]";
                dialogLeftName.text = "[00BFFF]" + SlgManager.GetMySelfName() + "[-]";
            }

            // A slot 2 value of 0 selects the right side; any other value selects the left.
            if (tabNodeFunction.GetParbyIndex(2) == 0)
            {
                dialogLeft.SetActive(false);
                dialogRight.SetActive(true);

                // A positive icon id is an atlas id, -1 uses the player's head icon, and 0 hides
                // the icon frame; other negative values leave the frame as it was.
                int iconId = tabNodeFunction.GetParbyIndex(0);
                if (iconId > 0)
                {
                    dialogRightIcon.transform.parent.gameObject.SetActive(true);
                    GlobalFunction.ChangeSpriteAtlas(dialogRightIcon, iconId);
                }
                else if (iconId == -1)
                {
                    dialogRightIcon.transform.parent.gameObject.SetActive(true);
                    GlobalFunction.ChangeSpriteAtlas(dialogRightIcon, SlgManager.GetMySelfHeadIcon());
                }
                else if (iconId == 0)
                {
                    dialogRightIcon.transform.parent.gameObject.SetActive(false);
                }
                dialogRightLabel.text = content;
            }
            else
            {
                dialogRight.SetActive(false);
                dialogLeft.SetActive(true);

                int iconId = tabNodeFunction.GetParbyIndex(0);
                if (iconId > 0)
                {
                    dialogLeftIcon.transform.parent.gameObject.SetActive(true);
                    GlobalFunction.ChangeSpriteAtlas(dialogLeftIcon, iconId);
                }
                else if (iconId == 0)
                {
                    dialogLeftIcon.transform.parent.gameObject.SetActive(false);
                }
                else if (iconId == -1)
                {
                    dialogLeftIcon.transform.parent.gameObject.SetActive(true);
                    GlobalFunction.ChangeSpriteAtlas(dialogLeftIcon, SlgManager.GetMySelfHeadIcon());
                }

                dialogLeftLabel.text = content;
            }
        }
    }

    /// <summary>
    /// When DebugController's ignoreMsgBtnDelay is set, the buttons show at once and no wait
    /// starts. Otherwise it records the start time and delay, stores the buttons and hides them
    /// until UpdateDelayShowButton reveals them. A new call replaces any pending wait.
    /// </summary>
    private void DelayShowConfirmBtn(float _delayTime, GameObject btn1, GameObject btn2 = null)
    {
        if (DebugController.Inst.ignoreMsgBtnDelay)
        {
            btn1.SetActive(true);
            if (btn2 != null)
                btn2.SetActive(true);
            return;
        }

        delayStartTime = Time.realtimeSinceStartup;
        delayTime = _delayTime;
        delayBtn1 = btn1;
        delayBtn1.SetActive(false);
        if (btn2 != null)
        {
            delayBtn2 = btn2;
            delayBtn2.SetActive(false);
        }
    }

    /// <summary>
    /// Fires once, after more than delayTime seconds of real time. Resetting the start to 0 disarms
    /// it; for example, with a start of 10.0 and a delay of 0.3, the buttons appear at the first
    /// frame after 10.3.
    /// </summary>
    void UpdateDelayShowButton()
    {
        if (delayStartTime > 0 && Time.realtimeSinceStartup - delayStartTime > delayTime)
        {
            delayStartTime = 0;
            DelayShowConfirmBtn();
        }
    }

    /// <summary>
    /// Public, so it can also reveal pending buttons immediately. It clears both references, so a
    /// second call does nothing.
    /// </summary>
    public void DelayShowConfirmBtn()
    {
        if (delayBtn1 != null)
            delayBtn1.SetActive(true);
        if (delayBtn2 != null)
            delayBtn2.SetActive(true);
        delayBtn1 = null;
        delayBtn2 = null;
    }

    /// <summary>
    /// Hides every action button and every tutorial panel and button; panelMsg, BtnSkip and the
    /// dialogue sides are left for the caller to set.
    /// </summary>
    private void HideObjects()
    {
        BtnContinue.SetActive(false);
        BtnPowerCheck.SetActive(false);
        BtnBattleLose.SetActive(false);
        BtnCancel.SetActive(false);
        BtnConfirm.SetActive(false);
        BtnAttack.SetActive(false);
        BtnQuitPVE.SetActive(false);
        BtnQuitNVN.SetActive(false);
        BtnNodeOverPVE.SetActive(false);
        BtnNVNToEntrance.SetActive(false);

        panelTutorialConfirm.SetActive(false);
        panelTutorialWait.SetActive(false);
        panelTutorialWaitBottom.SetActive(false);
        panelTutorialWaitLeft.SetActive(false);
        BtnTutorialCenter.SetActive(false);
        BtnTutorialTop.SetActive(false);
        BtnTutorialBottom.SetActive(false);
        BtnTutorialLeft.SetActive(false);
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
    }

    /// <summary>
    /// Target of the Invoke calls made by name, so renaming it breaks the timers in InitExploreMsg,
    /// OnCancel and OnConfirm.
    /// </summary>
    public void AutoDoFunction()
    {
        OnConfirm();
    }

    /// <summary>
    /// Cancels any pending auto-confirm and tells SlgManager to advance exploration with false;
    /// YESORNO's cancel button uses this path.
    /// </summary>
    public void OnCancel()
    {
        this.CancelInvoke("AutoDoFunction");
        SlgManager.DoNextExploreFunc(false);
    }

    /// <summary>
    /// In tutorial mode, it either chains to the follow-up row or closes the UI and raises mission
    /// events. Otherwise it removes the bubble and timer, reads the current row again, and advances
    /// exploration with true unless the row is a thief bubble.
    /// </summary>
    public void OnConfirm()
    {
        if (isTutorialDialog)
        {
            this.CancelInvoke("AutoDoFunction");

            if (bubbleInst != null)
            {
                Destroy(bubbleInst);
                bubbleInst = null;
            }

            if (confirmFunctionId > 0)
            {
                // The id is saved before the mission events and compared afterwards. If an event
                // handler changed currentFunctionId, the follow-up row is not shown, so the newer
                // dialogue stays.
                int tempCurrentFunctionId = currentFunctionId;
                if (SlgMissionManager.Active)
                {
                    SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_DIALOG_END, currentFunctionId);
                }
                // The combat-fail tutorial dialogue also reports the current foothold id.
                if (tempCurrentFunctionId == Tutorial.TutorialCombatFailNodeFunctionId && SlgMissionManager.Active)
                {
                    SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_COMBAT_FAIL, CurrentFootholdId);
                }

                // 不要关掉UI。因为如果立马接着显示UI的话，UIExplore.prefab不会重新生成而是会报错
                if (tempCurrentFunctionId == currentFunctionId)
                {
                    this.InitExploreMsg(confirmFunctionId);
                }
            }
            else
            {
                // With no follow-up row, the UI closes first. When a feature tutorial is running,
                // it steps forward, and mission events fire only if the tutorial is then Recruit;
                // outside feature tutorials, they always fire.
                GlobalFunction.GetUIManager().CloseUI((int)UIInfo.EXPLORE_UI, true);

                if (FeatureTutorial.CheckIsInFeatureTutorial())
                {
                    FeatureTutorial.DoNextStep();
                    if (FeatureTutorial.GetCurrentTutorial() == FeatureTutorial.Type.Recruit)
                    {
                        int tempCurrentFunctionId = currentFunctionId;
                        if (SlgMissionManager.Active)
                        {
                            SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_DIALOG_END, currentFunctionId);
                        }
                        if (tempCurrentFunctionId == Tutorial.TutorialCombatFailNodeFunctionId && SlgMissionManager.Active)
                        {
                            SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_COMBAT_FAIL, CurrentFootholdId);
                        }
                    }
                }
                else
                {
                    int tempCurrentFunctionId = currentFunctionId;
                    if (SlgMissionManager.Active)
                    {
                        SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_DIALOG_END, currentFunctionId);
                    }
                    if (tempCurrentFunctionId == Tutorial.TutorialCombatFailNodeFunctionId && SlgMissionManager.Active)
                    {
                        SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_COMBAT_FAIL, CurrentFootholdId);
                    }
                }
            }
        }
        else
        {
            if (bubbleInst != null)
            {
                Destroy(bubbleInst);
                bubbleInst = null;
            }

            this.CancelInvoke("AutoDoFunction");

            Tab_NodeFunction tabNodeFunction = TableManager.GetNodeFunctionByID(currentFunctionId);
            UI_TYPE uiType = (UI_TYPE)tabNodeFunction.GetParbyIndex(4);

            // Thief bubbles close without advancing exploration.
            if (uiType != UI_TYPE.BUBBLE_THIEF)
                SlgManager.DoNextExploreFunc(true);
        }
    }

    /// <summary>
    /// Closes only the explore UI.
    /// </summary>
    public void OnBattlePowerCheck()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.EXPLORE_UI, true);
    }

    /// <summary>
    /// Closes the UI. In PvE, with a game active and every own army routed, UiPVEManager shows the
    /// losing result.
    /// </summary>
    public void OnBattleLose()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.EXPLORE_UI, true);
        if (SlgManager.IsInPvEMode() && SlgGame.Active)
        {
            if (SlgGame.Active.CheckMyArmiesAllRout())
            {
                UiPVEManager.Active.ShowResultMsg(false);
            }
        }
    }

    /// <summary>
    /// Closes the explore UI and activates the PVE result UI.
    /// </summary>
    public void OnQuitPVE()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.EXPLORE_UI, true);
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.PVEResultUI, false, true);
    }

    /// <summary>
    /// Leaves the NvN scene through SlgManager; the explore UI is not closed here.
    /// </summary>
    public void OnQuitNVN()
    {
        SlgManager.NvNToMyselfScene();
    }

    /// <summary>
    /// Closes the UI, marks the node-over message as shown so SlgManager tracks it, and refreshes
    /// the explore icon.
    /// </summary>
    public void OnNodeExploreOver()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.EXPLORE_UI, true);
        SlgManager.locOverShowed = true;
        SlgManager.UpdateExploreIcon(true);
    }

    /// <summary>
    /// Closes the UI and, if an army is selected, sends it back to its base.
    /// </summary>
    public void OnBackToEntrance()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.EXPLORE_UI, true);
        if (SlgManager.m_selectArmy != null)
        {
            SlgManager.m_selectArmy.m_clientPlayer.BackToBase();
        }
    }
}
