/*
 * Stores the player's preferences, login credentials, per-player UI flags and pending purchase
 * orders in Unity PlayerPrefs through static save and load pairs that share string keys.
 * Device-wide settings and account data use fixed keys. Per-player data adds the string from
 * PlayerSettingPrefix, which joins the player's UUID with the recorded game start time, so those
 * calls only find the right values once the lobby player info and game record are filled. Several
 * loaders pass the stored string straight to another object's ReadFromString-style parser, and
 * several savers refresh whichever reminder or list UI is active so badges follow the new value.
 * Order lists are kept as one '|'-joined string that the append and remove methods rewrite in
 * place.
 */
using UnityEngine;

/// <summary>
/// The class has no fields, so every value lives only in PlayerPrefs and each Load call reads it
/// fresh from there.
/// </summary>
public class PlayerSetting
{
    public static void SaveAgreements(bool done)
	{
		PlayerPrefs.SetInt ("Agreements", done ? 1 : 0);
	}

	/// <summary>
	/// Booleans are stored as the int 1 or 0, and only 1 counts as true, so a missing key (default
	/// 0) reads as not agreed.
	/// </summary>
	public static bool LoadAgreements()
	{
		return PlayerPrefs.GetInt ("Agreements", 0) == 1;
	}

	public static void SaveMusicConfig(bool on)
	{
		PlayerPrefs.SetInt ("MusicConfig", on ? 1 : 0);
	}
	
	/// <summary>
	/// The default is 1, so music reads as on until SaveMusicConfig(false) has been called at least
	/// once.
	/// </summary>
	public static bool LoadMusicConfig()
	{
		return PlayerPrefs.GetInt ("MusicConfig", 1) == 1;
	}

    public static void SaveLanguage(Global.Language language)
	{
		PlayerPrefs.SetInt ("Language", (int)language);
	}
	
	/// <summary>
	/// Casts the stored int back to Global.Language with a default of 1. The cast does not check
	/// the range, so any stored int comes back as an enum value even if no member has that number.
	/// </summary>
	public static Global.Language LoadLanguage()
	{
		return (Global.Language)PlayerPrefs.GetInt ("Language", 1);
	}

	public static void SaveAnnouncement(string str)
	{
		PlayerPrefs.SetString ("Announcement", str);
	}
	
	public static string LoadAnnouncement()
	{
		return PlayerPrefs.GetString ("Announcement", string.Empty);
	}
	
	//增加多语言功能
	public static void SaveLanguage(string language)
	{
		// This string overload writes to a different key from the enum version, so the two
		// language settings are stored independently and neither one reads the other.
		PlayerPrefs.SetString("WG2_Language", language);
	}
	
	/// <summary>
	/// The ref argument is always overwritten, with an empty string when nothing has been saved, so
	/// whatever value the caller passed in is lost.
	/// </summary>
	public static void LoadLanguage(ref string language)
	{
		language = PlayerPrefs.GetString("WG2_Language", string.Empty);
	}
	
	public static void SavePlayerEmailAndPassword(string email, string password)
	{
        // Email and password go under two separate keys, and LoadPlayerEmailAndPassword reads them
        // back as a pair.
        PlayerPrefs.SetString("Login_Email_Id", email);
        PlayerPrefs.SetString("Login_Email_Password", password);
	}

    /// <summary>
    /// The ref-based account loaders share one shape: they overwrite the argument with the stored
    /// string or an empty string, so callers test for empty to learn that no account was saved.
    /// </summary>
    public static void LoadPlayerNaverAccount(ref string naverAccount)
    {
        naverAccount = PlayerPrefs.GetString("Login_Naver_Account", string.Empty);
    }

    public static void SavePlayerNaverAccount(string naverAccount)
    {
        PlayerPrefs.SetString("Login_Naver_Account", naverAccount);
    }

    public static void SaveUnregisterNaverAccount(string account)
    {
        // This value has its own key, separate from the login account key, so saving one does not
        // change the other.
        PlayerPrefs.SetString("Unregister_Naver_Account", account);
    }

    public static string LoadUnregisterNaverAccount()
    {
        return PlayerPrefs.GetString("Unregister_Naver_Account", string.Empty);
    }

    public static void LoadPlayerKakaoAccount(ref string kakaoAccount)
	{
		kakaoAccount = PlayerPrefs.GetString("Login_Kakao_Account", string.Empty);
	}
	
	public static void SavePlayerKakaoAccount(string kakaoAccount)
	{
		PlayerPrefs.SetString("Login_Kakao_Account", kakaoAccount);
	}

    public static void LoadPlayerFacebookAccount(ref string facebookAccount)
    {
        facebookAccount = PlayerPrefs.GetString("Login_Facebook_Account", string.Empty);
    }

