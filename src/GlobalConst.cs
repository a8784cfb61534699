/*
 * Gathers tunable game settings into one Unity ScriptableObject asset: display colors, hit and
 * status flash colors, slash and smash slowdown timings, battle, SLG and NvN timers and counts,
 * building kind and id numbers, effect ids, combo bands and sweep coefficients. It has no methods,
 * so its values reach the game only through these public fields. The initializers are only
 * defaults: Unity serializes public fields, so values saved in an asset replace them. Renaming a
 * field drops the value already saved under the old name.
 */
using UnityEngine;

public class GlobalConst : ScriptableObject
{
    /*****************Common************************/
    //NVN测试开关
    public bool isNVNAddPlayerTest = false;

    /// <summary>
    /// No initializer, so this holds the enum's zero value until the asset sets it.
    /// </summary>
    public WeatherUtil.DayOrNight dayOrNight;

    public Color Color_Name_Myself = Color.yellow;
    public Color Color_Name_Other = Color.red;
    public Color Color_Name_NvNMySide = Color.green;

	/***************Unit*************************/
    public Color HitFlashColor = Color.white;
    /// <summary>
    /// Time paired with HitFlashColor.
    /// </summary>
    public float HitFlashTime = 0.12f;

	/***************Message*************************/

	public Color FireFlashColor = Color.red;
	public Color PoisionFlashColor = Color.green;
	public Color BleedFlashColor = Color.grey;
	public Color FreezeFlashColor = Color.blue;	
	public Color CriticalFlashColor = Color.red;
    public Color RaidMsgOutlineColor = Color.yellow;

    //文本
    //消极反馈的文本
    //1.错误
    //2.中性
    //奖励反馈的文本
    //1.获得
    //2.完成
    //Lobby
    public Color Color_Red_Negative = Color.red;
    public Color Color_Grey_Negative = Color.grey;
    public Color Color_Black_Negative = Color.black;
    public Color Color_Green_Positive = Color.green;
    public Color Color_Gloden_Positive = Color.yellow;
    public Color Color_White_Neutral = Color.white;

    //技能级别颜色
    public Color Color_Skill_Rank1 = Color.yellow;
    public Color Color_Skill_Rank2 = Color.green;
    public Color Color_Skill_Rank3 = Color.blue;

    //遗物之心
    public Color Color_Relic_Upgrade = Color.white;
    public Color Color_Relic_Nochange = Color.red;

