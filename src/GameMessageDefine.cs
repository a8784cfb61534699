/// <summary>
/// Holds the command identifiers exchanged with the lobby server, the battle room and the battler
/// as public static string fields, plus two nested enums of numeric language ids. In most fields
/// the value's prefix shows the direction: Sc_ for server to client and Cs_ for client to server,
/// with Sc_g_ and Cs_g_ for the guild group. Room and battler commands instead use short
/// abbreviations with no prefix. The class has no methods or instance state, so nothing depends on
/// call order. Every field is writable and shared across the process, so an assignment anywhere
/// changes the value every reader sees, and because none is const, none can serve as a case label
/// in a switch statement.
/// </summary>
public class GameMessageDefine
{
    //Lobby->Client
    //登陆返回
    public static string CMD_Lobby_S_C_Default_Login_Id_And_Password = "Sc_Default_Login_Id_Password";
    //绑定邮箱账号，发邮件的请求结果
    public static string CMD_Lobby_S_C_Email_Bind_Result = "Sc_Email_Bind_Result";
    //绑定Facebook
    public static string CMD_Lobby_S_C_Facebook_Bind_Result = "Sc_Facebook_Bind_Result";
    //登陆提示，其他地点登陆
    public static string CMD_Lobby_S_C_Login_Elsewhere = "Sc_Login_Elsewhere";
    
    //错误信息通知
    public static string CMD_Lobby_S_C_Error_Info = "Error_info";
    //方块选地选择
    public static string CMD_Lobby_S_C_Select_Terr = "Sc_Select_Terr";
    //通知前往方块
    public static string CMD_Lobby_S_C_Goto_Terr = "Sc_Goto_Terr";
    //开战方案生成完毕，发给前台
    public static string CMD_Lobby_S_C_Create_Terr_Ok = "Sc_Create_Terr_Ok";
    //重建节点设置完毕
    public static string CMD_Lobby_S_C_City_Rebuild_Ok = "Sc_City_Rebuild_Ok";
    //通知玩家资源更新
    public static string CMD_Lobby_S_C_Update_Player_Res = "Sc_Update_PlayerRes";
    //通知玩家信息更新
    public static string CMD_Lobby_S_C_Update_PlayerInfo = "Sc_Update_PlayerInfo";
    //省级突破设置完成
    public static string CMD_Lobby_S_C_City_Breakout_Ok = "Sc_City_Breakout_Ok";
    //节点升级完毕
    public static string CMD_Lobby_S_C_City_LevelUp_Ok = "Sc_City_Level_Ok";
    //节点改变经营完毕
    public static string CMD_Lobby_S_C_City_ChangeOperate_Ok = "Sc_City_ChangeOperate_Ok";
    //节点改变采集路线完毕
    public static string CMD_Lobby_S_C_City_ChangePath_Ok = "Sc_City_ChangePath_Ok";
    //改变节点守护军
    public static string CMD_Lobby_S_C_City_ChangeOccupier_Ok = "Sc_City_ChangeOccupier_Ok";
    //自定义据点功能添加完成
    public static string CMD_Lobby_S_C_City_AddFhExFun_Ok = "Sc_City_AddFhExFun_Ok";
    /// <summary>
    /// Server-to-client update for stronghold functions, separate from the Sc_City_AddFhExFun_Ok
    /// reply above. No Cs_ string in this class ends with FhFun_Update, so nothing here pairs it
    /// with a request.
    /// </summary>
    public static string CMD_Lobby_S_C_City_FhFun_Update = "Sc_City_FhFun_Update";
    //开始PVE进攻选择数量扣除，战斗结果返回
    public static string CMD_Lobby_S_C_Raid_Check_BattlePress_OK = "Sc_Raid_Check_BattlePress_OK";
    //创建野外敌军，玩家逃跑，需要重新通知守护军状态
    public static string CMD_Lobby_S_C_Build_CreateSysArmyOk = "Sc_Build_Create_Sys_Army_Ok";
    //战斗结束奖励结算处理结果
    public static string CMD_Lobby_S_C_Build_BattleEndAwardsOk = "Sc_Battle_End_Awards_Ok";
    //重打战斗回复部队
    public static string CMD_Lobby_S_C_Battle_Retry = "Sc_Battle_Retry";
    //野怪战斗无掉落
    public static string CMD_Lobby_S_C_Build_BattleEndAwardsFalse = "Sc_Battle_End_Awards_False";
    //战前消道具
    public static string CMD_Lobby_S_C_Battle_Consume_Item = "Sc_Battle_Consume_Item";
    //野怪战斗敌方无掉落
    public static string CMD_Lobby_S_C_Build_BattleEndEmptyAwards = "Sc_Battle_End_Empty_Awards";
    //玩家宝物升级完毕
    public static string CMD_Lobby_S_C_Army_Troop_LevelUpOk = "Sc_Army_Troop_LevelUpOk";
    //玩家宝物转移完毕
    public static string CMD_Lobby_S_C_Army_Troop_TransferOk = "Sc_Army_Troop_TransferOk";
    //宝物栏位解锁
    public static string CMD_Lobby_S_C_Army_Troop_Unlock = "Sc_Army_Troop_Unlock";
    //玩家装备武器
    public static string CMD_Lobby_S_C_Army_Troop_EquipItem = "Sc_Army_Troop_EquipItem";
    //玩家技能更新
    public static string CMD_Lobby_S_C_Army_Troop_Skill_Update = "Sc_Army_Troop_Skill_Update";
    //部队信息更新
    public static string CMD_Lobby_S_C_Army_Update = "Sc_Army_Update";
    //搜索到一个对手
    public static string CMD_Lobby_S_C_Raid_Serach_OK = "Sc_Raid_Search_ok";
    //收到仇恨贴
    public static string CMD_Lobby_S_C_Enemy_Revenge = "Sc_Enemy_Revenge";
    //修正攻打,占领节点
    public static string CMD_Lobby_S_C_Raid_Node_Loot_OK = "Sc_Raid_Node_Loot_OK";
    //修正攻打,占领城
    public static string CMD_Lobby_S_C_Raid_City_Loot_OK = "Sc_Raid_City_Loot_OK";
    //修正攻打,开始战斗
    public static string CMD_Lobby_S_C_Raid_Begin_Battle_OK = "Sc_Raid_Begin_Battle_OK";
	//攻打的开始结算
    public static string CMD_Lobby_S_C_Raid_Start = "Sc_Raid_Start";
	//攻打的结束结束结算
    public static string CMD_Lobby_S_C_Raid_End = "Sc_Raid_End";
	//战斗结束，我的部队士兵个数变化
    public static string CMD_Lobby_S_C_Battle_End_Update_Myself_Army_Num = "Sc_Battle_End_Update_Myself_Army_Num";
	//战斗结束，敌方部队士兵个数变化
    public static string CMD_Lobby_S_C_Battle_End_Update_Enemy_Army_Num = "Sc_Battle_End_Update_Enemy_Army_Num";
	//玩家宝物的圣座个数变化
	public static string CMD_Lobby_S_C_Army_Troop_SacristyCount_Update = "S_c_Army_Troop_SacristyCount_Update";
	//玩家的好友关系信息
	public static string CMD_Lobby_S_C_Friend_Info = "Sc_Friend_Info";
	//搜索一个随机玩家
	public static string CMD_Lobby_S_C_Friend_Search_Random = "Sc_Friend_Search_Random";
	//搜索一个玩家
	public static string CMD_Lobby_S_C_Friend_Search_One = "Sc_Friend_Search_One";
	//来自别的玩家的友好关系请求
	public static string CMD_Lobby_S_C_Friend_Invite = "Sc_Friend_Invite";
	//增加一个好友成功
	public static string CMD_Lobby_S_C_Friend_Confirm = "Sc_Friend_Confirm";
	//删除一个好友成功
	public static string CMD_Lobby_S_C_Friend_Delete = "Sc_Friend_Delete";
	//别的玩家已经删除自己
	public static string CMD_Lobby_S_C_Friend_Cancel = "Sc_Friend_Add_Cancel";
	//收到来自好友的信息
	public static string CMD_Lobby_S_C_Friend_Message = "Sc_Friend_Message";
	//交换战团成功
	public static string CMD_Lobby_S_C_Friend_Lead = "Sc_Friend_Lead";
	//好友上限好感度
	public static string CMD_Lobby_S_C_Friend_FriendFavor = "Sc_Friend_Favor";
	//好友上线
	public static string CMD_Lobby_S_C_Friend_Login = "Sc_Friend_Login";
	//好友下线
	public static string CMD_Lobby_S_C_Friend_Logout = "Sc_Friend_Logout";
	//体力变化
	public static string CMD_Lobby_S_C_Friend_SPChange = "Sc_Friend_SPChange";
	//战团变化
	public static string CMD_Lobby_S_C_Friend_LSChange = "Sc_Friend_LSChange";
	
