using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Recruit screen for guild applications. Active holds the last instance to wake, so the static
/// update hooks reach only that one and only while it is active in the hierarchy.
/// </summary>
public class UIGuildRecruit : MonoBehaviour
{
	public static UIGuildRecruit Active = null;
	public GameObject beInviteButton;
	public UILabel beInviteNewLabel;
	public GameObject inviteButton;
	public GameObject inviteButtonNo;
	public UIGuildRecruitMemeberDetail memberDetail;
	public GameObject nobody;
	public UILabel nobodyLabel;
	
    public GameObject Button_Broad; //徵人公告按鈕
    public GameObject Button_State; //徵人設定按鈕

    public GameObject Label_Refuse; //關閉徵人
    public GameObject Label_Agree; //開啟徵人

    public GameObject Recruit_Setting; //徵人設定畫面
    public GameObject Recruit_Setting_Refuse; //關閉徵人 畫面
    public GameObject Recruit_Setting_Refuse_Label_Agree; //關閉徵人 開啟徵人
    public GameObject Recruit_Setting_Refuse_Label_Refuse; //關閉徵人 關閉徵人
    public GameObject Recruit_Setting_Refuse_Button; //關閉徵人 關閉徵人 按鈕
    public GameObject Recruit_Setting_Refuse_Button_Cancel; //關閉徵人 開啟徵人 按鈕

    public GameObject Recruit_Setting_Recruit; //徵人公告畫面
    public GameObject Recruit_Setting_Recruit_Button; //徵人公告 徵人按鈕
    public GameObject Recruit_Setting_Recruit_Button_No; //徵人公告 徵人按鈕不能按
    public UILabel Recruit_Setting_Recruit_Label_Condition; //徵人公告 公銜
    public UILabel Recruit_Setting_Recruit_Label_Time; //徵人公告 倒數時間
    public UIInput Recruit_Setting_Recruit_Guild_require; //徵人公告 徵人公告

	public UIGrid memberGrid;
	public UIGuildRecruitMemberItem memberItemTemplate;
	public GameObject changePrePage;
	public GameObject changeNextPage;
	public UILabel page;
	public UISprite flagBg;
	public UISprite flagIcon;
	public UILabel id_Label_Number;
	public UILabel Label_Introduce;
	public UILabel Label_Name;
	public UILabel Member_Label_Number;
	public UILabel Rank_Label_Number;
	public UILabel Score_Label_Number;

	private int currentPage = 1;
	private Dictionary<string, UIGuildRecruitMemberItem> currentMemberItemDict = new Dictionary<string, UIGuildRecruitMemberItem>();

	void Awake()
	{
		Active = this;
	}

	public void Init()
	{
		UIGuildWarning.HideWarning();
		ServerGuildData data = LobbyNetworkManager.serverGuildData;
		ServerGuildPriviledgeData priviledgeData = data.priviledgeData;

		GlobalFunction.ChangeFlagIcon(flagIcon, flagBg, data.flag);
		id_Label_Number.text = data.id.ToString();
		Label_Introduce.text = data.declaration;
		Label_Name.text = data.name;
		Rank_Label_Number.text = data.rank.ToString();
		Score_Label_Number.text = data.score.ToString();

		NGUITools.SetActiveSelf(memberDetail.gameObject, false);
		currentPage = 1;
		// The list is sorted by expiry ascending before paging, so page 1 always shows the
		// applications that run out first.
		data.applyDataList.Sort(SortByApplyExpire);
		UpdateMemberInfo(currentPage);
        UpdateRecruitInfo();
	}

	private static int SortByApplyExpire(ServerGuildApplyData a, ServerGuildApplyData b)
	{
		return a.applyExpireTime.CompareTo(b.applyExpireTime);
	}
	
