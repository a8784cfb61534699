/*
 * Drives the guild settings panel from the shared LobbyNetworkManager.serverGuildData and from the
 * local player's entry in it, found by nickname. Init fills the labels and then calls
 * UpdateRankName and UpdateManagerButton, which show only the buttons that the player's rank and
 * the guild status allow. Update runs UpdateTimer every frame for the temporary or dismissing
 * countdown. Setting_ handlers open the edit and rank-rights panels, send guild requests through
 * NetworkGuild, or send a confirmation through UIGuildWarning that calls a Confirm_ method back by
 * name. Static Update* methods let incoming data refresh the instance held in Active while it is
 * active in the hierarchy.
 */
using UnityEngine;

public class UIGuildSetting : MonoBehaviour {

/// <summary>
/// Set in Awake, so the static Update* methods and other panels reach the instance that woke most
/// recently.
/// </summary>
public static UIGuildSetting Active;		

public UIGrid buttonGrid;

public UnityEngine.GameObject quitButton;
public UnityEngine.GameObject dismissButton;
public UnityEngine.GameObject stopButton;
public UnityEngine.GameObject createButton;

public UILabel Label_Notification;
public UnityEngine.GameObject Temporary;
public UILabel Temporary_Label;
public UILabel Temporary_Label_Clock;

public UnityEngine.GameObject editButton;

public UILabel Label_ScoreRuleText_1;
public UILabel Label_ScoreRuleText_2;
public UILabel Label_ScoreRuleText_3;
public UILabel Label_ScoreRuleText_4;

public UISprite flagBg;
public UISprite flagIcon;
public UILabel id_Label_Number;
public UILabel Label_Introduce;
public UILabel Label_Name;

public UILabel Member_Label_Number;
public UILabel Rank_Label_Number;
public UILabel Score_Label_Number;

public UILabel Label_MyName;
public UILabel Lable_MyScore;

public UILabel Chairman_Label_Name;
public UILabel Chairman_Label_Title;

public UIGuildClassRight classRight;

public UIGuildClassRightItem myClassRight;
public UISprite rankIcon;

void Awake()
{
	UIGuildSetting.Active=this;
}
	
#region init
public void Init()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;

//__Image_Flag
GlobalFunction.ChangeFlagIcon(flagIcon, flagBg, serverGuildData.flag);

///__Name
id_Label_Number.text = serverGuildData.id.ToString();
Label_Introduce.text = serverGuildData.declaration;
Label_Name.text = serverGuildData.name;

///__Member
int memberCnt = serverGuildData.playerDataList.Count;
// The cap depends on whether the guild is normal (isNormal == 1) or temporary; for example, 7
// members in a temporary guild shows 7 over GUILD_MAX_TEMP_MEMBER.
Member_Label_Number.text = string.Format("{0}/{1}",memberCnt,serverGuildData.isNormal == 1 ? GameDefineGuild.GUILD_MAX_MEMBER : GameDefineGuild.GUILD_MAX_TEMP_MEMBER);

Rank_Label_Number.text = serverGuildData.rank.ToString();

Score_Label_Number.text = serverGuildData.score.ToString();

Label_Notification.text = serverGuildData.announcement;

Label_MyName.text = LobbyNetworkManager.playerInfo.GetNickName();

UpdateRankName();
UpdateManagerButton();

// The player's entry found by nickname is dereferenced at once, so Init requires the nickname to
// be in playerDataList.
ServerGuildPlayerData myPlayerData = serverGuildData.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
Lable_MyScore.text = myPlayerData.score.ToString();

// The four score rules are indices 0 to 3 of the GuildScore config, each shown with a leading plus
// sign.
Label_ScoreRuleText_1.text = "+" + Global.GetGameConfig(Global.GameConfigType.GuildScore, 0).ToString();
Label_ScoreRuleText_2.text = "+" + Global.GetGameConfig(Global.GameConfigType.GuildScore, 1).ToString();
Label_ScoreRuleText_3.text = "+" + Global.GetGameConfig(Global.GameConfigType.GuildScore, 2).ToString();
Label_ScoreRuleText_4.text = "+" + Global.GetGameConfig(Global.GameConfigType.GuildScore, 3).ToString();

// Both sub-panels start hidden; Setting_OpenEdit and Setting_ClassRight open them.
NGUITools.SetActiveSelf(edit_Panel,false);
NGUITools.SetActiveSelf(classRight.gameObject,false);
}