	//玩家身上的道具信息
	public static string CMD_Lobby_S_C_Item_Info = "Sc_Item_Info";
	//请求套化结果
	public static string CMD_Lobby_S_C_Item_Suite = "Sc_Item_Suite";
	//强化道具结果
	public static string CMD_Lobby_S_C_Item_Reinforced = "Sc_Item_Reinforced";
	//合成圣座
	public static string CMD_Lobby_S_C_Item_Sacristy = "Sc_Item_Sacristy";
	//合成技能
	public static string CMD_Lobby_S_C_Item_Skill = "Sc_Item_Skill";
	//圣遗物
	public static string CMD_Lobby_S_C_Item_Treasure = "Sc_Item_Treasure";
	//技能石
	public static string CMD_Lobby_S_C_Item_Material = "Sc_Item_Material";
	//圣遗物对应的玩家宝物和守护军变化
	public static string CMD_Lobby_S_C_Item_Lottery = "Sc_Item_Lottery";
	//推送成就信息
	public static string CMD_Lobby_S_C_Achievement = "Sc_Achievement";
	//成就状态改变
	public static string CMD_Lobby_S_C_Achievement_Change = "Sc_Achievement_Change";
	/// <summary>
	/// A second achievement-change notice whose value extends Sc_Achievement_Change with a
	/// _By_Explore suffix. Because the full strings differ, the two are distinct identifiers, and
	/// this one is also separate from the Cs_Function_Trigger_Achievements request further down.
	/// </summary>
	public static string CMD_Lobby_S_C_Achievement_Change_By_Explore = "Sc_Achievement_Change_By_Explore";
	//任务信息推送
	public static string CMD_Lobby_S_C_Mission = "Sc_Mission";
	//领取任务奖励完毕
	public static string CMD_Lobby_S_C_Mission_Receive = "Sc_Mission_Receive";
	//解锁信息推送
	public static string CMD_Lobby_S_C_Unlock = "Sc_Unlock";
	//开始捡硬币游戏结果
	public static string CMD_Lobby_S_C_MineGameRecodeUpdate = "Sc_MineGameRecodeUpdate";
	//玩家位置信息更新
	public static string CMD_Lobby_S_C_UpdatePlayerMisc = "Sc_Update_PlayerMisc";
	//PVE战斗记录
	public static string CMD_Lobby_S_C_Raid_History = "Sc_Raid_History";
	//新PVE战斗记录
	public static string CMD_Lobby_S_C_Raid_History_Single = "Sc_Raid_History_Single";
	//指挥点变化
	public static string CMD_Lobby_S_C_Command_Point = "Sc_Command_Point";
	//时装结果信息
	public static string CMD_Lobby_S_C_Costume = "Sc_Costume";
	//773签到结果
	public static string CMD_Lobby_S_C_DailyAward = "Sc_DailyAward";
	//开始卡牌抽奖结果
    public static string CMD_Lobby_S_C_DailyLottery_Begin_Result = "Sc_DailyLottery_Begin_Resut";
	//新版抽卡
	public static string CMD_Lobby_S_C_Gacha = "Sc_Gacha";
	/// <summary>
	/// Reply counterpart of CMD_Client_C_S_GachaReset, whose value Cs_Gacha_Reset shares this
	/// string's suffix even though the two field names are spelled differently.
	/// </summary>
	public static string CMD_Lobby_S_C_Gacha_Reset = "Sc_Gacha_Reset";
	
	//宝箱抽卡
	public static string CMD_Lobby_S_C_Chest_Gacha = "Sc_Chest_Gacha";
	/// <summary>
	/// Chest gacha cooldown notice. Unlike Sc_Chest_Gacha, no Cs_ string in this class has the same
	/// suffix, so no request here matches it.
	/// </summary>
	public static string CMD_Lobby_S_C_Chest_Gacha_CdTime = "Sc_Chest_Gacha_CdTime";
	//通知某个新手教程是否完成
	public static string CMD_Lobby_S_C_Tutorial = "Sc_Tutorial";
	/// <summary>
	/// Function-tutorial notice that sits beside Sc_Tutorial. Its client partner,
	/// CMD_Client_C_S_Function_Tutorial, carries Cs_Fun_Tutorial, which has an underscore that this
	/// value lacks, so pair the two by field name rather than by swapping the prefix.
	/// </summary>
	public static string CMD_Lobby_S_C_FunTutorial = "Sc_FunTutorial";
	//战斗服返回玩家的游戏信息
	public static string CMD_Lobby_S_C_PlayerGameInfo = "Sc_PlayerGameInfo";
	//战力排行榜
	public static string CMD_Lobby_S_C_Billboard = "Sc_Billboard";
	//威名排行榜
	public static string CMD_Lobby_S_C_Billboard_Fame= "Sc_Billboard_Fame";
	//进入PVE地图
	public static string CMD_Lobby_S_C_PVE_ENTRY_MAP = "Sc_Pve_Entry_Map";
	//找到据点
	public static string CMD_Lobby_S_C_PVE_EXPLORE_FH = "Sc_Pve_Explore_fh";
	//推送PVE剧情进度信息
	public static string CMD_Lobby_S_C_PVE_UPDATE_INFO = "Sc_Pve_Update_Info";

	
	/* NVN战争功能---start*/
	//世界和阵营信息返回
	public static string CMD_Lobby_S_C_NVN_GAIN_WORLD_INFO = "Sc_nvn_Gain_World_Info";
	//选择阵营完毕
	public static string CMD_Lobby_S_C_NVN_SELECT_FORCE_OK = "Sc_nvn_Select_Force_Ok";
	//应答，可以发起战斗
	public static string CMD_Lobby_S_C_NVN_GOTO_BATTALE_OK = "Sc_nvn_Goto_Battle_Ok";
	//应答，威名和杀敌数掉落计算完成
	public static string CMD_Lobby_S_C_NodeFun_Gain_Drop_Finshed = "Sc_Gain_Drop_Finshed";
	//应答，忠诚度掉落计算完成
	public static string CMD_Lobby_S_C_NodeFun_Lose_Army_Finshed = "Sc_Lose_Army_Finshed";
	//总活跃度奖励返回
	public static string CMD_Lobby_S_C_NVN_ActivityAwardsOk = "Sc_Nvn_Activity_Awards_Ok";
	//更新玩家信息
	public static string CMD_Lobby_S_C_NVN_UpdatePlayerInfo = "Sc_Nvn_Update_PlayerInfo";
	//领取贡献奖励完毕返回
	public static string CMD_Lobby_S_C_NVN_CheckContributeAwardsOk = "Sc_Nvn_Check_Contribute_Awards_Ok";
	//领取贡献奖励成功
	public static string CMD_Lobby_S_C_NVN_ContributeAwardsOk = "Sc_Nvn_Contribute_Awards_Ok";
	//领取贡献奖励失败
	public static string CMD_Lobby_S_C_NVN_ContributeAwardsFalse = "Sc_Nvn_Contribute_Awards_False";
	//领取活跃度奖励完毕返回
	public static string CMD_Lobby_S_C_NVN_CheckActivityAwardsOk = "Sc_Nvn_Check_Activity_Awards_Ok";
	//完毕返回
	public static string CMD_Lobby_S_C_NVN_GetNodeForceOccupyOk = "Sc_Nvn_Get_Node_Force_Occupy_Ok";
	//完毕返回
	public static string CMD_Lobby_S_C_NVN_GetForceContributePalmOk = "Sc_Nvn_Get_Force_Contribute_Palm_Ok";
	//完毕返回
	public static string CMD_Lobby_S_C_NVN_GetForceBattleArmyInfoOk = "Sc_Nvn_Get_Force_Battle_Army_Info_Ok";
	//完毕返回
	public static string CMD_Lobby_S_C_NVN_GetAllInfoOk = "Sc_Nvn_Get_All_Info_Ok";
	//完毕返回
	public static string CMD_Lobby_S_C_NVN_GetFightInfoOk = "Sc_Nvn_Get_Fight_Info_Ok";
	//战斗留影
	public static string CMD_Lobby_S_C_NVN_SHADOW_MESSAGE = "Sc_Shadow_message";
	//领取连胜奖励
	public static string CMD_Lobby_S_C_NVN_CheckWinSteakAward="Sc_Nvn_Check_WinStreak_Awards_Ok";
	/* NVN战争功能---end*/
	
	//HC换免费
	public static string CMD_Lobby_S_C_HCExchange = "Sc_HCExchange";
	//HC换道具
	public static string CMD_Lobby_S_C_HCExchange_Item = "Sc_HCExchange_Item";
	//HC换英雄位
	public static string CMD_Lobby_S_C_HCExchange_HeroSlot = "Sc_HCExchange_HeroSlot";
	