    public static void SavePlayerFacebookAccount(string facebookAccount)
    {
        PlayerPrefs.SetString("Login_Facebook_Account", facebookAccount);
    }

    public static void LoadPlayerFacebookAccountName(ref string facebookAccountName)
    {
        facebookAccountName = PlayerPrefs.GetString("Login_Facebook_Account_Name", string.Empty);
    }

    public static void SavePlayerFacebookAccountName(string facebookAccountName)
    {
        PlayerPrefs.SetString("Login_Facebook_Account_Name", facebookAccountName);
    }

    public static void LoadPlayerEmailAndPassword(ref string email, ref string password)
    {
        email = PlayerPrefs.GetString("Login_Email_Id", string.Empty);
        password = PlayerPrefs.GetString("Login_Email_Password", string.Empty);
    }

    public static void SavePlayerDefaultAndPassword(string tempId, string password)
    {
        // Temporary-id credentials use keys distinct from the email pair, so both kinds of login
        // can be cached at the same time.
        PlayerPrefs.SetString("Temp_Id", tempId);
        PlayerPrefs.SetString("Temp_Password", password);
    }

    public static void LoadPlayerDefaultAndPassword(ref string tempId, ref string password)
    {
        tempId = PlayerPrefs.GetString("Temp_Id", string.Empty);
        password = PlayerPrefs.GetString("Temp_Password", string.Empty);
    }

    public static void SavePlayerSelectServerIpAndPort(string ip, string port)
    {
        // Ip and port are stored as strings under separate keys and restored together. A server
        // that was never saved gives two empty strings.
        PlayerPrefs.SetString("SelectServerIp", ip);
        PlayerPrefs.SetString("SelectServerPort", port);
    }

    public static void LoadPlayerSelectServerIpAndPort(ref string ip, ref string port)
    {
        ip = PlayerPrefs.GetString("SelectServerIp", string.Empty);
        port = PlayerPrefs.GetString("SelectServerPort", string.Empty);
    }

    public static void SavePlayerSelectServerId(string zone, string id)
    {
        // The zone description and the server id are stored and loaded as a pair. Both default to
        // empty.
        PlayerPrefs.SetString("SelectServerZoneDesc", zone);
        PlayerPrefs.SetString("SelectServerId", id);
    }

    public static void LoadPlayerSelectServerId(ref string zone, ref string id)
    {
        zone = PlayerPrefs.GetString("SelectServerZoneDesc", string.Empty);
        id = PlayerPrefs.GetString("SelectServerId", string.Empty);
    }

    public static void LoadPlayerSelectLoginPlatform(ref int loginPlatform)
    {
        // Defaults to 0 when no login platform has been chosen on this device.
        loginPlatform = PlayerPrefs.GetInt("loginPlatform", 0);
    }

    public static void SavePlayerSelectLoginPlatform(int loginPlatform)
    {
        PlayerPrefs.SetInt("loginPlatform", loginPlatform);
    }

    #region 友情推荐
    public static void SaveFriendMessage()
    {
        // The write is skipped when the prefix is empty, but the ally reminder refresh below still
        // runs whenever that UI is active.
        string prefix = PlayerSettingPrefix();
        if (!string.IsNullOrEmpty(prefix))
        {
            PlayerPrefs.SetString("friendMessage" + prefix, FriendLogic.friendMessages.SaveAsString());
        }

        // The refresh happens only while the manager exists and its object is active in the
        // hierarchy, so UI that is hidden or not yet created is left alone.
        if (UiSlgManager.Active != null && UiSlgManager.Active.gameObject.activeInHierarchy)
        {
            UiSlgManager.Active.RefreshAllyReminder();
        }
    }

    public static void LoadFriendMessage()
    {
        string prefix = PlayerSettingPrefix();
        if (!string.IsNullOrEmpty(prefix))
        {
            // When no key was saved, GetString returns an empty string, and that empty string is
            // what gets passed to ReadFromString.
            FriendLogic.friendMessages.ReadFromString(PlayerPrefs.GetString("friendMessage" + prefix));
        }
    }

    public static void SaveFriendRequest()
    {
        string prefix = PlayerSettingPrefix();
        if (!string.IsNullOrEmpty(prefix))
        {
            // Works like SaveFriendMessage, but for friendRequests under a separate key, and
            // refreshes the same ally reminder.
            PlayerPrefs.SetString("friendRequest" + prefix, FriendLogic.friendRequests.SaveAsString());
        }

        if (UiSlgManager.Active != null && UiSlgManager.Active.gameObject.activeInHierarchy)
        {
            UiSlgManager.Active.RefreshAllyReminder();
        }
    }