/// <summary>
/// Refreshes what depends on the local player's rank: edit button visibility, the player's own
/// rights row, the rank icon, and the leader's name with the first rank title. UpdateRank calls it
/// again when ranks change.
/// </summary>
void UpdateRankName()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;

///__Class
ServerGuildPlayerData myPlayerData = serverGuildData.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
GameDefineGuild.GuildPlayerRank currentRank = myPlayerData.rank;

ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;

// The edit button appears only when the privilege data lets this rank change ranks for the current
// guild kind.
NGUITools.SetActiveSelf(editButton,priviledgeData.CanChangeRank(currentRank,serverGuildData.isNormal == 1));

myClassRight.UpdateContent(serverGuildData.isNormal == 1,priviledgeData,currentRank);

//__RankIcon
NGUITools.SetActiveSelf(rankIcon.gameObject,(int)currentRank < 3);
rankIcon.spriteName = GameDefineGuild.RankIconName[(int)currentRank];

ServerGuildPlayerData chairmanPlayerData = serverGuildData.GetLeaderPlayerData();
Chairman_Label_Name.text = chairmanPlayerData.name;
// The leader's title is always the Rank1 name, read from the privilege data rather than from the
// leader's entry.
Chairman_Label_Title.text = priviledgeData.GetRankName(GameDefineGuild.GuildPlayerRank.Rank1);
}
#endregion

#region ManagerButton
#region Edit
public UnityEngine.GameObject edit_Panel;

#region about_Name
public UnityEngine.GameObject edit_ChangeNameButton;
public UILabel edit_ChangeNameCost;
public UILabel edit_Label_Name;
#endregion

#region about_Flag
public UISprite edit_flagBg;
public UISprite edit_flagIcon;
#endregion

#region about_Class
public UIInput edit_Input_Class_01;
public UIInput edit_Input_Class_02;
public UIInput edit_Input_Class_03;
public UIInput edit_Input_Class_04;
#endregion

#region about_Declaration
public UIInput edit_Declaration;
#endregion

#region about_Announcement
public UIInput edit_Announcement;
#endregion

/// <summary>
/// Fills the edit panel with the current server values; Setting_EditConfirm compares the inputs
/// with these same values, so a field left untouched sends nothing.
/// </summary>
void Setting_OpenEdit()
{
NGUITools.SetActiveSelf(edit_Panel,true);

ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
ServerGuildPlayerData myPlayerData = serverGuildData.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
GameDefineGuild.GuildPlayerRank currentRank = myPlayerData.rank;
ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;

///__Name	
NGUITools.SetActiveSelf(edit_ChangeNameButton,priviledgeData.CanChangeName(currentRank));
///__Name
edit_ChangeNameCost.text = "todo";
edit_Label_Name.text = serverGuildData.name;

#region about_Flag
///__Flag
GlobalFunction.ChangeFlagIcon(edit_flagIcon, edit_flagBg, serverGuildData.flag);
#endregion

#region about_Class

// The four inputs are filled from Rank1 to Rank4 in order.
edit_Input_Class_01.text = priviledgeData.GetRankName(GameDefineGuild.GuildPlayerRank.Rank1);
edit_Input_Class_02.text = priviledgeData.GetRankName(GameDefineGuild.GuildPlayerRank.Rank2);
edit_Input_Class_03.text = priviledgeData.GetRankName(GameDefineGuild.GuildPlayerRank.Rank3);
edit_Input_Class_04.text = priviledgeData.GetRankName(GameDefineGuild.GuildPlayerRank.Rank4);
#endregion

#region about_Declaration
///__Declaration
edit_Declaration.text = serverGuildData.declaration;
#endregion

#region about_Announcement
edit_Announcement.text = serverGuildData.announcement;
#endregion
}
#endregion