	public void UpdateMemberInfo(int showPage)
	{
		currentMemberItemDict.Clear();
		ServerGuildData data = LobbyNetworkManager.serverGuildData;
		ServerGuildPlayerData selfPlayerData = data.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
		GameDefineGuild.GuildPlayerRank selfRank = selfPlayerData.rank;
		ServerGuildPriviledgeData priviledgeData = data.priviledgeData;

		int memberCount = data.playerDataList.Count;

		Member_Label_Number.text = string.Format("{0}/{1}", memberCount, (data.isNormal == 1) ? GameDefineGuild.GUILD_MAX_MEMBER : GameDefineGuild.GUILD_MAX_TEMP_MEMBER);

		// With no applications the total is 0, and the clamp below drops showPage to 0, so the
		// label reads "0/0".
		int totlePage = GetTotalPage();
		showPage = Mathf.Max(0, showPage);
		showPage = Mathf.Min(totlePage, showPage);

		this.page.text = string.Format(LabelString.GetString(this.page), showPage, totlePage);

		UpdateManagerButton();

        
        // Starts at -1 so the pre-increment below makes the first shown item index 0.
        int memberIndexInPage = -1; //為頁面中玩家的位置，ex：位置2
        int listcount = data.applyDataList.Count;
		List<UIGuildRecruitMemberItem> cantUseItemList = UITools.GetCanUseItemList<UIGuildRecruitMemberItem>(memberGrid.gameObject);

        for (int i = 0; i < listcount; ++i)
		{
            // Skips entries on earlier pages. With GUILD_MEMBER_PER_PAGE at 5 and showPage 3,
            // indexes 0 to 9 are skipped and 10 to 14 are shown.
            if (i < (showPage - 1) * GameDefineGuild.GUILD_MEMBER_PER_PAGE)
			{
                continue;
			}

            // Counts shown items and stops once a full page is filled.
            if ((++memberIndexInPage) >= GameDefineGuild.GUILD_MEMBER_PER_PAGE)
			{
				break;
			}

			ServerGuildApplyData applyData = data.applyDataList[i];

			// Reuses pooled item objects under the grid, and only creates new ones when the pool
			// runs out. Leftover pooled items are hidden after the loop.
			UIGuildRecruitMemberItem item = UITools.GetNewItemObj<UIGuildRecruitMemberItem>(cantUseItemList, memberGrid.gameObject, memberItemTemplate.gameObject);
			item.uuid = applyData.applicantUuid;

			int heroId = applyData.heroId;
			GlobalFunction.ChangeSpriteAtlas(item.Icon_Hero, heroId);
			NGUITools.SetActiveSelf(item.Arrow_Detail, false);
			item.Label_LV.text = applyData.applicantLordLevel.ToString();
			item.Label_Name.text = applyData.applicantName;
			item.Label_Nobility.text = GlobalFunction.GetVipLevelStr(applyData.vip);
			item.Label_Time.text = string.Empty;
			// The item's own Update reads this value and removes the application once the time is
			// past.
			item.expireTime = applyData.applyExpireTime;
			item.refuseButton.strParam = applyData.applicantUuid;
			item.acceptButton.strParam = applyData.applicantUuid;
			item.GetComponent<UIButtonMessage>().strParam = applyData.applicantUuid;
			
			// Accept and reject share the invite privilege check. Members without it see the
			// disabled "No" buttons instead.
			bool canInviteFriend = priviledgeData.CanInviteFriend(selfRank, data.isNormal == 1);
			NGUITools.SetActiveSelf(item.refuseButton.gameObject, canInviteFriend);
			NGUITools.SetActiveSelf(item.refuseButtonNo.gameObject, !canInviteFriend);
			NGUITools.SetActiveSelf(item.acceptButton.gameObject, canInviteFriend);
			NGUITools.SetActiveSelf(item.acceptButtonNo.gameObject, !canInviteFriend);
			// Keyed by uuid, so the same applicant listed twice would throw here. AddApplyData
			// removes any old entry first to keep uuids unique.
			currentMemberItemDict.Add(applyData.applicantUuid, item);
		}
		
		UITools.UnActiveUnuseItem<UIGuildRecruitMemberItem>(cantUseItemList);
		
		this.memberGrid.Reposition();
		// Scrolls the panel back to the top after the grid has been rebuilt.
		NGUITools.FindInParents<UIDraggablePanel>(this.memberGrid.gameObject).ResetPosition();

		NGUITools.SetActiveSelf(nobody, data.applyDataList.Count < 1);
		nobodyLabel.text = Global.GetString(selfRank == GameDefineGuild.GuildPlayerRank.Rank1 ? 19447 : 19286);
		NGUITools.SetActiveSelf(page.gameObject, data.applyDataList.Count >= 1);

		// Must run after currentPage is final so the arrow buttons match the new page count.
		OnPageChange();
	}
	