	//HC ，提留商转换为免费HC反馈
	public static string CMD_Lobby_S_C_HCChange = "Sc_HCChange";
	
	//商城套餐购买
	public static string CMD_Lobby_S_C_ShopBuy="Sc_SHOP_BUY";
	
	//商城MyCard购买
	public static string CMD_Lobby_S_C_MyCard="Sc_MyCard";
	//VIP部分接口
	public static string CMD_Lobby_S_C_Update_Privilege="Sc_Update_Privilege";
	
  //検查連線異常
    public static string CMD_Lobby_S_C_Check_Connectivity="Sc_Check_Connectivity";
    
    //装备分解
	public static string CMD_Lobby_S_C_EquipDecompose="Sc_Equip_Decompose";
	//装备精炼
	public static string CMD_Lobby_S_C_EquipRefine="Sc_Equip_Refine";
	//装备强化
	public static string CMD_Lobby_S_C_EquipEnforce="Sc_EquipEnforce";
	
    //穿戴装备
    public static string CMD_Lobby_S_C_EquipWear = "Sc_Equip_Wear";
    //卸载装备
    public static string CMD_Lobby_S_C_EquipUnWear = "Sc_Equip_UnWear";
    //重铸装备
	public static string CMD_Lobby_S_C_EquipRecast="Sc_EquipRecast";
    //Client->Lobby

    //穿戴装备
    public static string CMD_Client_C_S_EquipWear = "Cs_Equip_Wear";
    //卸载装备
    public static string CMD_Client_C_S_EquipUnWear = "Cs_Equip_UnWear";
    //标记装备已读
    public static string CMD_Client_C_S_EquipNotNew = "Cs_EquipNotNew";
    //重铸装备
    public static string CMD_Client_C_S_EquipRecast = "Cs_EquipRecast";
    
    //玩家装备更新通知
    public static string CMD_Lobby_S_C_PlayerEquip_Update = "Sc_PlayerEquip_Update";
    //玩家英雄更新通知
    public static string CMD_Lobby_S_C_PlayerHero_Update = "Sc_PlayerHero_Update";
    //发放PUSH奖励
    public static string CMD_Lobby_S_C_Push_Reward = "Sc_Push_Reward";
    
    //响应悄悄话
    public static string CMD_Lobby_S_C_Whisper_Response = "Sc_Whisper_Response";
    //被查看悄悄话
    public static string CMD_Lobby_S_C_Whisper = "Sc_Whisper";
    //装备技能结果
    public static string CMD_Lobby_S_C_BuildSkill_EquipItem = "Sc_BuildSkill_EquipItem";
    //购买技能结果
    public static string CMD_Lobby_S_C_BuildSkill_BuyItem = "Sc_BuildSkill_BuyItem";
    //Client->Lobby

    //选择地方块
    public static string CMD_Client_C_S_Select_Terr = "Cs_Select_Terr";
    //重建节点（守护军开城）
    public static string CMD_Client_C_S_City_Rebuild = "Cs_City_Rebuild";
    //省级突破
    public static string CMD_Client_C_S_City_BreakOut = "Cs_City_BreakOut";
    //升级节点
    public static string CMD_Client_C_S_City_LevelUp = "Cs_City_Levelup";
    //修改节点经营状态
    public static string CMD_Client_C_S_City_ChangeFhOperate = "Cs_City_Change_Operate";
    //修改节点采集路线
    public static string CMD_Client_C_S_City_ChangerFhPath = "Cs_City_Change_Path";
    //修改节点守护军
    public static string CMD_Client_C_S_City_ChangerFhOccupier = "Cs_City_Change_Occupier";
    //自定义据点功能添加
    public static string CMD_Client_C_S_City_AddFhExFun = "Cs_City_Add_Fh_Exfun";
    //签收收入（仅60藩邦）
    public static string CMD_Client_C_S_City_FhGainRes = "Cs_City_Gain_Fh_Res";
    //开始PVE进攻
    public static string CMD_Client_C_S_Raid_CheckBattlePress = "Cs_Raid_Check_Battle_Press";
    //玩家战斗结算时，发现敌方部队信息异常，重新补充,暂时弃用 废弃备用
    public static string CMD_Client_C_S_Build_CreateSystemArmy = "Cs_Build_Create_Sys_Army";
    //玩家请求计算战斗奖励
    public static string CMD_Client_C_S_Battle_End_Awards = "Cs_Battle_End_Awards";
    //重打战斗扣除HC
    public static string CMD_Client_C_S_Battle_Retry = "Cs_Battle_Retry";
    
    //战前消道具
   public static string CMD_Client_C_S_Battle_Consume_Item = "Cs_Battle_Consume_Item";
    
    
    //升级宝物
    public static string CMD_Client_C_S_Army_Troop_LevelUp = "Cs_Army_Troop_LevelUp";
    //后台使用钻石添加指挥点
    public static string CMD_Client_C_S_Army_Troop_LevelUp_HC = "Cs_Army_Troop_LevelUp_HC";
    //玩家宝物转移
    public static string CMD_Client_C_S_Army_Troop_Transfer = "Cs_Army_Troop_Transfer";
    //玩家装备武器
    public static string CMD_Client_C_S_Army_Troop_EquipItem = "Cs_Army_Troop_EquipItem";
    //宝物属性重置
    public static string CMD_Client_C_S_Army_Change_AttributeId="Cs_Army_Change_AttributeId";
    //部队增加人数
    public static string CMD_Client_C_S_Army_Add_Num = "Cs_Army_Add_Num";
    //部队解散
    public static string CMD_Client_C_S_Army_Dismiss = "Cs_Army_Dismiss";
    //部队英雄更换
    public static string CMD_Client_C_S_Army_Hero_Change = "Cs_Army_Hero_Change";
    //reset hurt max
    public static string CMD_Client_C_S_Army_Resume_Max_Hurt = "Cs_Army_Resume_Max_Hurt";
    //explore map ,clear all sp army
    public static string CMD_Client_C_S_Army_Clear_All_Sp = "Cs_Army_Clear_All_Sp";
    //update army nodeid
    public static string CMD_Client_C_S_Army_Update_NodeId = "Cs_Army_Update_NodeId";
    //战斗结束发给服务器自己部队的信息,主要是士兵信息
    public static string CMD_Client_C_S_Army_Myself_Battle_End_Info = "Cs_Army_Myself_Battle_End_Info";
    
    //修改类型/城池
    public static string CMD_Client_C_S_Army_ChangePos = "Cs_Army_ChangePos";
    
    //敌方PVE部队状态改变
    public static string CMD_Client_C_S_Army_Raid_Enemy_Battle_End_Info = "Cs_Army_Raid_Enemy_Battle_End_Info";
    
    //搜寻
    public static string CMD_Client_C_S_Raid_Search = "Cs_Raid_Search";
    
    //取消搜寻对手
    public static string CMD_Client_C_S_Cancel_Raid_Search = "Cs_Cancel_Raid_Search";
    //攻打开始
    public static string CMD_Client_C_S_Raid_Start = "Cs_Raid_Start";
    //攻打结束
    public static string CMD_Client_C_S_Raid_End = "Cs_Raid_End";
    //修正攻打,占领节点
    public static string CMD_Client_C_S_Node_Loot = "Cs_Raid_Node_Loot";
    //修正攻打,占领省
    public static string CMD_Client_C_S_City_Loot = "Cs_Raid_City_Loot";
    //修正攻打,开始战斗
    public static string CMD_Client_C_S_Raid_Begin_Battle = "Cs_Raid_Begin_Battle";
    
    //掉落一次
    public static string CMD_Client_C_S_Gain_Drop_Once = "Cs_Gain_Drop";
    //损失部队
    public static string CMD_Client_C_S_Lose_Army = "Cs_Lose_Army";


    //更新推送信息
    public static string CMD_Client_C_S_Update_Push_Info = "Cs_Update_Push_Info";
    //更新登录推送和语言，平台ID
    public static string CMD_Client_C_S_Update_Login_Info = "Cs_Login_UpLoginInfo";


    //请求好友信息
    public static string CMD_Client_C_S_Friend_Info = "Cs_Friend_Info";
    //请求随机搜索一个玩家
    public static string CMD_Client_C_S_Friend_Search_Random = "Cs_Friend_Search_Random";
    //通过名臣模糊搜索玩家列表
    public static string CMD_Client_C_S_Friend_Search_One = "Cs_Friend_Search_One";
	//请求好友
    public static string CMD_Client_C_S_Friend_Add_New = "Cs_Friend_Add_New";
	//回应请求好友（通过或不通过）
    public static string CMD_Client_C_S_Friend_Add_Confirm = "Cs_Friend_Add_Confirm";
	//删除好友
    public static string CMD_Client_C_S_Friend_Add_Cancel = "Cs_Friend_Add_Cancel";
	//只能玩家自己删除自己，客户端发送后并不删除，而是服务器处理完成后发给客户端后删除的
    public static string CMD_Client_C_S_Friend_Delete = "Cs_Friend_Delete";
	//交换一个战团
    public static string CMD_Client_C_S_Friend_Lead = "Cs_Friend_Lead";