#region Invite

void Setting_Invite()
{
UIGuildManager.Active.Init_Guild_Invite_UI();
}	
#endregion

#region Quit
void Setting_Quit()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
// UIGuildWarning stores this object and the string "Confirm_Quit" on its confirm button, which
// calls the method by that name, so renaming Confirm_Quit breaks the dialog.
UIGuildWarning.ShowWarning(gameObject,"Confirm_Quit",string.Empty,string.Format(Global.GetString(19281),serverGuildData.name));
}

void Confirm_Quit()
{
//__SendMessage
NetworkGuild.SendQuitMember();

// HideWarning closes both warning dialogs and clears their button bindings.
UIGuildWarning.HideWarning();
}
#endregion

#region Dismiss
void Setting_Dismiss()
{
UIGuildWarning.ShowWarning(gameObject,"Confirm_Dismiss",string.Empty,string.Format(Global.GetString(19282)));
}

/// <summary>
/// A Normal guild sends SendDismiss(true) and a Temp guild sends SendTempDismiss; in any other
/// status nothing is sent, but the dialog still closes.
/// </summary>
void Confirm_Dismiss()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
GameDefineGuild.GuildStatus status = serverGuildData.status;
if(status == GameDefineGuild.GuildStatus.Normal)
{
NetworkGuild.SendDismiss(true);
}
else if(status == GameDefineGuild.GuildStatus.Temp)
{
NetworkGuild.SendTempDismiss();
}

UIGuildWarning.HideWarning();
}
#endregion

#region Stop
/// <summary>
/// Sends SendDismiss(false) only while the guild is Dismissing, which is also the only status in
/// which UpdateManagerButton shows the stop button.
/// </summary>
void Setting_Stop()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
GameDefineGuild.GuildStatus status = serverGuildData.status;
if(status == GameDefineGuild.GuildStatus.Dismissing)
{
NetworkGuild.SendDismiss(false);
}
}
#endregion

/// <summary>
/// Runs without a confirmation dialog and sends only for a Temp guild; UpdateMemberCount shows the
/// create button only once the member count has reached the configured minimum.
/// </summary>
void Setting_CreateReal()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
GameDefineGuild.GuildStatus status = serverGuildData.status;
if(status == GameDefineGuild.GuildStatus.Temp)
{
NetworkGuild.SendCreateReal();
}
}
#endregion

#region ClassRight
void Setting_ClassRight()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;
// Each of the four items shows one rank's rights, Rank1 to Rank4, for the current guild kind.
NGUITools.SetActiveSelf(classRight.gameObject,true);
bool isNormal = serverGuildData.isNormal == 1;
	
classRight.Class_Right_1_Item.UpdateContent(isNormal,priviledgeData,GameDefineGuild.GuildPlayerRank.Rank1);
classRight.Class_Right_2_Item.UpdateContent(isNormal,priviledgeData,GameDefineGuild.GuildPlayerRank.Rank2);
classRight.Class_Right_3_Item.UpdateContent(isNormal,priviledgeData,GameDefineGuild.GuildPlayerRank.Rank3);
classRight.Class_Right_4_Item.UpdateContent(isNormal,priviledgeData,GameDefineGuild.GuildPlayerRank.Rank4);

}
#endregion

/// <summary>
/// Sets button and notice visibility from rank privileges and guild status, then calls
/// UpdateMemberCount for the buttons that depend on member count.
/// </summary>
public void UpdateManagerButton()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
///__Class
ServerGuildPlayerData myPlayerData = serverGuildData.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
GameDefineGuild.GuildPlayerRank currentRank = myPlayerData.rank;

ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;

