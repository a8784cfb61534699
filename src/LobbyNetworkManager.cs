/*
 * Owns the client's single SmartFox connection and the static player state that server replies
 * fill in. CreateSmart builds the client, attaches this component's callbacks and has the Network
 * modules register their command handlers. FixedUpdate pumps library events, and
 * OnExtensionResponse resets the heartbeat and then routes each command either to a handler method
 * here or through handlerResponse. A login runs from ConnectToLobbyServer, which stores
 * credentials and mode, through OnConnection and DoLoginOperator, and ends in
 * ProcessInitDataFromServer, which fills the static player objects and loads a scene. Update
 * drives point regeneration, the batched army refresh and the heartbeat and idle watchdogs, whose
 * disconnects reach OnConnectionLost as a reconnect or idle dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Logging;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using VelbeRio.Table;
using Sfs2X.Util;
using GarsaTro;

/// <summary>
/// A persistent MonoBehaviour whose state is almost all static. The static Send and Check methods
/// work without an instance, but callbacks, timers and the rebuild paths need the component whose
/// Awake built the client. The Instance property creates a component when none is stored.
/// </summary>
public class LobbyNetworkManager : MonoBehaviour
{
    /// <summary>
    /// Realtime of the last server reply or last reset. UpdateConnectCheck measures both heartbeat
    /// deadlines from this value, and every extension response moves it forward through
    /// ResetCheckConnectivityTime.
    /// </summary>
    public static float m_lastCheckConnectivityTime = 0.0f;
    /// <summary>
    /// True once a heartbeat has gone out for the current silence. It stops UpdateConnectCheck from
    /// sending another one and arms the 20-second drop. Any reset clears it, so the next silence
    /// can send again.
    /// </summary>
    public static bool m_isSendCheckConnectivity = false;

    /// <summary>
    /// Realtime of the last held input or last reset. UpdateInputCheck subtracts it from the
    /// current realtime and compares the gap with inputWarningTime and inputCheckTime.
    /// </summary>
    public static float m_lastCheckInputTime = 0.0f;
    /// <summary>
    /// Seconds with no held input after which UpdateInputCheck disconnects once and marks the loss
    /// as an idle timeout.
    /// </summary>
    public const float inputCheckTime = 180.0f;     // special for CG <= 180
    /// <summary>
    /// Seconds with no input after which the AFK warning appears. It must stay below
    /// inputCheckTime, or the disconnect would come with no warning first.
    /// </summary>
    public const float inputWarningTime = 150.0f;

    /// <summary>
    /// Set only by the Instance getter. A component placed in a scene does not store itself here.
    /// </summary>
    private static LobbyNetworkManager mInstance;
    /// <summary>
    /// username, userPassword and loginMode are written by ConnectToLobbyServer and read later by
    /// the login senders. When a connect is needed, those senders run from OnConnection, after the
    /// socket is up, and use the values stored at that time.
    /// </summary>
    private static string username = string.Empty;
    private static string userPassword = string.Empty;
    private static int loginMode = (int)LoginMode.LoginMode_Default;
    /// <summary>
    /// Connection target. ChangeServerIndex overwrites host and port. ConnectToLobbyServer compares
    /// this host with the connected IP to decide whether the client must be rebuilt first.
    /// </summary>
    public static string serverName = "203.0.113.10";
    public static int serverPort = 9933;
    /// <summary>
    /// zoneDesc and serverId are set by ChangeServerIndex. ServerUniqueIdentifier joins them, and
    /// ProcessInitDataFromServer parses serverId as an int for the SDK calls.
    /// </summary>
    public static string zoneDesc = string.Empty;
    public static string serverId = string.Empty;
    /// <summary>
    /// Zone name put into every LoginRequest sent from this class.
    /// </summary>
    public static string zone = "BasicExamples";
    /// <summary>
    /// Passed to the SmartFox constructor in CreateSmart. It also gates debug logging, the library
    /// log listener and the GM resource command.
    /// </summary>
    public static bool debug = false;
    public static string zoneName = string.Empty;
    /// <summary>
    /// The one client. It is null between DestroySmart and CreateSmart, which is why most senders
    /// test it first and quietly send nothing while it is missing.
    /// </summary>
    static SmartFox smartFox;

    /// <summary>
    /// Per-star ratios read from "rsStarData" in the login snapshot. GetBattleResultRatio indexes
    /// it by star level.
    /// </summary>
    private static float[] BattleResultStarData;
    public static int TerrCoreBuildId = 0;
    /// <summary>
    /// Sent as "cm" in every login request's parameters.
    /// </summary>
    public static string Login_Command = "CM20140120";
    /// <summary>
    /// Set when the idle timeout disconnects. It makes the timeout fire only once and tells
    /// OnConnectionLost to show the idle dialog. A successful connection clears it, as does the
    /// dialog path in OnConnectionLost.
    /// </summary>
    private static bool isShowInputIdle = false;
    /// <summary>
    /// Set by ReturnToLoginSceneManual before it disconnects, so OnConnectionLost shows no dialog
    /// for a logout the user asked for. Cleared when the next connection succeeds.
    /// </summary>
    private bool isManualLogOut;
    /// <summary>
    /// Time accumulated by UpdateCommandSlot since its last check. The check runs once this passes
    /// csTimeInterval, which is half a second.
    /// </summary>
    private float csLastSendTime;
    private float csTimeInterval = 0.5f;

    /// <summary>
    /// The local player's state. The login snapshot fills it, the handlers below patch it, and UI
    /// screens read these statics directly. Most objects keep their identity across logins, while
    /// the guild objects are replaced on each login.
    /// </summary>
    public static PlayerInfo playerInfo = new PlayerInfo();
    public static PlayerRes playerRes = new PlayerRes();
    public static PlayerCity playerCity = new PlayerCity();
    public static PlayerArmy playerArmy = new PlayerArmy();
    public static PlayerArmyTroop playerArmyTroop = new PlayerArmyTroop();
    public static PlayerRuntimeData playerRuntimeData = new PlayerRuntimeData();
    public static PlayerPvEInfo playerPveInfo = new PlayerPvEInfo();
    public static PlayerNvnInfo playerNvnInfo = new PlayerNvnInfo();
    public static PlayerGameRecode playerGameRecode = new PlayerGameRecode();
    public static PlayerPrivilege playerPrivilege = new PlayerPrivilege();
    public static PlayerMisc playerMisc = new PlayerMisc();
    public static PlayerMission playerMission = new PlayerMission();
    public static PlayerUnlock playerUnlock = new PlayerUnlock();
    public static PlayerGameInfo playerGameInfo = new PlayerGameInfo();
    public static PlayerBanInfo playerBanInfo = new PlayerBanInfo();
    public static PlayerGuild playerGuild = new PlayerGuild();
    public static ServerGuildData serverGuildData = new ServerGuildData();
    public static PlayerGiftPackage playerGiftPackage = new PlayerGiftPackage();
    public static PlayerCommandSlot playerCommandSlot = new PlayerCommandSlot();
    public static ServerActivityManager serverActivityManager = new ServerActivityManager();
    public static PlayerHero playerHero = new PlayerHero();
    public static PlayerEquip playerEquip = new PlayerEquip();
    public static PlayerAncientTower playerAncientTower = new PlayerAncientTower();
    public static PlayerMonthCard playerMonthCard = new PlayerMonthCard();
    public static PlayerGacha playerGacha = new PlayerGacha();
    public static PlayerExtraEnemyData playerExtraEnemy = new PlayerExtraEnemyData();
    public static PlayerDailySignIn playerDailySignIn = new PlayerDailySignIn();
    public static PlayerLadder playerLadder = new PlayerLadder();

    /// <summary>
    /// Data about the target of the current raid search, filled by HandleEnemyDataOk and read by
    /// the raid battle handlers.
    /// </summary>
    public static PlayerInfo enemyPlayerInfo = new PlayerInfo();
    public static PlayerRes enemyPlayerRes = new PlayerRes();
    /// <summary>
    /// Holds the "enmeyResFix" object from the search. HandleRaidEnd logs its gold and metal as the
    /// raid's loot on a win.
    /// </summary>
    public static PlayerRes enemyPlayerResLoot = new PlayerRes();
    public static PlayerCity enemyPlayerCity = new PlayerCity();
    public static PlayerArmy enemyPlayerArmy = new PlayerArmy();
    public static PlayerPrivilege enemyPlayerPrivilege = new PlayerPrivilege();
    public static PlayerGuild enemyPlayerGuild = new PlayerGuild();
    public static ServerGuildData enemyServerGuildData = new ServerGuildData();
    /// <summary>
    /// True when the searched enemy is a dummy. In that case the enemy guild objects are not
    /// reloaded and keep whatever the previous search left in them.
    /// </summary>
    public static bool enemyIsDummy = false;

    /// <summary>
    /// Equip item offered by the last successful raid search, or null when that search carried
    /// none.
    /// </summary>
    public static EquipItem raidEquipItem = new EquipItem();
    public static int raidItemId = 0;
    public static int raidItemCount = 0;

    //服务器Bind的邮箱和密码
    public static string ServerBindEmail = string.Empty;
    /// <summary>
    /// Both filled from "BindEmail" and "BindEmailPwd" in the login snapshot, on every login.
    /// </summary>
    public static string ServerBindEmailPassword = string.Empty;

    /// <summary>
    /// Signature of handlers registered per command. Each receives the reply's params object.
    /// </summary>
    public delegate void HandleResponseDelegate(ISFSObject _dt);

    /// <summary>
    /// Fixed at three entries, all None at start. The battle-end and lose-army senders write
    /// entries, and ResetVipHurtEffect sets all of them back to None.
    /// </summary>
    public static Global.HurtUnitState[] hurtUnitStates = new Global.HurtUnitState[3] {
        Global.HurtUnitState.None, Global.HurtUnitState.None, Global.HurtUnitState.None };

    /// <summary>
    /// Each command can have only one handler. Registering the same command twice throws.
    /// </summary>
    public static void RegisterResponseHandler(string _event, HandleResponseDelegate _handler)
    {
        // Registrations stay until CreateSmart clears the table and runs the modules' Init calls
        // again, so a module registers once per client build.
        handlerResponse.Add(_event, _handler);
    }

    private void Awake()
    {
        // Persists across scenes and keeps running in the background so the socket and timers keep
        // working.
        DontDestroyOnLoad(gameObject);
        Application.runInBackground = true;
        // Builds the client and the command table during Awake, so handlers are in place before
        // any connection can deliver a reply.
        CreateSmart();
    }

    /// <summary>
    /// Builds a fresh client, attaches this component's listeners and rebuilds the command table.
    /// Apart from Awake, each call here comes right after DestroySmart, so no old listeners or
    /// handlers survive.
    /// </summary>
    private void CreateSmart()
    {
        // The socket policy is prefetched only for the web player and the editor.
        if (Application.isWebPlayer || Application.isEditor)
        {
            // The timeout argument is in milliseconds. The web player needs the socket policy
            // fetched before it may open a socket to the host.
            Security.PrefetchSocketPolicy(serverName, serverPort, 500);
        }

        // debug also switches on the library's own debug mode.
        smartFox = new SmartFox(debug);
        // BlueBox is the library's HTTP tunnelling fallback. With it off, the client uses only the
        // direct socket.
        smartFox.UseBlueBox = false;

        // Every listener here is a method of this component. DestroySmart removes all of them with
        // RemoveAllEventListeners before it drops the client.
        smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
        smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);
        // All custom server commands arrive through this one event and reach OnExtensionResponse.
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

        // The response table is emptied before the modules start. Dictionary.Add throws on a
        // repeated key, so re-creating the client would otherwise fail on any repeated
        // registration.
        handlerResponse.Clear();
        // Also dropped, so a per-frame debug hook set for the previous client stops running in
        // Update.
        debugDelegate = null;

        // The Init calls run in this order. If one throws, for example when
        // RegisterResponseHandler meets a command already in the table, the Inits after it do not
        // run and their commands stay unhandled.
        NetworkCheck.Init();
        NetworkFriend.Init();
        NetworkCommand.Init();
        NetworkItem.Init();
        NetworkPVE.Init();
        NetworkNVN.Init();
        NetworkGMCommand.Init();
        NetworkAchievement.Init();
        NetworkRaid.Init();
        NetworkLogin.Init();
        NetworkBillboard.Init();
        NetworkHardCorrency.Init();
        NetworkShop.Init();
        NetworkCostume.Init();
        NetworkMisc.Init();
        NetworkDailyAward.Init();
        NetworkMission.Init();
        NetworkUnlock.Init();
        NetworkBattle.Init();
        PushNotificationManager.InitPushReward();
        NetworkGuild.Init();
        NetworkGMCommandDebug.Init();
        NetworkFriendDebug.Init();
        NetworkGuildDebug.Init();
        NetworkItemDebug.Init();
        NetworkHardCorrencyDebug.Init();
        NetworkGameRecode.Init();
        NetworkChatMsg.Init();
        NetworkWhisper.Init();
        NetworkExtraEnemy.Init();
        DebugLogic.Init();
        NetworkGift.Init();
        NetworkBanInfo.Init();
        NetworkCommandSlot.Init();
        NetworkAncientTower.Init();
        NetworkBuilding.Init();
        NetworkEquip.Init();
        NetworkHero.Init();
        NetworkBuildSkill.Init();
        NetworkBossRush.Init();
        NetworkGacha.Init();
        NetworkActivity.Init();
        NetworkLadder.Init();
        if (debug)
        {
            // Forwards library debug messages to OnDebugMessage. It is added only when debug is
            // on.
            smartFox.AddLogListener(LogLevel.DEBUG, OnDebugMessage);
        }
    }

    /// <summary>
    /// Starts both watchdog timers from the current realtime, so the first checks do not see the
    /// whole startup time as silence or idleness. It then applies the saved music setting.
    /// </summary>
    private void Start()
    {
        m_lastCheckConnectivityTime = Time.realtimeSinceStartup;
        m_lastCheckInputTime = Time.realtimeSinceStartup;
        DataTables.RefreshFontMaterial();

        // True means music on, which gives full volume. Otherwise all audio is muted through the
        // listener volume.
        if (PlayerSetting.LoadMusicConfig())
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }

    /// <summary>
    /// Restarts both watchdog timers and re-arms the heartbeat. The effect is the same as calling
    /// ResetCheckConnectivityTime and ResetCheckInpuitTime together.
    /// </summary>
    public static void ResetCheckParam()
    {
        m_lastCheckConnectivityTime = Time.realtimeSinceStartup;
        m_lastCheckInputTime = Time.realtimeSinceStartup;
        m_isSendCheckConnectivity = false;
    }

    /// <summary>
    /// Each regeneration step advances by at most one interval per frame, so after a long pause the
    /// points catch up over several frames. The army refresh flag is consumed before the watchdogs
    /// run.
    /// </summary>
    private void Update()
    {
        UpdateCommandPoint();
        UpdateSkillPoint();
        UpdateCraftsmanPower();
        CheckPlayerArmyUI();

        UpdateConnectCheck();
        UpdateInputCheck();
        // The debug hook runs only in the editor, even when it is set in a build.
        if (Application.isEditor && debugDelegate != null)
        {
            debugDelegate();
        }

        UiItemBubbleManager.Update();

        GuildLogic.UpdateOnlineStatus();
    }

    /// <summary>
    /// Countdown read in the previous frame. 0 means there is no earlier reading, so the next
    /// reading is only recorded.
    /// </summary>
    private int LastStopServerLeftTime = 0;

    /// <summary>
    /// Shows a warning each time the server-stop countdown crosses a threshold in
    /// WarningServerStopTimeList, at most one per frame. Example: list [600, 300, 60], last 305 s,
    /// now 299 s, so the 300 warning shows once. Thresholds already passed when the countdown is
    /// first seen do not warn, because the first frame only records the time.
    /// </summary>
    void LateUpdate()
    {
        if (IsInGameScene() && serverActivityManager != null)
        {
            var serverActivity = serverActivityManager.FindValidAtivityWithType(Global.ActivityType.ServerStop);
            if (serverActivity != null)
            {
                // Seconds until the server-stop activity ends, truncated to an int.
                var leftTime = (int)(serverActivity.endTime - Global.GetCurServerTime());
                if (LastStopServerLeftTime == 0)
                {
                    LastStopServerLeftTime = leftTime;
                }

                // Once the countdown is over, no thresholds are tested, but the reading is still
                // stored below.
                if (leftTime > 0)
                {
                    for (int i = 0; i < DataTables.GameConst.WarningServerStopTimeList.Count; ++i)
                    {
                        var warningServerLeftTime = DataTables.GameConst.WarningServerStopTimeList[i];
                        // The crossing test: above the threshold in the last frame and at or below
                        // it now. Example: last 305, now 299, threshold 300 gives a warning.
                        if (LastStopServerLeftTime > warningServerLeftTime && leftTime <= warningServerLeftTime)
                        {
                            UIGlobalManager.Active.AddAndShowAlertMessage(string.Format(Global.GetString(635), GlobalFunction.GetTimeStrWithPrefixIgnoreZero(warningServerLeftTime)), DataTables.GameConst.Color_Red_Negative);
                            // Only the first matching threshold in list order warns in a frame,
                            // even if one large jump crossed several thresholds.
                            break;
                        }
                    }
                }
                LastStopServerLeftTime = leftTime;
            }
        }
        else
        {
            // Clears the tracker outside game scenes or when no stop activity exists, so the
            // countdown starts fresh when one reappears.
            LastStopServerLeftTime = 0;
        }
    }

    /// <summary>
    /// Any scene other than the login, loading, start and restart scenes counts as in-game. The
    /// heartbeat check and the server-stop warning use this test, and UpdateInputCheck repeats it
    /// inline.
    /// </summary>
    private bool IsInGameScene()
    {
        if (Application.loadedLevelName != Global.LoginScene
            && Application.loadedLevelName != Global.LoadingScene
            && Application.loadedLevelName != Global.StartScene
            && Application.loadedLevelName != Global.RestartScene)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A heartbeat goes out after 10 seconds with no server reply. If still nothing has arrived 20
    /// seconds after the last reply, the connection is dropped. Any reply resets the timer, so
    /// while traffic flows no heartbeat is sent.
    /// </summary>
    private void UpdateConnectCheck()
    {
        if (IsInGameScene())
        {
            // Seconds since the last reply or reset. Realtime is used, so time scale changes do
            // not stretch it.
            float t = Time.realtimeSinceStartup - m_lastCheckConnectivityTime;
            if (t > 10.0f && m_isSendCheckConnectivity == false)            //预定10秒发送心跳
            {
                m_isSendCheckConnectivity = true;
                // Sent once per silent spell. The flag blocks repeats until a reply or reset
                // clears it.
                NetworkCheck.SendConnectivity();
            }

            // Example: last reply at 100 s, heartbeat sent just after 110 s, connection dropped
            // just after 120 s if nothing has answered.
            if (t > 20.0f && m_isSendCheckConnectivity == true)             //预定20秒检测不到则认为丢失
            {
                Debug.Log("connect check failed!");
                // The timer is reset before Disconnect, so this branch does not fire again in the
                // next frame while the disconnect is processed.
                ResetCheckConnectivityTime();
                // The resulting connection-lost event reaches OnConnectionLost, where a loss that
                // is neither manual nor idle shows the reconnect dialog outside the login scene.
                Disconnect();
            }
        }
    }
    /// <summary>
    /// Both timers are reset on either focus change, so time spent away from the app counts neither
    /// as idle time nor as missed heartbeats.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            ResetCheckConnectivityTime();
            ResetCheckInpuitTime();
        }
        else
        {
            ResetCheckConnectivityTime();
            ResetCheckInpuitTime();
        }
    }


    /// <summary>
    /// A pause or resume resets both timers the same way a focus change does, so a suspended app
    /// neither times out as idle nor misses heartbeats when it comes back.
    /// </summary>
    void OnApplicationPause(bool pause)
    {

        if (pause)
        {
            ResetCheckConnectivityTime();
            ResetCheckInpuitTime();
        }
        else
        {
            ResetCheckConnectivityTime();
            ResetCheckInpuitTime();
        }
    }

    /// <summary>
    /// True while any key or mouse button is held this frame. Mouse movement alone does not count
    /// as input.
    /// </summary>
    public static bool CanResetInputCheck()
    {
        if (Input.anyKey)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Idle timer: the AFK warning shows after 150 seconds without input, and the client
    /// disconnects after 180. isShowInputIdle makes the disconnect happen once and tells
    /// OnConnectionLost to show the idle dialog. The timer runs only in game scenes.
    /// </summary>
    private void UpdateInputCheck()
    {
        if (Application.loadedLevelName != Global.LoginScene
            && Application.loadedLevelName != Global.LoadingScene
            && Application.loadedLevelName != Global.StartScene
            && Application.loadedLevelName != Global.RestartScene)
        {
            // Held input resets the idle timer and clears any AFK warning that is showing.
            if (CanResetInputCheck())
            {
                m_lastCheckInputTime = Time.realtimeSinceStartup;
                if (UIGlobalManager.Active)
                {
                    UIGlobalManager.Active.AfkOK();
                }
            }
            else
            {
                // Example: last input at 200 s gives a warning from just after 350 s and a
                // disconnect just after 380 s.
                float t = Time.realtimeSinceStartup - m_lastCheckInputTime;
                if (t > inputCheckTime)                           //操作超过180秒需冻结操作
                {
                    if (!isShowInputIdle)
                    {
                        isShowInputIdle = true;
                        // Restores normal time scale so the dialogs shown after the disconnect are
                        // not frozen.
                        Time.timeScale = 1.0f;
                        Disconnect();
                    }
                }
                else if (t > inputWarningTime)                    //操作超过150秒需警告
                {
                    // Called on every frame inside the warning window, between 150 and 180
                    // seconds.
                    UIGlobalManager.Active.CheckShowAFK();
                }
                else
                {
                    if (UIGlobalManager.Active)
                    {
                        UIGlobalManager.Active.AfkOK();
                    }
                }
            }
        }
    }

    //活力恢复
    private void UpdateCraftsmanPower()
    {
        var nowTime = Global.GetCurServerTime();

        // Nothing regenerates until server time passes 50000. ProcessInitDataFromServer sets the
        // login time.
        if (nowTime < 50000)
        {
            return;
        }

        // m_builcCdTimeCalc marks the start of the current regeneration interval. Adding one
        // interval, not setting it to now, keeps leftover seconds, so several missed intervals
        // each restore a point over successive frames.
        var passedSeconds = nowTime - playerMisc.m_builcCdTimeCalc;
        if (passedSeconds > Global.CraftsmanPowerRestoreInterval)
        {
            playerMisc.m_builcCdTimeCalc += (long)Global.CraftsmanPowerRestoreInterval;
            var tab_LordLvAttribute = TableManager.GetLordLvAttributeByID(playerInfo.GetLordLevel());
            if (tab_LordLvAttribute != null)
            {
                // Adds one point, capped at the lord level's CraftsmanPower. Without a table row
                // the interval still advances, but nothing is added.
                playerMisc.m_craftsmanPower = Mathf.Min(playerMisc.m_craftsmanPower + 1, tab_LordLvAttribute.CraftsmanPower);
            }
        }
    }

    /// <summary>
    /// Regenerates command points and refreshes the countdown label every frame. The whole method
    /// does nothing when the lord level has no attribute row or server time is below 50000.
    /// </summary>
    private void UpdateCommandPoint()
    {
        var tab_LordLvAttribute = DataTables.GetLordAttribute(playerInfo.GetLordLevel());
        if (tab_LordLvAttribute != null)
        {
            var commandRestoreValue = Global.GetGameConfigInt(Global.GameConfigType.SendMaxCommandPoint, 0);
            var nowTime = Global.GetCurServerTime();

            if (nowTime < 50000)
            {
                return;
            }

            var passedSeconds = nowTime - playerInfo.CommandPointLastTime;
            // Same catch-up stepping as craftsman power, one restore per frame.
            if (passedSeconds > GlobalFunction.GetCommondRestoreTime())
            {
                // Advances by one restore interval instead of jumping to now, so a long gap
                // restores one step per frame until it has caught up.
                playerInfo.CommandPointLastTime += GlobalFunction.GetCommondRestoreTime();
                RestoreCommandPoint();
            }


            var maxCommandPoint = GlobalFunction.GetMaxCommandPoint();
            // Time to the next point, shown as h:mm:ss. Example: 3725 gives "1:02:05".
            var leftTime = (int)(GlobalFunction.GetCommondRestoreTime() - passedSeconds);
            var _tmpHour = leftTime / 3600;
            var _tmpMinute = (leftTime / 60) % 60;
            string _strMinute = _tmpMinute < 10 ? "0" + _tmpMinute : _tmpMinute.ToString();
            var _tmpSecond = leftTime % 60;
            string _strSecond = _tmpSecond < 10 ? "0" + _tmpSecond : _tmpSecond.ToString();

            var strTurn = _tmpHour + ":" + _strMinute + ":" + _strSecond;

            // The label and the energy bar are updated only while the base screen and its label
            // exist.
            if (UiSlgBaseManager.Active != null && UiSlgBaseManager.Active.energyRecoverTimeLabel != null)
            {
                UiSlgBaseManager.Active.energyRecoverTimeLabel.text = strTurn;

                UiSlgBaseManager.Active.UpdateEnergyRecover();
            }
        }
    }

    /// <summary>
    /// Adds one restore step, capped at the maximum. The shop package panel is refreshed even when
    /// the lord level has no row.
    /// </summary>
    private void RestoreCommandPoint()
    {
        var tab_LordLvAttribute = DataTables.GetLordAttribute(playerInfo.GetLordLevel());
        if (tab_LordLvAttribute != null)
        {
            var max = GlobalFunction.GetMaxCommandPoint();
            if (playerInfo.CommandPoint < max)
            {
                // Adds CommondRestoreValue but never goes past the maximum. At or above the
                // maximum nothing changes.
                if (playerInfo.CommandPoint + Global.CommondRestoreValue < max)
                {
                    playerInfo.CommandPoint += Global.CommondRestoreValue;
                }
                else
                {
                    // Example: with a restore value of 10 and a maximum of 100, 95 points land
                    // here and become 100, while 80 points would have gone to 90 above.
                    playerInfo.CommandPoint = max;
                }
            }
        }

        if (UiShop.Active)
        {
            UiShop.Active.RefeshPackagePanel();
        }
    }

    /// <summary>
    /// Same one-step-per-frame catch-up as command points, applied to skill points, plus refreshing
    /// the skill and train screens on every frame while they are shown.
    /// </summary>
    private void UpdateSkillPoint()
    {
        var nowTime = Global.GetCurServerTime();
        if (nowTime < 50000)
        {
            return;
        }

        var passedSeconds = nowTime - playerInfo.SkillPointLastTime;
        if (passedSeconds > Global.SkillPointRecoverTime)
        {
            playerInfo.SkillPointLastTime += Global.SkillPointRecoverTime;
            AddSkillPoint();
        }

        if (UIUnitSkillControl.Active && UIUnitSkillControl.Active.gameObject.activeInHierarchy)
        {
            // Seconds left until the next skill point, passed to the skill screen with the current
            // and maximum points.
            int leftTime = (int)(Global.SkillPointRecoverTime - passedSeconds);
            UIUnitSkillControl.Active.RefreshSP(playerInfo.SkillPoint, GlobalFunction.GetMaxSkillPoint(), leftTime);
        }
        // The train screen's resource info is refreshed every frame while it is visible, whether
        // or not a point was added.
        if (UITrainControl.Active && UITrainControl.Active.gameObject.activeInHierarchy)
        {
            UITrainControl.Active.RefreshResInfo();
        }

    }

    /// <summary>
    /// Blocks further slot requests after one is sent. Only ResetCmdSlotFlag clears it.
    /// </summary>
    private bool cmdSlotSendFlag = false;

    public void ResetCmdSlotFlag()
    {
        cmdSlotSendFlag = false;
    }

    /// <summary>
    /// Checked every 0.5 seconds. At most one slot request is sent until ResetCmdSlotFlag is
    /// called.
    /// </summary>
    public void UpdateCommandSlot()
    {
        // Time.deltaTime is scaled game time, so the half-second interval stretches when time
        // scale is lowered.
        this.csLastSendTime += Time.deltaTime;
        if (this.csLastSendTime > this.csTimeInterval && !cmdSlotSendFlag)
        {
            this.csLastSendTime = 0;
            int nowServerTime = (int)(Global.GetCurServerTime());
            foreach (CommandSlot commandSlot in playerCommandSlot.commandSlotList)
            {
                // A slot in use whose fixed left time has dropped below zero triggers one request.
                // The loop stops at the first such slot.
                if (commandSlot.isUse == 1 && commandSlot.GetLeftTimeFixed() < 0)
                {
                    cmdSlotSendFlag = true;
                    NetworkCommandSlot.SendCommandSlot();
                    break;
                }
            }
        }
    }

    private void AddSkillPoint()
    {
        var max = GlobalFunction.GetMaxSkillPoint();

        if (playerInfo.SkillPoint < max)
        {
            // Example: a maximum of 5 and 4 points gives 5. With 7 points nothing is added here,
            // and the check below brings it to 5.
            playerInfo.SkillPoint++;
        }

        // Also pulls a value above the maximum back down to the maximum.
        if (playerInfo.SkillPoint >= max)
        {
            playerInfo.SkillPoint = max;
        }
    }

    /// <summary>
    /// Listeners are removed before disconnecting, so no connection-lost callback or dialog comes
    /// from this teardown.
    /// </summary>
    private void DestroySmart()
    {
        UnregisterSFSSceneCallbacks();
        if (smartFox != null)
        {
            Disconnect();
            // Any state still joining, connecting or connected after Disconnect is ended with
            // KillConnection.
            if (smartFox.IsJoining || smartFox.IsConnecting || smartFox.IsConnected)
            {
                smartFox.KillConnection();
            }
            // Clearing the static makes the senders' null checks skip all work until CreateSmart
            // builds a new client.
            smartFox = null;
        }
    }

    /// <summary>
    /// Closes the connection when the application exits. Listeners are removed first, so no dialog
    /// is shown on the way out.
    /// </summary>
    private void OnApplicationQuit()
    {
        DestroySmart();
    }

    /// <summary>
    /// SmartFox callbacks are sent out only here, at the fixed-update rate, on Unity's main thread.
    /// </summary>
    private void FixedUpdate()
    {
        if (smartFox != null)
        {
            smartFox.ProcessEvents();
        }
    }

    private void UnregisterSFSSceneCallbacks()
    {
        // This removes all listeners, regardless of the listener function
        if (smartFox != null)
        {
            smartFox.RemoveAllEventListeners();
        }
    }

    /// <summary>
    /// Created on first use if no instance exists yet.
    /// </summary>
    public static LobbyNetworkManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                // AddComponent runs Awake on the new component at once. That marks the object
                // persistent and builds a fresh client into the static smartFox.
                mInstance = new GameObject("LobbyNetworkManager").AddComponent(typeof(LobbyNetworkManager)) as LobbyNetworkManager;
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Stores the credentials and mode for DoLoginOperator. When already connected to another IP,
    /// the client is rebuilt. The rebuilt client is not connected, so the same call then goes on to
    /// Connect. When connected to the same server, the login is sent at once.
    /// </summary>
    public static void ConnectToLobbyServer(
        string userName,
        string password,
        int mode)
    {
        username = userName;
        userPassword = password;
        loginMode = mode;

        // With no client nothing happens, and the stored credentials wait for a later call.
        if (smartFox != null)
        {
            // Comparing CurrentIp with serverName detects a server change made through
            // ChangeServerIndex while the old connection is still open.
            if (smartFox.IsConnected && smartFox.CurrentIp != serverName && Instance)
            {
                Instance.DestroySmart();
                Instance.CreateSmart();
            }
            if (smartFox.IsConnected)
            {
                DoLoginOperator();
            }
            else
            {
                // No login is sent here. OnConnection sends it through DoLoginOperator once the
                // socket reports success.
                smartFox.Connect(serverName, serverPort);
            }
        }
    }

    /// <summary>
    /// Maps the stored login mode to a request. Values not listed send nothing.
    /// </summary>
    public static void DoLoginOperator()
    {
        // Modes 0 to 3 and 5 to 9 each have their own sender. 11 and 13 send unregistration
        // requests and 12 another social login. 14 to 16 and 18 to 22 share SendChinaLogin, which
        // writes the mode number itself as the "mode" byte. 4, 10 and 17 match no case and send
        // nothing.
        switch (loginMode)
        {
            case 0:
                SendRegisteDefault();
                break;
            case 1:
                SendLoginDefault();
                break;
            case 2:
                SendLoginEmail();
                break;
            case 3:
                SendFindPassword();
                break;
            case 11:
                SendUnRegistrationNaver();
                break;
            case 5:
                SendGetSecurityCode();
                break;
            case 6:
                SendLoginEmailCheck();
                break;
            case 7:
                SendRegisteEmail();
                break;
            case 8:
                SendNaverLogin();
                break;
            case 9:
                SendKakaoLogin();
                break;
            case 12:
                SendFacebookLogin();
                break;
            case 13:
                SendFacebookUnRegistration();
                break;
            case 14:
                SendChinaLogin(14);
                break;
            case 15:
                SendChinaLogin(15);
                break;
            case 18:
                SendChinaLogin(18);
                break;
            case 16:
                SendChinaLogin(16);
                break;
            case 19:
                SendChinaLogin(19);
                break;
            case 20:
                SendChinaLogin(20);
                break;
            case 21:
                SendChinaLogin(21);
                break;
            case 22:
                SendChinaLogin(22);
                break;
        }
    }

    /// <summary>
    /// Shows the message as a red alert. UIGlobalManager.Active must exist.
    /// </summary>
    public static void ProcessLogErrorMessage(string message)
    {
        UIGlobalManager.Active.AddAndShowAlertMessage(message, DataTables.GameConst.Color_Red_Negative);
    }


    /// <summary>
    /// Email first, then password. The first failure shows its own alert and stops, so only one
    /// message appears.
    /// </summary>
    public static bool DoEmailLoginCheck(string email, string password)
    {
        if (!CheckEmailFormat(email))
        {
            return false;
        }
        if (!CheckPasswordFormat(password))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks only the id: its length must equal Login_Default_Id_Length, and it must contain
    /// Login_Default_Id_CHAR. The password argument is not examined, and a failure shows no alert,
    /// unlike the email checks.
    /// </summary>
    public static bool DoDefalutLoginCheck(string DefaultId, string password)
    {
        if (DefaultId.Length != Global.Login_Default_Id_Length)
        {
            return false;
        }

        if (!DefaultId.Contains(Global.Login_Default_Id_CHAR))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The pattern is not anchored, so any substring shaped like an address passes. The limit is 32
    /// characters.
    /// </summary>
    public static bool CheckEmailFormat(string email)
    {
        if (!Regex.IsMatch(email, @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"))
        {
            ProcessLogErrorMessage(Global.GetString(557));
            return false;
        }
        // Length is tested after the pattern, so a long malformed address gets the format message
        // and not the length message.
        if (email.Length > 32)
        {
            ProcessLogErrorMessage(Global.GetString(558));
            return false;
        }

        return true;
    }

    public static bool CheckPasswordFormat(string password)
    {
        // Anchored only at the start, so longer strings still match. The length checks below
        // enforce 6 to 16.
        if (!Regex.IsMatch(password, @"^[0-9a-zA-Z`~!@#$%\^&*()_+-={}|\[\]:\"";'<>?,.]{6,16}"))
        {
            ProcessLogErrorMessage(Global.GetString(561));
            return false;
        }
        if (password.Length < 6)
        {
            ProcessLogErrorMessage(Global.GetString(559));
            return false;
        }
        // Example: a 20-character password of allowed characters passes the pattern on its first
        // 16 and is rejected here.
        if (password.Length > 16)
        {
            ProcessLogErrorMessage(Global.GetString(560));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Length counts through StringTrueLength and must be 3 to 12. Characters from U+0100 upward
    /// are allowed along with word characters.
    /// </summary>
    public static bool CheckNickName(string NickName)
    {
        if (!Regex.IsMatch(NickName, @"^[\wA-Za-z0-9\u0100-\uffff]+$"))
        {
            ProcessLogErrorMessage(Global.GetString(577));       //昵称中包含有非法字符
            return false;
        }
        int strLength = GlobalFunction.StringTrueLength(NickName);
        if (strLength < 3)
        {
            ProcessLogErrorMessage(Global.GetString(578));//昵称不能小于3个字符
            return false;
        }
        if (strLength > 12)
        {
            ProcessLogErrorMessage(Global.GetString(579));//昵称超过12?
            return false;
        }
        // Sensitive words come before reserved dummy names. Each failure shows its own message and
        // stops.
        if (GlobalFunction.CheckHaveSensitiveWord(NickName))
        {
            ProcessLogErrorMessage(Global.GetString(613));//昵称中包含有非法字符
            return false;
        }
        if (GlobalFunction.CheckHaveDummyName(NickName))
        {
            ProcessLogErrorMessage(Global.GetString(382));//昵称中包含有非法字符
            return false;
        }
        return true;
    }

    public static bool CheckGuildName(string GuildName, bool isCreate)
    {
        // Trimmed first, so surrounding spaces do not count toward the 3 to 34 limit. Inner spaces
        // are allowed. A new guild cannot have an all-digit name.
        GuildName = GuildName.Trim();
        if (isCreate)
        {
            if (Regex.IsMatch(GuildName, @"^[0-9]+$"))//纯数字
            {
                ProcessLogErrorMessage(Global.GetString(19316));
                return false;
            }
        }
        if (!Regex.IsMatch(GuildName, @"^[ \wA-Za-z0-9\u0100-\uffff]+$"))//包含特殊字符
        {
            ProcessLogErrorMessage(Global.GetString(19313));
            return false;
        }
        // Counted with string.Length after trimming, unlike nicknames, which use StringTrueLength.
        int strLength = GuildName.Length;
        if (strLength < 3)
        {
            ProcessLogErrorMessage(Global.GetString(19303));
            return false;
        }
        if (strLength > 34)
        {
            ProcessLogErrorMessage(Global.GetString(19304));
            return false;
        }
        if (GlobalFunction.CheckHaveSensitiveWord(GuildName))
        {
            ProcessLogErrorMessage(Global.GetString(19309));
            return false;
        }
        return true;
    }

    /// <summary>
    /// No trimming here, and the pattern has no space, so any space fails it. An empty name fails
    /// the pattern and gets the invalid-character message. The limit is 26 characters.
    /// </summary>
    public static bool CheckGuildRankName(string GuildRankName)
    {
        if (!Regex.IsMatch(GuildRankName, @"^[\wA-Za-z0-9\u0100-\uffff]+$"))
        {
            ProcessLogErrorMessage(Global.GetString(19313));//非法
            return false;
        }
        int strLength = GuildRankName.Length;
        if (strLength < 1)
        {
            ProcessLogErrorMessage(Global.GetString(19306));
            return false;
        }
        if (strLength > 26)
        {
            ProcessLogErrorMessage(Global.GetString(19307));
            return false;
        }
        if (GlobalFunction.CheckHaveSensitiveWord(GuildRankName))
        {
            ProcessLogErrorMessage(Global.GetString(19311));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Empty text is accepted. Only the 50-character limit and sensitive words are checked, with no
    /// character pattern.
    /// </summary>
    public static bool CheckGuildDesc(string GuildDesc)
    {
        int strLength = GuildDesc.Length;
        if (strLength > 50)
        {
            ProcessLogErrorMessage(Global.GetString(19305));
            return false;
        }
        if (GlobalFunction.CheckHaveSensitiveWord(GuildDesc))
        {
            ProcessLogErrorMessage(Global.GetString(19310));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same as CheckGuildDesc with an 86-character limit. Empty text passes.
    /// </summary>
    public static bool CheckGuildAnnouncement(string guildAnnouncement)
    {
        int strLength = guildAnnouncement.Length;

        if (strLength > 86)
        {
            ProcessLogErrorMessage(Global.GetString(19308));
            return false;
        }
        if (GlobalFunction.CheckHaveSensitiveWord(guildAnnouncement))
        {
            ProcessLogErrorMessage(Global.GetString(19312));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Like CheckGuildAnnouncement, but empty text is rejected with its own message.
    /// </summary>
    public static bool CheckGuildRecruitAnnouncement(string guildAnnouncement)
    {
        int strLength = guildAnnouncement.Length;
        if (strLength < 1)
        {
            ProcessLogErrorMessage(Global.GetString(19460));
            return false;
        }
        if (strLength > 86)
        {
            ProcessLogErrorMessage(Global.GetString(19308));
            return false;
        }
        if (GlobalFunction.CheckHaveSensitiveWord(guildAnnouncement))
        {
            ProcessLogErrorMessage(Global.GetString(19312));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Valid ids are 1, 2 and 3.
    /// </summary>
    public static bool CheckSelectTerrainId(int id)
    {
        if (id < 1 || id >= 4)
        {
            ProcessLogErrorMessage("SelectTerrainId is invalidation!!");
            return false;
        }
        return true;
    }

    /// <summary>
    /// The saved IP is the chosen one even when the local-server option overrides the connection
    /// address. int.Parse throws on a non-numeric port.
    /// </summary>
    public static void ChangeServerIndex(string zone, string index, string ip, string port)
    {
        // The zone and index strings are saved together and later joined by
        // ServerUniqueIdentifier.
        zoneDesc = zone;
        serverId = index;
        serverName = ip;
        if (DebugController.Inst.IsLocalServer)
        {
            serverName = "127.0.0.1";
        }
        // The host is set before the port is parsed, so a non-numeric port leaves the new host in
        // place with the old port and skips both saves.
        serverPort = int.Parse(port);
        PlayerSetting.SavePlayerSelectServerIpAndPort(ip, port);
        PlayerSetting.SavePlayerSelectServerId(zone, index);
    }

    /// <summary>
    /// Registers a new default account. The request carries no username or password of its own. The
    /// stored password goes in the parameters as "ps".
    /// </summary>
    public static void SendRegisteDefault()
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendRegisteDefault");

            ISFSObject loginParams = new SFSObject();
            loginParams.PutByte("mode", (byte)LoginMode.LoginMode_Registe_Default);
            loginParams.PutUtfString("ps", userPassword);
            loginParams.PutUtfString("cm", Login_Command);

            smartFox.Send(new LoginRequest(string.Empty, string.Empty, zone, loginParams));
        }
    }

    public static void SendLoginDefault()
    {
        if (smartFox != null)
        {
            // A failed id check sends nothing and hides the login screen's waiting overlay, so the
            // user can try again.
            if (DoDefalutLoginCheck(username, userPassword))
            {
                if (debug)
                    Debug.Log("Sending login Default request username:" + username);

                ISFSObject loginParams = new SFSObject();
                loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_Login_Default));
                loginParams.PutUtfString("cm", Login_Command);

                // Unlike the registration and social modes, the password goes as the request
                // password, not in "ps".
                smartFox.Send(new LoginRequest(username, userPassword, zone, loginParams));
            }
            else
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
    }

    /// <summary>
    /// Social login: the stored username is the request name, the request password is empty, and
    /// the stored password value goes as "ps".
    /// </summary>
    public static void SendNaverLogin()
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendNaverLogin");

            ISFSObject loginParams = new SFSObject();
            loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_NaverLogin));
            loginParams.PutUtfString("ps", userPassword);
            loginParams.PutUtfString("cm", Login_Command);

            smartFox.Send(new LoginRequest(username, string.Empty, zone, loginParams));
        }
    }

    /// <summary>
    /// modeType is the raw mode from DoLoginOperator, so one method serves several login modes. The
    /// payload has the same shape as the social senders.
    /// </summary>
    public static void SendChinaLogin(byte modeType)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendChinaLogin");

            ISFSObject loginParams = new SFSObject();
            loginParams.PutByte("mode", modeType);
            loginParams.PutUtfString("ps", userPassword);
            loginParams.PutUtfString("cm", Login_Command);

            smartFox.Send(new LoginRequest(username, string.Empty, zone, loginParams));
        }
    }

    /// <summary>
    /// Same shape as the other social login senders, with its own mode byte.
    /// </summary>
    public static void SendKakaoLogin()
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendKakaoLogin");

            ISFSObject loginParams = new SFSObject();
            loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_KakaoLogin));
            loginParams.PutUtfString("ps", userPassword);
            loginParams.PutUtfString("cm", Login_Command);

            smartFox.Send(new LoginRequest(username, string.Empty, zone, loginParams));
        }
    }

    /// <summary>
    /// Same shape as the other social login senders, with its own mode byte.
    /// </summary>
    public static void SendFacebookLogin()
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendFacebookLogin");

            ISFSObject loginParams = new SFSObject();
            loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_FacebookLogin));
            loginParams.PutUtfString("ps", userPassword);
            loginParams.PutUtfString("cm", Login_Command);

            smartFox.Send(new LoginRequest(username, string.Empty, zone, loginParams));
        }
    }

    /// <summary>
    /// The password goes both as the request password and as "ps". When the email check fails,
    /// nothing is sent.
    /// </summary>
    public static void SendRegisteEmail()
    {
        if (smartFox != null)
        {
            if (DoEmailLoginCheck(username, userPassword))
            {
                if (debug)
                    Debug.Log("SendRegisteEmail");

                ISFSObject loginParams = new SFSObject();
                loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_Registe_Email));
                loginParams.PutUtfString("ps", userPassword);
                loginParams.PutUtfString("cm", Login_Command);

                smartFox.Send(new LoginRequest(username, userPassword, zone, loginParams));
            }

        }
    }

    /// <summary>
    /// Credentials go in the request itself after the email and password checks. A failure hides
    /// the waiting overlay.
    /// </summary>
    public static void SendLoginEmail()
    {
        if (smartFox != null)
        {
            if (DoEmailLoginCheck(username, userPassword))
            {
                if (debug)
                    Debug.Log("Sending login request username:" + username);

                ISFSObject loginParams = new SFSObject();
                loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_Login_Email));
                loginParams.PutUtfString("cm", Login_Command);
                smartFox.Send(new LoginRequest(username, userPassword, zone, loginParams));
            }
            else
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
    }

    /// <summary>
    /// Same request as SendLoginEmail with the email-check mode. OnLoginError has the
    /// Email_Login_Check_OK branch that saves the credentials.
    /// </summary>
    public static void SendLoginEmailCheck()
    {
        if (smartFox != null)
        {
            if (DoEmailLoginCheck(username, userPassword))
            {
                if (debug)
                    Debug.Log("Sending email login check request username:" + username);

                ISFSObject loginParams = new SFSObject();
                loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_Login_Email_Check));
                loginParams.PutUtfString("cm", Login_Command);
                smartFox.Send(new LoginRequest(username, userPassword, zone, loginParams));
            }
            else
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
    }

    /// <summary>
    /// Needs no credentials. OnLoginError's SecurityCode branch shows a code taken from such a
    /// reply.
    /// </summary>
    public static void SendGetSecurityCode()
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("Send Get SecurityCode:" + username);

            ISFSObject loginParams = new SFSObject();
            loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_GetSecurityCode));
            loginParams.PutUtfString("cm", Login_Command);
            smartFox.Send(new LoginRequest(string.Empty, string.Empty, zone, loginParams));
        }
    }

    /// <summary>
    /// Only the username's email format is checked. The stored password is sent along without a
    /// check.
    /// </summary>
    public static void SendFindPassword()
    {
        if (smartFox != null)
        {
            if (CheckEmailFormat(username))
            {
                if (debug)
                    Debug.Log("FindPassword UserName:" + username);

                ISFSObject loginParams = new SFSObject();
                loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_FindPassword));
                loginParams.PutUtfString("cm", Login_Command);
                smartFox.Send(new LoginRequest(username, userPassword, zone, loginParams));
            }
            else
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
    }

    /// <summary>
    /// An empty username sends nothing and hides the waiting overlay. Unregister results come back
    /// through OnLoginError.
    /// </summary>
    public static void SendUnRegistrationNaver()
    {
        if (smartFox != null)
        {

            if (!String.IsNullOrEmpty(username))
            {
                if (debug)
                    Debug.Log("SendUnRegistrationNaver UserName:" + username);

                ISFSObject loginParams = new SFSObject();
                loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_UnRegistrationNaver));
                loginParams.PutUtfString("cm", Login_Command);
                smartFox.Send(new LoginRequest(username, string.Empty, zone, loginParams));
            }
            else
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
    }

    /// <summary>
    /// Same shape as SendUnRegistrationNaver with its own mode byte. An empty username sends
    /// nothing.
    /// </summary>
    public static void SendFacebookUnRegistration()
    {
        if (smartFox != null)
        {

            if (!String.IsNullOrEmpty(username))
            {
                if (debug)
                    Debug.Log("SendFacebookUnRegistration UserName:" + username);

                ISFSObject loginParams = new SFSObject();
                loginParams.PutByte("mode", (byte)(LoginMode.LoginMode_UnRegistrationFacebook));
                loginParams.PutUtfString("cm", Login_Command);
                smartFox.Send(new LoginRequest(username, string.Empty, zone, loginParams));
            }
            else
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
    }

    /// <summary>
    /// The nickname check runs first, and because of the &amp;&amp; the terrain check runs only
    /// when the nickname passed. Each failure shows its own alert, and nothing is sent.
    /// </summary>
    public static void SendCreateTerrain(string nickName, int heroId, int TerrainId)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendCreateTerrain nickName:" + nickName + "HeroId:" + heroId + "TerrainId:" + TerrainId);
            // Ids go out as bytes, so values over 255 wrap.
            if (CheckNickName(nickName) && CheckSelectTerrainId(TerrainId))
            {
                ISFSObject data = new SFSObject();
                data.PutUtfString("nick", nickName);
                data.PutByte("id", (byte)TerrainId);
                data.PutByte("heroid", (byte)heroId);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Select_Terr, data);
            }
        }
    }

    /// <summary>
    /// Only allowed in the player's own territory. Outside it, nothing is sent and isBuilding is
    /// not set.
    /// </summary>
    public static void SendRebuildFoothold(int fhId, int buildId, int coreId, int perId1, int perId2)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendRebuildFoothold fhid:" + fhId + "buildId:" + buildId);

                // Stays true until HandleRebuildOk clears it.
                SlgManager.isBuilding = true;

                ISFSObject data = new SFSObject();
                data.PutByte("fid", (byte)fhId);
                data.PutByte("cid", (byte)coreId);
                data.PutByte("pid1", (byte)perId1);
                data.PutByte("pid2", (byte)perId2);
                data.PutInt("bid", buildId);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_City_Rebuild, data);
            }
        }
    }

    /// <summary>
    /// Same payload as SendRebuildFoothold under the level-up command. isBuilding is not touched.
    /// </summary>
    public static void SendLevelUpFoothold(int fhId, int nextbuildId, int coreId, int perId1, int perId2)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendRebuildFoothold fhid:" + fhId + "nextbuildId:" + nextbuildId);

                ISFSObject data = new SFSObject();
                data.PutByte("fid", (byte)fhId);
                data.PutByte("cid", (byte)coreId);
                data.PutByte("pid1", (byte)perId1);
                data.PutByte("pid2", (byte)perId2);
                data.PutInt("bid", nextbuildId);
                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_City_LevelUp, data);
            }
        }
    }


    /// <summary>
    /// Sends only when debug is on, in any mode.
    /// </summary>
    public static void SendGmResCmd(int resId, int resNum)
    {
        if (smartFox != null)
        {
            if (debug)
            {
                Debug.Log("SendGmResCmd resId:" + resId + "resNum:" + resNum);
                ISFSObject data = new SFSObject();
                data.PutByte("id", (byte)resId);
                data.PutInt("num", resNum);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Debug_Res_Cmd, data);
            }
        }
    }

    /// <summary>
    /// Needs both own-territory mode and debug.
    /// </summary>
    public static void SendGmPlayerTitleAndReputationCmd(int titleId, int reputationLevel)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode() && debug)
            {
                Debug.Log("SendGmPlayerTitleCmd titleId:" + titleId + " reputationLevel:" + reputationLevel);
                ISFSObject data = new SFSObject();
                data.PutInt("tid", titleId);
                data.PutInt("rlv", reputationLevel);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Debug_PlayerInfo_Cmd, data);
            }
        }
    }

    /// <summary>
    /// Own-territory only. The foothold id goes as a byte.
    /// </summary>
    public static void SendBreakOutFoothold(int fid)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendBreakOutFoothold fhid:" + fid);

                ISFSObject data = new SFSObject();
                data.PutByte("fid", (byte)fid);
                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_City_BreakOut, data);
            }
        }
    }

    public static void SendChangeFootholdOperate(int fid, bool value)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendChangeFootholdOperate fhid:" + fid + " value:" + value);

                ISFSObject data = new SFSObject();
                data.PutByte("fid", (byte)fid);
                data.PutBool("b", value);
                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_City_ChangeFhOperate, data);

                // Enabling is applied locally right away. Disabling waits for the server's
                // confirmation in HandleCityFhOperateChange.
                if (value)
                {
                    NwFoothold nwFoothold = playerCity.GetFootholdInfoById(fid);
                    if (nwFoothold != null)
                    {
                        nwFoothold.m_operatActive = true;
                    }
                }
            }
        }
    }

    public static void SendChangeFootholdPath(int fid, bool value)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendChangeFootholdPath fhid:" + fid + " value:" + value);

                ISFSObject data = new SFSObject();
                data.PutByte("fid", (byte)fid);
                data.PutBool("b", value);
                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_City_ChangerFhPath, data);

                // Same as above: only enabling is applied before the server replies.
                if (value)
                {
                    NwFoothold nwFoothold = playerCity.GetFootholdInfoById(fid);
                    if (nwFoothold != null)
                    {
                        nwFoothold.m_pathActive = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike the operate and path changes, nothing changes locally until
    /// HandleCityFhOccupierChange applies the server's reply.
    /// </summary>
    public static void SendChangeFootholdOccupier(int fid, int forceId)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendChangeFootholdOccupier fhid:" + fid + " forceId:" + forceId);

                ISFSObject data = new SFSObject();
                data.PutByte("fid", (byte)fid);
                data.PutByte("forceId", (byte)forceId);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_City_ChangerFhOccupier, data);
            }
        }
    }

    public static void SendAddFootholdExFunction(int fid, int functionId)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendAddFootholdExFunction fhid:" + fid + " forceId:" + functionId);

                ISFSObject data = new SFSObject();
                data.PutByte("fid", (byte)fid);
                data.PutInt("funId", functionId);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_City_AddFhExFun, data);
            }
        }
    }

    /// <summary>
    /// gainType and funIndex go as bytes, like the foothold id.
    /// </summary>
    public static void SendGainRes(int fhId, int GainType, int funIndex)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendGainRes fhid:" + fhId + " Type:" + GainType);

                ISFSObject data = new SFSObject();
                data.PutByte("fid", (byte)fhId);
                data.PutByte("gainType", (byte)GainType);
                data.PutByte("funIndex", (byte)funIndex);
                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_City_FhGainRes, data);
            }
        }
    }

    /// <summary>
    /// No client or mode check here. SendSfsMessage still sends nothing without a client.
    /// </summary>
    public static void SendCheckRaidPress(NwSlgArmy player, NwSlgArmy enemyPlay, bool skip = false)
    {
        ISFSObject parameter = new SFSObject();
        parameter.PutSFSObject("player", player.ToSFSObject());
        parameter.PutSFSObject("enemy", enemyPlay.ToSFSObject());
        parameter.PutBool("skip", skip);

        SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Raid_CheckBattlePress, parameter);
    }

    public static void SendCreateSystemArmyByBuild(int fhid, int functionTableId, NwSlgArmy attacker, bool isDynamic, int mapTempletId, bool skip)
    {
        // The first tutorial battle never reaches the server. A fake OK reply with army 1 and an
        // empty enemy army goes straight to HandleCreateSystemArmyOk.
        if (Tutorial.IsFirstBattle()) {
            ISFSObject parameter = new SFSObject();
            parameter.PutBool("IsOk", true);

            var enemyArmy = new NwSlgArmy();

            parameter.PutByte("armyId", (byte)1);
            parameter.PutSFSObject("enemyArmy", enemyArmy.ToSFSObject());
            // Army 1 must exist in playerArmy, because its data stands in for the server's copy of
            // the player army.
            parameter.PutSFSObject("myselfArmy", playerArmy.GetArmy(1).ToSFSObject());

            parameter.PutBool("skip", false);
            parameter.PutInt("fid", fhid);
            parameter.PutInt("tableId", functionTableId);
            // Instance is needed because the handler is an instance method. The call runs before
            // this method returns.
            Instance.HandleCreateSystemArmyOk(parameter);
        }
        else if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode() || SlgManager.IsInPvEMode())
            {
                if (debug)
                    Debug.Log("SendCreateSystemArmyByBuild fhid:" + fhid);

                // An unknown foothold id sends nothing and shows no waiting overlay.
                NwFoothold foothold = SlgManager.FindFhDataById(fhid);
                if (foothold != null)
                {
                    int NpcForceId = GlobalFunction.GetCreateNpcArmyForceId(foothold, attacker);
                    ISFSObject parameter = new SFSObject();
                    parameter.PutByte("fid", (byte)fhid);
                    parameter.PutByte("armyId", attacker.m_armyId);
                    parameter.PutInt("funTableId", functionTableId);
                    parameter.PutBool("dy", isDynamic);
                    // Unit counts go as shorts.
                    parameter.PutShort("u1c", (short)attacker.m_unit_1.unitCount);
                    parameter.PutShort("u2c", (short)attacker.m_unit_2.unitCount);
                    parameter.PutInt("tempId", mapTempletId);
                    parameter.PutInt("forceId", (int)attacker.ArmyOwnerType);
                    parameter.PutInt("NpcForceId", NpcForceId);
                    // Battles in the player's own territory are always sent as skipped, whatever
                    // the caller passed.
                    if (SlgManager.IsInSelfMode())
                    {
                        skip = true;
                    }
                    parameter.PutBool("skip", skip);
                    parameter.PutBool("isNvn", false);
                    SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Build_CreateSystemArmy, parameter);

                    // The waiting overlay stays up until the CreateSysArmyOk reply comes in and
                    // UIWaiting.OnMessage sees it.
                    UIGlobalManager.Active.ShowReconnectWaiting(1);
                    UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Build_CreateSysArmyOk);
                }
            }
        }
    }

    public static void SendBattleEndAwards(int fhid, int battleType,
        bool skip, int enemyUnit1Dead, int enemyUnit2Dead, bool enemyHeroIsDie, bool myselfHeroIsDie)
    {
        // In the first tutorial battle, gold and metal rewards are set locally and nothing is
        // sent.
        if (Tutorial.IsFirstBattle()) {
            if (BattleResult.Active) {
                BattleResult.Active.HasReward = true;
                BattleResult.Active.ResourceIds = new int[] { 
                    (int)PlayerRes.RES_TYPE.GOLD,
                    (int)PlayerRes.RES_TYPE.METAL
                };
            }
        }
        else if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendBattleEndAwards fhid:" + fhid + " battleType:" + battleType);

            ISFSObject parameter = new SFSObject();
            parameter.PutByte("fid", (byte)fhid);
            parameter.PutByte("endType", (byte)battleType);
            // A new-style raid reports the PVE raid mode in place of the current SLG mode.
            parameter.PutByte("mode", SlgManager.IsInNewRaid ? (byte)SlgManager.SlgMode.Network_Attack_Terr_Mode : (byte)SlgManager.GetSlgMode());
            parameter.PutInt("templetId", SlgManager.CUR_MAP_TEMPLET);
            parameter.PutBool("skip", skip);
            parameter.PutShort("ed1", (short)enemyUnit1Dead);
            parameter.PutShort("ed2", (short)enemyUnit2Dead);
            parameter.PutBool("heroDie", enemyHeroIsDie);

            // NVN adds the force, atlas and war index.
            if (SlgManager.GetSlgMode() == SlgManager.SlgMode.Network_NVN_Mode)
            {
                parameter.PutByte("forceId", (byte)(SlgManager.PLAYER_FORCE_ID));
                parameter.PutInt("atlarsId", SlgManager.NVN_MAP_ATLARS);
                parameter.PutInt("warIndex", SlgManager.NVN_MAP_WARINDEX);
            }

            // PVE adds the player's hero-dead flag as "1" or "0" text and the current world-map
            // atlas. UiWorldMapManager.Active must exist then.
            if (SlgManager.GetSlgMode() == SlgManager.SlgMode.Network_PVE_Mode)
            {
                parameter.PutUtfString("myHeroDie", myselfHeroIsDie ? "1" : "0");
                parameter.PutInt("pveAtlasId", UIWorldMapManager.Active.curMapAtlasID);
            }

            // ToString("0") rounds to the nearest whole second before parsing. Example: 12.6 s
            // elapsed becomes 13. A skipped battle ran no battle scene, so its time is 0.
            int passTime = skip ? 0 : int.Parse((BattleScene.Active.TotalTime - BattleScene.Active.BattleRemainTime).ToString("0"));
            parameter.PutInt("passTime", passTime);

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Battle_End_Awards, parameter);
        }
    }

    /// <summary>
    /// Own-territory only. The unit id goes as a short.
    /// </summary>
    public static void SendArmyTroopLevelUp(int unitId)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                ISFSObject parameter = new SFSObject();
                parameter.PutShort("uid", (short)unitId);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Troop_LevelUp, parameter);
            }
        }
    }

    /// <summary>
    /// Own-territory only. Foothold and core ids go as bytes, the transfer id as an int.
    /// </summary>
    public static void SendArmyTroopTransfer(int fhid, int transferId, int coreId)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendArmyTroopTransfer fhid:" + fhid + "transferId:" + transferId);

                ISFSObject parameter = new SFSObject();
                parameter.PutByte("fid", (byte)fhid);
                parameter.PutByte("cid", (byte)coreId);
                parameter.PutInt("tid", transferId);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Troop_Transfer, parameter);
            }
        }
    }

    /// <summary>
    /// Allowed in own territory and NVN. The target attribute id and troop class go as shorts.
    /// </summary>
    public static void SendArmyAttributeIdChange(int armyId, int unitID, int tragetAttributeId, int troopClass)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
            {
                if (debug)
                    Debug.Log("SendArmyAttributeIdChange armyId:" + armyId + "tragetAttributeId:" + tragetAttributeId);

                ISFSObject parameter = new SFSObject();
                parameter.PutByte("armyId", (byte)armyId);
                parameter.PutByte("unitID", (byte)unitID);
                parameter.PutShort("tid", (short)tragetAttributeId);
                parameter.PutShort("tc", (short)troopClass);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Change_AttributeId, parameter);
            }
        }
    }

    public static void SendArmyAddNum(int armyId, int unitID, int addNum)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
            {
                if (debug)
                    Debug.Log("SendArmyAddNum armyId:" + armyId + "unitID:" + unitID + "AddNum:" + addNum);

                ISFSObject parameter = new SFSObject();
                parameter.PutByte("armyId", (byte)armyId);
                parameter.PutByte("unitID", (byte)unitID);
                parameter.PutShort("addNum", (short)addNum);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Add_Num, parameter);
            }
        }
    }

    public static void SendDismissArmy(int armyId, int unitID)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
            {
                if (debug)
                    Debug.Log("SendDismissArmy armyId:" + armyId);

                ISFSObject parameter = new SFSObject();
                parameter.PutByte("armyId", (byte)armyId);
                parameter.PutByte("unitID", (byte)unitID);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Dismiss, parameter);
            }
        }
    }

    /// <summary>
    /// No mode check. Both ids go as full ints, unlike most army senders, which use bytes.
    /// </summary>
    public static void SendArmyHeroChange(int armyId, int heroDbSaveId)
    {
        if (smartFox != null)
        {
            ISFSObject parameter = new SFSObject();
            parameter.PutInt("armyId", armyId);
            parameter.PutInt("heroDbSaveId", heroDbSaveId);

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Hero_Change, parameter);
        }
    }

    /// <summary>
    /// Own-territory only, with an empty payload. The command itself is the whole request.
    /// </summary>
    public static void SendResumeAllMaxHurtArmy()
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendResumeAllMaxHurtArmy");

                ISFSObject parameter = new SFSObject();
                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Resume_Max_Hurt, parameter);
            }
        }
    }

    public static void SendClearAllSpWithArmy()
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendClearAllSpWithArmy");

                ISFSObject parameter = new SFSObject();
                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Clear_All_Sp, parameter);
            }
        }
    }

    /// <summary>
    /// Reports both sides' losses for the player's battle. The local NVN streak and hurt states
    /// change before the send, whatever the server later does with the report.
    /// </summary>
    public static void SendMyselfBattleEndArmyInfo(int armyId, int battleType, int slgMode,
        int unit1Dead, int unit1Hurt, int unit2Dead, int unit2Hurt,
        int enemyUnit1Dead, int enemyUnit1Hurt, int enemyUnit2Dead, int enemyUnit2Hurt,
        int fhid, int curSp, float enemyHeroLeftHpPercent,
        bool myselfHeroDie, bool enemyHeroDie, int curHeroSp,
        int enemyUnit1DeadWithoutDeathRate, int enemyUnit2DeadWithoutDeathRate)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendMyselfBattleEndArmyInfo armyId:" + armyId);
            // The win streak counts only real NVN battles, not extra battles. Any loss resets it
            // to 0.
            if (SlgManager.IsInNVNMode() && UiNVNManager.Active && !SlgManager.isExtraBattle)
            {
                // battleType above 0 counts as a win, here and for the hurt state below.
                if (battleType > 0)
                {
                    UiNVNManager.Active.WinStreakTime++;
                }
                else
                {
                    UiNVNManager.Active.WinStreakTime = 0;
                }
            }
            ISFSObject parameter = new SFSObject();
            parameter.PutByte("armyId", (byte)armyId);
            parameter.PutByte("endType", (byte)battleType);

            parameter.PutShort("d1", (short)unit1Dead);
            parameter.PutShort("d2", (short)unit2Dead);
            parameter.PutShort("h1", (short)unit1Hurt);
            parameter.PutShort("h2", (short)unit2Hurt);
            parameter.PutBool("myselfHeroDie", myselfHeroDie);

            parameter.PutByte("mode", (byte)slgMode);
            parameter.PutShort("ed1", (short)enemyUnit1Dead);
            parameter.PutShort("eh1", (short)enemyUnit1Hurt);
            parameter.PutShort("ed2", (short)enemyUnit2Dead);
            parameter.PutShort("eh2", (short)enemyUnit2Hurt);
            parameter.PutBool("enemyHeroDie", enemyHeroDie);
            parameter.PutShort("ed1NoDeathRate", (short)enemyUnit1DeadWithoutDeathRate);
            parameter.PutShort("ed2NoDeathRate", (short)enemyUnit2DeadWithoutDeathRate);

            // NVN adds force, map and foothold ids and the current streak, all as shorts.
            if (slgMode == (int)SlgManager.SlgMode.Network_NVN_Mode)
            {
                parameter.PutShort("foceId", (short)(SlgManager.PLAYER_FORCE_ID));
                parameter.PutShort("mapatlasId", (short)SlgManager.NVN_MAP_ATLARS);
                parameter.PutShort("warindexId", (short)SlgManager.NVN_MAP_WARINDEX);
                parameter.PutShort("fhid", (short)fhid);
                parameter.PutShort("winStreakTime", (short)UiNVNManager.Active.WinStreakTime);
            }

            parameter.PutShort("curSp", (short)curSp);
            parameter.PutShort("curHeroSp", (short)curHeroSp);
            parameter.PutFloat("enemyHeroLeftHpPercent", enemyHeroLeftHpPercent);

            // hurtUnitStates is indexed by armyId - 1 and has three slots, so armyId must be 1 to
            // 3. A PVE loss with hurt units is recorded. A loss in another mode leaves the
            // previous state in place.
            if (unit1Hurt + unit2Hurt > 0)
            {
                if (battleType > 0)
                {
                    hurtUnitStates[armyId - 1] = Global.HurtUnitState.Win;
                }
                else
                {
                    if (slgMode == (int)SlgManager.SlgMode.Network_PVE_Mode)
                    {
                        hurtUnitStates[armyId - 1] = Global.HurtUnitState.PveLose;
                    }
                }
            }

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Myself_Battle_End_Info, parameter);
        }
    }

    /// <summary>
    /// HandleCheckRaidPressOK calls this with the enemy's split into deaths and hurt. "lose"
    /// carries the player's win flag.
    /// </summary>
    public static void SendRaidEnemyBattleEndArmyInfo(int armyId, int unit1Dead, int unit1Hurt, int unit2Dead, int unit2Hurt, bool enemyLose)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendRaidEnemyBattleEndArmyInfo armyId:" + armyId);

            ISFSObject parameter = new SFSObject();
            parameter.PutByte("armyId", (byte)armyId);
            parameter.PutShort("d1", (short)unit1Dead);
            parameter.PutShort("d2", (short)unit2Dead);
            parameter.PutShort("h1", (short)unit1Hurt);
            parameter.PutShort("h2", (short)unit2Hurt);
            parameter.PutBool("lose", enemyLose);

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Raid_Enemy_Battle_End_Info, parameter);
        }
    }

    public static void SendUpdateArmyNode(int armyId, int nodeId)
    {
        if (smartFox != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                if (debug)
                    Debug.Log("SendUpdateArmyNode armyId:" + armyId + "NodeId:" + nodeId);

                ISFSObject parameter = new SFSObject();
                parameter.PutByte("armyId", (byte)armyId);
                parameter.PutByte("nodeId", (byte)nodeId);

                SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Update_NodeId, parameter);
            }
        }
    }

    //玩家侦查敌人
    public static void SendRaidSearch(string revengeUUID, int revengeDate)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendRaidSearch:");

            ISFSObject parameter = new SFSObject();

            //复仇
            if (!string.IsNullOrEmpty(revengeUUID))
            {
                parameter.PutUtfString("uuid", revengeUUID);
                parameter.PutInt("date", revengeDate);
            }
            else
            {
                // A normal search sends date 0 and no uuid.
                parameter.PutInt("date", 0);
            }

            // The client language goes with every search.
            parameter.PutInt("currLanguage", (int)Global.CurrLanguage);

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Raid_Search, parameter);
        }
    }


    //玩家选择攻打
    public static void SendRaidStart(bool isRevenge)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendRaidStart:");

            ISFSObject parameter = new SFSObject();
            parameter.PutBool("revenge", isRevenge);

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Raid_Start, parameter);

            // Marks the matching local history entry as revenged and removes it from the new list.
            // Only the first match by attacker and time is changed.
            if (isRevenge == true)
            {
                // Matched by the searched enemy's uuid and by the date UiRaidSearch stored for the
                // revenge.
                string revengeUUID = enemyPlayerInfo.GetUUID();
                foreach (RaidHistoryData data in RaidHistoryLogic.m_raidHistoryDatas.RaidHistoryDataList)
                {
                    if (data.attacker_uuid.Equals(revengeUUID) && data.raidTime == UiRaidSearch.revengeDate)
                    {
                        data.isrevenge = 1;
                        data.isnew = 0;
                        if (RaidHistoryLogic.m_newRaidHistoryDatas.RaidHistoryDataList.Contains(data))
                        {
                            RaidHistoryLogic.m_newRaidHistoryDatas.RaidHistoryDataList.Remove(data);
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The result goes as the int 1 or 0.
    /// </summary>
    public static void SendRaidEnd(bool isWin)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendRaidEnd:");

            ISFSObject parameter = new SFSObject();
            parameter.PutInt("type", isWin ? 1 : 0);

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Raid_End, parameter);
        }
    }

    public static void SendRaidCityLoot()
    {
        if (smartFox != null)
        {
            ISFSObject parameter = new SFSObject();

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_City_Loot, parameter);
        }
    }

    /// <summary>
    /// nodeId is already a byte. The other two values are cast.
    /// </summary>
    public static void SendRaidNodeLoot(byte nodeId, int type, int funidx)
    {
        if (smartFox != null)
        {
            ISFSObject parameter = new SFSObject();
            parameter.PutByte("fid", nodeId);
            parameter.PutByte("gainType", (byte)type);
            parameter.PutByte("funIndex", (byte)funidx);

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Node_Loot, parameter);
        }
    }

    public static void SendArmyInfoUpdate()
    {
    }

    /// <summary>
    /// Every value goes as an int, unlike the foothold senders, which use bytes.
    /// </summary>
    public static void SendGainDropOnce(int functionId, int fhid, int mapTemplateId, int modeId, int MapAtlarsId, int armyId)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendGainDropOnce:");

            ISFSObject parameter = new SFSObject();
            parameter.PutInt("fid", fhid);
            parameter.PutInt("funid", functionId);
            parameter.PutInt("temid", mapTemplateId);
            parameter.PutInt("mode", modeId);
            parameter.PutInt("atlarsId", MapAtlarsId);
            parameter.PutInt("armyId", armyId);

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Gain_Drop_Once, parameter);
        }
    }

    public static void SendCancelSearchResult()
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendCancelSearchResult:");

            ISFSObject parameter = new SFSObject();

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Cancel_Raid_Search, parameter);
        }
    }

    /// <summary>
    /// Both armies are serialized whole. HandleRaidBeginBattleOk later applies the server's copies.
    /// </summary>
    public static void SendRaidBeginBattle(NwSlgArmy myselfArmy, NwSlgArmy enemyArmy)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendRaidBeginAttack:");

            ISFSObject parameter = new SFSObject();
            parameter.PutSFSObject("myselfArmy", myselfArmy.ToSFSObject());
            parameter.PutSFSObject("enemyArmy", enemyArmy.ToSFSObject());

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Raid_Begin_Battle, parameter);
        }
    }

    /// <summary>
    /// Unit counts go as shorts. The hurt state for this army becomes Trap before the request
    /// leaves.
    /// </summary>
    public static void SendLoseArmy(int armyId, int fhid, int tableId, NwSlgArmy myselfArmy)
    {
        if (smartFox != null)
        {
            if (debug)
                Debug.Log("SendLoseArmy:");

            ISFSObject parameter = new SFSObject();
            parameter.PutInt("armyId", armyId);
            parameter.PutInt("fhid", fhid);
            parameter.PutInt("tableId", tableId);
            parameter.PutShort("u1c", (short)myselfArmy.m_unit_1.unitCount);
            parameter.PutShort("u2c", (short)myselfArmy.m_unit_2.unitCount);

            // Same armyId - 1 indexing. A trap loss always overwrites the state.
            hurtUnitStates[armyId - 1] = Global.HurtUnitState.Trap;

            SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Lose_Army, parameter);
        }
    }


    /// <summary>
    /// Does nothing while there is no client.
    /// </summary>
    public static void SendSfsMessage(string _message, ISFSObject _data, Room room = null)
    {
        if (smartFox != null)
        {
            smartFox.Send(new ExtensionRequest(_message, _data, room));

            // With the package recorder option on, each sent command and payload is also handed to
            // GarsaTroPackageRecorder.
            if (DebugController.Inst.garsatroDebug)
            {
                GarsaTroPackageRecorder.Instance.WritePackage(_message, _data);
            }
        }
    }

    /// <summary>
    /// Command-to-handler table for commands OnExtensionResponse does not handle itself.
    /// CreateSmart clears and refills it.
    /// </summary>
    private static Dictionary<string, HandleResponseDelegate> handlerResponse =
        new Dictionary<string, HandleResponseDelegate>();

    public delegate void DebugDelegate();
    /// <summary>
    /// Called every frame in the editor from Update. CreateSmart drops it.
    /// </summary>
    public static DebugDelegate debugDelegate;

    /// <summary>
    /// On success the login request that ConnectToLobbyServer stored is sent, and the idle and
    /// manual-logout flags are cleared for the new session. On failure, a manual login shows an
    /// error and rebuilds the client so the next attempt starts fresh. An auto login returns to the
    /// login scene.
    /// </summary>
    public void OnConnection(BaseEvent evt)
    {
        bool success = (bool)evt.Params["success"];
        string error = (string)evt.Params["errorMessage"];

        Debug.Log("On Connection callback got: " + success + " (error : <" + error + ">)");

        if (success)
        {
            // The login is sent first. Clearing the flags afterwards means an idle or manual flag
            // from the old session cannot change how a later loss of this one is shown.
            DoLoginOperator();
            isManualLogOut = false;
            isShowInputIdle = false;
        }
        else
        {
            // A manual login, or no global UI at all, shows the error and rebuilds the client. An
            // auto login goes back to the login scene.
            if (!UIGlobalManager.Active || !UIGlobalManager.Active.isAutoLogin)
            {
                ProcessLogErrorMessage(Global.GetString(1101));
                UIWaiting.HideWaiting(true);
                if (UiGameLogo.Active)
                {
                    UiGameLogo.Active.HideWaiting(true);
                }


                // The rebuild removes the failed client's listeners and state before the next
                // attempt.
                DestroySmart();
                CreateSmart();
            }
            else
            {
                ReturnToLoginScene();
            }
            // Both flags are cleared after either failure path, so the next attempt starts as a
            // manual login.
            UIGlobalManager.Active.isAutoLogin = false;
            UIGlobalManager.Active.isLoginElsewhere = false;
        }
    }

    /// <summary>
    /// A manual logout shows nothing. Otherwise an idle timeout shows the idle dialog and any other
    /// loss shows the reconnect dialog. No dialog is shown on the login scene.
    /// </summary>
    public void OnConnectionLost(BaseEvent evt)
    {
        Debug.Log("OnConnectionLost:" + evt + " - isManual:" + isManualLogOut + " - isInputIdle:" + isShowInputIdle);

        if (!isManualLogOut)
        {
            if (UnityEngine.Application.loadedLevelName != Global.LoginScene)
            {
                if (isShowInputIdle)
                {
                    UIGlobalManager.Active.CheckShowInputIdle();
                }
                else
                {
                    UIGlobalManager.Active.CheckShowReconnet();
                }

                // The flags are cleared only on the path that showed a dialog.
                isManualLogOut = false;
                isShowInputIdle = false;
            }
        }


    }
    /// <summary>
    /// Also destroys PurchaseManager. smartFox must not be null here. While listeners are attached,
    /// a connection-lost event follows.
    /// </summary>
    public static void Disconnect()
    {
        Debug.Log("Disconnect");
        smartFox.Disconnect();
        PurchaseManager.DestroySelf();
    }

    /// <summary>
    /// Rebuilds the connection object so the next login does not reuse listeners or state from the
    /// lost session.
    /// </summary>
    public void DestroyCurrentScene()
    {
        // Does nothing on the login scene or while a load toward it is pending.
        if (Application.loadedLevelName != Global.LoginScene
            && UiLoading.LOAD_SCENE_NAME != Global.LoginScene
            )
        {
            // The disconnect is recorded for analytics as a level failure and a raid end before
            // any state is cleared.
            AnalyticsManager.LevelFail("disconnected");
            SlgManager.LogEventRaidEnd("disconnected");

            DestroySmart();
            CreateSmart();

            // SLG state goes back to own-territory mode, and the explore-occupy id sets that
            // HandleCityFhOccupierChange fills are emptied.
            SlgManager.Clear(SlgManager.SlgMode.Network_Myself_Terr_Mode);
            SlgManager.ClearBattleMark();
            SlgManager.sentExploreOccupyFhId.Clear();
            SlgManager.receivedExploreOccupyFhId.Clear();
            UiUnlockMessage.ClearMsg();

            if (UIPopupMsgManager.Active)
            {
                UIPopupMsgManager.Active.Clear();
            }

            SoundManager.Active.StopBGM();

            if (UIManager.Active)
            {
                UIManager.Active.CloseAllUI();
            }
        }
    }

    public void ReturnToLoginSceneManual()
    {
        // Set before Disconnect so the connection-lost callback treats this as a manual logout.
        isManualLogOut = true;
        Disconnect();
        ReturnToLoginScene();
    }

    public void ReturnToLoginScene()
    {
        // Skipped while a load is already running or heading to the login scene, so repeated calls
        // load it only once.
        if (UnityEngine.Application.loadedLevelName != Global.LoadingScene
            && UiLoading.LOAD_SCENE_NAME != Global.LoginScene
            && !UiLoading.isLoadingUI)
        {

            SlgManager.ClearAttacker();
            DestroyCurrentScene();

            //清除掉所有已推送的消息
            if (PushNotificationManager.Active && PushNotificationManager.Active.pendingLocalNotification != null)
            {
                PushNotificationManager.Active.pendingLocalNotification.Clear();
            }

            GlobalFunction.LoadScene(Global.LoginScene, LoadingBGType.Normal);
        }
    }

    public void OnDebugMessage(BaseEvent evt)
    {
        string _message = (string)evt.Params["message"];
        Debug.Log("[SFS DEBUG] " + _message);
    }

    /// <summary>
    /// A missing "success" key counts as success. Success resets the heartbeat timer and hands over
    /// to UiGameLogo.
    /// </summary>
    public void OnLogin(BaseEvent evt)
    {
        if (evt.Params.ContainsKey("success")
            && (bool)evt.Params["success"] == false)
        {
            Debug.Log("Login error: " + (string)evt.Params["errorMessage"]);
        }
        else
        {
            ResetCheckConnectivityTime();
            UiGameLogo.ProcessLoginSuccess();
        }
    }

    /// <summary>
    /// Resets only the idle timer.
    /// </summary>
    public static void ResetCheckInpuitTime()
    {
        m_lastCheckInputTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Also re-arms the heartbeat, so a new one can go out after the next 10-second silence.
    /// </summary>
    public static void ResetCheckConnectivityTime()
    {
        m_lastCheckConnectivityTime = Time.realtimeSinceStartup;
        m_isSendCheckConnectivity = false;
    }

    /// <summary>
    /// Sets all three army hurt states back to None.
    /// </summary>
    public static void ResetVipHurtEffect()
    {
        for (int i = 0; i < hurtUnitStates.Length; i++)
        {
            hurtUnitStates[i] = Global.HurtUnitState.None;
        }
    }

    /// <summary>
    /// The server uses the login-error channel for several non-error outcomes as well: email check
    /// OK, security code, and the unbind results. Their fields are separated by '|'. An empty
    /// strLoginError means no alert is shown.
    /// </summary>
    public void OnLoginError(BaseEvent evt)
    {
        // The message is compared as text with enum names. Exact codes use ==, while codes that
        // carry '|' fields are found with Contains.
        string error = evt.Params["errorMessage"].ToString();
        string strLoginError = string.Empty;

        if (error == Global.LoginErrorCode.GENERIC_Error_UnKown.ToString())           //服务器未知错误
        {
            strLoginError = Global.GetString(565);//登录服务器出错，请稍后重试!
        }
        else if (error == Global.LoginErrorCode.Registe_Error_Email_Or_Password_Format.ToString())          //注册用邮箱或密码是错误的
        {
            strLoginError = Global.GetString(566);//注册信息错误‘～此Email无效或密码不正确!
            UIWaiting.HideWaiting(true);
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
        else if (error == Global.LoginErrorCode.Registe_Error_Email_Exist.ToString())           //注册用邮箱已经存在
        {
            strLoginError = Global.GetString(562);//该邮箱已创建，请重试!
            UIWaiting.HideWaiting(true);
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
        else if (error == Global.LoginErrorCode.Registe_Error_DB.ToString())           //用邮箱注册发生DB错误
        {
            strLoginError = Global.GetString(568);
            UIWaiting.HideWaiting(true);
        }
        else if (error == Global.LoginErrorCode.Login_Error_Email_Not_Exist.ToString() || error == Global.LoginErrorCode.FindPassword_Error_Email_not_Exist.ToString())        //登录或更改密码用邮箱不存在
        {
            strLoginError = Global.GetString(569);
            UIWaiting.HideWaiting(true);
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
        else if (error == Global.LoginErrorCode.Login_Error_Password_Not_Correct.ToString())        //登录密码不正确
        {
            strLoginError = Global.GetString(570);
            UIWaiting.HideWaiting(true);
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
        else if (error == Global.LoginErrorCode.FindPassword_Error_SendTo_Email.ToString())           //更改密码已发送到用户邮箱
        {
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HidePopup();
            }
            strLoginError = Global.GetString(571);
            UIWaiting.HideWaiting(true);
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
        else if (error.Contains(Global.LoginErrorCode.BeAttackedByOtherPlayer.ToString()))       //账号已经在另一个手机上登录
        {
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HidePopup();
            }
            var sArray = error.Split('|');
            // Fields 1 to 3 of the message fill the format string in the order 3, 1, 2. int.Parse
            // and the indexing assume the server always sends those fields.
            strLoginError = string.Format(Global.GetString(572), sArray[3], sArray[1], sArray[2]);
            UIWaiting.HideWaiting(true);
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
        else if (error.Contains(Global.LoginErrorCode.SecurityCode.ToString()))
        {
            var sArray = error.Split('|');
            strLoginError = string.Empty;
            if (UiGameLogo.Active)
            {
                // Field 1 is parsed as an int and shown as the security code. Leading zeros are
                // dropped.
                UiGameLogo.Active.ServerFindPasswordSecurityCode.text = int.Parse(sArray[1]).ToString();
            }
            UIWaiting.HideWaiting(true);
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
        else if (error == Global.LoginErrorCode.SafeCodeError.ToString())       //验证失败
        {
            strLoginError = Global.GetString(573);
            UIWaiting.HideWaiting(true);
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
        else if (error == Global.LoginErrorCode.Email_Login_Check_OK.ToString())       // 邮箱登录验证OK
        {
            // Success path: saves the email and password UiGameLogo last used and the email
            // platform. strLoginError stays empty, so no red alert follows.
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HidePopup();
            }
            strLoginError = string.Empty;
            if (UiGameLogo.Active)
            {
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                PlayerSetting.SavePlayerEmailAndPassword(UiGameLogo.LastLoginEmail, UiGameLogo.LastLoginPassword);
                PlayerSetting.SavePlayerSelectLoginPlatform(LoginPlatformSelect.Email);
                UiGameLogo.Active.HideWaiting(true);
                UiGameLogo.Active.RefreshServerName();
                UIWaiting.HideWaiting(true);
            }
            // Saved again outside the screen check, so the platform is stored even without the
            // login screen.
            PlayerSetting.SavePlayerSelectLoginPlatform(LoginPlatformSelect.Email);
        }
        else if (error.Contains("full"))                    //服务器人数满了
        {
            // Tested after the codes above and before the ban, unregister and session branches, so
            // a message containing "full" that none of the earlier tests matched stops here.
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HidePopup();
            }
            strLoginError = Global.GetString(21999);
        }
        else if (error.Contains(Global.LoginErrorCode.LoginBanedByGm.ToString()))       //玩家因为作弊被封了帐号
        {
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HidePopup();
            }
            var sArray = error.Split('|');
            // Field 1 is the ban length, field 3 is subtracted from it to get the time left, and
            // field 2 is the reason.
            var banDays = int.Parse(sArray[1]);
            // Example: fields 1 and 3 of 100 and 40 pass 60 to GetTimeStr.
            var leftBanTime = GlobalFunction.GetTimeStr(banDays - int.Parse(sArray[3]));
            var banReason = sArray[2];

            strLoginError = string.Format(Global.GetString(22120), leftBanTime, banReason);
        }
        else if (error.Contains(Global.LoginErrorCode.UnRegisterNaver.ToString()))       //解绑naver帐号返回结果
        {
            var sArray = error.Split('|');
            // 1 passes true and 0 passes false to the login screen's unregister handler. Other
            // values show nothing, but the overlay is still hidden.
            var returnResult = int.Parse(sArray[1]);

            if (returnResult == 0)
            {
                if (UiGameLogo.Active)
                {
                    UiGameLogo.Active.HandleNaverUnregisterResult(false);
                }
            }
            else if (returnResult == 1)
            {
                if (UiGameLogo.Active)
                {
                    UiGameLogo.Active.HandleNaverUnregisterResult(true);
                }
            }
            UIWaiting.HideWaiting(true);
        }
        else if (error.Contains(Global.LoginErrorCode.UnRegisterFacebook.ToString()))       //解绑facebook帐号返回结果
        {
            var sArray = error.Split('|');
            var returnResult = int.Parse(sArray[1]);

            if (returnResult == 0)
            {
                if (UiGameLogo.Active)
                {
                    UiGameLogo.Active.HandleFacebookUnregisterResult(false);
                }
            }
            else if (returnResult == 1)
            {
                if (UiGameLogo.Active)
                {
                    UiGameLogo.Active.HandleFacebookUnregisterResult(true);
                }
            }
            UIWaiting.HideWaiting(true);
        }
        else if (error.Contains(Global.LoginErrorCode.XiaoMiSessionError.ToString()))
        {
            var sArray = error.Split('|');
            // Only a first field other than "true" is logged. No alert is shown either way.
            if (sArray[0] != "true")
            {
                var errCode = sArray[1];
                Debug.Log("xiaomi error code:" + errCode + " and login again;");
            }
        }
        else
        {
            // Unknown codes show the server text unchanged.
            strLoginError = error;
        }

        // Shared tail: a branch that left a message shows it and hides both waiting overlays.
        if (strLoginError != string.Empty)
        {
            ProcessLogErrorMessage(strLoginError);
            UIWaiting.HideWaiting(true);
            if (UiGameLogo.Active)
            {
                UiGameLogo.Active.HideWaiting(true);
            }
        }
    }

    public void OnLogout(BaseEvent evt)
    {
        ReturnToLoginScene();
    }

    /// <summary>
    /// A failed UDP init shows the error and returns to the login scene.
    /// </summary>
    public void OnInitUdp(BaseEvent evt)
    {
        bool success = (bool)evt.Params["success"];
        string error = (string)evt.Params["error"];

        if (!success)
        {
            ProcessLogErrorMessage(error);
            ReturnToLoginScene();
        }
    }

    /// <summary>
    /// Every server reply counts as proof the connection is alive and resets the heartbeat.
    /// Commands not listed go to the handlers registered through RegisterResponseHandler.
    /// UIWaiting.OnMessage runs after the handler for every command.
    /// </summary>
    void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dt = (SFSObject)evt.Params["params"];

        // The reset comes before dispatch, so a reply counts as proof of life even if its handler
        // throws.
        ResetCheckConnectivityTime();

        // Commands handled in this class are compared by string one at a time. Any other command
        // falls through to HandleResponse at the end.
        if (cmd == GameMessageDefine.CMD_Lobby_S_C_Select_Terr)
        {
            HandleSelectTerr(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Goto_Terr)
        {
            HandleGotoTerr(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Error_Info)
        {
            HandleCmdErrorInfo(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Create_Terr_Ok)
        {
            HandleCreateTerrOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_City_Rebuild_Ok)
        {
            HandleRebuildOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Update_Player_Res)
        {
            HandleUpdatePlayerRes(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Update_PlayerInfo)
        {
            HandleUpdatePlayerInfo(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_City_Breakout_Ok)
        {
            HandleBuildBreakOut(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_City_LevelUp_Ok)
        {
            HandleBuildLevelUpOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_City_ChangeOperate_Ok)
        {
            HandleCityFhOperateChange(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_City_ChangePath_Ok)
        {
            HandleCityFhPathChange(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_City_ChangeOccupier_Ok)
        {
            HandleCityFhOccupierChange(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_City_AddFhExFun_Ok)
        {
            HandleAddBuildExFunOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_City_FhFun_Update)
        {
            HandleFhFunUpdate(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Raid_Check_BattlePress_OK)
        {
            HandleCheckRaidPressOK(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Build_CreateSysArmyOk)
        {
            HandleCreateSystemArmyOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Build_BattleEndAwardsOk)
        {
            HandleBattleEndAwardsOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Army_Troop_LevelUpOk)
        {
            HandleArmyTroopLevelUpOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Army_Troop_Skill_Update)
        {
            HandleArmyTroopSkillUpdate(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Army_Troop_TransferOk)
        {
            HandleArmyTroopTransferOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Army_Troop_Unlock)
        {
            HandleArmyTroopUnlock(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Army_Update)
        {
            HandleArmyUpdate(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Raid_Serach_OK)
        {
            HandleEnemyDataOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Enemy_Revenge)
        {
            HandleEnemyRevenge(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Raid_Node_Loot_OK)
        {
            HandleNodeLootOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Raid_City_Loot_OK)
        {
            HandleCityLootOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Raid_Begin_Battle_OK)
        {
            HandleRaidBeginBattleOk(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Raid_Start)
        {
            HandleRaidStart(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Raid_End)
        {
            HandleRaidEnd(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Battle_End_Update_Myself_Army_Num)
        {
            HandleBattleEndUpdateMyselfArmyNum(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Battle_End_Update_Enemy_Army_Num)
        {
            HandleBattelEndUpdateEnemyArmyNum(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Build_BattleEndAwardsFalse)
        {
            HanddleBattleEndAwardsFalse(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Build_BattleEndEmptyAwards)
        {
            HandleBattleEndEmptyAwards(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_NodeFun_Gain_Drop_Finshed)
        {
            HandleGainDropOnce(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_NodeFun_Lose_Army_Finshed)
        {
            HandleLoseArmy(dt);
        }
        else if (cmd == GameMessageDefine.CMD_Lobby_S_C_Army_Troop_SacristyCount_Update)
        {
            HandleArmyTroopSacristyCountUpdate(dt);
        }
        else
        {
            // Commands registered by the Network modules end up here.
            HandleResponse(cmd, dt);
        }

        UIWaiting.OnMessage(cmd);
    }

    void HandleResponse(string _cmd, ISFSObject _dt)
    {
        HandleResponseDelegate _handler;
        if (handlerResponse.TryGetValue(_cmd, out _handler))
        {
            _handler(_dt);
        }
        else
        {
            // Commands nobody has registered are logged and dropped.
            Debug.LogWarning(string.Format("{0} command not register", _cmd));
        }
    }

    /// <summary>
    /// Ignores the payload and loads the territory selection scene.
    /// </summary>
    void HandleSelectTerr(ISFSObject dt)
    {
        GlobalFunction.LoadScene(Global.SelectTerritoryScene, LoadingBGType.Normal);
    }

    /// <summary>
    /// Codes not listed leave the message empty, and nothing is shown.
    /// </summary>
    void HandleCmdErrorInfo(ISFSObject dt)
    {
        int id = dt.GetInt("id");
        string msg = string.Empty;
        switch (id)
        {
            case (int)Global.CmdErrorCode.ErrorCmd_SelectTerrainTable:
                msg = Global.GetString(382);       //数据服务器发生错误～
                break;
            case (int)Global.CmdErrorCode.ErrorCmd_SelectTerrainDB:
                msg = Global.GetString(383); //数据库处理发生错误!
                break;
            case (int)Global.CmdErrorCode.ErrorCmd_SelectHeroId:
                msg = Global.GetString(384);     //选择的英雄不合理~~
                break;
            case (int)Global.CmdErrorCode.No_Such_Cmd:
                msg = Global.GetString(386);
                break;
        }

        if (msg != string.Empty)
        {
            ProcessLogErrorMessage(msg);
        }
    }

    /// <summary>
    /// The create and goto replies both carry the full snapshot and differ only in the flag passed
    /// along.
    /// </summary>
    void HandleCreateTerrOk(ISFSObject dt)
    {
        ProcessInitDataFromServer(dt, true);
    }

    void HandleGotoTerr(ISFSObject dt)
    {
        ProcessInitDataFromServer(dt, false);
    }

    private void HandleRebuildOk(ISFSObject dt)
    {
        // Clears the flag that SendRebuildFoothold set.
        SlgManager.isBuilding = false;

        int fhid = dt.GetByte("fid");
        int buildId = dt.GetShort("bid");

        ISFSObject dataNewFh = dt.GetSFSObject("fhf");

        ISFSObject dataRes = dt.GetSFSObject("pRes");
        ISFSObject dataInfo = dt.GetSFSObject("pInfo");

        //关于军队的同样要更新
        if (dt.ContainsKey("armyTroop"))
        {
            NwArmyTroop troop = new NwArmyTroop();
            troop.FromSFSObject(dt.GetSFSObject("armyTroop"));
            playerArmyTroop.UpdateArmyTroop(troop);
        }

        // Hard-currency spending is logged when the build's table row has an IapCost.
        var buildtable = TableManager.GetBuildConsumptionByID(buildId);
        if (buildtable != null)
        {
            if (buildtable.IapCost > 0)
            {
                AnalyticsManager.HardCurrencyConsume("building", 1, buildtable.IapCost);
            }
        }

        // Resources and info are applied before the foothold change, so the screens refreshed
        // below see both.
        if (dataRes != null)
        {
            playerRes.FromSFSObject(dataRes);
        }

        if (dataInfo != null)
        {
            playerInfo.FromSFSObject(dataInfo);
        }

        // The city record and the live SLG map both get the new foothold function data.
        playerCity.UpdateFhBuild(fhid, buildId, dataNewFh);

        SlgManager.ProcessFootholdChange(fhid, buildId, dataNewFh);

        UpdatePlayerInfoUI();
        UpdatePlayerResUI();

        // The rebuild effect and the server reply can arrive in either order. Whichever comes
        // second resets the foothold function and clears the shared effect state. When the reply
        // comes first, it only sets rebuildServerConfirmed.
        if (UiSlgBuildManager.Active)
        {
            if (UiSlgBuildManager.Active.rebuildEffectFinished)
            {
                UiSlgBuildManager.Active.RebuildEffectOperate();

                // rebuildExParam must still be set here. It is cleared only after this reset.
                ClientFoothold factory = SlgGame.Active.FindFhWithID(UiSlgBuildManager.Active.rebuildExParam.fid);
                SlgManager.m_bfManager.ReSetFunction(factory.data);

                UiSlgBuildManager.Active.rebuildEffectFinished = false;
                UiSlgBuildManager.Active.rebuildEffectOperator = null;
                UiSlgBuildManager.Active.rebuildExParam = null;
                UiSlgBuildManager.Active.rebuildOperatorParam = null;
            }
            else
            {
                UiSlgBuildManager.Active.rebuildServerConfirmed = true;
            }
        }
    }

    /// <summary>
    /// Same effect handshake as HandleRebuildOk. Only resources are updated, not player info, and
    /// isBuilding is not touched.
    /// </summary>
    private void HandleBuildLevelUpOk(ISFSObject dt)
    {
        int fhid = dt.GetByte("fid");
        int buildId = dt.GetShort("bid");

        ISFSObject dataNewFh = dt.GetSFSObject("fhf");

        ISFSObject dataRes = dt.GetSFSObject("pRes");
        if (dataRes != null)
        {
            playerRes.FromSFSObject(dataRes);
        }
        playerCity.UpdateFhBuild(fhid, buildId, dataNewFh);

        SlgManager.ProcessFootholdChange(fhid, buildId, dataNewFh);

        if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
        {
            UiSlgManager.Active.ProcessLevelUpOK(fhid, buildId);
            UiSlgManager.Active.UpdateResInfo();
        }

        if (UiSlgBuildManager.Active)
        {
            if (UiSlgBuildManager.Active.rebuildEffectFinished)
            {
                UiSlgBuildManager.Active.RebuildEffectOperate();

                ClientFoothold factory = SlgGame.Active.FindFhWithID(UiSlgBuildManager.Active.rebuildExParam.fid);
                SlgManager.m_bfManager.ReSetFunction(factory.data);

                UiSlgBuildManager.Active.rebuildEffectFinished = false;
                UiSlgBuildManager.Active.rebuildEffectOperator = null;
                UiSlgBuildManager.Active.rebuildExParam = null;
                UiSlgBuildManager.Active.rebuildOperatorParam = null;
            }
            else
            {
                UiSlgBuildManager.Active.rebuildServerConfirmed = true;
            }
        }
    }

    /// <summary>
    /// No resource update. The own-territory screen is told through ProcessRebuildOK.
    /// </summary>
    private void HandleBuildBreakOut(ISFSObject dt)
    {
        int fhid = dt.GetByte("fid");
        int buildId = dt.GetShort("bid");

        ISFSObject dataNewFh = dt.GetSFSObject("fhf");
        playerCity.UpdateFhBuild(fhid, buildId, dataNewFh);

        SlgManager.ProcessFootholdChange(fhid, buildId, dataNewFh);

        if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
        {
            UiSlgManager.Active.ProcessRebuildOK(fhid, buildId);
            UiSlgManager.Active.UpdateResInfo();
        }
    }

    private void HandleUpdatePlayerRes(ISFSObject dt)
    {
        ISFSObject dataRes = dt.GetSFSObject("pRes");
        if (dataRes != null)
        {
            playerRes.FromSFSObject(dataRes);
            UpdatePlayerResUI();
        }
    }

    private void HandleUpdatePlayerInfo(ISFSObject dt)
    {
        ISFSObject dataInfo = dt.GetSFSObject("pInfo");
        if (dataInfo != null)
        {
            playerInfo.FromSFSObject(dataInfo);
            UpdatePlayerInfoUI();
        }
    }

    /// <summary>
    /// Sets the same flag on the live map foothold and on the city record. Either one may be
    /// missing.
    /// </summary>
    private void HandleCityFhOperateChange(ISFSObject dt)
    {
        int fhid = dt.GetByte("fid");
        bool active = dt.GetBool("b");

        NwFoothold factory = SlgManager.FindFhDataById(fhid);
        if (factory != null)
        {
            factory.m_operatActive = active;
        }

        NwFoothold occupy = playerCity.GetFootholdInfoById(fhid);
        if (occupy != null)
        {
            occupy.m_operatActive = active;
        }
    }

    /// <summary>
    /// Also shows or hides the path line while the battle game is running.
    /// </summary>
    private void HandleCityFhPathChange(ISFSObject dt)
    {
        int fhid = dt.GetByte("fid");
        bool active = dt.GetBool("b");

        NwFoothold factory = SlgManager.FindFhDataById(fhid);
        if (factory != null)
        {
            factory.m_pathActive = active;
            if (SlgGame.Active)
            {
                SlgGame.Active.LineShowOrHide(factory.m_id, active);
            }
        }

        NwFoothold occupy = playerCity.GetFootholdInfoById(fhid);
        if (occupy != null)
        {
            occupy.m_pathActive = active;
        }
    }

    private void HandleCityFhOccupierChange(ISFSObject dt)
    {
        int fhid = dt.GetByte("fid");
        int forceId = dt.GetByte("forceId");

        // Each foothold id is recorded only once.
        if (!SlgManager.receivedExploreOccupyFhId.Contains((byte)fhid))
        {
            SlgManager.receivedExploreOccupyFhId.Add((byte)fhid);
        }

        if (SlgMissionManager.Active)
        {
            SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_FOOTHOLD_OCCUPY, fhid);
        }

        NwFoothold occupy = playerCity.GetFootholdInfoById(fhid);
        if (occupy != null)
        {
            // Taking a foothold turns its operation and path on in the city record. The live map
            // copy gets only the new owner.
            occupy.m_currentOwnerType = (Global.FthOwnerType)forceId;

            occupy.m_operatActive = true;
            occupy.m_pathActive = true;
        }

        NwFoothold m_array = SlgManager.FindFhDataById(fhid);
        if (m_array != null)
        {
            m_array.m_currentOwnerType = (Global.FthOwnerType)forceId;
        }

        SlgGame.Active.CheckShowPortalEffect();
    }

    private void HandleAddBuildExFunOk(ISFSObject dt)
    {
        int fhid = dt.GetByte("fid");

        ISFSObject dataNewFh = dt.GetSFSObject("fhf");

        SlgManager.ProcessFootholdAddExFun(fhid, dataNewFh);
    }

    private void HandleFhFunUpdate(ISFSObject dt)
    {
        int fhid = dt.GetByte("fid");

        ISFSObject dataNewFh = dt.GetSFSObject("fhf");

        SlgManager.ProcessFootholdUpdateFun(fhid, dataNewFh);
        playerCity.UpdateFhFun(fhid, dataNewFh);
        if (dt.ContainsKey("pRes"))
        {
            playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
            UpdatePlayerResUI();
        }

        // resType is read on every update. Only a soldier resource schedules a push notification.
        PlayerRes.RES_TYPE resType = (PlayerRes.RES_TYPE)dt.GetInt("resType");
        if (resType == PlayerRes.RES_TYPE.SOLDIER)
        {
            if (PushNotificationManager.Active)
            {
                PushNotificationManager.Active.ScheduleResourceNotification(resType);
            }
        }
    }

    /// <summary>
    /// Tutorial entry point that reuses the normal reply handler.
    /// </summary>
    public void HandleNVNTutorialCreateSysArmyOk(ISFSObject dt)
    {
        HandleCreateSystemArmyOk(dt);
    }

    public void HandleCheckRaidPressOK(ISFSObject dt)
    {
        bool isOk_check = dt.GetBool("IsOk");
        // Cleared before the IsOk check so a rejected reply also releases the pending press check.
        SlgManager.isCheckRaidPress = false;
        if (isOk_check && SlgManager.IsInRaidMode())
        {
            bool battlePress = dt.GetBool("battlePress");
            bool skip = dt.GetBool("skip");
            int myselfArmyId = dt.GetInt("MySelfArmyID");
            int enemyArmyId = dt.GetInt("EnemyArmyID");

            // Both lookups use the player's force id, and the enemy side comes from the enemy army
            // table.
            NwSlgArmy m_meSlfArmy = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), myselfArmyId);
            NwSlgArmy m_beAttackerArmy = SlgManager.FindEnemyArmyDataById(SlgManager.GetMyForcesId(), enemyArmyId);
            m_meSlfArmy.m_isMyself = true;
            m_beAttackerArmy.m_isMyself = false;


            // Both flags start false and are set below only for a skipped or pressed battle.
            UiSlgBaseManager.Active.SkipBattle = false;
            UiSlgBaseManager.Active.CrashBattle = false;
            if (battlePress || skip)
            {
                int myselfDeadNum = dt.GetInt("myselfDead");
                int enemyDeadNum = dt.GetInt("enemyDead");
                bool playerIsWin = dt.GetBool("win");

                NwSlgArmy m_meArmy = m_meSlfArmy;
                // Splits the server's single death total across the two units in proportion to
                // their counts, then splits each share into real deaths and hurt by the unit's
                // death rate. Example: myselfDeadNum 10, unit counts 30 and 20, GetArmyNum 50 give
                // shares 6 and 4. Death rates 0.5 and 0.5 then give 3 and 2 real deaths, and 3 and
                // 2 hurt.
                float tempF1 = ((float)myselfDeadNum * m_meArmy.m_unit_1.unitCount) / (float)m_meArmy.GetArmyNum();
                float tempF2 = ((float)myselfDeadNum * m_meArmy.m_unit_2.unitCount) / (float)m_meArmy.GetArmyNum();
                float tempD1 = GlobalFunction.GetDeathRate(m_meArmy.m_unit_1.unitId, m_meArmy.m_newHero);
                float tempD2 = GlobalFunction.GetDeathRate(m_meArmy.m_unit_2.unitId, m_meArmy.m_newHero);

                int myselfUnit1RealDie = (int)(tempF1 * tempD1);
                int myselfUnit2RealDie = (int)(tempF2 * tempD2);
                int myselfRealDieNum = myselfUnit1RealDie + myselfUnit2RealDie;

                int myselfUnit1Hurt = (int)tempF1 - myselfUnit1RealDie;
                int myselfUnit2Hurt = (int)tempF2 - myselfUnit2RealDie;
                // The int casts truncate, so the parts can add up to one less than the server
                // total. Example: dead 7 with shares 4.2 and 2.8 gives 4 + 2 = 6. In that case one
                // extra hurt goes to the first unit that still has room. A shortfall of two or
                // more is left as it is.
                if (myselfUnit1RealDie + myselfUnit2RealDie + myselfUnit1Hurt + myselfUnit2Hurt + 1 == myselfDeadNum)
                {
                    if (m_meArmy.m_unit_1.unitCount > myselfUnit1RealDie + myselfUnit1Hurt)
                    {
                        myselfUnit1Hurt += 1;
                    }
                    else if (m_meArmy.m_unit_2.unitCount > myselfUnit2RealDie + myselfUnit2Hurt)
                    {
                        myselfUnit2Hurt += 1;
                    }
                }
                int myselfHurt = myselfUnit1Hurt + myselfUnit2Hurt;

                tempF1 = ((float)enemyDeadNum * m_beAttackerArmy.m_unit_1.unitCount) / (float)m_beAttackerArmy.GetArmyNum();
                tempF2 = ((float)enemyDeadNum * m_beAttackerArmy.m_unit_2.unitCount) / (float)m_beAttackerArmy.GetArmyNum();
                // Enemy death rates are also looked up with the player's own hero, not an enemy
                // hero.
                tempD1 = GlobalFunction.GetDeathRate(m_beAttackerArmy.m_unit_1.unitId, m_meArmy.m_newHero);
                tempD2 = GlobalFunction.GetDeathRate(m_beAttackerArmy.m_unit_2.unitId, m_meArmy.m_newHero);

                int enemyUnit1RealDie = (int)(tempF1 * tempD1);
                int enemyUnit2RealDie = (int)(tempF2 * tempD2);
                int enemyRealDieNum = enemyUnit1RealDie + enemyUnit2RealDie;

                int enemyUnit1Hurt = (int)tempF1 - enemyUnit1RealDie;
                int enemyUnit2Hurt = (int)tempF2 - enemyUnit2RealDie;
                if (enemyUnit1RealDie + enemyUnit2RealDie + enemyUnit1Hurt + enemyUnit2Hurt + 1 == enemyDeadNum)
                {
                    if (m_beAttackerArmy.m_unit_1.unitCount > enemyUnit1RealDie + enemyUnit1Hurt)
                    {
                        enemyUnit1Hurt += 1;
                    }
                    else if (m_beAttackerArmy.m_unit_2.unitCount > enemyUnit2RealDie + enemyUnit2Hurt)
                    {
                        enemyUnit2Hurt += 1;
                    }
                }
                int enemyHurt = enemyUnit1Hurt + enemyUnit2Hurt;

                if (SlgManager.IsInRaidMode())
                {
                    // Enemy kills are reported as the truncated shares (real deaths plus hurt),
                    // while the player's losses are reported as real deaths only.
                    SlgManager.AddKillLostStatistics(
                        (int)tempF1, (int)tempF2,
                        m_beAttackerArmy.m_unit_1.unitId, m_beAttackerArmy.m_unit_2.unitId,
                        myselfUnit1RealDie, myselfUnit2RealDie,
                        m_meArmy.m_unit_1.unitId, m_meArmy.m_unit_2.unitId, m_meSlfArmy.GetArmyId());

                    SlgManager.AddRaidArmyStatisticsAndChangeStatus(playerIsWin, m_meArmy, m_beAttackerArmy);
                    // Only in raid mode is the enemy's result sent back, split into real deaths
                    // and hurt per unit.
                    SendRaidEnemyBattleEndArmyInfo(m_beAttackerArmy.m_armyId, enemyUnit1RealDie, enemyUnit1Hurt, enemyUnit2RealDie, enemyUnit2Hurt, playerIsWin);
                }

                // SkipBattle is always true here. CrashBattle tells a battle press apart from a
                // plain skip.
                if (!battlePress)
                {
                    UiSlgBaseManager.Active.CrashBattle = false;
                    UiSlgBaseManager.Active.SkipBattle = true;
                }
                else
                {
                    UiSlgBaseManager.Active.CrashBattle = true;
                    UiSlgBaseManager.Active.SkipBattle = true;
                }
                SlgManager.Attacker = m_meSlfArmy;
                SlgManager.BeAttacker = m_beAttackerArmy;

                // The popup gets the split numbers, computes its stars and snapshots the army
                // status before the changes land.
                BattleResult go = UiSlgBaseManager.Active.InstantiateBriefCombatResult();
                if (go)
                {
                    go.m_isWin = playerIsWin;
                    go.m_timeOutTimer = DataTables.GameConst.BattleEndTimeOut;
                    go.m_myselfDead = myselfDeadNum;
                    go.m_myselfRealDead = myselfRealDieNum;
                    go.m_myselfRealDeadUnit1 = myselfUnit1RealDie;
                    go.m_myselfRealDeadUnit2 = myselfUnit2RealDie;
                    go.m_myselfUnit1Id = m_meArmy.m_unit_1.unitId;
                    go.m_myselfUnit2Id = m_meArmy.m_unit_2.unitId;
                    go.m_myselfHurt = myselfHurt;
                    go.m_enemyDead = enemyDeadNum;
                    go.m_enemyRealDead = enemyRealDieNum;
                    go.m_enemyHurt = enemyHurt;
                    go.CalcStar();
                    go.RecordOldArmyStatus();

                    //抓拍战报
                    HeroAttributeData heroData = TroopInfo.GetMyselfTroopData().heroData;

                    // These statics keep the brief-combat numbers so SendCatchBriefCombatResult
                    // can report them later, after the result screen.
                    CatchBriefCombat_FhID = m_meArmy.m_curFhId;
                    CatchBriefCombat_Star = go.Star;
                    CatchBriefCombat_EnemyDeadU1 = (int)tempF1;
                    CatchBriefCombat_EnemyDeadU2 = (int)tempF2;
                    CatchBriefCombat_ArmyId = m_meArmy.m_armyId;
                    CatchBriefCombat_SlgMode = (int)SlgManager.GetSlgMode();
                    CatchBriefCombat_MySelfDeadU1 = myselfUnit1RealDie;
                    CatchBriefCombat_MySelfHurtU1 = myselfUnit1Hurt;
                    CatchBriefCombat_MySelfDeadU2 = myselfUnit2RealDie;
                    CatchBriefCombat_MySelfHurtU2 = myselfUnit2Hurt;
                    CatchBriefCombat_EnemyRealDeadU1 = enemyUnit1RealDie;
                    CatchBriefCombat_EnemyRealDeadU2 = enemyUnit2RealDie;
                    // Enemy hurt here is taken from the untruncated share minus real deaths, so it
                    // does not include the one-unit correction above. Example: share 4.2, real 2
                    // gives 2.
                    CatchBriefCombat_EnemyHurtU1 = (int)(tempF1 - enemyUnit1RealDie);
                    CatchBriefCombat_EnemyHurtU2 = (int)(tempF2 - enemyUnit2RealDie);
                    CatchBriefCombat_CurSp = (int)heroData.CurSp;
                }
            }
            // Runs whenever the reply is OK and in raid mode, whether or not the battle was
            // skipped.
            SlgManager.ChangeToAttack(m_meSlfArmy, m_beAttackerArmy);
        }
        else
        {
        }
    }

    /// <summary>
    /// Handles the reply to SendCreateSystemArmyByBuild and the tutorial's faked reply. The
    /// "armyId" value is looked up among the player's own armies.
    /// </summary>
    public void HandleCreateSystemArmyOk(ISFSObject dt)
    {
        bool isOk_CreateSysyArmy = dt.GetBool("IsOk");

        int fId = dt.GetInt("fid");
        int funTableId = dt.GetInt("tableId");
        if (isOk_CreateSysyArmy)
        {
            if (SlgManager.IsInNVNMode())
            {
                bool isDummy = dt.ContainsKey("td_nvn_battleStartIsDummy");
                AnalyticsManager.LogEvent_Nvn_BattleStart(isDummy);
            }
            else if (SlgManager.IsInPvEMode())
            {
                int sortIndex = GlobalFunction.GetSortIndexViaAtlasId(SlgManager.PVE_ATLARS_ID);
                if (sortIndex > 0)
                {
                    AnalyticsManager.LogEvent_Pve_BattleStart(sortIndex);
                }
            }

            int enemyArmyId = dt.GetByte("armyId");
            ISFSObject EnemySFSObject = dt.GetSFSObject("enemyArmy");
            NwSlgArmy m_enemyArmyInfo = new NwSlgArmy();
            m_enemyArmyInfo.FromSFSObject(EnemySFSObject);

            ISFSObject MeSfsObject = dt.GetSFSObject("myselfArmy");
            NwSlgArmy m_MeArmy = new NwSlgArmy();
            m_MeArmy.FromSFSObject(MeSfsObject);

            // Own territory uses Forces_1. PVE and NVN use the player's force id on the current
            // map.
            Global.FthOwnerType forcesId = Global.FthOwnerType.Forces_1;
            if (SlgManager.IsInPvEMode() || SlgManager.IsInNVNMode())
            {
                forcesId = (Global.FthOwnerType)(SlgManager.PLAYER_FORCE_ID);
            }
            NwSlgArmy m_armyData = SlgManager.FindArmyDataById(forcesId, enemyArmyId);

            // The first tutorial battle has no server-side army, so the army sent in the message
            // is used directly.
            if (Tutorial.IsFirstBattle())
            {
                m_armyData = m_MeArmy;
            }

            if (m_armyData != null)
            {
                // Counts from the server's copy are applied to both the player record and the live
                // map before the battle starts.
                playerArmy.UpdateSingleArmyUnitCountAndHurtCount(m_MeArmy);
                SlgManager.UpdateSingleArmyUnitCountAndHurtCount(forcesId, m_MeArmy);

                if (UiSlgBaseManager.Active != null)
                {
                    UiSlgBaseManager.Active.SkipBattle = false;
                    UiSlgBaseManager.Active.CrashBattle = false;
                }
                SlgManager.Attacker = m_armyData;
                SlgManager.BeAttacker = m_enemyArmyInfo;

                bool skip = dt.GetBool("skip");
                bool battlePress = dt.GetBool("battlePress");
                // A battle is skipped only when the server says skip and the enemy has no boss. A
                // boss fight always plays out.
                if (skip && !m_enemyArmyInfo.HasBoss())
                {
                    int myselfDeadNum = dt.GetInt("myselfDead");
                    int enemyDeadNum = dt.GetInt("enemyDead");
                    bool playerIsWin = dt.GetBool("win");

                    NwSlgArmy m_meArmy = m_armyData;
                    // Same casualty split as in HandleCheckRaidPressOK. Example: myselfDeadNum 10
                    // with unit counts 30 and 20 and GetArmyNum 50 gives shares 6 and 4 before
                    // death rates apply.
                    float tempF1 = ((float)myselfDeadNum * m_meArmy.m_unit_1.unitCount) / (float)m_meArmy.GetArmyNum();
                    float tempF2 = ((float)myselfDeadNum * m_meArmy.m_unit_2.unitCount) / (float)m_meArmy.GetArmyNum();
                    float tempD1 = GlobalFunction.GetDeathRate(m_meArmy.m_unit_1.unitId, m_meArmy.m_newHero);
                    float tempD2 = GlobalFunction.GetDeathRate(m_meArmy.m_unit_2.unitId, m_meArmy.m_newHero);

                    int myselfUnit1RealDie = (int)(tempF1 * tempD1);
                    int myselfUnit2RealDie = (int)(tempF2 * tempD2);
                    int myselfRealDieNum = myselfUnit1RealDie + myselfUnit2RealDie;

                    int myselfUnit1Hurt = (int)tempF1 - myselfUnit1RealDie;
                    int myselfUnit2Hurt = (int)tempF2 - myselfUnit2RealDie;
                    // Puts back the single unit lost to truncation, on the first unit that has
                    // room.
                    if (myselfUnit1RealDie + myselfUnit2RealDie + myselfUnit1Hurt + myselfUnit2Hurt + 1 == myselfDeadNum)
                    {
                        if (m_meArmy.m_unit_1.unitCount > myselfUnit1RealDie + myselfUnit1Hurt)
                        {
                            myselfUnit1Hurt += 1;
                        }
                        else if (m_meArmy.m_unit_2.unitCount > myselfUnit2RealDie + myselfUnit2Hurt)
                        {
                            myselfUnit2Hurt += 1;
                        }
                    }
                    int myselfHurt = myselfUnit1Hurt + myselfUnit2Hurt;

                    tempF1 = ((float)enemyDeadNum * m_enemyArmyInfo.m_unit_1.unitCount) / (float)m_enemyArmyInfo.GetArmyNum();
                    tempF2 = ((float)enemyDeadNum * m_enemyArmyInfo.m_unit_2.unitCount) / (float)m_enemyArmyInfo.GetArmyNum();
                    tempD1 = GlobalFunction.GetDeathRate(m_enemyArmyInfo.m_unit_1.unitId, m_meArmy.m_newHero);
                    tempD2 = GlobalFunction.GetDeathRate(m_enemyArmyInfo.m_unit_2.unitId, m_meArmy.m_newHero);

                    int enemyUnit1RealDie = (int)(tempF1 * tempD1);
                    int enemyUnit2RealDie = (int)(tempF2 * tempD2);
                    int enemyRealDieNum = enemyUnit1RealDie + enemyUnit2RealDie;

                    int enemyUnit1Hurt = (int)tempF1 - enemyUnit1RealDie;
                    int enemyUnit2Hurt = (int)tempF2 - enemyUnit2RealDie;
                    if (enemyUnit1RealDie + enemyUnit2RealDie + enemyUnit1Hurt + enemyUnit2Hurt + 1 == enemyDeadNum)
                    {
                        if (m_enemyArmyInfo.m_unit_1.unitCount > enemyUnit1RealDie + enemyUnit1Hurt)
                        {
                            enemyUnit1Hurt += 1;
                        }
                        else if (m_enemyArmyInfo.m_unit_2.unitCount > enemyUnit2RealDie + enemyUnit2Hurt)
                        {
                            enemyUnit2Hurt += 1;
                        }
                    }
                    int enemyHurt = enemyUnit1Hurt + enemyUnit2Hurt;

                    // exploreBattleWin keeps the skipped result in PVE and own territory.
                    if (SlgManager.IsInPvEMode() || SlgManager.IsInSelfMode())
                    {
                        SlgManager.exploreBattleWin = playerIsWin;
                    }

                    if (SlgManager.IsInSelfMode() || SlgManager.IsInPvEMode() || SlgManager.IsInNVNMode())
                    {
                        if (UiSlgBaseManager.Active)
                        {
                            UiSlgBaseManager.Active.SkipBattle = true;
                            UiSlgBaseManager.Active.CrashBattle = battlePress;

                            BattleResult go = UiSlgBaseManager.Active.InstantiateBriefCombatResult();
                            if (go)
                            {
                                go.m_isWin = playerIsWin;
                                go.m_timeOutTimer = DataTables.GameConst.BattleEndTimeOut;
                                go.m_myselfDead = myselfDeadNum;
                                go.m_myselfRealDead = myselfRealDieNum;
                                go.m_myselfRealDeadUnit1 = myselfUnit1RealDie;
                                go.m_myselfRealDeadUnit2 = myselfUnit2RealDie;
                                go.m_myselfUnit1Id = m_meArmy.m_unit_1.unitId;
                                go.m_myselfUnit2Id = m_meArmy.m_unit_2.unitId;
                                go.m_myselfHurt = myselfHurt;
                                go.m_enemyDead = enemyDeadNum;
                                go.m_enemyRealDead = enemyRealDieNum;
                                go.m_enemyHurt = enemyHurt;
                                go.CalcStar();
                                go.RecordOldArmyStatus();

                                //抓拍战报
                                HeroAttributeData heroData = TroopInfo.GetMyselfTroopData().heroData;

                                CatchBriefCombat_FhID = m_meArmy.m_curFhId;
                                CatchBriefCombat_Star = go.Star;
                                CatchBriefCombat_EnemyDeadU1 = (int)tempF1;
                                CatchBriefCombat_EnemyDeadU2 = (int)tempF2;
                                CatchBriefCombat_ArmyId = m_meArmy.m_armyId;
                                CatchBriefCombat_SlgMode = (int)SlgManager.GetSlgMode();
                                CatchBriefCombat_MySelfDeadU1 = myselfUnit1RealDie;
                                CatchBriefCombat_MySelfHurtU1 = myselfUnit1Hurt;
                                CatchBriefCombat_MySelfDeadU2 = myselfUnit2RealDie;
                                CatchBriefCombat_MySelfHurtU2 = myselfUnit2Hurt;
                                CatchBriefCombat_EnemyRealDeadU1 = enemyUnit1RealDie;
                                CatchBriefCombat_EnemyRealDeadU2 = enemyUnit2RealDie;
                                CatchBriefCombat_EnemyHurtU1 = (int)(tempF1 - enemyUnit1RealDie);
                                CatchBriefCombat_EnemyHurtU2 = (int)(tempF2 - enemyUnit2RealDie);
                                CatchBriefCombat_CurSp = (int)heroData.CurSp;
                            }
                        }
                    }
                }

                // Marks the enemy army as built for this battle only.
                m_enemyArmyInfo.IsVirtualArmy = true;
                m_armyData.m_isMyself = true;
                m_armyData.m_heroSp = m_MeArmy.m_heroSp;
                // In the first tutorial battle the scene loads directly, and the map-function
                // event at the end is not fired.
                if (Tutorial.IsFirstBattle()) {
                    SlgManager.GotoBattleScene(SlgManager.Attacker.m_curFhId);
                    return;
                }
                else if (SlgManager.IsInNVNMode() || SlgManager.IsInSelfMode() || SlgManager.IsInPvEMode())
                {
                    SlgManager.ChangeToAttackShow(SlgManager.Attacker,
                        GlobalFunction.GetMainUnitIDInArmy(m_enemyArmyInfo),
                        m_enemyArmyInfo.GetArmyName());

                    // Starts combat with the server's enemy group id after the attack display is
                    // set up.
                    SlgManager.StartCombat(dt.GetInt("enemyGroupId"));
                }
            }

            // PVE battles are counted whenever creation succeeded, even if the player army was not
            // found.
            if (SlgManager.IsInPvEMode())
            {
                ClientGameRecodeLogic.AddPveBattle(SlgManager.PVE_ATLARS_ID);
            }
        }
        else
        {

        }

        // Fired whether creation succeeded or failed, so map listeners always get a result for fid
        // and tableId.
        MapFunParam param = new MapFunParam();
        param.result = isOk_CreateSysyArmy;
        param.fhid = fId;
        param.funTableId = funTableId;

        MapFunctionLisener.HandleResponse(MapFunctionLisener.CREATE_SYSY_ENEMY_EVENT, param);
    }

    public void HandleNVNTutorialBattleEndAwardsOk(ISFSObject dt)
    {
        HandleBattleEndAwardsOk(dt);
    }
    /// <summary>
    /// The four arrays are paired by index: resId[i] with resNum[i], and itemId[i] with itemNum[i].
    /// </summary>
    void HandleBattleEndAwardsOk(ISFSObject dt)
    {
        int[] resIds = dt.GetIntArray("resId");
        int[] resNumbers = dt.GetIntArray("resNum");
        int[] itemIds = dt.GetIntArray("itemId");
        int[] itemNumber = dt.GetIntArray("itemNum");
        List<EquipItem> equipList = new List<EquipItem>();
        bool skip = dt.GetBool("skip");
        bool isWin = dt.GetBool("win");
        if (dt.ContainsKey("pInfo"))
        {
            playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
            // A skipped battle updates the data but not the screens.
            if (!skip)
                UpdatePlayerInfoUI();
        }

        if (dt.ContainsKey("pRes"))
        {
            playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
            if (!skip)
            {
                UpdatePlayerResUI();
            }
        }

        if (dt.ContainsKey("pItem"))
        {
            PlayerItem.Inst.FromSFSObject(dt.GetSFSObject("pItem"));
        }

        if (dt.ContainsKey("gainEquipList"))
        {
            ISFSArray equipArr = dt.GetSFSArray("gainEquipList");
            for (int i = 0; i < equipArr.Size(); i++)
            {
                EquipItem equip = new EquipItem();
                equip.FromSFSObject(equipArr.GetSFSObject(i));
                equipList.Add(equip);
            }
        }

        // The result screen is filled only if it exists. The statistics below run either way.
        if (BattleResult.Active)
        {
            BattleResult.Active.ResourceIds = resIds;
            BattleResult.Active.ResourceNumbers = resNumbers;
            BattleResult.Active.ItemIds = itemIds;
            BattleResult.Active.ItemNumbers = itemNumber;
            BattleResult.Active.EquipItems = equipList;

            BattleResult.Active.HasReward = true;
        }

        if (SlgManager.IsInPvEMode())
        {
            ClientGameRecodeLogic.AddPlayerResUpdate(SlgManager.PVE_ATLARS_ID, resIds, resNumbers);
        }

        // Loot totals come from the result screen's arrays, which were just set to the same
        // values.
        if (SlgManager.IsInRaidMode() && BattleResult.Active)
        {
            SlgManager.AddLootStatistic(BattleResult.Active.ResourceIds, BattleResult.Active.ResourceNumbers);
        }

        //如果跳过战报
        if (skip)
        {
            // With a skipped battle, the attacker is told the brief result has arrived.
            SlgManager.Attacker.m_clientPlayer.BriefCombatResultArrive();

        }

        SlgManager.TryLogEventAfterReward(skip, resIds, resNumbers, itemIds, itemNumber, isWin);

        //更新战报数据
        if (SlgManager.IsInPvEMode())
        {
            SlgManager.ExploreResData exploreChangedData = SlgManager.GetExploreChangedData();

            //奖励的资源
            for (int i = 0; i < resIds.Length; i++)
            {
                // Every entry is added, including zero or negative amounts, unlike
                // HandleGainDropOnce, which skips those.
                exploreChangedData.AddRes((PlayerRes.RES_TYPE)resIds[i], resNumbers[i]);
            }
            //奖励的道具
            for (int i = 0; i < itemIds.Length; i++)
            {
                exploreChangedData.AddItem(itemIds[i], itemNumber[i]);
            }

            //奖励的装备
            foreach (var item in equipList)
            {
                exploreChangedData.AddEquip(item.equipUuid);
            }
        }

        SlgManager.LogEventAfterBattleEndAward(dt,resIds, resNumbers, equipList, isWin);
    }

    /// <summary>
    /// Marks the reward as failed on the result screen. Nothing else changes.
    /// </summary>
    void HanddleBattleEndAwardsFalse(ISFSObject dt)
    {
        if (BattleResult.Active)
        {
            BattleResult.Active.RewardFail = true;
        }
    }

    /// <summary>
    /// Empty arrays stand for no reward, so the logging calls get the same shape as for a real
    /// award.
    /// </summary>
    void HandleBattleEndEmptyAwards(ISFSObject dt)
    {
        bool skip = dt.GetBool("skip");
        bool isWin = dt.GetBool("win");

        int[] resIds = new int[0];
        int[] resNumbers = new int[0];
        int[] itemIds = new int[0];
        int[] itemNumber = new int[0];

        SlgManager.TryLogEventAfterReward(skip, resIds, resNumbers, itemIds, itemNumber, isWin);

        //如果跳过战报
        if (skip)
        {
            if (BattleResult.Active)
            {
                SlgManager.Attacker.m_clientPlayer.BriefCombatResultArrive();
            }
        }

        if (BattleResult.Active)
        {
            BattleResult.Active.HasReward = true;
        }

        SlgManager.LogEventAfterBattleEndAward(dt, resIds, resNumbers, null, isWin);
    }

    /// <summary>
    /// On success the drops are merged and passed to the result and extra-resource trackers. The
    /// map event fires either way.
    /// </summary>
    void HandleGainDropOnce(ISFSObject dt)
    {
        bool isOk_GainDropEventOnce = dt.GetBool("IsOk");
        int functionId = dt.GetInt("tableId");

        int fhId = dt.GetInt("fId");
        if (isOk_GainDropEventOnce)
        {
            int[] resIds = dt.GetIntArray("resId");
            int[] resNumbers = dt.GetIntArray("resNum");

            int[] itemIds = dt.GetIntArray("itemId");
            int[] itemNumber = dt.GetIntArray("itemNum");

            if (dt.ContainsKey("pInfo"))
            {
                playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
                if (SlgManager.IsInPvEMode() && UiPVEManager.Active)
                {
                    UiPVEManager.Active.UpdateInfoWithoutAnim();
                }
            }

            if (dt.ContainsKey("pRes"))
            {
                playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
                if (SlgManager.IsInPvEMode() && UiPVEManager.Active)
                {
                    UiPVEManager.Active.UpdateInfoWithoutAnim();
                }
            }

            SlgManager.ExploreResData exploreChangedData = SlgManager.GetExploreChangedData();

            // Merges repeated resource ids and drops amounts that are zero or negative. Example:
            // ids [1,1,2] with amounts [5,3,0] give {1: 8}.
            Dictionary<int, int> adds = new Dictionary<int, int>();
            for (int i = 0; i < resIds.Length; i++)
            {
                if (resNumbers[i] > 0)
                {
                    if (adds.ContainsKey(resIds[i]))
                    {
                        adds[resIds[i]] += resNumbers[i];
                    }
                    else
                    {
                        adds.Add(resIds[i], resNumbers[i]);
                    }

                    exploreChangedData.AddRes((PlayerRes.RES_TYPE)resIds[i], resNumbers[i]);
                }
            }

            Dictionary<int, int> itemAdds = new Dictionary<int, int>();
            for (int i = 0; i < itemIds.Length; i++)
            {
                if (itemNumber[i] > 0)
                {
                    if (itemAdds.ContainsKey(itemIds[i]))
                    {
                        itemAdds[itemIds[i]] += itemNumber[i];
                    }
                    else
                    {
                        itemAdds.Add(itemIds[i], itemNumber[i]);
                    }

                    exploreChangedData.AddItem(itemIds[i], itemNumber[i]);
                }
            }

            List<EquipItem> equipList = new List<EquipItem>();
            if (dt.ContainsKey("gainEquipList"))
            {
                ISFSArray equipArr = dt.GetSFSArray("gainEquipList");
                for (int i = 0; i < equipArr.Size(); i++)
                {
                    EquipItem equip = new EquipItem();
                    equip.FromSFSObject(equipArr.GetSFSObject(i));
                    equipList.Add(equip);

                    exploreChangedData.AddEquip(equip.equipUuid);
                }
            }

            // SetResultParam gets the merged totals, while the explore record got each positive
            // entry on its own.
            SlgManager.SetResultParam(adds, itemAdds, equipList);

            SlgManager.AddExtraRes(adds);

            if (SlgManager.IsInPvEMode())
            {
                ClientGameRecodeLogic.AddPveDrop(SlgManager.PVE_ATLARS_ID);
                // The PVE record gets the raw arrays, including zero and negative entries.
                ClientGameRecodeLogic.AddPlayerResUpdate(SlgManager.PVE_ATLARS_ID, resIds, resNumbers);
            }
        }
        else
        {
        }

        MapFunParam param = new MapFunParam();
        param.result = isOk_GainDropEventOnce;
        param.fhid = fhId;
        param.funTableId = functionId;

        MapFunctionLisener.HandleResponse(MapFunctionLisener.DROP_ONCE_EVENT, param);
    }

    void HandleLoseArmy(ISFSObject dt)
    {
        bool isOk = dt.GetBool("IsOk");
        int functionId = dt.GetInt("tableId");
        int fhId = dt.GetInt("fId");

        int lostNum = dt.GetInt("lostNum");
        MapFunParam param = new MapFunParam();
        param.result = isOk;
        param.fhid = fhId;
        param.funTableId = functionId;

        // Lost count and army id stay 0 unless the server reply carries the army.
        param.param_1 = 0;
        param.param_2 = 0;

        if (isOk)
        {
            if (dt.ContainsKey("army"))
            {
                ISFSObject army = dt.GetSFSObject("army");
                NwSlgArmy newArmy = new NwSlgArmy();
                newArmy.FromSFSObject(army);

                playerArmy.UpdateSingleArmyUnitCountAndHurtCount(newArmy);
                SlgManager.UpdateSingleArmyUnitCountAndHurtCount(SlgManager.GetMyForcesId(), newArmy);

                param.param_1 = lostNum;
                param.param_2 = newArmy.m_armyId;

                if (SlgManager.IsInPvEMode())
                {
                    ClientGameRecodeLogic.AddPveArmyDie(SlgManager.PVE_ATLARS_ID, lostNum);
                }

                // The trap hurt effect is delayed 2 seconds and plays only if the PVE screen is
                // still active then.
                Invoke("PlayVipHurtEffect", 2f);
            }
        }
        else
        {
        }

        MapFunctionLisener.HandleResponse(MapFunctionLisener.LOSE_ARMY_EVENT, param);
    }

    void PlayVipHurtEffect()
    {
        if (UiPVEManager.Active != null && UiPVEManager.Active.gameObject.activeInHierarchy)
        {
            UiPVEManager.Active.PlayTrapHurtEffect();
        }
    }

    void HandleNodeLootOk(ISFSObject dt)
    {
        ISFSObject dataRes = dt.GetSFSObject("pRes");
        if (dataRes != null)
        {
            playerRes.FromSFSObject(dataRes);
            UpdatePlayerResUI();
        }

        PlayerRes lootRes = new PlayerRes();
        dataRes = dt.GetSFSObject("raidRes");
        // gainSoulNum is read even when raidRes is missing, but it is added only when raidRes is
        // present.
        int gainsoulnum = dt.GetInt("gainSoulNum");
        if (dataRes != null)
        {
            lootRes.FromSFSObject(dataRes);

            //记录已霸占的城
            if (SlgManager.m_raidPendingFootholdIds.Count > 0)
            {
                // Pending footholds are handled first in, first out. Each loot reply that carries
                // raidRes moves one to the looted list.
                SlgManager.m_raidLootedFootholdIds.Add(SlgManager.m_raidPendingFootholdIds[0]);
                SlgManager.m_raidPendingFootholdIds.RemoveAt(0);
            }

            SlgManager.m_raidGainSoulNum += gainsoulnum;

            SlgManager.AddLootStatistic(lootRes);
        }
    }

    void HandleCityLootOk(ISFSObject dt)
    {
        ISFSObject dataRes = dt.GetSFSObject("pRes");
        if (dataRes != null)
        {
            playerRes.FromSFSObject(dataRes);
            UpdatePlayerResUI();
        }

        PlayerRes lootRes = new PlayerRes();
        dataRes = dt.GetSFSObject("raidRes");
        int gainsoulnum = dt.GetInt("gainSoulNum");
        if (dataRes != null)
        {
            lootRes.FromSFSObject(dataRes);

            //记录已霸占的城
            if (SlgManager.m_raidPendingFootholdIds.Count > 0)
            {
                SlgManager.m_raidLootedFootholdIds.Add(SlgManager.m_raidPendingFootholdIds[0]);
                SlgManager.m_raidPendingFootholdIds.RemoveAt(0);
            }

            SlgManager.m_raidGainSoulNum += gainsoulnum;

            // m_itemLoot is set only when raidRes came back.
            SlgManager.m_itemLoot = true;

            SlgManager.AddLootStatistic(lootRes);
        }

        // The city counts as looted even when the reply has no raidRes.
        SlgManager.m_cityLoot = true;
    }

    /// <summary>
    /// Gold is set to the server's total, not reduced by a cost computed here.
    /// </summary>
    void HandleArmyTroopLevelUpOk(ISFSObject dt)
    {
        bool isOk = dt.GetBool("isOK");
        if (isOk)
        {
            int goldNum = dt.GetInt("goldNum");

            playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, goldNum);
            UpdatePlayerResUI();

            ISFSObject obj = dt.GetSFSObject("commandSlot");
            // The "slotIndex" inside the commandSlot object picks which local slot is overwritten.
            CommandSlot slotData = playerCommandSlot.GetCommandSlotByIndex(obj.GetInt("slotIndex"));
            slotData.FromSFSObject(obj);

            if (UITrainControl.Active && UITrainControl.Active.gameObject.activeInHierarchy)
            {
                UITrainControl.Active.RefreshCurAnimBG();
            }
            if (UiOrder.Active)
            {
                UiOrder.Active.RefreshOrderList();
                UiOrder.Active.HideOrderSelect();
            }
            if (UiSlgManager.Active)
            {
                UiSlgManager.Active.RefreshOrderNum();
            }
            if (UIUnitGeneral.Active && UIUnitGeneral.Active.gameObject.activeInHierarchy)
            {
                VelbeRio.Table.Tab_UnitAttribute unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(slotData.id);
                UIUnitGeneral.Active.AddNewTrainning(unitAttribute.DBSaveId);
            }

            if (dt.ContainsKey("td_armyTroop_firstLevelUp"))
            {
                AnalyticsManager.LogEvent_ArmyTroop_LevelUp();
            }
        }
    }

    /// <summary>
    /// Replaces one troop and, when present, the whole army list. The first-skill-up key only sets
    /// the analytics flag.
    /// </summary>
    void HandleArmyTroopSkillUpdate(ISFSObject dt)
    {
        NwArmyTroop troop = new NwArmyTroop();
        troop.FromSFSObject(dt.GetSFSObject("armyTroop"));
        playerArmyTroop.UpdateArmyTroop(troop);

        if (dt.ContainsKey("playerArmy"))
        {
            playerArmy.FromSFSArray(dt.GetSFSArray("playerArmy"));
        }

        bool skillUpFirst = dt.ContainsKey("td_armyTroop_firstSkillUp");
        AnalyticsManager.LogEvent_ArmyTroop_SkillUp(skillUpFirst);
    }

    void HandleArmyTroopSacristyCountUpdate(ISFSObject dt)
    {
        ISFSArray source = dt.GetSFSArray("armytroops");
        PlayerItem.Inst.SacristyCountFromSFSObject(dt.GetSFSObject("sacristycount"));

        for (int i = 0; i < source.Size(); i++)
        {
            NwArmyTroop troop = new NwArmyTroop();
            ISFSObject obj = source.GetSFSObject(i);
            troop.FromSFSObject(obj);

            NwArmyTroop oldTroop = playerArmyTroop.GetArmyTroopById(troop.m_id);
            // The old troop has to be read before UpdateArmyTroop replaces it. That way a relic
            // count going from above 0 to 0 shows the broken popup once.
            if (oldTroop.itemSacristyCount > 0 && troop.itemSacristyCount == 0)
            {
                UIPopupMsgManager.AddRelicBroken(oldTroop.itemSacristyId, oldTroop.m_UnitAttributeid);
            }

            playerArmyTroop.UpdateArmyTroop(troop);

            if (UITrainControl.Active != null && UITrainControl.Active.gameObject.activeInHierarchy)
            {
                List<UITrainControl.TrainUnitData> dataList = UITrainControl.Active.GetAttributeDataList();
                foreach (UITrainControl.TrainUnitData data in dataList)
                {
                    // Every train-screen row that shares the relic id gets the new count.
                    if (data.itemSacristyId == troop.itemSacristyId)
                    {
                        data.itemSacristyCount = troop.itemSacristyCount;
                    }
                }
            }
        }
        if (UITrainControl.Active != null && UITrainControl.Active.gameObject.activeInHierarchy && DataManager.Active)
        {
            DataManager.Active.TriggerEvent(DataManager.DataEventType.TrainUnitChange);
        }
        if (UIUnitRelicCharge.Active != null && UIUnitRelicCharge.Active.gameObject.activeInHierarchy)
        {
            UIUnitRelicCharge.Active.ResetData();
        }
    }

    /// <summary>
    /// Experience is set to the server's total. Forces_1 army data is refreshed from playerArmy
    /// after the troop change.
    /// </summary>
    void HandleArmyTroopTransferOk(ISFSObject dt)
    {
        int expNum = dt.GetInt("expNum");

        NwArmyTroop armyTroop = new NwArmyTroop();
        armyTroop.FromSFSObject(dt.GetSFSObject("armyTroop"));

        playerArmyTroop.UpdateArmyTroop(armyTroop);
        SlgManager.UpdateArmyData(Global.FthOwnerType.Forces_1, playerArmy);
        playerRes.SetResNum(PlayerRes.RES_TYPE.EXP, expNum);

        UIUnitControl.Active.HandlerTransfer(armyTroop);
    }

    void HandleArmyTroopUnlock(ISFSObject dt)
    {
        // Takes a snapshot of the enabled troop ids before the list is replaced, so only troops
        // unlocked by this message trigger the unlock message.
        List<int> oldUnlockedTroopList = new List<int>();
        foreach (NwArmyTroop troop in playerArmyTroop.GetArmyTroopList())
        {
            if (troop.m_enable == 1)
            {
                oldUnlockedTroopList.Add((int)troop.m_id);
            }
        }

        playerArmyTroop.FromSFSArray(dt.GetSFSArray("armytroop"));

        foreach (NwArmyTroop troop in playerArmyTroop.GetArmyTroopList())
        {
            if (!oldUnlockedTroopList.Contains((int)troop.m_id) && troop.m_enable == 1)
            {
                UiUnlockMessage.Show(UiUnlockMessage.UnlockType.Troop, troop.m_UnitAttributeid.ToString());
            }
        }

        if (UIUnitGeneral.Active && UIUnitGeneral.Active.gameObject.activeInHierarchy)
        {
            UIUnitGeneral.Active.RefreshTroop();
        }
    }

    void HandleArmyUpdate(ISFSObject dt)
    {
        if (dt.ContainsKey("playerRes"))
        {
            playerRes.FromSFSObject(dt.GetSFSObject("playerRes"));
            UpdatePlayerResUI();
        }

        // In the first tutorial battle only the tutorial cache is updated. The return also skips
        // every screen refresh below.
        if (Tutorial.IsFirstBattle()) {
            Tutorial.playerArmyCache.FromSFSArray(dt.GetSFSArray("playerArmy"));
            return;
        }
        else
        {            
            playerArmy.FromSFSArray(dt.GetSFSArray("playerArmy"));
            if (SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
            {
                SlgManager.CheckIsHaveNewArmyInSelfMode();
                SlgManager.CheckIsArmyNeedChangeState();
                SlgManager.UpdateArmyData(SlgManager.GetMyForcesId(), playerArmy);
            }

            if (UITroopControl.Active)
            {
                UITroopControl.Active.RefreshUI();
                UITroopControl.Active.ShowAddArmyNumStar();
                DataManager.Active.TriggerEvent(DataManager.DataEventType.None);
                if (UITroopControl.Active.CheckIsHeroUpdate())
                {
                    if (SlgManager.IsInPvEMode() || SlgManager.IsInNVNMode())
                    {
                        UiSlgBaseManager.Active.RefreshHero();
                        UiSlgBaseManager.Active.InitHeroExp();
                    }
                }
            }

            if (SlgManager.IsInSelfMode() && PositionHero.Instance != null)
            {
                PositionHero.Instance.UpdateBarrackHero();
            }

            if (SlgManager.IsInRaidMode())
            {
                SlgManager.UpdateArmyData(SlgManager.GetMyForcesId(), playerArmy);
            }
        }
    
        //EXTRA ENEMY
        if (UIExtraEnemy.Active && UIExtraEnemy.Active.gameObject.activeInHierarchy)
        {
            UIExtraEnemy.Active.Refresh();
        }

        //ANCIENT TOWER
        if (UIAncientTower.Active && UIAncientTower.Active.gameObject.activeInHierarchy)
        {
            UIAncientTower.Active.RefreshAttackPanel();
        }

        if (UIBossRush.Active && UIBossRush.Active.gameObject.activeInHierarchy)
        {
            UIBossRush.Active.RefreshAttackPanel();
        }

        //全局界面的刷新
        if (UIHeroGeneral.Active && UIHeroGeneral.Active.gameObject.activeInHierarchy)
        {
            UIHeroGeneral.Active.Refresh();
        }
        if (UIUnitGeneral.Active && UIUnitGeneral.Active.gameObject.activeInHierarchy)
        {
            UIUnitGeneral.Active.RefreshTroopNoRepostion();
        }

        // Queues the batched army refresh for the next Update.
        UpdatePlayerArmyUI();

        //Hc 送的AB测试
        if(dt.ContainsKey("td_hc_firstChargeIntent"))
        {
            int chargeIntent = dt.GetInt("td_hc_firstChargeIntent");
            AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)chargeIntent);
        }
    }

    /// <summary>
    /// Applies the full login snapshot. The login time is set first, because the regeneration
    /// timers in Update do nothing while server time is below 50000. Keys read without ContainsKey
    /// must be present in the message, or their loaders get a null object.
    /// </summary>
    void ProcessInitDataFromServer(ISFSObject dt, bool isCreatePlayer)
    {
        UIWaiting.HideWaiting(true);

        long curTime = dt.GetLong("time");
        Global.SetLoginTime(curTime);
        serverActivityManager.FromSFSArray(dt.GetSFSArray("serverActivity"));
        playerInfo.FromSFSObject(dt.GetSFSObject("playerInfo"));
        playerRes.FromSFSObject(dt.GetSFSObject("playerRes"));
        playerCity.FromSFSArray(dt.GetSFSArray("playerCity"));
        playerArmyTroop.FromSFSArray(dt.GetSFSArray("playerArmyTroop"));
        playerGameRecode.FromSFSObject(dt.GetSFSObject("playerGameRecode"));
        playerPrivilege.FromSFSObject(dt.GetSFSObject("playerPrivilege"));

        playerMisc.FromSFSObject(dt.GetSFSObject("playerMisc"), true);
        ServerBindEmail = dt.GetUtfString("BindEmail");
        ServerBindEmailPassword = dt.GetUtfString("BindEmailPwd");
        playerBanInfo.FromSFSObject(dt.GetSFSObject("playerBanInfo"));
        playerGiftPackage.FromSFSArray(dt.GetSFSArray("playerGiftPackage"));
        playerCommandSlot.FromSFSArray(dt.GetSFSArray("playerCommandSlot"));
        playerHero.FromSFSArray(dt.GetSFSArray("playerHero"));
        if(dt.ContainsKey("playerLadder"))
            playerLadder.FromSFSObject(dt.GetSFSObject("playerLadder"));

        if (dt.ContainsKey("playerEquip"))
        {
            playerEquip.FromSFSObject(dt.GetSFSObject("playerEquip"));
        }

        playerAncientTower.FromSFSObject(dt.GetSFSObject("playerAncientTower"));

        //未传递玩家数据时，不刷新玩家信息
        if (dt.ContainsKey("playerPve"))
        {
            playerPveInfo.FromSfsArray(dt.GetSFSArray("playerPve"));
        }
        if (dt.ContainsKey("playerNvn"))
        {
            playerNvnInfo.FormSfsArray(dt.GetSFSArray("playerNvn"));
        }

        if (dt.ContainsKey("playerUnlock"))
        {
            playerUnlock.FromSFSObject(dt.GetSFSObject("playerUnlock"));
        }
        if (dt.ContainsKey("playerMission"))
        {
            NetworkMission.HandleMission(dt.GetSFSObject("playerMission"));
        }
        if (dt.ContainsKey("playerAchievement"))
        {
            AchievementLogic.HandleAchievement(dt.GetSFSObject("playerAchievement"));
        }
        if (dt.ContainsKey("playerMonthCard"))
        {
            playerMonthCard.FromSFSObject(dt.GetSFSObject("playerMonthCard"));
        }
        if (dt.ContainsKey("playerExtraEnemy"))
        {
            playerExtraEnemy.FormSfsArray(dt.GetSFSArray("playerExtraEnemy"));
        }
        if (dt.ContainsKey("playerDailySignIn"))
        {
            playerDailySignIn.FromSFSObject(dt.GetSFSObject("playerDailySignIn"));
        }
        if (dt.ContainsKey("playerGacha"))
        {
            playerGacha.FromSFSObject(dt.GetSFSObject("playerGacha"));
        }

        if(dt.ContainsKey("playerLadder"))
            playerLadder.FromSFSObject(dt.GetSFSObject("playerLadder"));

        // Online award data is marked stale and rebuilt from the new snapshot.
        UiSlgManager.needFreshOnlineAwardData = true;
        UiSlgManager.RefreshOnlineAwardData();

        //战报星星掉落的资源比例
        BattleResultStarData = dt.GetFloatArray("rsStarData");

        SlgManager.SetMySelfName(playerInfo.GetNickName());
        SlgManager.MySelfPlayerInfo = playerInfo;

        // Friend, raid history and game record logic start over for the new session.
        FriendLogic.Init();
        RaidHistoryLogic.Init();
        ClientGameRecodeLogic.Init();

        //读取跳过战斗信息
        PlayerSetting.LoadSkipBattle();
        SlgManager.lastLordLvl = playerInfo.GetLordLevel();

        //友盟统计相关
        string uuid = playerInfo.GetUUID();
        // Analytics get the account id, level and name, the server as "index_id", and whether an
        // email is saved locally.
        if (!string.IsNullOrEmpty(uuid))
        {
            AnalyticsManager.SetAccount(uuid);
        }
        AnalyticsManager.SetLevel(playerInfo.GetLordLevel());
        string name = playerInfo.GetNickName();
        if (!string.IsNullOrEmpty(name))
        {
            AnalyticsManager.SetAccountName(name);
        }
        string zoneIndex = string.Empty;
        string zoneId = string.Empty;
        PlayerSetting.LoadPlayerSelectServerId(ref zoneIndex, ref zoneId);
        AnalyticsManager.SetAccountServer(zoneIndex + "_" + zoneId);

        string email = string.Empty;
        string password = string.Empty;
        PlayerSetting.LoadPlayerEmailAndPassword(ref email, ref password);
        // The account type depends on the locally saved email, not on the server's bind email.
        if (string.IsNullOrEmpty(email))
        {
            AnalyticsManager.SetAccountType(AccountType.ANONYMOUS);
        }
        else
        {
            AnalyticsManager.SetAccountType(AccountType.REGISTERED);
        }

        if (PushNotificationManager.Active)
        {
            PushNotificationManager.Active.OnLogin();
            PushNotificationManager.Active.ScheduleNvnNotification();
        }

        // Debug settings can force a tutorial step, which is set before the tutorial checks below
        // read it.
        if (DebugController.Inst.tutorialTest && !DebugController.Inst.ignoreTutorial)
        {
            playerMisc.TutorialProgress = (Tutorial.TutorialStep)DebugController.Inst.tutorialStep;
        }

        if (UiGameLogo.Active)
        {
            UiGameLogo.Active.ReleaseMemory();
        }

        // The first tutorial battle keeps the server army in a cache and plays a local tutorial
        // army. The player army is filled from the server only on the other two paths.
        if(Tutorial.IsFirstBattle()) {
            Tutorial.playerArmyCache = new PlayerArmy();
            Tutorial.playerArmyCache.FromSFSArray(dt.GetSFSArray("playerArmy"));

            playerArmy.InitTutorialArmy(playerInfo.GetNickName(), Tutorial.playerArmyCache);

            SlgManager.SetSlgMode(SlgManager.SlgMode.Network_Myself_Terr_Mode);
            if (UIManager.Active == null) {
                GlobalFunction.InitUIManager(-1, SlgManager.GetSlgMode());
                UIManager.Active.InitUiForSlgMode();
            }
            Tutorial.BeginTutorialBattle();
        }
        else if (Tutorial.InLimitedFrozenScene())
        {
            // This path loads the territory scene without setting the SLG mode.
            playerArmy.FromSFSArray(dt.GetSFSArray("playerArmy"));

            int nSceneId = playerInfo.GetTemplateId();
            string sSceneName = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(nSceneId, WeatherUtil.DayOrNight.UnDefine);
            GlobalFunction.LoadScene(sSceneName, LoadingBGType.Normal);
        }
        else
        {
            playerArmy.FromSFSArray(dt.GetSFSArray("playerArmy"));

            //进入本人城池模式
            SlgManager.SetSlgMode(SlgManager.SlgMode.Network_Myself_Terr_Mode);

            int nSceneId = playerInfo.GetTemplateId();
            string sSceneName = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(nSceneId, WeatherUtil.DayOrNight.UnDefine);
            GlobalFunction.LoadScene(sSceneName, LoadingBGType.Normal);
        }

        UIChannelManager.Active.OnLogin();
        UIRemindManager.Active.OnLogin();
        playerCommandSlot.OnLogin();
        // Guild data is replaced with fresh objects, so a login never shows the previous account's
        // guild.
        serverGuildData = new ServerGuildData();
        playerGuild = new PlayerGuild();
        if (UIGuildManager.Active)
        {
            UIGuildManager.Active.ResetGuildInfo();
        }
        UIGuildManager.ClearBeInviteData();
        NetworkLogin.SendLoginInfo();

        GlobalFunction.activityLastCheckTime = 0;
        // Lets the server-stop warning in LateUpdate start again from the new session.
        LastStopServerLeftTime = 0;

        UIGlobalManager.SetInitPlayerArmyTotalPoint(playerArmy.GetArmyTotalPoint());

        //SDK LJ
        bool createPlayer = dt.GetBool("isCreatePlayer");
        if (createPlayer)
        {
            // int.Parse needs serverId to be numeric. It is set by ChangeServerIndex.
            SdkLjManager.Active.SetExtData(
                SdkLjManager.ExtData_IdCreateRole,
                SdkLjManager.Active.Uid,
                playerInfo.GetNickName(),
                playerInfo.GetLordLevel(),
                int.Parse(serverId),
                zoneName,
                playerInfo.GetHc(),
                playerPrivilege.GetCurrentEffectVipLevel(),
                SdkLjManager.ExtData_PartyName);
        }
        SdkLjManager.Active.SetExtData(
                SdkLjManager.ExtData_IdEnterServer,
                SdkLjManager.Active.Uid,
                playerInfo.GetNickName(),
                playerInfo.GetLordLevel(),
                int.Parse(serverId),
                zoneName,
                playerInfo.GetHc(),
                playerPrivilege.GetCurrentEffectVipLevel(),
                SdkLjManager.ExtData_PartyName);
    }

    public void HandleEnemyDataOk(ISFSObject dt)
    {
        bool resOk = dt.GetBool("isOk");
        bool revenge = dt.GetBool("revenge");
        Global.RevengeSearchResult searchResult = (Global.RevengeSearchResult)dt.GetInt("searchResult");
        SlgManager.m_tutorialDummy = dt.GetBool("tutorialDummy");

        if (resOk)
        {
            int gold = dt.GetInt("glod");
            playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, gold);
            UpdatePlayerResUI();

            enemyPlayerInfo.FromSFSObject(dt.GetSFSObject("enmeyInfo"));
            enemyPlayerCity.FromSFSArray(dt.GetSFSArray("enmeyCity"));
            // All enemy foothold paths are turned on for the raid map, whatever the stored values
            // were.
            enemyPlayerCity.EnableAllFootholdPath();
            enemyPlayerRes.FromSFSObject(dt.GetSFSObject("enmeyRes"));
            enemyPlayerArmy.FromSFSArray(dt.GetSFSArray("enmeyArmy"));
            enemyPlayerResLoot.FromSFSObject(dt.GetSFSObject("enmeyResFix"));
            enemyPlayerPrivilege.FromSFSObject(dt.GetSFSObject("enmeyPrivilege"));
            enemyIsDummy = dt.GetBool("isDummy");

            if (!enemyIsDummy)
            {
                enemyPlayerGuild.FromSFSObject(dt.GetSFSObject("enmeyPlayerGuild"));
                if (dt.ContainsKey("enmeyServerGuild"))
                    enemyServerGuildData.FromSFSObject(dt.GetSFSObject("enmeyServerGuild"));
            }
            // When no equipItem comes back, raidEquipItem is set to null, not left from the
            // previous search.
            if (dt.GetSFSObject("equipItem") != null)
            {
                raidEquipItem = new EquipItem();
                raidEquipItem.FromSFSObject(dt.GetSFSObject("equipItem"));
            }
            else
            {
                raidEquipItem = null;
            }

            int[] resFootholdIds = dt.GetIntArray("resfh");
            int todayRaidCount = dt.GetInt("todayRaidCount");
            int cityId = dt.GetInt("cityId");

            SlgManager.E_RaidEnemyCityFootholdId = cityId;
            // The original and current loot lists both start from the same resource foothold ids.
            SlgManager.InitRaidLootIds(SlgManager.m_raidLootOriginalFootholdIds, resFootholdIds);
            SlgManager.InitRaidLootIds(SlgManager.m_raidLootCurrentFootholdIds, resFootholdIds);
            // One loot target per resource foothold, plus one for the enemy city. Example: 4
            // footholds give 5.
            SlgManager.m_raidLootNum = resFootholdIds.Length + 1;
            SlgManager.m_raidTodayNum = todayRaidCount;

            if (UiRaidSearch.Active && UiRaidSearch.Active.gameObject.activeInHierarchy)
            {
                UiRaidSearch.Active.InvokeShowSearchResult(revenge);
            }
        }
        else
        {
            // A failed revenge search shows a dialog keyed by the reason. Reasons not listed leave
            // string id 0.
            if (revenge)
            {
                int strId = 0;
                switch (searchResult)
                {
                    case Global.RevengeSearchResult.Attacking:
                        strId = 616;
                        break;
                    case Global.RevengeSearchResult.NoEnemy:
                        strId = 2;
                        break;
                    case Global.RevengeSearchResult.NoGold:
                        strId = 3;
                        break;
                    case Global.RevengeSearchResult.Online:
                        strId = 614;
                        break;
                    case Global.RevengeSearchResult.Shield:
                        strId = 615;
                        break;
                }

                // The title is string 617. The body comes from the switch above.
                UIGlobalManager.Active.AddAndShowWarningDialog(Global.GetString(617), Global.GetString(strId), string.Empty, null, string.Empty, string.Empty, UIGlobalManager.WARNING_TYPE.NORMAL);
                if (UiRaidSearch.Active != null)
                {
                    UiRaidSearch.Active.CloseSearchUI();
                }
            }
            else
            {
                if (UiRaidSearch.Active && UiRaidSearch.Active.gameObject.activeInHierarchy)
                {
                    UiRaidSearch.Active.InvokeShowGetNothing();
                }
            }
        }
    }

    public void HandleEnemyRevenge(ISFSObject dt)
    {
        UIRemindManager.Active.AddTriggerRemind(RemindConditionType.BE_REVENGE);
    }

    public static float GetBattleResultRatio(int starLevel)
    {
        // Any index outside the array returns 0, including negative star levels. The array is
        // filled from "rsStarData" only in ProcessInitDataFromServer, so this method needs a
        // completed login first.
        if (starLevel >= 0 && starLevel < BattleResultStarData.Length)
        {
            return BattleResultStarData[starLevel];
        }
        else
        {
            return 0.0f;
        }
    }

    /// <summary>
    /// Server counts overwrite the local armies on both sides. Attacker and BeAttacker then point
    /// at the stored armies, not the message copies, before the battle scene loads.
    /// </summary>
    public void HandleRaidBeginBattleOk(ISFSObject dt)
    {
        ISFSObject enemyObj = dt.GetSFSObject("enemyArmy");
        NwSlgArmy enemyArmy = new NwSlgArmy();
        enemyArmy.FromSFSObject(enemyObj);

        ISFSObject myselfObj = dt.GetSFSObject("myselfArmy");
        NwSlgArmy myselfArmy = new NwSlgArmy();
        myselfArmy.FromSFSObject(myselfObj);

        if (playerArmy != null)
        {
            playerArmy.UpdateSingleArmyUnitCountAndHurtCount(myselfArmy);
            SlgManager.Attacker = playerArmy.GetArmy(myselfArmy.m_armyId);
            SlgManager.Attacker.m_heroSp = myselfArmy.m_heroSp; //赋值，因为客户端的sp手动刷新，但是并不会在这里修改
            SlgManager.Attacker.m_isMyself = true;
            SlgManager.UpdateSingleArmyUnitCountAndHurtCount(Global.FthOwnerType.Forces_1, myselfArmy);
        }
        if (enemyPlayerArmy != null)
        {
            enemyPlayerArmy.UpdateSingleArmyUnitCountAndHurtCount(enemyArmy);
            SlgManager.BeAttacker = enemyPlayerArmy.GetArmy(enemyArmy.m_armyId);
            SlgManager.BeAttacker.m_isMyself = false;
        }

        bool isDummy = dt.GetBool("isDummy");
        AnalyticsManager.LogEvent_Raid_BattleStart(isDummy);

        SlgManager.GotoBattleScene(myselfArmy.m_curFhId);
    }

    /// <summary>
    /// Only OK starts the raid. A command-point shortage or any other code shows an alert and
    /// reopens the base screen of the current map style.
    /// </summary>
    public void HandleRaidStart(ISFSObject dt)
    {
        int code = dt.GetInt("code");
        Global.RaidStartCode ret = (Global.RaidStartCode)code;

        switch (ret)
        {
            case Global.RaidStartCode.CommandPoint:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(270));
                if (SlgManager.IsNewCityMap())
                {
                    GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIBASE_SLG_BASE_NEW, true, true);
                }
                else
                {
                    GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIBASE_SLG_BASE, true, true);
                }
                break;
            case Global.RaidStartCode.OK:
                SlgManager.StartRaid();
                VelbeRio.Table.Tab_LordLvAttribute tab_LordLvAttribute = TableManager.GetLordLvAttributeByID(playerInfo.GetLordLevel());
                if (tab_LordLvAttribute != null)
                {
                    AnalyticsManager.LogEventCommandPoint("raid", tab_LordLvAttribute.CommandConsumeRaid);
                }

                bool firstActive = dt.ContainsKey("td_raid_firstActiveStart");
                AnalyticsManager.LogEvent_Raid_Start(firstActive);

                if (dt.ContainsKey("td_hc_firstChargeIntent")) //Hc 送的AB测试
                {
                    int chargeIntent = dt.GetInt("td_hc_firstChargeIntent");
                    AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)chargeIntent);
                }

                if(PushNotificationManager.Active) {
                    // Local notification 1 is cancelled once a raid starts.
                    PushNotificationManager.Active.CancelLocalNotification(1);
                }
                break;

            case Global.RaidStartCode.NoTarget:
            default:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(565));
                if (SlgManager.IsNewCityMap())
                {
                    GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIBASE_SLG_BASE_NEW, true, true);
                }
                else
                {
                    GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIBASE_SLG_BASE, true, true);
                }
                break;
        }
    }

    /// <summary>
    /// The result screen opens either way. A failed end first marks it as a timeout.
    /// </summary>
    public void HandleRaidEnd(ISFSObject dt)
    {
        bool ok = dt.GetBool("ok");
        if (ok)
        {
            UIManager.Active.SetUIActive((int)UIInfo.UIBASE_RAID_RESULT, true, true);
        }
        else
        {
            UiRaidResult.RaidReusltType = UiRaidResult.EndType.TimeOut;
            UIManager.Active.SetUIActive((int)UIInfo.UIBASE_RAID_RESULT, true, true);
        }
        SlgManager.IsInNewRaid = false;
        bool firstEnd = dt.ContainsKey("td_raid_firstActiveEnd");
        bool win = dt.GetBool("td_raid_win");
        // Loot is logged as 0 when the raid was lost.
        int gold = enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.GOLD);
        int metal = enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.METAL);
        if (!win)
        {
            gold = 0;
            metal = 0;
        }
        AnalyticsManager.LogEvent_Raid_End(firstEnd, win, gold, metal);
    }

    public void HandleBattleEndUpdateMyselfArmyNum(ISFSObject dt)
    {
        ISFSObject obj = dt.GetSFSObject("army");
        NwSlgArmy army = new NwSlgArmy();
        army.FromSFSObject(obj);

        // Logs how many units the battle cost before the army is overwritten. This must run before
        // UpdateSingleArmy. Example: count 100 before, then 80 alive and 5 hurt, logs 15.
        SlgManager.TryLogEventAfterArmyInfo(playerArmy.GetArmyCount(army.GetArmyId()) - (army.GetArmyNum() + army.GetHurtArmyNum()));
        
        if (playerArmy != null)
        {
            playerArmy.UpdateSingleArmyUnitCountAndHurtCount(army);
            playerArmy.UpdateSingleArmyHeroSpLeadership(army);
            playerArmy.UpdateSingleArmyUnitSacristyCount(army);
        }

        SlgManager.UpdateSingleArmyHeroSpLeadership(SlgManager.GetMyForcesId(), army);
        SlgManager.UpdateSingleArmyUnitCountAndHurtCount(SlgManager.GetMyForcesId(), army);

        SlgManager.UpdateSingleArmyUnitSacristyCount(SlgManager.GetMyForcesId(), army);

    }
    /// <summary>
    /// The enemy record is always updated. The live map is updated only during a raid, under
    /// Forces_1.
    /// </summary>
    public void HandleBattelEndUpdateEnemyArmyNum(ISFSObject dt)
    {
        ISFSObject obj = dt.GetSFSObject("army");
        NwSlgArmy army = new NwSlgArmy();
        army.FromSFSObject(obj);

        if (enemyPlayerArmy != null)
        {
            enemyPlayerArmy.UpdateSingleArmyUnitCountAndHurtCount(army);
        }

        if (SlgManager.IsInRaidMode())
        {
            SlgManager.UpdateSingleArmyUnitCountAndHurtCount(Global.FthOwnerType.Forces_1, army);
        }
    }

    /// <summary>
    /// Refreshes each resource display that is open. Every screen is tested for existence, most
    /// also for being active, and several only in a given SLG mode.
    /// </summary>
    public static void UpdatePlayerResUI()
    {
        if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
        {
            UiSlgManager.Active.ProcessUpdateResInfo();
        }

        if (SlgManager.IsInPvEMode() && UiPVEManager.Active)
        {
            UiPVEManager.Active.ProcessUpdateResInfo();
        }

        if (SlgManager.IsInNVNMode() && UiNVNManager.Active)
        {
            UiNVNManager.Active.ProcessUpdateResInfo();
        }

        if (SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
        {
            if (UITroopControl.Active && UITroopControl.Active.gameObject.activeInHierarchy)
            {
                UITroopControl.Active.RefreshUI();
            }
        }

        //UI界面刷新
        if (SlgManager.IsInSelfMode() && UiSlgBuildManager.Active && UiSlgBuildManager.Active.gameObject.activeInHierarchy)
        {
            UiSlgBuildManager.Active.RefreshUI(false);
        }

        if (SlgManager.IsInSelfMode() && UiRaidSearch.Active && UiRaidSearch.Active.gameObject.activeInHierarchy)
        {
            UiRaidSearch.Active.RefreshResUI();
        }

        if (UiShop.Active && UiShop.Active.gameObject.activeInHierarchy)
        {
            UiShop.Active.RefeshPackagePanel();
        }

        if (SlgManager.IsInSelfMode() && UITrainControl.Active && UITrainControl.Active.gameObject.activeInHierarchy)
        {
            UITrainControl.Active.RefreshPreviewAndTrain();
            UITrainControl.Active.RefreshResInfo();
        }
        if (SlgManager.IsInSelfMode() && UITrainControl.Active && UITrainControl.Active.gameObject.activeInHierarchy)
        {
            UITrainControl.Active.RefreshUnitChange();
        }

        if (UIGlobalManager.Active)
        {
            UIGlobalManager.Active.RefreshMyHC();
        }

        if (UIGuildManager.Active && UIGuildManager.Active.gameObject.activeInHierarchy)
        {
            UIGuildManager.Active.RefshUi();
        }

        if (UIUnitSkillControl.Active && UIUnitSkillControl.Active.gameObject.activeInHierarchy)
        {
            UIUnitSkillControl.Active.RefreshResOnly();
        }

        if (UiBuildingUpgrade.Active)
        {
            UiBuildingUpgrade.Active.RefreshUpgrade();
        }
        
        if (UIAssistantSkill.Active && UIAssistantSkill.Active.gameObject.activeInHierarchy)
        {
            UIAssistantSkill.Active.RefshAssitantWhenHcExchangeOk();
        }

        if (UIEquipment.Active && UIEquipment.Active.gameObject.activeInHierarchy)
        {
            UIEquipment.Active.RefreshResOnly();
            UIEquipment.Active.RefreshEquipBag();
        }

        if (UIItemShop.Active && UIItemShop.Active.gameObject.activeInHierarchy)
        {
            UIItemShop.Active.RefeshUI();
        }

        if (UIHeroLimitAttribute.Active && UIHeroLimitAttribute.Active.gameObject.activeInHierarchy)
        {
            UIHeroLimitAttribute.Active.RefeshUIWhenResOrItemChange();
        }

        if(UIChestGacha.Active && UIChestGacha.Active.gameObject.activeInHierarchy)
        {
            UIChestGacha.Active.RefreshResAndLabel();
        }

        if (UiDailySignIn.Active && UiDailySignIn.Active.gameObject.activeInHierarchy)
        {
            UiDailySignIn.Active.RefreshVipTipInfo();
        }

        if (UIBossRush.Active && UIBossRush.Active.gameObject.activeInHierarchy)
        {
            UIBossRush.Active.RefreshCommandPoint();
        }
    }

    /// <summary>
    /// Same pattern as UpdatePlayerResUI for player info: each screen is refreshed only if present,
    /// and several only in own territory.
    /// </summary>
    public static void UpdatePlayerInfoUI()
    {
        if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
        {
            UiSlgManager.Active.ProcessUpdatePlayerInfo();
        }

        if (SlgManager.IsInPvEMode() && UiPVEManager.Active)
        {
            UiPVEManager.Active.ProcessUpdatePlayerInfo();
        }

        if (SlgManager.IsInNVNMode() && UiNVNManager.Active)
        {
            UiNVNManager.Active.ProcessUpdatePlayerInfo();
        }

        if (SlgManager.IsInSelfMode() && UITrainControl.Active && UITrainControl.Active.gameObject.activeInHierarchy)
        {
            UITrainControl.Active.RefreshPreviewAndTrain();
            UITrainControl.Active.RefreshResInfo();
        }


        if (SlgManager.IsInSelfMode() && UINVNMessageManager.Active && UINVNMessageManager.Active.gameObject.activeInHierarchy)
        {
            UINVNMessageManager.Active.RefreshUI(false);
        }
        if (SlgManager.IsInSelfMode() && UINVNInfoManager.Active && UINVNInfoManager.Active.gameObject.activeInHierarchy)
        {
            UINVNInfoManager.Active.RefreshUI(false);
        }

        if (UIGlobalManager.Active)
        {
            UIGlobalManager.Active.RefreshMyHC();
        }

        if (UiOrder.Active && UiOrder.Active.gameObject.activeInHierarchy)
        {
            UiOrder.Active.RefreshTerritoryList();
        }

        if (UIAncientTower.Active && UIAncientTower.Active.gameObject.activeInHierarchy)
        {
            UIAncientTower.Active.RefreshCommandPoint();
        }
    }

    public static void UpdateSlgPrivilegeUI()
    {
        if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
        {
            UiSlgManager.Active.InitPrivilegeUIData();
        }
    }

    /// <summary>
    /// Only sets a flag. CheckPlayerArmyUI does the work once in the next Update, so several army
    /// updates in a frame cause a single refresh.
    /// </summary>
    public static void UpdatePlayerArmyUI()
    {
        m_armyUiUpdateFlag = true;
    }

    /// <summary>
    /// Set by UpdatePlayerArmyUI and consumed by CheckPlayerArmyUI.
    /// </summary>
    public static bool m_armyUiUpdateFlag = false;
    /// <summary>
    /// The flag is cleared before the refresh, so a refresh that asks for another update gets it in
    /// the next frame.
    /// </summary>
    public static void CheckPlayerArmyUI()
    {
        if (m_armyUiUpdateFlag)
        {
            m_armyUiUpdateFlag = false;

            if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
            {
                UiSlgManager.Active.ShowArmyUi();
            }

            if (SlgManager.IsInPvEMode() && UiPVEManager.Active)
            {
                UiPVEManager.Active.ShowArmyUi();
            }

            if (SlgManager.IsInNVNMode() && UiNVNManager.Active)
            {
                UiNVNManager.Active.ShowArmyUi();
            }

            SlgManager.UpdateArmyMesh();
        }
    }

    /// <summary>
    /// Brief-combat numbers stored when a skipped or pressed result popup is built.
    /// SendCatchBriefCombatResult sends them, and each new result overwrites them.
    /// </summary>
    private static int CatchBriefCombat_FhID = 0;
    private static int CatchBriefCombat_Star = 0;
    private static int CatchBriefCombat_EnemyDeadU1 = 0;
    private static int CatchBriefCombat_EnemyDeadU2 = 0;
    private static bool CatchBriefCombat_EnemyHeroIsDie = false;
    private static int CatchBriefCombat_ArmyId = 0;
    private static int CatchBriefCombat_SlgMode = 0;
    private static int CatchBriefCombat_MySelfDeadU1 = 0;
    private static int CatchBriefCombat_MySelfHurtU1 = 0;
    private static int CatchBriefCombat_MySelfDeadU2 = 0;
    private static int CatchBriefCombat_MySelfHurtU2 = 0;
    private static int CatchBriefCombat_EnemyRealDeadU1 = 0;
    private static int CatchBriefCombat_EnemyRealDeadU2 = 0;
    private static int CatchBriefCombat_EnemyHurtU1 = 0;
    private static int CatchBriefCombat_EnemyHurtU2 = 0;
    private static int CatchBriefCombat_CurSp = 0;

    public static void SendCatchBriefCombatResult()
    {
        if (!NVNTutorial.IsInNvNTutorialScene())
        {
            // Replays the stored brief-combat numbers as if the battle had been fought. The star
            // count goes in as the battle-end type. The enemy-hero-dead flag is false, and the
            // second flag to SendBattleEndAwards is passed as true. The NVN tutorial scene sends
            // nothing.
            SendBattleEndAwards(CatchBriefCombat_FhID, CatchBriefCombat_Star, true,
                CatchBriefCombat_EnemyDeadU1, CatchBriefCombat_EnemyDeadU2, CatchBriefCombat_EnemyHeroIsDie, true);
            // Enemy real deaths are also passed as the "without death rate" counts.
            SendMyselfBattleEndArmyInfo(CatchBriefCombat_ArmyId, CatchBriefCombat_Star,
                SlgManager.IsInNewRaid ? (int)SlgManager.SlgMode.Network_Attack_Terr_Mode : CatchBriefCombat_SlgMode,
                CatchBriefCombat_MySelfDeadU1, CatchBriefCombat_MySelfHurtU1, CatchBriefCombat_MySelfDeadU2, CatchBriefCombat_MySelfHurtU2,
                CatchBriefCombat_EnemyRealDeadU1, CatchBriefCombat_EnemyHurtU1, CatchBriefCombat_EnemyRealDeadU2, CatchBriefCombat_EnemyHurtU2,
                CatchBriefCombat_FhID, CatchBriefCombat_CurSp, 0.0f, false, false, 0,
                CatchBriefCombat_EnemyRealDeadU1, CatchBriefCombat_EnemyRealDeadU2);
        }
    }

    /// <summary>
    /// Going back to the login scene lets the achievement and remind screens treat their next data
    /// as a first load.
    /// </summary>
    void OnLevelWasLoaded(int _level)
    {
        if (UnityEngine.Application.loadedLevelName == Global.LoginScene)
        {
            UIPlayerAchievementReminder.firstProcess = true;
            UIPlayerAchievementReminder.lastAchievementDictionary.Clear();
            UIRemindManager.firstProcess = true;
        }
    }

    public delegate void AfterRepositionGrid();
    /// <summary>
    /// Waits one fixed update so the grid's children exist before Reposition. A grid that was
    /// destroyed or hidden in the meantime is left alone.
    /// </summary>
    public IEnumerator RepositionGrid(UIGrid grid, AfterRepositionGrid afterRepositionGrid = null)
    {
        yield return new WaitForFixedUpdate();

        if (grid != null && grid.gameObject != null && grid.gameObject.activeInHierarchy)
        {
            grid.Reposition();
            if (afterRepositionGrid != null)
            {
                afterRepositionGrid();
            }
        }
    }

    /// <summary>
    /// Shows the new-gift tips half a second later. Invoke needs the method name as a string, so
    /// ShowNewGiftTips must keep its name.
    /// </summary>
    public void InvkeShowNewGiftTips()
    {
        Invoke("ShowNewGiftTips", 0.5f);
    }

    public void ShowNewGiftTips()
    {
        NetworkGift.ShowNewGiftTips();
    }

    /// <summary>
    /// Shows the VIP unlock message only when the level rises.
    /// </summary>
    public static void PlayerVipLvChange(int lastLv, int curLv)
    {
        if (curLv > lastLv)
            UiUnlockMessage.Show(UiUnlockMessage.UnlockType.Vip, GlobalFunction.GetVipLevelStr(curLv));
    }

    /// <summary>
    /// No separator is used. Example: "A" and "3" give "A3".
    /// </summary>
    public static string ServerUniqueIdentifier()
    {
        return LobbyNetworkManager.zoneDesc + LobbyNetworkManager.serverId;
    }
}