    //装备对应的文字颜色
    //装备对应的文字颜色－－－这么写有一个坏处：Unity中没法编辑时预览效果，目前这样写仅仅是为了方便代码调整
    public Color Color_Equipment_Rank1 = new Color((34 / 255f), (34 / 255f), (34 / 255f), 255 / 255f);
    public Color Color_Equipment_Rank2 = new Color((20 / 255f), (69 / 255f), (75 / 255f), 255 / 255f);
    public Color Color_Equipment_Rank3 = new Color((20 / 255f), (26 / 255f), (75 / 255f), 255 / 255f);
    public Color Color_Equipment_Rank4 = new Color((27 / 255f), (0 / 255f), (75 / 255f), 255 / 255f);
    public Color Color_Equipment_Rank5 = new Color((77 / 255f), (14 / 255f), (0 / 255f), 255 / 255f);
    /// <summary>
    /// These hex strings are six-digit RRGGBB with no '#' and no alpha. They are separate from the
    /// Color fields above, so rank 1 is FFFFFF white here but (34,34,34) dark grey there, and
    /// changing one set leaves the other as it is.
    /// </summary>
    public string Color_Hex_Equipment_Rank1 = "FFFFFF";
    public string Color_Hex_Equipment_Rank2 = "48E742";
    public string Color_Hex_Equipment_Rank3 = "4291FF";
    public string Color_Hex_Equipment_Rank4 = "CD6FFF";
    public string Color_Hex_Equipment_Rank5 = "FF8D35";
    public Color Color_Equipment_StrengthenLvAfterRefine = new Color((0 / 255f), (132 / 255f), (255 / 255f), 255 / 255f);
    //英雄（阵营小队）对比视图角属性对应的文字颜色
    //若英雄队伍的战力超过界面比较队伍，则对应颜色显示为 new Color(18/255f, 152/255f, 0/255f, 255/255f)
    //若英雄队伍的战力等于界面比较队伍，则对应颜色显示为 new Color(124/255f, 124/255f, 124/255f, 255/255f);
    //若英雄队伍的战力不及界面比较队伍，则对应颜色显示为 new Color(212/255f, 28/255f, 28/255f, 255/255f);
    //若直接查看故不进行任何比较，则对应颜色显示为 new Color(124/255f, 124/255f, 124/255f, 255/255f);
    public Color Color_HeroCompositeAttribute_More = new Color((18 / 255f), (152 / 255f), (0 / 255f), 255 / 255f);
    public Color Color_HeroCompositeAttribute_Equal = new Color((124 / 255f), (124 / 255f), (124 / 255f), 255 / 255f);
    public Color Color_HeroCompositeAttribute_Less = new Color((212 / 255f), (28 / 255f), (28 / 255f), 255 / 255f);
    //资源和具体物品对应的颜色，其他情形下，用的最多的是 PowerVal 的颜色和 Poor_Reword 的颜色
    public Color Color_CostResOrItem = new Color((251 / 255f), (255 / 255f), (146 / 255f), 255 / 255f);
    /// <summary>
    /// The three-argument Color constructor sets alpha to 1, so these are fully opaque like the
    /// four-argument colors above.
    /// </summary>
    public Color Color_NvnPalm_MyForce = new Color((112 / 255f), (255 / 255f), (112 / 255f));
    public Color Color_NvnPalm_EnemyForce = new Color((255 / 255f), (112 / 255f), (112 / 255f));

    /***************NvN*************************/
    //特殊变量
    public float DwarfApertureScale = 1.0f;
    public float MageApertureScale = 1.0f;
    public float ShadowApertureScale = 1.0f;
    public float GunLanceApertureScale = 1.0f;
    public float CatapultApertureScale = 1.0f;
    public float KnightApertureScale = 1.0f;
    public float DragonApertureScale = 1.0f;


	/****************************Slash & Smash*************/
    //Slash时间参数
	/***********伤害曲线***********/
	public enum DampType
	{
		SlashDamp,
		SmashDamp,
	}
	
	/**********时缓**************/
	public float BPts_Start_Wait = 1.0f;
	/// <summary>
	/// The integer literal 2 is converted to the float 2.0f.
	/// </summary>
	public float Bpts_Change_Use = 2;
	public float Bpts_Change_Close = 1.0f;

	/**************Slash***********/
	/************时缓设置2，可以配合Pts增长*********/
	[HideInInspector]
    public bool IsSlashUiShowFlag = true;
	/// <summary>
	/// The slash values match the smash values below except the third one, which is 0.05 here and
	/// 0.02 for smash.
	/// </summary>
	public float SlashSlowDownTime = 0.03f;
    public float SlashSlowScale = 0.02f;
	public float SlashSlowLastTime = 0.05f;
	public float SlashSlowUpTime = 0.03f;

	/**************Smash***********/
	[HideInInspector]
    public bool IsSmashUiShowFlag = true;
	public float SmashSlowDownTime = 0.03f;
    public float SmashSlowScale = 0.02f;
	public float SmashSlowLastTime = 0.02f;
	public float SmashSlowUpTime = 0.03f;


	//******************Battle*************************/
	/************Slash, Smash, Hero************/
    public float publicCoolDownTime = 1;
    public float publicCommandSkillCD = 5;
    public float publicAssistantSkillCD = 4;
    public float publicAssistantSkillAnimationDelay = 1;


	/********************HeroControl*******************/
	//时间
    public float HeroInputClearTime = 0.5f;


	/***************SLG***************************/
	//时间
    public float SLG_ActionForceRevertTime = 1;
    public float SLG_HurtRevertTime = 1;
    public float SLG_ResouceRevertTime = 5;
    public float SLG_MoveSpeed = 1;
    public int SLG_MoveCost = 1;
    public float SLG_AttackTime = 10;
    public float SLG_MoveTime = 3;
    public float SLG_PVEMoveTime = 1;
    public float SLG_NVNMoveTime = 0.5f;
    