NGUITools.SetActiveSelf(quitButton,priviledgeData.CanQuit(currentRank));
NGUITools.SetActiveSelf(stopButton,priviledgeData.CanDismiss(currentRank) && serverGuildData.status == GameDefineGuild.GuildStatus.Dismissing);
// The announcement shows only for a Normal guild; any other status shows the Temporary block
// instead, whose texts UpdateTimer writes every frame.
NGUITools.SetActive(Label_Notification.gameObject,serverGuildData.status == GameDefineGuild.GuildStatus.Normal);
Label_Notification.text = serverGuildData.announcement;
NGUITools.SetActive(Temporary,serverGuildData.status != GameDefineGuild.GuildStatus.Normal);

UpdateMemberCount();

// Buttons were shown or hidden above, so the grid has to lay itself out again to close the gaps.
buttonGrid.repositionNow = true;
}

public void UpdateMemberCount()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
ServerGuildPlayerData myPlayerData = serverGuildData.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;
GameDefineGuild.GuildPlayerRank currentRank = myPlayerData.rank;

// Index 4 of GuildCondition is the member minimum used for the temporary-guild buttons.
int minMemcount = (int)Global.GetGameConfig(Global.GameConfigType.GuildCondition,4);
int curMemCount = serverGuildData.playerDataList.Count;

// needMember is kept for UpdateTimer; a minimum of 10 with 7 members gives 3, and the value is
// zero or negative once the minimum is met.
needMember = minMemcount - curMemCount;						
// For a member who can dismiss, a Normal guild shows dismiss. A Temp guild shows dismiss below the
// minimum and create at or above it, so exactly one of the two appears. A Dismissing guild shows
// neither.
NGUITools.SetActiveSelf(dismissButton,priviledgeData.CanDismiss(currentRank) && serverGuildData.status == GameDefineGuild.GuildStatus.Normal 
                                      || (priviledgeData.CanDismiss(currentRank) && (serverGuildData.status == GameDefineGuild.GuildStatus.Temp && curMemCount < minMemcount)));
NGUITools.SetActiveSelf(createButton,priviledgeData.CanDismiss(currentRank) && serverGuildData.status == GameDefineGuild.GuildStatus.Temp && (curMemCount >= minMemcount));
buttonGrid.repositionNow = true;
}

void Update()
{
UpdateTimer();
}

/// <summary>
/// Computes the seconds left for the current status and writes them to the clock label. Dismissing
/// counts down to dismissingTime, Temp counts down to createTime plus the configured warning days,
/// and any other status leaves endTime at 0.
/// </summary>
void UpdateTimer()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData; 

int endTime = 0;
if(serverGuildData.status == GameDefineGuild.GuildStatus.Dismissing)
{
long startTime = serverGuildData.dismissingTime;
endTime = (int)(startTime - Global.GetCurServerTime());

Temporary_Label.text = Global.GetString(19252);
}
else if(serverGuildData.status == GameDefineGuild.GuildStatus.Temp)
{
int creatTime = serverGuildData.createTime;
int warningDay = (int)Global.GetGameConfig(Global.GameConfigType.GuildCondition,5);
// Days are converted to seconds, so a warningDay of 3 adds 259200 to createTime.
int armyWarningTime = (creatTime + (warningDay * 24 * 60 * 60));
int curTime = (int)Global.GetCurServerTime();
endTime = armyWarningTime - curTime;
// Uses needMember as UpdateMemberCount last computed it.
string temp = needMember>0 ? string.Format(Global.GetString(19253), needMember) : Global.GetString(19421);
Temporary_Label.text = temp;
}

// Once the deadline has passed, the clock is held at zero and fresh guild info is requested once.
// guildInfoRequested stops this per-frame path from sending again until endTime is non-negative,
// which clears the flag.
if(endTime < 0)
{
endTime = 0;
if(!guildInfoRequested)
{
guildInfoRequested = true;
NetworkGuild.UpdatePlayerGuildInfo();
UIGlobalManager.Active.ShowReconnectWaiting(0.0f);
UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_UpdatePlayerGuildInfo);
}
}
else
{
guildInfoRequested = false;
}