	//道具套化
    public static string CMD_Client_C_S_Item_Suite = "Cs_Item_Suite";
	//道具强化
    public static string CMD_Client_C_S_Item_Reinforced = "Cs_Item_Reinforced";
	//道具抽奖
    public static string CMD_Client_C_S_Item_Lottery = "Cs_Item_Lottery";
	//放弃
    public static string CMD_Client_C_S_Item_Abandon = "Cs_Item_Abandon";
	//领取成就
    public static string CMD_Client_C_S_Achievement = "Cs_Achievement";
    /// <summary>
    /// A second achievement request beside Cs_Achievement above. The two values differ only by the
    /// _Receive suffix, so each is its own command string.
    /// </summary>
    public static string CMD_Client_C_S_Achievement_Receive = "Cs_Achievement_Receive";
	//任务领取奖励
    public static string CMD_Client_C_S_Mission_Receive = "Cs_Mission_Receive";
	//客户端通知服务器主动查询任务列表，避免主界面和任务面板无法同步的问题
    public static string CMD_Client_C_S_Mission_UI = "Cs_Mission_UI";
	//解锁信息设置
	public static string CMD_Client_C_S_UpdateUnlock = "Cs_Unlock";
	//请求指挥点
    public static string CMD_Client_C_S_Command_Point = "Cs_Command_Point";
	//时装切换
    public static string CMD_Client_C_S_Costume = "Cs_Costume";
	//773领取
    public static string CMD_Client_C_S_DailyAward = "Cs_DailyAward";
    //773抽卡
    public static string CMD_Client_C_S_DailyLottery = "Cs_DailyLottery";
    //773抽卡完毕
    public static string CMD_Client_C_S_DailyLottery_Finished = "Cs_DailyLottery_Finished";
	//新版抽卡完毕
	public static string CMD_Client_C_S_Gacha = "Cs_Gacha";
	//抽卡重置
	public static string CMD_Client_C_S_GachaReset = "Cs_Gacha_Reset";
	
	//宝箱抽卡完毕
	public static string CMD_Client_C_S_Chest_Gacha = "Cs_Chest_Gacha";
	//客户端通知某个教程已经完成
	public static string CMD_Client_C_S_Tutorial = "Cs_Tutorial";
	/// <summary>
	/// Sent for function tutorials, as opposed to the plain Cs_Tutorial above. The field name
	/// spells out Function while the value keeps the shorter Fun, so a search for the wire text
	/// must use Fun.
	/// </summary>
	public static string CMD_Client_C_S_Function_Tutorial = "Cs_Fun_Tutorial";
	
	//推送结果，商城_鬼王出现游戏圈_通知小红点
	public static string CMD_Client_C_S_Tips_State = "Cs_Tips_State";
	/* NVN战争功能---start*/
	
	//战力达到最小值的新手教程
	public static string CMD_Client_C_S_NVN_Tutorial = "Cs_NVN_Tutorial";
	/* NVN战争功能---end*/
	
	//请求玩家的游戏信息
    public static string CMD_Client_C_S_PlayerGameInfo = "Cs_PlayerGameInfo";
    //战力排行榜请求
    public static string CMD_Client_C_S_Billboard = "Cs_Billboard";
    //威名排行榜请求
    public static string CMD_Client_C_S_Billboard_Fame= "Cs_Billboard_Fame";
    //圣遗物充能
    public static string CMD_Client_C_S_Add_Relic_Charge = "Cs_Add_Relic_Charge";
    //点击灵魂爆发开始战斗前发送给服务器 重设宝物技能CD值
    public static string CMD_Client_C_S_SoulBurst = "Cs_SoulBurst";
    //进入PVE地图
    public static string CMD_Client_C_S_Pve_Entry_Map = "Cs_Entry_Map";
    //战斗结束，收到服务器返回值，寻找据点
    public static string CMD_Client_C_S_Pve_Explore_Fh = "Cs_Explore_fh";
    //功能触发成就
    public static string CMD_Client_C_S_Pve_Function_Trigger_Achievements = "Cs_Function_Trigger_Achievements";
    //完成一个PVE事件，触发死亡诅咒数值减少
    public static string CMD_Client_C_S_Pve_FinishOne = "Cs_Pve_FinishOne";
    
    /* NVN战争功能---start*/
    //战斗的世界和阵营信息
    public static string CMD_Client_C_S_NVN_GAIN_WORLD_INFO = "Cs_nvn_Gain_World_Info";
        //选择阵营
    public static string CMD_Client_C_S_NVN_SELECT_FORCE = "Cs_nvn_Select_Force";
    //体力足够，战斗开始前比较体力信息
    public static string CMD_Client_C_S_NVN_GoTo_Battle = "Cs_nvn_Goto_Battle";
    //攻击节点
    public static string CMD_Client_C_S_NVN_Attack_Node = "Cs_nvn_Attack_Node";
    //可以领取奖励
    public static string CMD_Client_C_S_NVN_Check_Contribute_Award = "Cs_nvn_Check_Contribute_Award";
    //领取奖励
    public static string CMD_Client_C_S_NVN_Contribute_Award = "Cs_nvn_Contribute_Award";
    //总活跃度完毕，领取奖励
    public static string CMD_Client_C_S_NVN_Check_Activity_Award = "Cs_nvn_Check_Activity_Award";
    //战斗所有信息
    public static string CMD_Client_C_S_NVN_Get_Node_Occupy = "Cs_nvn_Get_Node_Occupy";
    //战斗所有信息
    public static string CMD_Client_C_S_NVN_Get_Force_Contribute_Palm = "Cs_nvn_Get_Force_Contribute_Palm";
    //战斗所有信息
    public static string CMD_Client_C_S_NVN_Get_Force_Battle_Army_Info = "Cs_nvn_Get_Force_Battle_Army_Info";
    //战斗所有信息
    public static string CMD_Client_C_S_NVN_Get_All_Info = "Cs_nvn_Get_All_Info";
    //获取战斗信息
    public static string CMD_Client_C_S_NVN_Get_Fight_Info = "Cs_nvn_Get_Fight_Info";
    //领取活跃度奖励
    public static string CMD_Client_C_S_NVN_Gain_Activity_Award = "Cs_nvn_Gain_Activity_Award";
    //领取连胜奖励
    public static string CMD_Client_C_S_NVN_Gain_WinStreak_Award = "Cs_nvn_WinStreak_Activity_Award";
    /* NVN战争功能---end*/
    
    //HC换免费
    public static string CMD_Client_C_S_HCExchange = "Cs_HCExchange";
    //HC换道具
    public static string CMD_Client_C_S_HCExchange_Item = "Cs_HCExchange_Item";
    //HC换英雄位
    public static string CMD_Client_C_S_HCExchange_HeroSlot = "Cs_HCExchange_HeroSlot";
    //购买商城套餐
    public static string CMD_Client_C_S_BUY_SHOP_PACKAGE = "Cs_Buy_Shop_Package";
    //领取商城套餐
    public static string CMD_Client_C_S_Free_SHOP_PACKAGE = "Cs_Free_Shop_Package";

    
    //MyCard
    public static string CMD_Client_C_S_MyCard = "Cs_MyCard";
    
    //账号绑定
    //绑定邮箱
    public static string CMD_Client_C_S_Login_Bind_Email = "Cs_Login_Bind_Email";
    //绑定Facebook
    public static string CMD_Client_C_S_Login_Bind_Facebook = "Cs_Login_Bind_Facebook";
    //Debug时发送命令
    public static string CMD_Client_C_S_Debug_Res_Cmd = "Cs_Debug_Res_Cmd";
    //Debug时发送命令
    public static string CMD_Client_C_S_Debug_PlayerInfo_Cmd = "Cs_Debug_PInfo_Cmd";
    
    //GMW发送命令
    public static string CMD_Client_C_S_GM_Command = "Cs_GM_Command";
    
    //领取推送奖励
    public static string CMD_Client_C_S_Push_Reward = "Cs_Push_Reward";
    //悄悄话
    public static string CMD_Client_C_S_Whisper = "Cs_Whisper";

    // 战斗房间命令
    public static string CMD_Room_S_AnsInitGameData = "AnsIGD";

    // 服务器应答玩家准备好了
    public static string CMD_Room_S_AnsPlayerReady = "AnsPR";

