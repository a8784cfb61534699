public class GameDefineGuild
{
    /// <summary>
    /// Indexed by GuildPlayerRank; the fourth rank has an empty icon name.
    /// </summary>
    public static string[] RankIconName = new string[]
    {
        "GuildClass01", "GuildClass02", "GuildClass03", ""
    };

    /// <summary>
    /// The temporary guild limit is half the full limit; member pages of 10 give at most 6 pages.
    /// </summary>
    public static int GUILD_MAX_MEMBER = 60;
    public static int GUILD_MAX_TEMP_MEMBER = 30;
    public static int GUILD_MEMBER_PER_PAGE = 10;

    /// <summary>
    /// Same as server GuildExtraEnemyStatus
    /// </summary>
    public enum ExtraEnemyStatus
    {
        /// <summary>
        /// Numeric values must match the server enum, so add new members only at the end.
        /// </summary>
        Appear = 0,          /// 出現
        Soldier,             /// 小兵
        Elite,               /// 菁英
        Boss,                /// 王
        Rout,                /// 潰敗
        Leave,               /// 逃跑
    }

    /// <summary>
    ///   申請動作
    /// </summary>
    public enum GuildApplyResult
    {
        /// <summary>
        /// Result codes come from the server by value; reordering changes their meaning.
        /// </summary>
        Unknown = 0,
        OK,
        MemberLimited,       /// 人數已滿
        ApplyLimited,        /// 申請數量已達上限
        GuildNotExist,       /// 公會不存在
        AlreadyHave,         /// 你是其中一個公會的成員，或有未審核的申請
        Dissmissing,         /// 該公會正在解散中
        NeedProcess,         /// 玩家狀態異常，需要重新整理玩家資訊
    }

    /// <summary>
    ///   申請條件種類
    /// </summary>
    public enum GuildCondition
    {
        CityLevel = 0,       /// 城市等級
        FriendCount,         /// 好友數量
        Gold,                /// 黃金
        Wood,                /// 木頭
        MemberCount,         /// 公會人數
        TempDay,             /// 臨時公會生存時間
        RecruitDelay,        /// 敘述延遲
        RecruitOnBoard,      /// 徵求公告顯示時間
    }

    /// <summary>
    ///   確認申請
    /// </summary>
    public enum GuildConfirmApplyResult
    {
        Unknown = 0,
      
        OK,
        Deny,                /// 已拒絕
        MemberLimited,       /// 公會人數已滿
        NoApply,             /// 該用戶無申請資格
        NoUser,              /// 該用戶名為空
        Expire,              /// 過期
    }

    /// <summary>
    ///   創建正式公會
    /// </summary>
    public enum GuildCreateRealResult
    {
        Unknown = 0,
        OK,
        NameDuplicate,       /// 名稱重複
        MemberCount,         /// 人數不對
        Expire,              /// 過期
    }

    /// <summary>
    ///   創建臨時公會
    /// </summary>
    public enum GuildCreateTempResult
    {
        Unknown = 0,
        OK,
        AlreadyHave,         /// 已有公會
        CityLevel,           /// 城鎮等級不夠
        Gold,                /// 金錢不夠
        Wood,                /// 樹幹不夠
        MemberCount,         /// 人數不足
        NeedProcess,         /// 後端資料為成立公會，無法進行
        GuildName,           /// 公會名錯誤
        GuildDeclaration,    /// 宣言錯誤
    }

    /// <summary>
    ///   公會成員等級
    /// </summary>
    public enum GuildPlayerRank
    {
        /// <summary>
        /// Order matches RankIconName indices 0 to 3.
        /// </summary>
        Rank1 = 0,    
        Rank2,       
        Rank3,       
        Rank4
    }

    /// <summary>
    ///   Guild Score Index
    /// </summary>
    public enum GuildScoreIndex
    {
        /// <summary>
        /// Values serve as indices into guild score data, so order matters.
        /// </summary>
        Pve = 0,
        Raid,
        NVN,
        ExtraEnemy,
    }

    /// <summary>
    ///   公會狀態
    /// </summary>
    public enum GuildStatus
    {
        /// <summary>
        /// Explicit values pin the codes sent with guild status; zero is the unset default.
        /// </summary>
        Unknown = 0,
        Temp = 1,            /// 臨時
        Dismissing = 2,      /// 解散中
        Normal = 3,          /// 正常
    }

    /// <summary>
    ///   OnConfirmInviteGuild
    /// </summary>
    public enum InviteConfirmResult
    {
        Unknown = 0,
        Ok,
        SameGuild,            /// 已同屬於該公會
        FriendChangeGuild ,          /// 該用戶已經加入其他公會
        Expire,               /// 過期
        GuildLeader,          /// 屬於會長
        MemberLimited,        /// 成員限制
        Disagree,             /// 拒絕
    }

    /// <summary>
    ///   Invite Friend To Guild 
    /// </summary>
    public enum InviteFriendResult
    {
        Unknown = 0,
        Ok,
        Apply,               /// 請先申請
        Create,              /// 請先創建公會
        SameGuild,           /// 相同公會
        GuildLeader,         /// 雙方為會長
        AlreadyInvite,       /// 重複邀請
        UnLockGuild,                /// 未達解鎖條件
    }
    
    /// <summary>
    ///   公會邀請CallBack類別
    /// </summary>
    public enum PlayerGuildStatus
    {
        Unknown = 0,
        Apply,          /// 申請
        AlreadyHave,    /// 有公會
        Creating,       /// 創建中
    }
   

    /// <summary>
    ///   公會徵求排序
    /// </summary>
    public enum RecruitSort
    {
        Time = 0,            /// 時間
        Score,               /// 公會積分
        Member,              /// 人數
    }
}