	//营地中探索消除迷雾
	public float PVE_ExploreRefitTime = 1;
   

	//探索动画时间
	public float PVE_ExploreTime = 2;
	public float SLG_RobTime = 2;
    /// <summary>
    /// The field is in minutes by its name, unlike the other SLG times. It defaults to 10, against
    /// 5 for the tutorial case and 2 for the warning.
    /// </summary>
    public float SLG_RaidTimeInMinute = 10;
    public float SLG_RaidTimeInMinuteTutorial = 5;//教程6-6时的远征时间
    public float SLG_WarningRaidTimeInMinute = 2;


	/***************Nvn参数*************************/
    public float NVN_PlayerMinUpdateTime = 10.0f;
    public float NVN_PlayerUpdateTime = 100.0f;
    public float NVN_NodeOccupyUpdateTime = 5.0f;
    /// <summary>
    /// These counts are ints: 10 required, a capacity of 100, 10 at start and 5 per interval.
    /// </summary>
    public int NVN_PlayerRequireNumber = 10;
    public int NVN_PlayerCapacity = 100;
    public float NVN_PlayerAddTime = 100.0f;
    public int NVN_PlayerInitNum = 10;//初始你的位置兵力数量
    public int NVN_PlayerAddNum = 5;//间隔达到的兵力数
   /// <summary>
   /// Width as an int, 230 by default.
   /// </summary>
   public int UIBubble_Width = 230;

	/******************* UI ***********************/
	public System.Collections.Generic.List<float> WarningTimeList = new System.Collections.Generic.List<float> ();


	/******************Battle*************************/

	//小怪战斗时间限制
	public float BossBattleTime = 80;
	public float AncientTowerBattleTime = 120;
	public float AncientTowerBossBattleTime = 120;

	//前进符号移动延迟时间
	public float NewUnitMoveLag = 1.0f;

	/*********************************Animation******************************************************/
	//TimeEvent的end的特效开始消失的时间
	public float AnimLoopEffectOutTime = 0.2f;

	/******************Battle*************************/
	//指令技能生效的最大的延迟时间
	public float CommandSkillMaxDelay = 2.0f;

	//时间
	public float SlgReoganizeTime = 30;
	public float SlgResIconAnimTime = 2;
	public float BattleEndTimeOut = 40;
	public float RecruitAddNumIntervalMax = 0.5f;
	public float RecruitAddNumIntervalMin = 0.1f;
	public float RaidSearchCountDownTime = 30;
	public float RaidResModelScale = 1.5f;


	/***************SLG*************************/

	/********建筑 Dwarf，Knight 等,建筑改变********/
	public int LoggingBuildingKind = 1124;
	public int TownBuildingKind = 1111;
	public int RecruitBuildingKind = 1122;
	public int DwarfSwordBuildingKind = 2011;
	public int ArcaneMageBuildingKind = 2111;
	public int SnowBlankKind = 3011;
    public int CityBuildingKind = 1011;
    public int BarrackBuildingKind = 1021;
    public int MetalBuildingKind = 1123;
    public int MineBuildingKind = 1121;
    public int CureFountainBuildingKind = 1042;
    public int TurretBuildingKind = 1043;
    public int ArenaBuildingKind = 1015;
	public int GuildBuildingKind = 1012;
	public int LibraryBuildingKind = 1013;
    public int GachaBuildingKind = 1014;
	public int AncientTowerBuildingKind = 1032;
	public int PortalBuildingKind = 1031;
	public int BossRushBuildingKind = 1033;
	/// <summary>
	/// 11007 and 11008 are building ids, not kinds, and are not compared against the *Kind fields
	/// above.
	/// </summary>
	public int LockedMineBuildingId = 11007;	//宫殿金矿id
	public int VipLockedMineBuildingId = 11008;	//贵族宫殿金矿id
	public int MineBuildingId = 10301;   	//银矿
	//不同兵种小队类型的生成建筑的class
	public int DwarfBuildingClass = 20;
	public int MageBuildingClass = 21;