    // 服务器同步信息
    public static string CMD_Room_S_SynPlayerBattle = "SSynBattle";

    // 客户端请求信息
    public static string CMD_Room_C_ReqInitGameData = "ReqIGD";

    // 请求玩家移动
    public static string CMD_Room_C_ReqPlayerMove = "ReqMove";

    // 服务器操作玩家状态为idle
    public static string CMD_Room_S_OpPlayerIdle = "OpIdle";

    // 服务器操作玩家移动
    public static string CMD_Room_S_OpPlayerMove = "OpMove";

    // 服务器操作玩家部署
    public static string CMD_Room_S_OpPlayerRefit = "OpRefit";


    // 服务器更新部队行动点
    public static string CMD_Room_S_OpPlayerUpdateAc = "OpUpAc";
    


    // 服务器添加游戏玩家
    public static string CMD_Room_S_OpAddPlayer = "OpAddPy";

    // 服务器操作玩家占领
    public static string CMD_Room_S_OpPlayerOccupy = "OpOccupy";

    // 服务器操作玩家布置防御栅栏
    public static string CMD_Room_S_OpPlayerDeploy = "OpDeploy";

    // 服务器操作玩家战术
    public static string CMD_Room_S_OpPlayerTACTICS = "OpTactics";

    // 服务器更新更新据点归属
    public static string CMD_Room_S_OpUpdateFtOwner = "OpUpFtWn";

    // 服务器发送资源需要更新的据点信息
    public static string CMD_Room_S_OpUpdateFtResuouceNum = "OpUpFtRn";



    // 服务器操作玩家攻击
    public static string CMD_Room_S_OpPlayerAttack = "OpAttack";

    // 服务器设置被攻击数据
    public static string CMD_Room_S_OpPlayerSetBeAttackData = "OpSetBeAtt";

    // 服务器更新玩家部队
    public static string CMD_Room_S_OpPlayerUpdateArmy = "OpUpArmy";

    // 更新玩家资源数量
    public static string CMD_Room_S_OpUpdatePlayerResuouceNum = "OpUpPdRn";
    /// <summary>
    /// Reclaim-count sibling of OpUpPdRn above. The two room values differ only in their last
    /// letter, Rn versus Rr, so a one-character slip selects the other command.
    /// </summary>
    public static string CMD_Room_S_OpUpdatePlayerResuouceReclaimNum = "OpUpPdRr";

    // 客户端发送部队战斗结果
    public static string CMD_Room_C_SendPlayerAttackResult = "SendAtkRs";


    // 客户端需要服务器发送战斗信息
    public static string CMD_Room_C_SynPlayerBattle = "SynBattle";
    


    /* Battler 命令 */

    public static string CMD = "CMD";

    /// <summary>
    /// Battler commands start here. Like the room commands, they are short strings with no Sc_ or
    /// Cs_ prefix, so their direction cannot be read from the value. The separate CMD field above
    /// holds the literal text CMD.
    /// </summary>
    public static string CMD_Battle_Ready = "ready";
    /// <summary>
    /// The value is baner, which does not spell out the field name's suffix. Treat the value as the
    /// identifier and keep it as it is when renaming the field.
    /// </summary>
    public static string CMD_Battle_Banerce = "baner";
    /// <summary>
    /// Value cUnits. The lowercase c prefix also appears in cSkill below, so these two battler
    /// strings differ only after that first letter.
    /// </summary>
    public static string CMD_Battle_CreateUnits = "cUnits";
    /// <summary>
    /// The value result is a bare lowercase word with no prefix, unlike lobby values such as
    /// Sc_ExtraEnemy_Result that contain Result.
    /// </summary>
    public static string CMD_Battle_Result = "result";

    /// <summary>
    /// Value cSkill, the skill-control battler command, which shares the c prefix with cUnits
    /// above.
    /// </summary>
    public static string CMD_Battle_Control_Skill = "cSkill";

    /// <summary>
    /// The value SynActor follows the Syn spelling of the room's SynBattle and SSynBattle strings,
    /// but it is a separate battler command.
    /// </summary>
    public static string CMD_Battle_Actor = "SynActor";
	
	/// <summary>
	/// Client half of the connectivity check; the server half is CMD_Lobby_S_C_Check_Connectivity
	/// with Sc_Check_Connectivity. The field name begins with Lobby, but the Cs_ value marks the
	/// client-to-server direction.
	/// </summary>
	public static string CMD_Lobby_C_S_Check_Connectivity = "Cs_Check_Connectivity";

	//装备分解
	public static string CMD_Client_C_S_EquipDecompose = "Cs_Equip_Decompose";
	//装备精炼
	public static string CMD_Client_C_S_EquipRefine = "Cs_Equip_Refine";
	//装备强化
	public static string CMD_Client_C_S_EquipEnforce = "Cs_EquipEnforce";

	/* 军团第一阶段---start*/
	//Lobby->Client
	//邀请好友信息返回
	public static string CMD_Lobby_S_C_GUILD_InviteFriend = "Sc_g_InviteFriend";
	//软军门发送邀请好友信息返回
	public static string CMD_Lobby_S_C_GUILD_InviteFriendToFriend = "Sc_g_InviteFriendToFriend";
	//确认是否邀请好友
	public static string CMD_Lobby_S_C_GUILD_InviteFriendConfirm = "Sc_g_InviteFriendConfirm";
	//私设团部解散
	public static string CMD_Lobby_S_C_GUILD_TempDismiss = "Sc_g_TempDismiss";
	//真实团部解散
	public static string CMD_Lobby_S_C_GUILD_Dismiss = "Sc_g_Dismiss";
	//真实团部解散
	public static string CMD_Lobby_S_C_GUILD_RealDismiss = "Sc_g_RealDismiss";
	//发送加入军团申请返回
	public static string CMD_Lobby_S_C_GUILD_Apply = "Sc_g_Apply";
	//取消加入军团申请返回
	public static string CMD_Lobby_S_C_GUILD_ApplyCancel = "Sc_g_ApplyCancel";
	//同意或者拒绝返回
	public static string CMD_Lobby_S_C_GUILD_ApplyConfirm = "Sc_g_ApplyConfirm";
	//个人同意或者拒绝返回
	public static string CMD_Lobby_S_C_GUILD_ApplyConfirmResult = "Sc_g_ApplyConfirmResult";
	//私设创建团部
	public static string CMD_Lobby_S_C_GUILD_CreateTemp = "Sc_g_CreateTemp";
	//更改团部名称
	public static string CMD_Lobby_S_C_GUILD_ChangeName = "Sc_g_ChangeName";
	/// <summary>
	/// Reply for a guild declaration change, answering CMD_Client_C_S_GUILD_ChangeDeclaration
	/// below. Guild values use the Sc_g_ and Cs_g_ prefixes, so the g segment is all that separates
	/// them from the general lobby strings.
	/// </summary>
	public static string CMD_Lobby_S_C_GUILD_ChangeDeclaration = "Sc_g_ChangeDeclaration";
	//职位名更改
	public static string CMD_Lobby_S_C_GUILD_ChangeRankTitle = "Sc_g_ChangeRankTitle";
	//团部职位更改
	public static string CMD_Lobby_S_C_GUILD_ChangeRank = "Sc_g_ChangeRank";
	//成员主动退出
	public static string CMD_Lobby_S_C_GUILD_QuitMember = "Sc_g_QuitMember";
	//开除
	public static string CMD_Lobby_S_C_GUILD_RemoveMember = "Sc_g_RemoveMember";
	//加成成员时发送给成员本人
	public static string CMD_Lobby_S_C_GUILD_JoinMemeber = "Sc_g_JoinMemeber";
	//真实军团创立
	public static string CMD_Lobby_S_C_GUILD_CreateReal = "Sc_g_CreateReal";
	//模糊搜索军团
	public static string CMD_Lobby_S_C_GUILD_Search = "Sc_g_Search";
	//团部聊天
	public static string CMD_Lobby_S_C_GUILD_Chat = "Sc_g_Chat";
	//设置团部公告
	public static string CMD_Lobby_S_C_GUILD_ChatAnnouncement = "Sc_g_ChatAnnouncement";
	//更新团部贡献值
	public static string CMD_Lobby_S_C_GUILD_UpdateActivity = "Sc_g_UpdateActivity";
	//更新团部分数
	public static string CMD_Lobby_S_C_GUILD_UpdateScore = "Sc_g_UpdateScore";
	/// <summary>
	/// Pushes the player's own guild information. CMD_Client_C_S_GUILD_UpdatePlayerGuildInfo below
	/// carries the matching Cs_g_ value.
	/// </summary>
	public static string CMD_Lobby_S_C_GUILD_UpdatePlayerGuildInfo = "Sc_g_UpdatePlayerGuildInfo";
	//切换在线状态
	public static string CMD_Lobby_S_C_GUILD_ChangeOnlineStatus = "Sc_g_ChangeOnlineStatus";
	//定时检查在线状态
	public static string CMD_Lobby_S_C_GUILD_ChangeOnline = "Sc_g_ChangeOnline";
	//打开团部列表
	public static string CMD_Lobby_S_C_GUILD_CheckoutSimpleList = "Sc_g_CheckoutSimpleList";
	//更换团部图腾
	public static string CMD_Lobby_S_C_GUILD_ChangeFlag = "Sc_g_ChangeFlag";
	//设置团部是否公开招募
	public static string CMD_Lobby_S_C_GUILD_ChangeRecruit = "Sc_g_ChangeRecruit";
	//改变公开招募方式
	public static string CMD_Lobby_S_C_GUILD_ChangePublicRecruit = "Sc_g_ChangePublicRecruit";
	//查看团部的招募信息
	public static string CMD_Lobby_S_C_GUILD_CheckoutRecruitList = "Sc_g_CheckoutRecruitList";
	