	private bool HaveNextPage()
	{
		int totlePage = GetTotalPage();
		return currentPage < totlePage;
	}
	private bool HavePrePage()
	{
		int totlePage = GetTotalPage();
		return currentPage > 1;
	}

	private void Recruit_OnPreviewPage()
	{
		if (HavePrePage())
		{
			--currentPage;
			UpdateMemberInfo(currentPage);
		}
	}

	private void Recruit_OnNextPage()
	{
		if (HaveNextPage())
		{
			++currentPage;
			UpdateMemberInfo(currentPage);
		}
	}

	/// <summary>
	/// A drag has to pass 50 units either way to turn the page. A drag to the left goes forward.
	/// </summary>
	private void OnPageDrag(object offset)
	{
		int x = (int)((Vector2)offset).x;
		if (x < -50)
		{
			Recruit_OnNextPage();
		}
		else if (x > 50)
		{
			Recruit_OnPreviewPage();
		}
	}

	private int GetTotalPage()
	{
		ServerGuildData data = LobbyNetworkManager.serverGuildData;
		// Ceiling division, e.g. 11 applications at 5 per page give 3 pages. Zero applications
		// give 0 pages.
		int totlePage = (int)Mathf.Ceil((data.applyDataList.Count * 1.0f) / GameDefineGuild.GUILD_MEMBER_PER_PAGE);
		return totlePage;
	}

	private void OnPageChange()
	{
		NGUITools.SetActiveSelf(changePrePage, HavePrePage());
		NGUITools.SetActiveSelf(changeNextPage, HaveNextPage());
	}

	private void Recruit_Refuse(string uuid)
	{
		ServerGuildApplyData applyData = FindApplyDataByUuid(uuid);
        // Asks for confirmation. The warning dialog later calls Confirm_Refuse with the uuid.
        UIGuildWarning.ShowWarning(gameObject, "Confirm_Refuse", uuid, string.Format(Global.GetString(19273), applyData.applicantName), false);
	}

	private void Confirm_Refuse(string uuid)
	{
		ServerGuildApplyData applyData = FindApplyDataByUuid(uuid);
		// If the application has already gone, for example expired while the dialog was open, the
		// list is only refreshed and nothing is sent.
		if (applyData != null)
		{
			NetworkGuild.SendApplyConfirm(applyData, false);
		}
		else
		{
			RemoveApplyDataByUuid(uuid);
		}
		NGUITools.SetActiveSelf(memberDetail.gameObject, false);
		UIGuildWarning.HideWarning();
	}

	private void Recruit_Accept(string uuid)
	{
		ServerGuildApplyData applyData = FindApplyDataByUuid(uuid);
        UIGuildWarning.ShowWarning(gameObject, "Confirm_Accept", uuid, string.Format(Global.GetString(19284), applyData.applicantName), true);
	}