if(endTime >= 0)
{
Temporary_Label_Clock.text = GlobalFunction.GetTimeStr(endTime);
}
}
#region about_Confirm

/// <summary>
/// A rank title or declaration that fails its check returns before the fields after it are handled.
/// An announcement that fails its check is skipped without a message.
/// </summary>
void Setting_EditConfirm()
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;

//__Class
UIInput[] edit_Input_Class = {edit_Input_Class_01, edit_Input_Class_02, edit_Input_Class_03, edit_Input_Class_04};
// Each input's rank is the loop index cast to GuildPlayerRank, so input i is compared with, and
// sent for, the rank whose value is i.
for(int i = 0; i < edit_Input_Class.Length; i++)
{
GameDefineGuild.GuildPlayerRank rank = (GameDefineGuild.GuildPlayerRank)i;
if(!edit_Input_Class[i].text.Equals(priviledgeData.GetRankName(rank)))
{
if(!LobbyNetworkManager.CheckGuildRankName(edit_Input_Class[i].text))
return;

// Titles sent on earlier passes stay sent even if a later title fails its check and the method
// returns.
NetworkGuild.SendChangeRankTitle(rank, edit_Input_Class[i].text);
}
}

//__Declaration
if(!edit_Declaration.text.Equals(serverGuildData.declaration))
{
if(!LobbyNetworkManager.CheckGuildDesc(edit_Declaration.text))
return;

NetworkGuild.SendChangeDeclaration(edit_Declaration.text);
}

//__Announcement
if(!edit_Announcement.text.Equals(serverGuildData.announcement))
{
if(LobbyNetworkManager.CheckGuildAnnouncement(edit_Announcement.text))
NetworkGuild.SendChangeAnnouncement(edit_Announcement.text);
}
}
#endregion

/// <summary>
/// This and the other static refreshers do nothing unless NeedUpdate passes; Init reads all of
/// these fields from serverGuildData again.
/// </summary>
public static void UpdateAnnouncement()
{
if(NeedUpdate())
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
Active.Label_Notification.text = serverGuildData.announcement;
// The edit input is updated too, so Setting_EditConfirm sees it as unchanged and does not resend
// the new announcement.
Active.edit_Announcement.text = serverGuildData.announcement;
}
}

public static void UpdateGuildName()
{
if(NeedUpdate())
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
Active.Label_Name.text = serverGuildData.name;
}
}

public static void UpdateDeclaration()
{
if(NeedUpdate())
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
Active.Label_Introduce.text = serverGuildData.declaration;
}
}

public static void UpdateRank()
{
if(NeedUpdate())
{
// A rank change closes the edit panel, whose titles and name button were filled for the old state,
// and then refreshes the rank-dependent widgets.
NGUITools.SetActiveSelf(Active.edit_Panel,false);
Active.UpdateRankName();
}
}

public static void UpdateScore()
{
if(NeedUpdate())
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
Active.Score_Label_Number.text = serverGuildData.score.ToString();
// This rank is the guild's rank, shown next to its score.
Active.Rank_Label_Number.text = serverGuildData.rank.ToString();
}
}

static bool NeedUpdate()
{
// Needs both a registered instance and an active hierarchy, because Active can hold an instance
// whose panel is hidden.
return Active != null && Active.gameObject.activeInHierarchy;
}

public static void UpdateGuildFlag()
{
if(NeedUpdate())
{
ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
GlobalFunction.ChangeFlagIcon(Active.flagIcon, Active.flagBg, serverGuildData.flag);
}
}

#region about_Status

/// <summary>
/// Members still needed to reach the minimum; UpdateMemberCount writes it and UpdateTimer reads it.
/// </summary>
int needMember = 0;
/// <summary>
/// Set when an expired countdown has requested guild info, so the request goes out once per expiry.
/// </summary>
bool guildInfoRequested = false;

#endregion
}