	//Client->Lobby
	//邀请好友信息
	public static string CMD_Client_C_S_GUILD_InviteFriend = "Cs_g_InviteFriend";
	//私设团部解散
	public static string CMD_Client_C_S_GUILD_TempDismiss = "Cs_g_TempDismiss";
	//真实团部解散
	public static string CMD_Client_C_S_GUILD_Dismiss = "Cs_g_Dismiss";
	//邀请好友信息返回，有则同意，没有则确认
	public static string CMD_Client_C_S_GUILD_InviteFriendConfirm = "Cs_g_InviteFriendConfirm";
	//申请加入军团
	public static string CMD_Client_C_S_GUILD_Apply = "Cs_g_Apply";
	//取消申请加入军团
	public static string CMD_Client_C_S_GUILD_ApplyCancel = "Cs_g_ApplyCancel";
	//批准或者拒绝申请加入军团
	public static string CMD_Client_C_S_GUILD_ApplyConfirm = "Cs_g_ApplyConfirm";
	//私设创建窗口
	public static string CMD_Client_C_S_GUILD_CreateTemp = "Cs_g_CreateTemp";
	/// <summary>
	/// Request to rename the guild. The reply string is CMD_Lobby_S_C_GUILD_ChangeName, with value
	/// Sc_g_ChangeName.
	/// </summary>
	public static string CMD_Client_C_S_GUILD_ChangeName = "Cs_g_ChangeName";
	/// <summary>
	/// Request to change the guild declaration, answered by Sc_g_ChangeDeclaration in the
	/// Lobby-&gt;Client guild group above.
	/// </summary>
	public static string CMD_Client_C_S_GUILD_ChangeDeclaration = "Cs_g_ChangeDeclaration";
	//职位名更改
	public static string CMD_Client_C_S_GUILD_ChangeRankTitle = "Cs_g_ChangeRankTitle";
	//团部职位更改
	public static string CMD_Client_C_S_GUILD_ChangeRank = "Cs_g_ChangeRank";
	//成员主动退出
	public static string CMD_Client_C_S_GUILD_QuitMember = "Cs_g_QuitMember";
	//开除
	public static string CMD_Client_C_S_GUILD_RemoveMember = "Cs_g_RemoveMember";
	//真实团部创立
	public static string CMD_Client_C_S_GUILD_CreateReal = "Cs_g_CreateReal";
	//模糊搜索军团
	public static string CMD_Client_C_S_GUILD_Search = "Cs_g_Search";
	//团部聊天
	public static string CMD_Client_C_S_GUILD_Chat = "Cs_g_Chat";
	//设置团部公告
	public static string CMD_Client_C_S_GUILD_ChatAnnouncement = "Cs_g_ChatAnnouncement";
	//更新团部贡献值
	public static string CMD_Client_C_S_GUILD_UpdateActivity = "Cs_g_UpdateActivity";
	/// <summary>
	/// Client request for the player's guild information, matched by the Sc_g_UpdatePlayerGuildInfo
	/// push above. Unlike the reply group, no Cs_g_ string here matches Sc_g_UpdateScore or
	/// Sc_g_ChangeOnline.
	/// </summary>
	public static string CMD_Client_C_S_GUILD_UpdatePlayerGuildInfo = "Cs_g_UpdatePlayerGuildInfo";
	//切换在线状态
	public static string CMD_Client_C_S_GUILD_ChangeOnlineStatus = "Cs_g_ChangeOnlineStatus";
	//打开团部列表
	public static string CMD_Client_C_S_GUILD_CheckoutSimpleList = "Cs_g_CheckoutSimpleList";
	//更换团部图腾
	public static string CMD_Client_C_S_GUILD_ChangeFlag = "Cs_g_ChangeFlag";
	//设置团部是否公开招募
	public static string CMD_Client_C_S_GUILD_ChangeRecruit = "Cs_g_ChangeReruit";
	//改变公开招募方式
	public static string CMD_Client_C_S_GUILD_ChangePublicRecruit = "Cs_g_ChangePublicReruit";
	//查看团部的招募信息
	public static string CMD_Client_C_S_GUILD_CheckoutRecruitList = "Cs_g_CheckoutRecruitList";
	/* 军团第一阶段---end*/

	//极限补给
	public static string CMD_Lobby_S_C_ExtraEnemy = "Sc_ExtraEnemy";
	/// <summary>
	/// Reply counterpart of CMD_Client_C_S_ExtraEnemy_Create below; the value is that request's
	/// suffix with _OK appended.
	/// </summary>
	public static string CMD_Lobby_S_C_ExtraEnemy_Create_OK = "Sc_ExtraEnemy_Create_OK";
	/// <summary>
	/// Reply counterpart of CMD_Client_C_S_ExtraEnemy_History below, built the same way with an _OK
	/// suffix.
	/// </summary>
	public static string CMD_Lobby_S_C_ExtraEnemy_History_OK = "Sc_ExtraEnemy_History_OK";
	/// <summary>
	/// Server push for extra-enemy state. No Cs_ value in this class ends in ExtraEnemy_Update, so
	/// it has no request partner here.
	/// </summary>
	public static string CMD_Lobby_S_C_ExtraEnemy_Update = "Sc_ExtraEnemy_Update";	
	/// <summary>
	/// Result notice. The longer Sc_ExtraEnemy_Result_OK below is a separate string, so one cannot
	/// stand in for the other.
	/// </summary>
	public static string CMD_Lobby_S_C_ExtraEnemy_Result = "Sc_ExtraEnemy_Result";
	/// <summary>
	/// Client request for the extra-enemy feature, with value Cs_ExtraEnemy, paired by suffix with
	/// the Sc_ExtraEnemy field that opens the group. The name begins with Lobby, though the value
	/// carries the client-to-server prefix.
	/// </summary>
	public static string CMD_Lobby_C_S_ExtraEnemy = "Cs_ExtraEnemy";
	/// <summary>
	/// Creation request, whose reply is Sc_ExtraEnemy_Create_OK. This field name begins with Client
	/// while the sibling request above begins with Lobby, so search both spellings when looking for
	/// extra-enemy requests.
	/// </summary>
	public static string CMD_Client_C_S_ExtraEnemy_Create = "Cs_ExtraEnemy_Create";
	/// <summary>
	/// History request, paired with Sc_ExtraEnemy_History_OK above.
	/// </summary>
	public static string CMD_Client_C_S_ExtraEnemy_History = "Cs_ExtraEnemy_History";
	/// <summary>
	/// The value carries the Sc_ prefix of the server-to-client strings even though the name reads
	/// C_S, and it extends Sc_ExtraEnemy_Result with _OK.
	/// </summary>
	public static string CMD_Lobby_C_S_ExtraEnemy_Result_OK = "Sc_ExtraEnemy_Result_OK";
	
	/// <summary>
	/// The value Sc_ExtraEnemy_Reward_OK again has the Sc_ prefix despite the C_S name. No Cs_
	/// reward request for this feature appears in the class.
	/// </summary>
	public static string CMD_Lobby_C_S_ExtraEnemy_Reward_OK = "Sc_ExtraEnemy_Reward_OK";
	
	/// <summary>
	/// The value Cs_ExtraEnemy_Buy_CD is client-to-server. No Sc_ string in the class ends in
	/// ExtraEnemy_Buy_CD, whereas the ladder's cooldown purchase does have the
	/// Sc_Ladder_Battle_CD_Buy reply.
	/// </summary>
	public static string CMD_Lobby_C_S_ExtraEnemy_Buy_CD = "Cs_ExtraEnemy_Buy_CD";