    public static void LoadFriendRequest()
    {
        string prefix = PlayerSettingPrefix();
        if (!string.IsNullOrEmpty(prefix))
        {
            FriendLogic.friendRequests.ReadFromString(PlayerPrefs.GetString("friendRequest" + prefix));
        }
    }
    #endregion

    #region 技能是否新解锁
    public static void SetSkillIsNew(int skillId, bool isNew)
    {
        string prefix = PlayerSettingPrefix();

        // Unlike the guarded methods, this writes even when the prefix is empty. The stored value
        // is bool.ToString(), which is "True" or "False", and GetSkillIsNew reads it back with
        // bool.Parse.
        PlayerPrefs.SetString(prefix + "skill" + skillId.ToString(), isNew.ToString());
    }

    public static bool GetSkillIsNew(int skillId)
    {
        string prefix = PlayerSettingPrefix();

        // The literal "null" marks a missing key. A skill that was never set is treated as new on
        // its first query: the key is written as "true" and true is returned, so it stays new
        // until SetSkillIsNew(id, false) is called.
        string isNew = PlayerPrefs.GetString(prefix + "skill" + skillId.ToString(), "null");
        if (isNew == "null")
        {
            PlayerPrefs.SetString(prefix + "skill" + skillId.ToString(), "true");
            return true;
        }
        else
        {
            // bool.Parse ignores case, so it accepts both "True" from SetSkillIsNew and "true"
            // from the branch above. Any other stored text throws a FormatException.
            bool tmp = bool.Parse(isNew);
            return tmp;
        }
    }
    #endregion

    #region 建筑是否新解锁
    public static void SetBuildingIsNew(int buildingId, bool isNew)
    {
        string prefix = PlayerSettingPrefix();

        // The key is spelled "buiding". Changing the spelling would make this code stop finding
        // flags already written under it.
        PlayerPrefs.SetString(prefix + "buiding" + buildingId.ToString(), isNew.ToString());
    }

    public static bool GetBuildingIsNew(int buildingId)
    {
        string prefix = PlayerSettingPrefix();

        string isNew = PlayerPrefs.GetString(prefix + "buiding" + buildingId.ToString(), "null");
        // Unlike skills, a building that was never flagged reads as not new, and nothing is
        // written.
        if (isNew == "null")
        {
            return false;
        }
        else
        {
            bool tmp = bool.Parse(isNew);
            return tmp;
        }
    }
    #endregion

    #region 科技解锁是否新解锁
    public static void SetUnlockIsNew(int unlockType, string param, bool isNew)
    {
        string prefix = PlayerSettingPrefix();

        // param is appended to the key as it is, so unlockType 2 with param "7" gives prefix +
        // "unlockType2param7". The default empty param in GetUnlockIsNew matches only flags saved
        // with an empty param.
        PlayerPrefs.SetString(prefix + "unlockType" + unlockType.ToString() + "param" + param, isNew.ToString());

        // 刷新提醒
        if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
        {
            // The troop and hero reminders, the hero list and the troop list are each refreshed
            // only when their UI is active, so a changed unlock flag shows up without reopening
            // those screens.
            UiSlgManager.Active.UpdateTroopReminder();
            UiSlgManager.Active.UpdateHeroReminder();
        }

        if (UIHeroGeneral.Active && UIHeroGeneral.Active.gameObject.activeInHierarchy)
        {
            UIHeroGeneral.Active.RefreshHeroItem();
        }

        if (UIUnitGeneral.Active && UIUnitGeneral.Active.gameObject.activeInHierarchy)
        {
            UIUnitGeneral.Active.RefreshTroopNoRepostion();
        }
    }

    public static bool GetUnlockIsNew(int unlockType, string param = "")
    {
        string prefix = PlayerSettingPrefix();

        // Same "null" marker as the building flags: a missing key returns false, and stored text
        // goes through bool.Parse.
        string isNew = PlayerPrefs.GetString(prefix + "unlockType" + unlockType.ToString() + "param" + param, "null");
        if (isNew == "null")
        {
            return false;
        }
        else
        {
            bool tmp = bool.Parse(isNew);
            return tmp;
        }
    }
    #endregion

    #region 成就是否解锁
    public static void SetAchievementUnlock(int unlockID, bool isOK)
    {
        string prefix = PlayerSettingPrefix();

        PlayerPrefs.SetString(prefix + "AchievementUnlock" + unlockID.ToString(), isOK.ToString());
    }

    public static bool GetAchievementUnlock(int unlockID)
    {
        string prefix = PlayerSettingPrefix();

        // Achievement flags follow the building pattern, so an id that was never set reads as
        // false rather than being written.
        string isOK = PlayerPrefs.GetString(prefix + "AchievementUnlock" + unlockID.ToString(), "null");
        if (isOK == "null")
        {
            return false;
        }
        else
        {
            bool tmp = bool.Parse(isOK);
            return tmp;
        }
    }
    #endregion