	/******************UI 提示－RaidReminder*************************/
	public float RobReminderLifeTime = 6;
	public float RobReminderInteval = 2;
	public float BattleReminderLifeTime = 6;
	/// <summary>
	/// All three dismiss ratios default to 0.5.
	/// </summary>
	public float ArmyDismiss_Soldier_Ratio = 0.5f;
	public float ArmyDismiss_Coin_Ratio = 0.5f;
	public float ArmyDismiss_Metal_Ratio = 0.5f;

    public int FootholdEffectId = 6016;
    public int EntryEffectId = 6019;
    public int ArmyTeleportEffectId = 6017;
	/// <summary>
	/// This and PVEBossEffectId both default to 6022, so they share one effect until the asset
	/// changes one of them.
	/// </summary>
	public int RaidEnemyEntranceEffectId = 6022;
	public int PVEBossEffectId = 6022;


    public float BossIdleTime = 3.0f;       

	/*****************BattleLord*******************/
	public float CD_BattleLord_Dialog = 5.0f;
	public float CD_BattleLord_Dialog_Dis = 3.0f;

	/// <summary>
	/// The good and bad dialog rates are both 0.8, and balance is 0.6. The battle rates split 0.6
	/// and 0.4.
	/// </summary>
	public float Rate_Dialog_Good = 0.8f;
	public float Rate_Dialog_Bad = 0.8f;
	public float Rate_Dialog_Balance = 0.6f;
	public float BattleRateGood = 0.6f;
	public float BattleRateBad = 0.4f;

	public float BattleLord_Play_Sound_Delay = 3.0f;

	//胜利时候的相机缩放以及速度
	public float BattleEndCameraSpeed = 10.0f;

	//战斗结束前等待死亡动画播放的时间，没有死亡动画的树木地形特殊处理，简单摧毁－其实最后还是过了40秒
	public float BattleEndWaitingLastTime = 1.0f;//结束时操作自由时间，部分其他提示等待消失时间
	public float BattleEndShowLastTime = 2.0f;//结算页面停留时间

	/*****************战斗模式***************************/
	//额外上场辅助的最大数量
	public int MaxExtraEnemyFriendNum = 3;

    public float needRecruitRate = 0.9f;

    /// <summary>
    /// Holds ints, unlike the float WarningTimeList, and also starts empty.
    /// </summary>
    public System.Collections.Generic.List<int> WarningServerStopTimeList = new System.Collections.Generic.List<int>();

    /*******连击******/
    public float ComboValidTime = 5.0f;//连击间隔时间
    /// <summary>
    /// Band ends rise through 20, 50, 100 and int.MaxValue. The last band therefore has no
    /// practical upper limit, and combo counts below the show threshold of 10 are not displayed.
    /// </summary>
    public int ComboShowNum = 10;//开始显示连击数的数量
    public Color Combo1Color = Color.white;
    public int combo1End = 20;
    public Color Combo2Color = Color.green;
    public int combo2End = 50;
    public Color Combo3Color = Color.blue;
    public int combo3End = 100;//和 glb_combo1, glb_combo2, glb_combo3 一致
    public Color Combo4Color = Color.yellow;
    public int combo4End = int.MaxValue;

    public float RetreatStartTime = 30.0f;

    //boss提示
    public float EliteHpStartShowTime = 1.5f;
	//扫荡算法参数
	public float LadderHpFixedNum = 10.0f;						//hp系数
	public float LadderAttackFixedNum = 3.0f;					//attack系数
	public float LadderSpGotFixedNum = 5.0f;						//spGot系数
	public float LadderGodDamageFixedNum = 5.0f;				//godDama系数
    /// <summary>
    /// Starts empty, and it is filled only through the asset or by code that adds to it.
    /// </summary>
    public System.Collections.Generic.List<HeroRelation> heroRelation = new System.Collections.Generic.List<HeroRelation>();
}