	//领取礼包兑换码
	public static string CMD_Lobby_S_C_Gift_Gain_Result = "Sc_Gift_Gain_Result";//Lobby->Client
	/// <summary>
	/// Unlike Sc_Gift_Gain_Result above, this value is not paired with any Cs_ request in the
	/// class.
	/// </summary>
	public static string CMD_Lobby_S_C_Gift_AddNew = "Sc_Gift_AddNew";//服务器主动推送，有新礼包领取码		
	/// <summary>
	/// Reply to CMD_Lobby_C_S_ExChange_Code further down. The value drops the underscore in
	/// ExChange_Code and appends Result, so the pair is matched by field, not by text.
	/// </summary>
	public static string CMD_Lobby_S_C_Gift_ExChangeCodeReuslt = "Sc_ExChangeCodeResult";//返回兑换码结果
	/// <summary>
	/// Reply to CMD_Lobby_C_S_ExChange_Slogen. Despite the identical trailing note, this value ends
	/// in SlogenResult rather than CodeResult, so the two replies are distinct.
	/// </summary>
	public static string CMD_Lobby_S_C_Gift_ExChangeSlogenReuslt = "Sc_ExChangeSlogenResult";//返回兑换码结果
	/// <summary>
	/// Client request to claim a gift, answered by Sc_Gift_Gain_Result. The name begins with Lobby
	/// while the Cs_ value marks the client direction.
	/// </summary>
	public static string CMD_Lobby_C_S_Gift_Gain = "Cs_Gift_Gain";//Client->Lobby
		
	//英雄解锁数量修改
	public static string CMD_Lobby_C_S_Hero_Limit_Change = "Cs_Hero_Limit_Change";
	/// <summary>
	/// Reply to the Cs_Hero_Limit_Change request above; both share the Hero_Limit_Change suffix.
	/// </summary>
	public static string CMD_Lobby_S_C_Hero_Limit_Change = "Sc_Hero_Limit_Change";
	
	
	//英雄使用经验道具（同一个英雄）
	public static string CMD_Lobby_C_S_Hero_Use_ExpItem = "Cs_Hero_UseExpItem";
	/// <summary>
	/// Reply to Cs_Hero_UseExpItem above. The value reads Sc_Hero_UseItemReuslt, whose suffix
	/// differs from the request's, so keep the exact spelling when matching it.
	/// </summary>
	public static string CMD_Lobby_S_C_Hero_Use_ExpItem_Reuslt = "Sc_Hero_UseItemReuslt";
		
	//兑换码兑换奖励
	public static string CMD_Lobby_C_S_ExChange_Code = "Cs_ExChange_Code";
	/// <summary>
	/// Slogan exchange request, the sibling of Cs_ExChange_Code above. Its reply is
	/// Sc_ExChangeSlogenResult in the gift group.
	/// </summary>
	public static string CMD_Lobby_C_S_ExChange_Slogen= "Cs_ExChange_Slogen";

	//账号封杀信息推送
	public static string CMD_Lobby_S_C_Update_Ban_Info= "Sc_Update_Ban_Info";
	
	//聊天信息返回
	public static string CMD_Lobby_S_C_Chat_Msg= "Sc_Chat_Msg";
	
	//服务器公告，开始聊天
	public static string CMD_Client_C_S_Server_Chat= "Cs_Server_Chat";
	//服务器公告，结束聊天
	public static string CMD_Lobby_S_C_Server_Chat_Response= "Cs_Server_Chat_Response";
	
	//服务器公告，领取聊天内容
	public static string CMD_Client_C_S_Server_Chat_Get= "Cs_Server_Chat_Get";
	
	//命令槽数据
	public static string CMD_Client_C_S_Command_Slot= "Cs_Command_Slot";
	/// <summary>
	/// Reply to the Cs_Command_Slot request above. The Cs_Command_Slot_HC_Finish request below has
	/// no Sc_ string with the same suffix in this class.
	/// </summary>
	public static string CMD_Lobby_S_C_Command_Slot= "Sc_Command_Slot";
	
	//命令槽
	public static string CMD_Client_C_S_Command_Slot_HC_Finish = "Cs_Command_Slot_HC_Finish";
	
	/*资产建设相关开始*/
	//城建升级
	public static string CMD_Client_C_S_Build_Start = "Cs_Build_Start";
	/// <summary>
	/// Reply to Cs_Build_Start. The value appends _Response rather than the _OK or _Result used by
	/// other groups.
	/// </summary>
	public static string CMD_Lobby_S_C_Build_Start_Response ="Sc_Build_Start_Response";

	/// <summary>
	/// Building unlock request. The value says Building while the sibling above says Build, so the
	/// two asset-construction requests do not share a stem.
	/// </summary>
	public static string CMD_Client_C_S_Building_Unlock = "Cs_Building_Unlock";
	/// <summary>
	/// Reply to Cs_Building_Unlock, built the same way as the Build_Start pair: the request suffix
	/// plus _Response.
	/// </summary>
	public static string CMD_Lobby_S_C_Building_Unlock_Response ="Sc_Building_Unlock_Response";
	/*资产建设相关结束*/

	/* 古代遗迹开始*/
	//初始化/加载全部信息（时间加速）/重置
	public static string CMD_Client_C_S_AncientTower_Reset = "Cs_AnceintTower_Reset";
	/// <summary>
	/// Reset reply. Every ancient tower value spells AnceintTower while the field names spell
	/// AncientTower, so search by field name or by the value's own spelling.
	/// </summary>
	public static string CMD_Lobby_S_C_AncientTower_Reset = "Sc_AnceintTower_Reset";
	//开始战斗
	public static string CMD_Client_C_S_AncientTower_Battle = "Cs_AnceintTower_Battle";
	/// <summary>
	/// Battle reply to Cs_AnceintTower_Battle. The Sc_AnceintTower_Battle_End notice below has no
	/// Cs_ partner.
	/// </summary>
	public static string CMD_Lobby_S_C_AncientTower_Battle = "Sc_AnceintTower_Battle";
	//战斗结束
	public static string CMD_Lobby_S_C_AncientTower_Battle_End = "Sc_AnceintTower_Battle_End";
	//领取宝箱奖励
	public static string CMD_Client_C_S_AncientTower_Reward = "Cs_AnceintTower_Reward";
	/// <summary>
	/// Chest reward reply to the Cs_AnceintTower_Reward request above. The Sc_AnceintTower_Update
	/// push that follows also has no Cs_ partner.
	/// </summary>
	public static string CMD_Lobby_S_C_AncientTower_Reward = "Sc_AnceintTower_Reward";
	//更新信息
	public static string CMD_Lobby_S_C_AncientTower_Update = "Sc_AnceintTower_Update";
	
	//重置所有英雄HP
	public static string CMD_Client_C_S_AncientTower_HeroReset = "Cs_AnceintTower_HeroReset";
	/// <summary>
	/// Reply to the hero HP reset request above, sharing its HeroReset suffix.
	/// </summary>
	public static string CMD_Lobby_S_C_AncientTower_HeroReset = "Sc_AnceintTower_HeroReset";
	/* 古代遗迹结束*/
	
	//赠送体力
	public static string CMD_Client_C_S_Friend_Send = "Cs_Friend_Send";
	/// <summary>
	/// Reply to the stamina gift request Cs_Friend_Send, formed by adding _Response.
	/// </summary>
	public static string CMD_Lobby_S_C_Friend_Send_Response = "Sc_Friend_Send_Response";

	//领取体力
	public static string CMD_Client_C_S_Friend_Send_Get  = "Cs_Friend_Send_Get";
	/// <summary>
	/// Reply to Cs_Friend_Send_Get. It inserts _Get into the Sc_Friend_Send_Response stem, so the
	/// two friend replies differ only in that segment.
	/// </summary>
	public static string CMD_Lobby_S_C_Friend_Send_Get_Response  = "Sc_Friend_Send_Get_Response";
	
	//装备技能
	public static string CMD_Lobby_C_S_BuildSkill_EquipItem = "Cs_BuildSkill_EquipItem";
	//购买技能
	public static string CMD_Lobby_C_S_BuildSkill_BuyItem = "Cs_BuildSkill_BuyItem";
	
	//分享奖励
	public static string CMD_Client_C_S_ShareAward = "Cs_ShareAward";
	//月卡信息
	public static string CMD_Lobby_S_C_MonthCard = "Sc_MonthCard";
	
	//每日签到
	public static string CMD_Client_C_S_DailySignIn = "Cs_DailySignIn";
	//每日签到
	public static string CMD_Lobby_S_C_DailySignIn = "Sc_DailySignIn";
	
	//根据UID查玩家信息
	public static string CMD_Client_C_S_GetAnyPlayerInfo = "Cs_GetAnyPlayerInfo";
	//根据UID查玩家信息
	public static string CMD_Lobby_S_C_GetAnyPlayerInfo = "Sc_GetAnyPlayerInfo";
	