	private void Confirm_Accept(string uuid)
	{
		ServerGuildApplyData applyData = FindApplyDataByUuid(uuid);
		if (applyData != null)
		{
			NetworkGuild.SendApplyConfirm(applyData, true);
		}
		else
		{
			RemoveApplyDataByUuid(uuid);
		}
		NGUITools.SetActiveSelf(memberDetail.gameObject, false);
		UIGuildWarning.HideWarning();
	}

	private ServerGuildApplyData FindApplyDataByUuid(string uuid)
	{
		ServerGuildApplyData applyData = null;

		ServerGuildData data = LobbyNetworkManager.serverGuildData;
		foreach (ServerGuildApplyData d in data.applyDataList)
		{
			if (d.applicantUuid.Equals(uuid))
			{
				applyData = d;
				break;
			}
		}

		return applyData;
	}

	public void HideDetailInfo(string uuid)
	{
		// An empty uuid closes the panel whatever it is showing. The detail panel clears its uuid
		// when disabled, so a closed panel matches only an empty uuid.
		if (memberDetail.uuid.Equals(uuid) || string.IsNullOrEmpty(uuid))
		{
			NGUITools.SetActiveSelf(memberDetail.gameObject, false);
			UIGuildRecruitMemberItem item = null;
			if (currentMemberItemDict.TryGetValue(uuid, out item))
			{
				NGUITools.SetActive(item.Arrow_Detail, false);
			}
		}
	}

	/// <summary>
	/// Removes at most one entry and breaks right away, so changing the list during foreach never
	/// reaches the next iteration. It still updates the guild manager's badge count when nothing
	/// was found.
	/// </summary>
	public static void RemoveApplyDataByUuid(string uuid)
	{
		ServerGuildData data = LobbyNetworkManager.serverGuildData;
		foreach (ServerGuildApplyData d in data.applyDataList)
		{
			if (d.applicantUuid.Equals(uuid))
			{
				data.applyDataList.Remove(d);
				if (Active && Active.gameObject.activeInHierarchy)
				{
					data.applyDataList.Sort(SortByApplyExpire);
					Active.UpdateMemberInfo(Active.currentPage);
					Active.HideDetailInfo(uuid);
				}
				break;
			}
		}

		if (UIGuildManager.Active != null)
		{
            UIGuildManager.Active.UpdateNewRecruitNum();
		}
	}

	public static void AddApplyData(ServerGuildApplyData serverGuildApplyData)
	{
		// Replaces any earlier application from the same applicant, which keeps uuids unique in
		// the list and in the item dictionary.
		RemoveApplyDataByUuid(serverGuildApplyData.applicantUuid);

		ServerGuildData data = LobbyNetworkManager.serverGuildData;
		data.applyDataList.Add(serverGuildApplyData);
		// The list is sorted only when the screen is visible. Init sorts it again whenever the
		// screen opens.
		if (Active && Active.gameObject.activeInHierarchy)
		{
			data.applyDataList.Sort(SortByApplyExpire);
			Active.UpdateMemberInfo(Active.currentPage);
		}

        if (UIGuildManager.Active != null)
        {
            UIGuildManager.Active.UpdateNewRecruitNum();
        }
	}

	public static void UpdateScore()
	{
		if (NeedUpdate())
		{
			ServerGuildData data = LobbyNetworkManager.serverGuildData;
			Active.Score_Label_Number.text = data.score.ToString();
			Active.Rank_Label_Number.text = data.rank.ToString();
		}
	}
	
	private void Recruit_Invite()
	{
		UIGuildManager.Active.Init_Guild_Invite_UI();
	}
	