    #region save and load skill type id
    public static void SetSkillLotteryType(int id)
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // Stores the int as a string, with the prefix placed after the name, unlike the skill
            // and building flag keys where the prefix comes first.
            PlayerPrefs.SetString("SkillLotteryTypeID" + prefix, id.ToString());

        }
    }

    public static int GetSkillLotteryType()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // Returns 0 when the prefix is empty or nothing was saved. A stored string that is not
            // a number would make int.Parse throw.
            string id = PlayerPrefs.GetString("SkillLotteryTypeID" + prefix);
            if (!string.IsNullOrEmpty(id))
            {
                return int.Parse(id);
            }
        }

        return 0;
    }
    #endregion

    #region save and load skill class id
    public static void SetSkillLotteryClass(int id)
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // Same pattern as the lottery type, under its own key. The getter below returns 0 when
            // no value is present.
            PlayerPrefs.SetString("SkillLotteryClassID" + prefix, id.ToString());
        }
    }

    public static int GetSkillLotteryClass()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            string id = PlayerPrefs.GetString("SkillLotteryClassID" + prefix);
            if (!string.IsNullOrEmpty(id))
            {
                return int.Parse(id);
            }
        }

        return 0;
    }
    #endregion

    #region save and load raid history
    public static void SaveRaidHistory()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // Serializes RaidHistoryLogic.m_raidHistoryDatas with SaveAsString. LoadRaidHistory
            // passes the stored string back into the same object's ReadFromString.
            PlayerPrefs.SetString("raidHistory" + prefix, RaidHistoryLogic.m_raidHistoryDatas.SaveAsString());
        }
    }

    public static void LoadRaidHistory()
    {
        string prefix = PlayerSettingPrefix();
        
        if (!string.IsNullOrEmpty(prefix))
        {
            RaidHistoryLogic.m_raidHistoryDatas.ReadFromString(PlayerPrefs.GetString("raidHistory" + prefix));
        }
    }
    #endregion

    #region  客户端调试日志地址

    public static void SaveClientGameRecodeMessage()
    {
        string prefix = PlayerSettingPrefix();
        if (!string.IsNullOrEmpty(prefix))
        {
            // The debug record list uses SaveToStr and ReadFromStr rather than the SaveAsString
            // pair used elsewhere, and it is stored per player.
            PlayerPrefs.SetString("GameRecodeStr" + prefix, ClientGameRecodeLogic.debugGameRecodeInfos.SaveToStr());
        }
    }

    public static void LoadClientGameRecodeMessage()
    {
        string prefix = PlayerSettingPrefix();
        if (!string.IsNullOrEmpty(prefix))
        {
            string GameRecode = PlayerPrefs.GetString("GameRecodeStr" + prefix);
            ClientGameRecodeLogic.debugGameRecodeInfos.ReadFromStr(GameRecode);
        }
    }

    #endregion


    #region Save and Load Skip Battle
    public static void SaveSkipBattle()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // The flag is read from SlgManager.IsSkipBattle rather than from a parameter, so set
            // that property first and then call this method to persist it.
            PlayerPrefs.SetInt("SkipBattle" + prefix, SlgManager.IsSkipBattle? 1 : 0);
        }
    }

    public static void LoadSkipBattle()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // Any non-zero stored int counts as true. With no key, the default 0 turns skipping
            // off. With an empty prefix the property is left unchanged.
            SlgManager.IsSkipBattle = PlayerPrefs.GetInt("SkipBattle" + prefix, 0) == 0 ? false : true;
        }
    }
    #endregion

    #region Save and Load 密语列表
    public static void SaveWhispers()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // NetworkWhisper serializes the whisper data. The recent-lords list below uses a
            // second key, so the two are saved and restored separately.
            PlayerPrefs.SetString("whisper" + prefix, NetworkWhisper.WhisperDataSaveAsString());
        }
    }

    public static void LoadWhispers()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            NetworkWhisper.WhisperDataReadFromString(PlayerPrefs.GetString("whisper" + prefix));
        }
    }
    #endregion

    #region Save And Load 最近联系的联盟
    public static void SavewhispersLord()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            PlayerPrefs.SetString("whisperLord" + prefix, NetworkWhisper.RecentLordsSaveAsString());
        }
    }

    public static void LoadWhispersLord()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            NetworkWhisper.RecentLordsReadFromString(PlayerPrefs.GetString("whisperLord" + prefix));
        }
    }
    #endregion


    #region Save and Load Class Upgrad Info
    public static void SetClassUpgradNew(int classId, int isNew)
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // isNew is stored as an int, and GetClassUpgradNew treats only exactly 1 as new, so
            // storing 2 would read back as false.
            PlayerPrefs.SetInt("ClassUpgradID" + prefix + classId.ToString(), isNew);
        }
    }

    public static bool GetClassUpgradNew(int classId)
    {
        int val = 0;
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // val stays 0 when the prefix is empty, so the result is false without reading
            // PlayerPrefs.
            val = PlayerPrefs.GetInt("ClassUpgradID" + prefix + classId.ToString(), 0);
        }

        return val == 1;
    }
    #endregion

    #region 保存攻击联盟选择的出战部队编号
    public static void SaveSelArmyInExtraEnemy(int armyId)
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // The three army-selection pairs share one shape with separate keys: each saves the
            // chosen army id and loads it back, or returns 0 when no id was saved or the prefix is
            // empty.
            PlayerPrefs.SetInt("GuildEnemyAttackArmyId" + prefix, armyId);
        }
    }

    public static int LoadSelArmyInExtraEnemy()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            return PlayerPrefs.GetInt("GuildEnemyAttackArmyId" + prefix, 0);
        }
        else
            return 0;
    }
    #endregion

    #region 保存攻击英灵圣殿选择的出战部队编号
    public static void SaveSelArmyInAncientTower(int armyId)
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            PlayerPrefs.SetInt("AncientTowerAttackArmyId" + prefix, armyId);
        }
    }

    public static int LoadSelArmyInAncientTower()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            return PlayerPrefs.GetInt("AncientTowerAttackArmyId" + prefix, 0);
        }
        else
            return 0;
    }
    #endregion

    #region 保存攻击活动BOSS选择的出战部队编号
    public static void SaveSelArmyInBossRush(int armyId)
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            PlayerPrefs.SetInt("BossRushAttackArmyId" + prefix, armyId);
        }
    }

    public static int LoadSelArmyInBossRush()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            return PlayerPrefs.GetInt("BossRushAttackArmyId" + prefix, 0);
        }
        else
            return 0;
    }
    #endregion

    #region 保存当前的完成建造等队列订单
    public static void SaveFinishedOrder()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // The key is prefix + "FinishedOrder". The string comes from
            // LobbyNetworkManager.playerCommandSlot and goes back to it through
            // FinishedOrderFromString, with an empty string when nothing was saved.
            PlayerPrefs.SetString(prefix + "FinishedOrder", LobbyNetworkManager.playerCommandSlot.GetFinishedOrderString());
        }
    }

    public static void LoadFinishedOrder()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            LobbyNetworkManager.playerCommandSlot.FinishedOrderFromString(PlayerPrefs.GetString(prefix + "FinishedOrder", string.Empty));
        }
    }
    #endregion

    #region NGUI新主城 保存 和 读取 建筑ModelId
    public static void SaveUpgradeModelIds()
    {
        // Does nothing unless the new city map is in use and an SlgGame is active, because the ids
        // are read from and written to SlgGame.Active.
        if (SlgManager.IsNewCityMap() && SlgGame.Active)
        {
            string prefix = PlayerSettingPrefix();
            if (!string.IsNullOrEmpty(prefix))
            {
                PlayerPrefs.SetString(prefix + "UpgradeModelIds", SlgGame.Active.GetUpgradeModelIdsString());
            }
        }
    }

    public static void LoadUpgradeModelIds()
    {
        if (SlgManager.IsNewCityMap() && SlgGame.Active)
        {
            string prefix = PlayerSettingPrefix();
            if (!string.IsNullOrEmpty(prefix))
            {
                SlgGame.Active.ReadUpgradeModelIdsFromString(PlayerPrefs.GetString(prefix + "UpgradeModelIds", string.Empty));
            }
        }
    }
    #endregion

    #region 获取User UUID 与 游戏开始时间的前缀字段
    public static string PlayerSettingPrefix()
    {
        string uuid = LobbyNetworkManager.playerInfo.GetUUID();
        // The per-player key part is the UUID joined with the game start time record, so a UUID
        // "abc" with start time 42 gives "abc42". Because the start time is part of the key,
        // values saved under one start time are not found after it changes.
        string gameStartTime = LobbyNetworkManager.playerGameRecode.GetRecodeValueWithType(GameRecodeType.GameStarTime).ToString();

        return (uuid + gameStartTime);
    }
    #endregion

    #region 保存 大地图 上「怪物」的血
    public static void SaveHpShowInBattle(bool isShow)
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            PlayerPrefs.SetInt("SaveHpShowInBattle" + prefix, isShow ? 1 : 0);
        }
    }

    public static bool LoadHpShowInBattle()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // HasKey separates "never saved" from a saved 0. Both a missing key and an empty
            // prefix default to true, so the HP display stays on until the player turns it off.
            if(PlayerPrefs.HasKey("SaveHpShowInBattle" + prefix))
            {
                return PlayerPrefs.GetInt("SaveHpShowInBattle" + prefix, 0) == 1 ? true : false;
            }
            return true;
        }

        return true;
    }
    #endregion

    #region 保存 大地图 「自动控制」 开关
    public static void SaveControlInBattle(bool isPlayerControl)
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            PlayerPrefs.SetInt("SaveControlInBattle" + prefix, isPlayerControl ? 1 : 0);
        }
    }

    public static bool LoadControlInBattle()
    {
        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // Every case where nothing was saved returns false, which is the opposite of the
            // default in LoadHpShowInBattle.
            if(PlayerPrefs.HasKey("SaveControlInBattle" + prefix))
            {
                return PlayerPrefs.GetInt("SaveControlInBattle" + prefix, 0) == 1 ? true : false;
            }
        }

        return false;
    }
    #endregion

    #region 保存 当前类型运营活动 上次点击的活动索引

    /// <summary>
    /// 存储选中的index
    /// </summary>
    /// <param name="showType">活动运行类型</param>
    /// <param name="index">选中的可能是 index 也可能是 page</param>
    public static void SetActivityIndex(int showType, int index)
    {
        string prefix = PlayerSettingPrefix();
        if (!string.IsNullOrEmpty(prefix))
        {
            // The key is prefix + "ActivityStatus" + showType, so showType 3 gives prefix +
            // "ActivityStatus3". Each activity type keeps its own last selection.
            PlayerPrefs.SetInt(prefix + "ActivityStatus" + (int)showType, index);
        }
    }

    public static int GetActivityIndex(int showType)
    {
        int index = 0;
        string prefix = PlayerSettingPrefix();
        if (!string.IsNullOrEmpty(prefix))
        {
            // Returns 0 when the prefix is empty or this type was never saved.
            index = PlayerPrefs.GetInt(prefix + "ActivityStatus" + (int)showType, 0);
        }

        return index;
    }

    #endregion

    #region BossRush 是否 New 标签
    public static void SetBossRushIsNew(int bossId, bool isNew)
    {
        string prefix = PlayerSettingPrefix();
        if (!string.IsNullOrEmpty(prefix))
        {
            PlayerPrefs.SetInt(prefix + "BossRushIsNew" + bossId.ToString(), isNew ? 1 : 0);
        }
    }

    public static bool GetBossRushIsNew(int bossId)
    {
        int isNew = 0;

        string prefix = PlayerSettingPrefix();

        if (!string.IsNullOrEmpty(prefix))
        {
            // The default here is 1, so a boss that was never flagged counts as new. When the
            // prefix is empty, isNew stays 0 and the result is false.
            isNew = PlayerPrefs.GetInt(prefix + "BossRushIsNew" + bossId.ToString(), 1);
        }

        return isNew == 1;
    }
    #endregion

    #region 是否第一次进入游戏 用于获取推荐人
    public static bool IsFirstRecast()
    {
        // Uses a device-wide key, not the player prefix. The first call on a device writes the
        // marker and returns true, and later calls return false while the key exists.
        if (PlayerPrefs.HasKey("recastTime"))
        {
            return false;
        }
        else
        {
            PlayerPrefs.SetInt("recastTime", 1);
            return true;
        }
    }
    #endregion

    #region 360多平台处理
    public static void LoadPlayer360Account(ref string Account360)
    {
        Account360 = PlayerPrefs.GetString("Login_360_Account", string.Empty);
    }

    public static void SavePlayer360Account(string Account360)
    {
        PlayerPrefs.SetString("Login_360_Account", Account360);
    }
    #endregion

    #region 小米多平台处理
    public static void LoadPlayerXiaoMiAccount(ref string accountXiaoMi)
    {
        accountXiaoMi = PlayerPrefs.GetString("Login_XiaoMi_Account", string.Empty);
    }

    public static void SavePlayerXiaoMiAccount(string accountXiaoMi)
    {
        PlayerPrefs.SetString("Login_XiaoMi_Account", accountXiaoMi);
    }
    #region 小米多平台处理
    public static void LoadPlayerXiaoMiAccountSession(ref string accountXiaoMiSession)
    {
        // The session id has its own key next to the account, with the same empty-string default.
        accountXiaoMiSession = PlayerPrefs.GetString("Login_XiaoMi_Account_SessionId", string.Empty);
    }

    public static void SavePlayerXiaoMiAccountSession(string accountXiaoMiSession)
    {
        PlayerPrefs.SetString("Login_XiaoMi_Account_SessionId", accountXiaoMiSession);
    }
    #endregion
    public static void SavePlayerXiaoMiOrder(string orderJson)
    {
        string accountXiaoMiOrderOld = LoadPlayerXiaoMiOrder();
        // Only a stored value that already contains '|' is extended with '|' + orderJson. An empty
        // value, or a single order with no '|', is overwritten by orderJson.
        if (!string.IsNullOrEmpty(accountXiaoMiOrderOld) && accountXiaoMiOrderOld.Contains("|"))//处理之前没有|
        {
            PlayerPrefs.SetString("XiaoMi_Order", accountXiaoMiOrderOld + "|" + orderJson);
        }
        else
        {
            PlayerPrefs.SetString("XiaoMi_Order", orderJson);
        }
    }

    public static string LoadPlayerXiaoMiOrder()
    {
        return PlayerPrefs.GetString("XiaoMi_Order", string.Empty);
    }

    public static void RemovePlayerXiaoMiOrder(string cpOrderId)
    {
        string orders = PlayerPrefs.GetString("XiaoMi_Order", string.Empty);
        // Acts only when the stored string contains cpOrderId as a substring. When it holds a
        // single order with no '|', the whole value is cleared.
        if (!string.IsNullOrEmpty(orders) && orders.Contains(cpOrderId))
        {
            if (!orders.Contains("|"))
            {
                ClearPlayerXiaoMiOrder();
            }
            else
            {
                orders = orders.Replace(cpOrderId, string.Empty);
            }
        }
    }

    public static void ClearPlayerXiaoMiOrder()
    {
        // Writes an empty string rather than deleting the key, so HasKey would still report the
        // key while loads return empty.
        PlayerPrefs.SetString("XiaoMi_Order", string.Empty);
    }
    #endregion

    #region 豌豆荚平台订单缓存
    public static void SavePlayerWdjOrder(string orderJson)
    {
        string orderWdj = LoadPlayerWdjOrder();
        // Unlike the order list above, any non-empty stored value is extended, so saving B onto a
        // stored A gives "A|B".
        if (!string.IsNullOrEmpty(orderWdj))
        {
            PlayerPrefs.SetString("Wdj_Order", orderWdj + "|" + orderJson);
        }
        else
        {
            PlayerPrefs.SetString("Wdj_Order", orderJson);
        }
    }

    public static string LoadPlayerWdjOrder()
    {
        return PlayerPrefs.GetString("Wdj_Order", string.Empty);
    }

    public static void RemovePlayerWdjOrderByOrderId(string cpOrderId)
    {
        var orders = PlayerPrefs.GetString("Wdj_Order", string.Empty);
        // Removes every order whose JSON cpOrderId equals the argument. The substring check is a
        // cheap test before any parsing.
        if (!string.IsNullOrEmpty(orders) && orders.Contains(cpOrderId))
        {
            // With only one stored order, a substring match is enough to clear it without parsing.
            if (!orders.Contains("|"))//只有一个时
            {
                ClearPlayerWdjOrder();
            }
            else
            {
                // Splits on '|' and skips empty pieces, so a stray separator such as in "A||B" is
                // dropped from the rebuilt string.
                var tOrders = orders.Split('|');
                var tNewOrder = new System.Collections.Generic.List<string>();
                UnityEngine.Debug.Log("orders.Length:" + tOrders.Length);
                for (int i = 0; i < tOrders.Length; i++)
                {
                    var order = tOrders[i];
                    if (string.IsNullOrEmpty(order)) continue;
                    UnityEngine.Debug.Log(string.Format("order {0}:{1}", i, order));
                    // Each piece is parsed as a JSON object. An entry with no cpOrderId, or a null
                    // one, is kept.
                    var dic = Prime31.JsonExtensions.dictionaryFromJson(order);
                    if (dic.ContainsKey("cpOrderId") && dic["cpOrderId"] != null && dic["cpOrderId"].ToString() == cpOrderId) continue;
                    tNewOrder.Add(order);
                }
                if (tNewOrder.Count == 0)
                {
                    ClearPlayerWdjOrder();
                }
                else
                {
                    // Clearing first matters because the save method appends to any existing
                    // value: without the clear, removing B from "A|B|C" would store "A|B|C|A|C".
                    // After the clear, the joined "A|C" is written alone.
                    ClearPlayerWdjOrder();
                    var refreshOrders = string.Join("|", tNewOrder.ToArray());
                    SavePlayerWdjOrder(refreshOrders);

                }
            }
        }
    }

    public static void ClearPlayerWdjOrder()
    {
        PlayerPrefs.SetString("Wdj_Order", string.Empty);
    }
    #endregion

    #region 腾讯应用宝平台订单缓存
    public static void SavePlayerTencentOrder(string orderJson)
    {
        // Same append rule as the list above: any non-empty stored value gets '|' + orderJson
        // added to it.
        string orderTencentOld = LoadPlayerTencentOrder();
        if (!string.IsNullOrEmpty(orderTencentOld))
        {
            PlayerPrefs.SetString("Tencent_Order", orderTencentOld + "|" + orderJson);
        }
        else
        {
            PlayerPrefs.SetString("Tencent_Order", orderJson);
        }
    }

    public static string LoadPlayerTencentOrder()
    {
        return PlayerPrefs.GetString("Tencent_Order", string.Empty);
    }

    public static void ClearPlayerTencentOrder()
    {
        PlayerPrefs.SetString("Tencent_Order", string.Empty);
    }

    public static void RemovePlayerTencentOrderByOrderId(string cpOrderId)
    {
        // Same removal steps as the list above: a substring test, a clear for a single entry, and
        // otherwise a parse of each piece with the remaining orders rewritten through
        // clear-then-append.
        var orders = PlayerPrefs.GetString("Tencent_Order", string.Empty);
        if (!string.IsNullOrEmpty(orders) && orders.Contains(cpOrderId))
        {
            if (!orders.Contains("|"))//只有一个时
            {
                ClearPlayerTencentOrder();
            }
            else
            {
                var tOrders = orders.Split('|');
                var tNewOrder = new System.Collections.Generic.List<string>();
                UnityEngine.Debug.Log("orders.Length:" + tOrders.Length);
                for (int i = 0; i < tOrders.Length; i++)
                {
                    var order = tOrders[i];
                    if (string.IsNullOrEmpty(order)) continue;
                    UnityEngine.Debug.Log(string.Format("order {0}:{1}", i, order));
                    var dic = Prime31.JsonExtensions.dictionaryFromJson(order);
                    if (dic.ContainsKey("cpOrderId") && dic["cpOrderId"] != null && dic["cpOrderId"].ToString() == cpOrderId) continue;
                    tNewOrder.Add(order);
                }
                if (tNewOrder.Count == 0)
                {
                    ClearPlayerTencentOrder();
                }
                else
                {
                    ClearPlayerTencentOrder();
                    var refreshOrders = string.Join("|", tNewOrder.ToArray());
                    SavePlayerTencentOrder(refreshOrders);

                }
            }
        }
    }
    #endregion

    #region 百度多平台处理
    public static void LoadPlayerBaiduAccount(ref string accountBaidu)
    {
        // The remaining account pairs each keep one string under their own fixed login key, with
        // the same empty-string default.
        accountBaidu = PlayerPrefs.GetString("Login_Baidu_Account", string.Empty);
    }

    public static void SavePlayerBaiduAccount(string accountBaidu)
    {
        PlayerPrefs.SetString("Login_Baidu_Account", accountBaidu);
    }
    #endregion

    #region 豌豆荚多平台处理
    public static void LoadPlayerWdjAccount(ref string accountWdj)
    {
        accountWdj = PlayerPrefs.GetString("Login_Wdj_Account", string.Empty);
    }

    public static void SavePlayerWdjAccount(string accountWdj)
    {
        PlayerPrefs.SetString("Login_Wdj_Account", accountWdj);
    }
    #endregion

    #region 九游多平台处理

    #region 存储九游SDK登录数据
    public static void LoadPlayerUcAccount(ref string accountUc)
    {
        accountUc = PlayerPrefs.GetString("Login_Uc_Account", string.Empty);
    }

    public static void SavePlayerUcAccount(string accountUc)
    {
        PlayerPrefs.SetString("Login_Uc_Account", accountUc);
    }
    #endregion

    #endregion

    #region 腾讯多平台处理
    public static void LoadPlayerTencentAccount(ref string accountTencent)
    {
        accountTencent = PlayerPrefs.GetString("Login_Tencent_Account", string.Empty);
    }

    public static void SavePlayerTencentAccount(string accountTencent)
    {
        PlayerPrefs.SetString("Login_Tencent_Account", accountTencent);
    }
    #endregion

    #region 联想多平台处理
    public static void LoadPlayerLenovoAccount(ref string accountLenovo)
    {
        accountLenovo = PlayerPrefs.GetString("Login_Lenovo_Account", string.Empty);
    }

    public static void SavePlayerLenovoAccount(string accountLenovo)
    {
        PlayerPrefs.SetString("Login_Lenovo_Account", accountLenovo);
    }
    #endregion

    #region 乐进多平台处理
    public static void LoadPlayerLjAccount(ref string accountLj)
    {
        // Like the other account pairs, this one is device-wide and not scoped by
        // PlayerSettingPrefix, so it is shared by every player on the device.
        accountLj = PlayerPrefs.GetString("Login_Lj_Account", string.Empty);
    }

    public static void SavePlayerLjAccount(string accountLj)
    {
        PlayerPrefs.SetString("Login_Lj_Account", accountLj);
    }
    #endregion

}