	//VIP商城购买
	public static string CMD_Client_C_S_Vip_Buy_Order = "Cs_Vip_Buy_Order";
	/// <summary>
	/// Finished notice for the VIP order above. The field name begins with Client, but the value
	/// carries the Sc_ server-to-client prefix.
	/// </summary>
	public static string CMD_Client_S_C_Vip_Buy_Order_Finished = "Sc_Vip_Buy_Order_Finished";
	//VIP购买体力和宝物
	public static string CMD_Client_C_S_Vip_Buy_HeroOrArmy = "Cs_Vip_Buy_HeroOrArmy";
	/// <summary>
	/// Finished notice for the VIP hero-or-army purchase, named and prefixed the same way as the
	/// order notice above.
	/// </summary>
	public static string CMD_Client_S_C_Vip_Buy_HeroOrArmy_Finished = "Sc_Vip_Buy_HeroOrArmy_Finished";
	
	
	//鬼王突击战
	public static string CMD_Client_C_S_BossRush_Battle = "Cs_BossRush_Battle";
    /// <summary>
    /// Reply to Cs_BossRush_Battle above; these two strings are the only boss rush pair in the
    /// class.
    /// </summary>
    public static string CMD_Lobby_S_C_BossRush_Battle = "Sc_BossRush_Battle";

    /// <summary>
    /// VIP collect request with value Cs_Vip_Collect. Unlike the VIP purchase strings above, it has
    /// no _Order or _Finished form.
    /// </summary>
    public static string CMD_Client_C_S_Vip_Collect = "Cs_Vip_Collect";
	/// <summary>
	/// Reply to Cs_Vip_Collect. The pair follows the plain Cs_/Sc_ prefix swap, without the
	/// _Finished suffix used by the VIP purchase replies.
	/// </summary>
	public static string CMD_Lobby_S_C_Vip_Collect = "Sc_Vip_Collect";
	
	/*显示服务器当前开启的活动*/
	public static string CMD_Client_C_S_Activity_Query = "Cs_Activity_Query";
	/// <summary>
	/// Reply to Cs_Activity_Query. Each activity pair below follows the same pattern, swapping only
	/// the prefix.
	/// </summary>
	public static string CMD_Lobby_S_C_Activity_Query = "Sc_Activity_Query";
	
	/*在线奖励活动*/
	public static string CMD_Client_C_S_Activity_OnlineReward = "Cs_Activity_OnlineReward";
	/// <summary>
	/// Reply for the online reward activity, paired with Cs_Activity_OnlineReward by prefix swap.
	/// </summary>
	public static string CMD_Lobby_S_C_Activity_OnlineReward = "Sc_Activity_OnlineReward";
	
	//双倍指挥点活动
	public static string CMD_Client_C_S_Activity_CommandPoint = "Cs_Activity_CommandPoint";
	/// <summary>
	/// Reply for the command point activity, the prefix-swapped partner of
	/// Cs_Activity_CommandPoint.
	/// </summary>
	public static string CMD_Lobby_S_C_Activity_CommandPoint = "Sc_Activity_CommandPoint";
	
	
	/*活动系统---好友数量奖励*/
	public static string CMD_Client_C_S_Activity_FriendNum = "Cs_Activity_FriendNum";
	/// <summary>
	/// Reply for the friend count activity, partner of Cs_Activity_FriendNum.
	/// </summary>
	public static string CMD_Lobby_S_C_Activity_FriendNum = "Sc_Activity_FriendNum";
	//活动系统---节日优惠HC
	public static string CMD_Client_C_S_Activity_HcNum = "Cs_Activity_HcNum";
	/// <summary>
	/// Reply for the holiday HC activity, partner of Cs_Activity_HcNum. The analytics request that
	/// follows has no Sc_ partner.
	/// </summary>
	public static string CMD_Lobby_S_C_Activity_HcNum = "Sc_Activity_HcNum";
	
    //退出时分析数据
    public static string CMD_Client_C_S_Analytics_WhenExit = "Cs_Analytics_WhenExit";
    
   /* 英雄之路 start */
  //请求配置信息
    public static string CMD_Client_C_S_Ladder_UpdateConfig = "Cs_Ladder_UpdateConfig";
    /// <summary>
    /// Reply carrying the ladder configuration. Every ladder value has Ladder_ right after its
    /// prefix, and each ladder request here has a reply formed by swapping Cs_ for Sc_.
    /// </summary>
    public static string CMD_Lobby_S_C_Ladder_UpdateConfig = "Sc_Ladder_UpdateConfig";
    
    //搜索对手
    public static string CMD_Client_C_S_Ladder_Search = "Cs_Ladder_Search";
    /// <summary>
    /// Opponent search reply for the ladder, separate from the raid search reply Sc_Raid_Search_ok
    /// earlier in the class.
    /// </summary>
    public static string CMD_Lobby_S_C_Ladder_Search = "Sc_Ladder_Search";
    
    //请求排行榜
    public static string CMD_Client_C_S_Ladder_BillBoard = "Cs_Ladder_BillBoard";
    /// <summary>
    /// Ladder leaderboard reply. It is distinct from Sc_Billboard and Sc_Billboard_Fame earlier,
    /// which spell Billboard with a lowercase b.
    /// </summary>
    public static string CMD_Lobby_S_C_Ladder_BillBoard = "Sc_Ladder_BillBoard";
    
    //请求英雄之路战斗
    public static string CMD_Client_C_S_Ladder_Battle = "Cs_Ladder_Battle";
    /// <summary>
    /// Ladder battle reply. The battle-end pair follows, and the Sc_Ladder_BeAttack push after the
    /// purchase pairs has no Cs_ partner.
    /// </summary>
    public static string CMD_Lobby_S_C_Ladder_Battle = "Sc_Ladder_Battle";

    //请求结算
    public static string CMD_Client_C_S_Ladder_Battle_End = "Cs_Ladder_Battle_End";
    /// <summary>
    /// Settlement reply to Cs_Ladder_Battle_End.
    /// </summary>
    public static string CMD_Lobby_S_C_Ladder_Battle_End = "Sc_Ladder_Battle_End";
    
    //购买战斗CD
    public static string CMD_Client_C_S_Ladder_Battle_CD_Buy = "Cs_Ladder_Battle_CD_Buy";
    /// <summary>
    /// Reply to the cooldown purchase, ending in CD_Buy; its count sibling below ends in Count_Buy
    /// instead.
    /// </summary>
    public static string CMD_Lobby_S_C_Ladder_Battle_CD_Buy = "Sc_Ladder_Battle_CD_Buy";
    //购买战斗次数
    public static string CMD_Client_C_S_Ladder_Battle_Count_Buy = "Cs_Ladder_Battle_Count_Buy";
    /// <summary>
    /// Reply to the battle count purchase, the prefix-swapped partner of
    /// Cs_Ladder_Battle_Count_Buy.
    /// </summary>
    public static string CMD_Lobby_S_C_Ladder_Battle_Count_Buy = "Sc_Ladder_Battle_Count_Buy";
    
    //被攻击
    public static string CMD_Lobby_S_C_Ladder_BeAttack = "Sc_Ladder_BeAttack";
    
    /* 英雄之路 end */
    
    //查询IapPayResult
    public static string CMD_Client_C_S_Query_IapPayResult = "Cs_Query_IapPayResult";
    //保存IapPayResult
    public static string CMD_Client_C_S_Save_IapPayResult = "Cs_Save_IapPayResult";
    //取消IapPayResult
    public static string CMD_Client_C_S_Cancel_IapPayResult = "Cs_Cancel_IapPayResult";
    
    //获取TencentBalances
    public static string CMD_Client_C_S_Query_TencentBalances = "Cs_Query_TencentBalances";
    /// <summary>
    /// Reply to the balance query on the line above. The three IapPayResult requests before it have
    /// no Sc_ partners in this class.
    /// </summary>
    public static string CMD_Lobby_S_C_Query_TencentBalances = "Sc_Query_TencentBalances";
    
    // Language ids of the NvN shop alerts (the same texts UINVNInfoManager shows by number).
    public enum GAME_MESSAGE { GM_INSUFFICIENT_CONTRIBUTION_POINTS = 647, GM_INSUFFICIENT_MILITARY_STRENGTH = 648 }
    /// <summary>
    /// A separate enum type from GAME_MESSAGE above. Its single member must be cast to int, giving
    /// 671, wherever a number is needed, and it cannot be mixed with GAME_MESSAGE values without a
    /// cast. Being nested, it is referenced as GameMessageDefine.MSG.
    /// </summary>
    public enum MSG { UI_NVN_ITEM_MAX_HOLD_LIMIT = 671 }
}