	private void Recruit_InviteNo()
	{
		ServerGuildData data = LobbyNetworkManager.serverGuildData;
		ServerGuildPlayerData selfPlayerData = data.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
		GameDefineGuild.GuildPlayerRank selfRank = selfPlayerData.rank;
		ServerGuildPriviledgeData priviledgeData = data.priviledgeData;
		bool canInviteFriend = priviledgeData.CanInviteFriend(selfRank, data.isNormal == 1);
		if (canInviteFriend)
		{

		}
		else
		{
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19338), DataTables.GameConst.Color_Red_Negative);
		}
	}

	private void Recruit_Ally(string uuid)
	{
		NetworkFriend.AddFriend(uuid);
		NGUITools.SetActiveSelf(this.memberDetail.allyButton, !FriendLogic.IsFriend(uuid) && !FriendLogic.sendAddUUID.Contains(uuid));
	}

    public void UpdateRecruitInfo()
    {
        ServerGuildData data = LobbyNetworkManager.serverGuildData;
		ServerGuildPlayerData selfPlayerData = data.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());		
        GameDefineGuild.GuildPlayerRank rank = selfPlayerData.rank;
        // Only Rank1 sees the recruiting notice and recruiting setting buttons.
        NGUITools.SetActiveSelf(Button_Broad, rank == GameDefineGuild.GuildPlayerRank.Rank1);
		NGUITools.SetActiveSelf(Button_State, rank == GameDefineGuild.GuildPlayerRank.Rank1);

		NGUITools.SetActiveSelf(Recruit_Setting, false);
		// recruit 0 shows the "open recruiting" label and any other value shows the "close
		// recruiting" label.
		NGUITools.SetActiveSelf(Label_Agree, data.recruit == 0);
		NGUITools.SetActiveSelf(Label_Refuse, !(data.recruit == 0));
    }

    private void Recruit_RecruitSetting()
    {
        ServerGuildData data = LobbyNetworkManager.serverGuildData;
        NGUITools.SetActiveSelf(Recruit_Setting, true);
        NGUITools.SetActiveSelf(Recruit_Setting_Refuse, true);
        NGUITools.SetActiveSelf(Recruit_Setting_Recruit, false);
        NGUITools.SetActiveSelf(Recruit_Setting_Refuse_Label_Agree, data.recruit == 0);
		NGUITools.SetActiveSelf(Recruit_Setting_Refuse_Label_Refuse, !(data.recruit == 0));
		NGUITools.SetActiveSelf(Recruit_Setting_Refuse_Button, data.recruit == 0);
		NGUITools.SetActiveSelf(Recruit_Setting_Refuse_Button_Cancel, !(data.recruit == 0));
    }

    /// <summary>
    /// Runs every frame. While recruitTime has not passed, the notice button is swapped for its
    /// disabled version and the countdown stays visible.
    /// </summary>
    void Update()
    {
        ServerGuildData data = LobbyNetworkManager.serverGuildData;
        int serverTime = (int)Global.GetCurServerTime();
        // Uses a strict comparison, so the button stays locked during the exact second that equals
        // recruitTime.
        bool reach = serverTime > data.recruitTime;
        NGUITools.SetActiveSelf(Recruit_Setting_Recruit_Button_No, !reach);
        NGUITools.SetActiveSelf(Recruit_Setting_Recruit_Button, reach);
        NGUITools.SetActiveSelf(Recruit_Setting_Recruit_Label_Time.transform.parent.gameObject, !reach);
        if (!reach)
        {
            Recruit_Setting_Recruit_Label_Time.text = GlobalFunction.GetTimeStr(data.recruitTime - serverTime);
        }
    }

    private void Recruit_RecruitBroad()
    {
        NGUITools.SetActiveSelf(Recruit_Setting, true);
        NGUITools.SetActiveSelf(Recruit_Setting_Refuse, false);
        NGUITools.SetActiveSelf(Recruit_Setting_Recruit, true);
        int conditionLv = (int)Global.GetGameConfig(Global.GameConfigType.GuildCondition, 6); //公銜等級限制
        int conditionRank = (int)Global.GetGameConfig(Global.GameConfigType.GuildCondition, 7); //公會排名或積分限制
        Recruit_Setting_Recruit_Label_Condition.text = string.Format(LabelString.GetString(Recruit_Setting_Recruit_Label_Condition), conditionLv, conditionRank); //設定應徵條件		
    }

    private void Recruit_RecruitRefuseButton()
    {
        UIGuildWarning.ShowWarning(gameObject, "Confirm_Recruit_RecruitRefuseButton", string.Empty, Global.GetString(19458), false);      
    }

    private void Confirm_Recruit_RecruitRefuseButton(string a)
    {
        UIGuildWarning.HideWarning();
        // Sends 1 from the close confirmation and 0 from the cancel confirmation. These match the
        // recruit value checked by the labels.
        NetworkGuild.SendChangeRecruit(1);
    }

    private void Recruit_RecruitRefuseButtonCancel()
    {
        UIGuildWarning.ShowWarning(gameObject, "Confirm_Recruit_RecruitRefuseButtonCancel", string.Empty, Global.GetString(19457), false);
    }

    private void Confirm_Recruit_RecruitRefuseButtonCancel(string a)
    {
        UIGuildWarning.HideWarning();
        NetworkGuild.SendChangeRecruit(0);
    }

    private void Recruit_RecruitButton()
    {
        ServerGuildData data = LobbyNetworkManager.serverGuildData;       
        if (LobbyNetworkManager.CheckGuildRecruitAnnouncement(Recruit_Setting_Recruit_Guild_require.text))
        {
            // When recruit is 0 the notice is sent at once. Any other value asks for confirmation
            // first.
            if (data.recruit == 0)
            {
                NetworkGuild.SendChangePublicRecruit(Recruit_Setting_Recruit_Guild_require.text);
            }
            else
            {
                UIGuildWarning.ShowWarning(gameObject, "Confirm_Recruit_RecruitButton", string.Empty, Global.GetString(19451), false);
                
            }
        }
    }
    private void Confirm_Recruit_RecruitButton(string a)
    {
        UIGuildWarning.HideWarning();
        NetworkGuild.SendChangePublicRecruit(Recruit_Setting_Recruit_Guild_require.text);
    }

    private void Recruit_RecruitButtonNo()
    {
        ServerGuildData data = LobbyNetworkManager.serverGuildData;  
        int serverTime = (int)Global.GetCurServerTime();
        UIGlobalManager.Active.AddAndShowAlertMessage(string.Format(Global.GetString(19459), GlobalFunction.GetTimeStr(data.recruitTime - serverTime)), DataTables.GameConst.Color_Red_Negative);
    }

    private void Recruit_MemberDetail(string uuid)
	{
		ServerGuildData data = LobbyNetworkManager.serverGuildData;
		ServerGuildApplyData applyData = FindApplyDataByUuid(uuid);		
		ServerGuildPlayerData selfPlayerData = data.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
		GameDefineGuild.GuildPlayerRank selfRank = selfPlayerData.rank;
		ServerGuildPriviledgeData priviledgeData = data.priviledgeData;
		// If the application has gone, the panel is hidden and nothing else is filled in.
		NGUITools.SetActiveSelf(memberDetail.gameObject, applyData != null);
		if (applyData != null)
		{
			NGUITools.SetActiveSelf(this.memberDetail.allyButton, !FriendLogic.IsFriend(uuid) && !FriendLogic.sendAddUUID.Contains(uuid));
			SetButtonStrParam(this.memberDetail.allyButton, uuid);
			SetButtonStrParam(this.memberDetail.acceptButton, uuid);
			SetButtonStrParam(this.memberDetail.refuseButton, uuid);
			SetButtonStrParam(this.memberDetail.closeButton, uuid);
			
			bool canInviteFriend = priviledgeData.CanInviteFriend(selfRank, data.isNormal == 1);
			NGUITools.SetActiveSelf(memberDetail.refuseButton, canInviteFriend);
			NGUITools.SetActiveSelf(memberDetail.refuseButtonNo, !canInviteFriend);
			NGUITools.SetActiveSelf(memberDetail.acceptButton, canInviteFriend);
			NGUITools.SetActiveSelf(memberDetail.acceptButtonNo, !canInviteFriend);

			memberDetail.uuid = uuid;
			memberDetail.memberName.text = applyData.applicantName;
			memberDetail.infoLv.text = applyData.applicantLordLevel.ToString();
			memberDetail.infoPower.text = applyData.power.ToString();
			memberDetail.infoKill.text = applyData.killEnemy.ToString();
			memberDetail.infoNvn.text = applyData.nvnTime.ToString();
			memberDetail.infoRaidTime.text = applyData.raidWinTime.ToString();
			memberDetail.infoSP.text = applyData.sp.ToString();
			memberDetail.infoUnit.text = applyData.leadership.ToString();
			memberDetail.infoBattle.text = applyData.fightTime.ToString();
			memberDetail.infoWin.text = applyData.fightWinTime.ToString();
			SetButtonStrParam(memberDetail.gameObject, uuid);
			
			UIGuildRecruitMemberItem item = null;
			if (currentMemberItemDict.TryGetValue(uuid, out item))
			{
				NGUITools.SetActive(item.Arrow_Detail, true);
			}
		}
	}

	private void SetButtonStrParam(GameObject go, string str)
	{
		UIButtonMessage button_msg = go.GetComponent<UIButtonMessage>();
		button_msg.strParam = str;
	}

	public void UpdateManagerButton()
	{
		ServerGuildData data = LobbyNetworkManager.serverGuildData;
		ServerGuildPlayerData selfPlayerData = data.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
		GameDefineGuild.GuildPlayerRank selfRank = selfPlayerData.rank;
		ServerGuildPriviledgeData priviledgeData = data.priviledgeData;

		// Inviting is also blocked while the guild is dismissing. Accept and reject below ignore
		// that status.
		bool canInviteFriend = priviledgeData.CanInviteFriend(selfRank, data.isNormal == 1) && data.status != GameDefineGuild.GuildStatus.Dismissing;
		NGUITools.SetActiveSelf(inviteButton, canInviteFriend);
		NGUITools.SetActiveSelf(inviteButtonNo, !canInviteFriend);

		bool canAcceptRefuseButton = priviledgeData.CanInviteFriend(selfRank, data.isNormal == 1);
		foreach (UIGuildRecruitMemberItem item in currentMemberItemDict.Values)
		{
			NGUITools.SetActiveSelf(item.acceptButton.gameObject, canAcceptRefuseButton);
			NGUITools.SetActiveSelf(item.acceptButtonNo.gameObject, !canAcceptRefuseButton);
			NGUITools.SetActiveSelf(item.refuseButton.gameObject, canAcceptRefuseButton);
			NGUITools.SetActiveSelf(item.refuseButtonNo.gameObject, !canAcceptRefuseButton);
		}
	}

	public static void UpdateBeInviteButton()
	{
		if (NeedUpdate())
		{
			ServerGuildData data = LobbyNetworkManager.serverGuildData;
			ServerGuildPlayerData selfPlayerData = data.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
			GameDefineGuild.GuildPlayerRank selfRank = selfPlayerData.rank;
			NGUITools.SetActiveSelf(Active.beInviteButton, selfRank != GameDefineGuild.GuildPlayerRank.Rank1 && UIGuildManager.guildInviteDataList.Count > 0);
			
			Active.beInviteNewLabel.text = UIGuildManager.guildInviteDataList.Count.ToString();			
		}
	}

	public static bool NeedUpdate()
	{
		return Active != null && Active.gameObject.activeInHierarchy;
	}

	public static void UpdateGuildFlag()
	{
		if (NeedUpdate())
		{
			ServerGuildData data = LobbyNetworkManager.serverGuildData;
			GlobalFunction.ChangeFlagIcon(Active.flagIcon, Active.flagBg, data.flag);
		}
	}
}
