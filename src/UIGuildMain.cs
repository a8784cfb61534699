/*
 * Displays a guild's summary and a paged, sortable member list, and handles the member detail
 * popup and its rank and kick actions. Init fills the header from
 * LobbyNetworkManager.serverGuildData and triggers a score sort. FilterChange sorts playerDataList
 * in place, SortMemberShowRank assigns display ranks, and UpdateMemberInfo lays out one page of
 * rows. Each row is recorded in currentMemberItemDict by uuid so that the static Update* methods
 * can patch just the visible rows. The static isDown flag is shared by the comparison functions,
 * the rank assignment and the row naming, so all of them must agree on the current sort direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGuildMain : MonoBehaviour
{
	public GameObject changePrePage;
	public GameObject changeNextPage;
	public UILabel page;
	public UIGuildMainMemeberDetail memberDetail;
	public UIGuildMainFilter filterScore;
	public UIGuildMainFilter filterKill;
	public UIGuildMainFilter filterRaidWin;
	public UIGuildMainFilter filterNvn;
	public UISprite flagBg;
	public UISprite flagIcon;
	public UILabel id_Label_Number;
	public UILabel Label_Introduce;
	public UILabel Label_Name;
	public UILabel Member_Label_Number;
	public UILabel Rank_Label_Number;
	public UILabel Score_Label_Number;
	public GameObject findMe;
	public UIGrid memberGrid;
	public UIGuildMemberItem memberItemTemplate;
	public UIGuildMemberItem leaderItem;
	/// <summary>
	/// True when the active sort is descending. It is static because the static Sort* comparisons
	/// read it.
	/// </summary>
	private static bool isDown;
	/// <summary>
	/// Starts at Score, the enum's first value. Init relies on this so that its Main_Filter_Score
	/// call only toggles the direction.
	/// </summary>
	private UIGuildMain.MemberSortType sortType;
	/// <summary>
	/// Page numbers start at 1.
	/// </summary>
	public int currentPage = 1;
	/// <summary>
	/// Holds only the rows built by the last UpdateMemberInfo call, keyed by member uuid. Rows on
	/// other pages are absent, so the static updates skip them.
	/// </summary>
	private Dictionary<string, UIGuildMemberItem> currentMemberItemDict = new Dictionary<string, UIGuildMemberItem>();
	public static UIGuildMain Active = null;
	/// <summary>
	/// Set when the local player's row is built and cleared once CenterMyself has scrolled to it.
	/// </summary>
	private Transform myItem;

	private void Awake()
	{
		// Keeps the latest awakened instance for the static update methods, which also require it
		// to be active in the hierarchy.
		UIGuildMain.Active = this;
	}

	public void Init()
	{
		ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
		GlobalFunction.ChangeFlagIcon(this.flagIcon, this.flagBg, serverGuildData.flag);
		this.id_Label_Number.text = serverGuildData.id.ToString();
		this.Label_Introduce.text = serverGuildData.declaration;
		this.Label_Name.text = serverGuildData.name;
		this.Rank_Label_Number.text = serverGuildData.rank.ToString();
		this.Score_Label_Number.text = serverGuildData.score.ToString();
		NGUITools.SetActiveSelf(this.memberDetail.gameObject, false);
		this.currentPage = 1;
		// Set to false so that the same-column toggle in FilterChange turns it to true, which
		// opens the list sorted by score, descending.
		UIGuildMain.isDown = false;
		this.Main_Filter_Score();
	}

	private void SortMemberShowRank()
	{
		// Gives every member a display rank in which 1 is always the highest value, whichever way
		// the list is sorted. For example, with 5 members sorted ascending, the first entry gets 5
		// and the last gets 1; sorted descending, the first gets 1.
		int num = 0;
		ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
		int count = serverGuildData.playerDataList.Count;
		foreach (ServerGuildPlayerData current in serverGuildData.playerDataList)
		{
			num++;
			current.rankForMemberList = (UIGuildMain.isDown ? num : (count - num + 1));
		}
	}

	public void UpdateMemberInfo(int showPage)
	{
		// Cleared first because UpdateSingleMemberInfo uses Dictionary.Add, which throws on a
		// duplicate key.
		this.currentMemberItemDict.Clear();
		ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
		int count = serverGuildData.playerDataList.Count;
		this.Member_Label_Number.text = string.Format("{0}/{1}", count, (serverGuildData.isNormal == 1) ? GameDefineGuild.GUILD_MAX_MEMBER : GameDefineGuild.GUILD_MAX_TEMP_MEMBER);
		int totalPage = this.GetTotalPage();
		// The clamp only affects the label and which rows are picked. currentPage itself is left
		// unchanged.
		showPage = Mathf.Max(0, showPage);
		showPage = Mathf.Min(totalPage, showPage);
		this.page.text = string.Format(LabelString.GetString(this.page), showPage, totalPage);
		// Counts the non-leader rows placed on this page. It starts at -1 so that the first
		// increment makes it 0.
		int num = -1;
		List<UIGuildMemberItem> canUseItemList = UITools.GetCanUseItemList<UIGuildMemberItem>(this.memberGrid.gameObject);
		ServerGuildPlayerData leaderPlayerData = serverGuildData.GetLeaderPlayerData();
		// The find-me button is shown only when the local player is not the leader.
		NGUITools.SetActiveSelf(this.findMe, !leaderPlayerData.uuid.Equals(LobbyNetworkManager.playerInfo.GetUUID()));
		this.UpdateSingleMemberInfo(this.leaderItem, leaderPlayerData);
		// "000" sorts before every name of the form produced by UpdateSingleMemberInfo, so the
		// leader's row stays first when the grid sorts its children by name.
		this.leaderItem.name = "000";
		int leaderIndex = serverGuildData.playerDataList.IndexOf(leaderPlayerData);
		for (int i = 0; i < count; i++)
		{
			// Rows before this page's first member are skipped, counted without the leader. For
			// example, with 10 per page, page 2 starts at the 11th member other than the leader.
			if (i - (i > leaderIndex ? 1 : 0) >= (showPage - 1) * GameDefineGuild.GUILD_MEMBER_PER_PAGE)
			{
				num++;
				// Stops once a full page of non-leader rows has been placed.
				if (num >= GameDefineGuild.GUILD_MEMBER_PER_PAGE)
				{
					break;
				}
				ServerGuildPlayerData memberPlayerData = serverGuildData.playerDataList[i];
				if (!memberPlayerData.uuid.Equals(leaderPlayerData.uuid))
				{
					UIGuildMemberItem newItemObj = UITools.GetNewItemObj<UIGuildMemberItem>(canUseItemList, this.memberGrid.gameObject, this.memberItemTemplate.gameObject);
					this.UpdateSingleMemberInfo(newItemObj, memberPlayerData);
				}
				else
				{
					// The leader already has leaderItem, so the leader is not counted toward the
					// page size.
					num--;
				}
			}
		}
		// Pooled rows that this page did not reuse are deactivated.
		UITools.UnActiveUnuseItem<UIGuildMemberItem>(canUseItemList);
		// Rows are ordered by the names set in UpdateSingleMemberInfo, which follow playerDataList
		// order.
		this.memberGrid.sorted = true;
		this.memberGrid.Reposition();
		NGUITools.FindInParents<UIDraggablePanel>(this.memberGrid.gameObject).ResetPosition();
		// Also closes any open detail popup, because its row may no longer be on screen.
		this.OnPageChange();
	}

	private void UpdateSingleMemberInfo(UIGuildMemberItem item, ServerGuildPlayerData memberPlayerData)
	{
		ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
		// Builds a name that increases along the sorted list in both directions. Descending: rank
		// 1 gives "002". Ascending with 5 members and a GUILD_MAX_MEMBER of 50: the first entry
		// (rank 5) gives "046" and the last (rank 1) gives "050".
		int num = (UIGuildMain.isDown ? memberPlayerData.rankForMemberList : (GameDefineGuild.GUILD_MAX_MEMBER - memberPlayerData.rankForMemberList)) + 1;
		item.name = string.Format("{0:D3}", num);
		item.uuid = memberPlayerData.uuid;
		string myUuid = LobbyNetworkManager.playerInfo.GetUUID();
		bool flag = memberPlayerData.uuid.Equals(myUuid);
		if (flag)
		{
			// Remembered so that Main_FindMe can center on this row.
			this.myItem = item.transform;
			// The local player's entry is refreshed from the local records before its row is
			// drawn, so the row shows current values.
			this.UpdateMyselfInfoToGuildPlayerData();
		}
		int heroId = memberPlayerData.heroId;
		GlobalFunction.ChangeSpriteAtlas(item.Icon_Hero, heroId);
		// Offline members other than the local player get a red hero icon and a visible last-seen
		// label.
		item.Icon_Hero.color = ((memberPlayerData.online || flag) ? Color.white : new Color(1f, 0f, 0f, 1f));
		NGUITools.SetActiveSelf(item.Label_LeaveTime.gameObject, !memberPlayerData.online && !flag);
		item.Label_LeaveTime.text = GlobalFunction.GetDayByTime(memberPlayerData.offlineTime);
		item.Label_LV_Num.text = string.Format(LabelString.GetString(item.Label_LV_Num), memberPlayerData.level);
		item.Label_Nobility.text = GlobalFunction.GetVipLevelStr(memberPlayerData.vip);
		item.Intro_Kill_Label_Number.text = memberPlayerData.killEnemy.ToString();
		item.Intro_Kill_Label_Number.color = this.GetColorBySortType(UIGuildMain.MemberSortType.Kill);
		item.Intro_NVN_Label_Number.text = memberPlayerData.nvnTime.ToString();
		item.Intro_NVN_Label_Number.color = this.GetColorBySortType(UIGuildMain.MemberSortType.Nvn);
		item.Intro_Score_Label_Number.text = memberPlayerData.score.ToString();
		item.Intro_Score_Label_Number.color = this.GetColorBySortType(UIGuildMain.MemberSortType.Score);
		item.Intro_RaidWin_Label_Number.text = memberPlayerData.raidWinTime.ToString();
		item.Intro_RaidWin_Label_Number.color = this.GetColorBySortType(UIGuildMain.MemberSortType.Raid);
		NGUITools.SetActiveSelf(item.Sprite_Myself, flag);
		NGUITools.SetActiveSelf(item.Arrow_Detail, false);
		// The rank icon is shown only for rank values 0 to 2. The sprite name is set either way.
		NGUITools.SetActiveSelf(item.rankIcon.gameObject, (int)memberPlayerData.rank < 3);
		item.rankIcon.spriteName = GameDefineGuild.RankIconName[(int)memberPlayerData.rank];
		item.Label_Guild_Class.text = serverGuildData.priviledgeData.GetRankName(memberPlayerData.rank);
		item.Label_Name.text = memberPlayerData.name;
		item.SetRank(memberPlayerData.rankForMemberList);
		UIButtonMessage component = item.GetComponent<UIButtonMessage>();
		component.strParam = memberPlayerData.uuid;
		// Dictionary.Add throws if the same uuid appears twice in one refresh.
		this.currentMemberItemDict.Add(memberPlayerData.uuid, item);
	}

	private void UpdateMyselfInfoToGuildPlayerData()
	{
		PlayerInfo playerInfo = LobbyNetworkManager.playerInfo;
		PlayerPrivilege playerPrivilege = LobbyNetworkManager.playerPrivilege;
		PlayerGameRecode playerGameRecode = LobbyNetworkManager.playerGameRecode;
		// The entry is looked up by the local nickname, not by uuid.
		ServerGuildPlayerData playerDataByName = LobbyNetworkManager.serverGuildData.GetPlayerDataByName(playerInfo.GetNickName());
		PlayerArmy playerArmy = LobbyNetworkManager.playerArmy;
		playerDataByName.level = playerInfo.GetLordLevel();
		playerDataByName.vip = playerPrivilege.GetCurrentEffectVipLevel();
		playerDataByName.power = playerArmy.GetArmyTotalPoint();
		playerDataByName.killEnemy = playerGameRecode.GetRecodeValueWithType(GameRecodeType.KillEnemy);
		playerDataByName.raidWinTime = playerGameRecode.GetRecodeValueWithType(GameRecodeType.RaidWin);
		int recodeValueWithType = playerGameRecode.GetRecodeValueWithType(GameRecodeType.NvnBattleWin);
		int recodeValueWithType2 = playerGameRecode.GetRecodeValueWithType(GameRecodeType.NvnBattleLose);
		// The nvn count is wins plus losses.
		int nvnTime = recodeValueWithType + recodeValueWithType2;
		playerDataByName.nvnTime = nvnTime;
		// sp and leadership are copied only when army 1 has a hero. Otherwise they keep their
		// previous values.
		if (playerArmy.GetArmy(1) != null && playerArmy.GetArmy(1).m_newHero != null)
		{
			playerDataByName.sp = (int)playerArmy.GetArmy(1).m_newHero.GetHeroAttribute(Global.HeroAttribute.MaxSp);
			playerDataByName.leadership = (int)playerArmy.GetArmy(1).m_newHero.GetHeroAttribute(Global.HeroAttribute.LeaderShip);
		}
		int recodeValueWithType3 = playerGameRecode.GetRecodeValueWithType(GameRecodeType.BattleWin);
		int recodeValueWithType4 = playerGameRecode.GetRecodeValueWithType(GameRecodeType.BattleLose);
		// The battle count is wins plus losses, and fightWinTime below is wins alone.
		int fightTime = recodeValueWithType3 + recodeValueWithType4;
		playerDataByName.fightTime = fightTime;
		int recodeValueWithType5 = playerGameRecode.GetRecodeValueWithType(GameRecodeType.BattleWin);
		int fightWinTime = recodeValueWithType5;
		playerDataByName.fightWinTime = fightWinTime;
	}

	private Color GetColorBySortType(UIGuildMain.MemberSortType memberSortType)
	{
		// The column matching the current sort is drawn green; the others are white.
		Color result = (this.sortType == memberSortType) ? new Color(0f, 204f / 255f, 21f / 255f) : Color.white;
		return result;
	}

	public static void UpdateOnlineStatus(string uuid)
	{
		// Only rows on the current page are changed, and nothing happens while the panel is
		// inactive.
		if (UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy)
		{
			ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
			ServerGuildPlayerData playerDataByUuid = serverGuildData.GetPlayerDataByUuid(uuid);
			if (playerDataByUuid != null)
			{
				UIGuildMemberItem uIGuildMemberItem = null;
				if (UIGuildMain.Active.currentMemberItemDict.TryGetValue(uuid, out uIGuildMemberItem))
				{
					// Unlike UpdateSingleMemberInfo, this has no exception for the local player's
					// own row.
					uIGuildMemberItem.Icon_Hero.color = (playerDataByUuid.online ? Color.white : new Color(1f, 0f, 0f, 1f));
					NGUITools.SetActiveSelf(uIGuildMemberItem.Label_LeaveTime.gameObject, !playerDataByUuid.online);
					uIGuildMemberItem.Label_LeaveTime.text = GlobalFunction.GetDayByTime(playerDataByUuid.offlineTime);
				}
			}
		}
	}

	public static void UpdateMemberRankName(string uuid)
	{
		if (UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy)
		{
			ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
			ServerGuildPlayerData playerDataByUuid = serverGuildData.GetPlayerDataByUuid(uuid);
			if (playerDataByUuid != null)
			{
				UIGuildMemberItem uIGuildMemberItem = null;
				if (UIGuildMain.Active.currentMemberItemDict.TryGetValue(uuid, out uIGuildMemberItem))
				{
					uIGuildMemberItem.Label_Guild_Class.text = serverGuildData.priviledgeData.GetRankName(playerDataByUuid.rank);
					// The same rank icon rule as in UpdateSingleMemberInfo.
					NGUITools.SetActiveSelf(uIGuildMemberItem.rankIcon.gameObject, (int)playerDataByUuid.rank < 3);
					uIGuildMemberItem.rankIcon.spriteName = GameDefineGuild.RankIconName[(int)playerDataByUuid.rank];
				}
			}
		}
	}

	public static void UpdateMemberScore(string uuid)
	{
		if (UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy)
		{
			ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
			ServerGuildPlayerData playerDataByUuid = serverGuildData.GetPlayerDataByUuid(uuid);
			if (playerDataByUuid != null)
			{
				UIGuildMemberItem uIGuildMemberItem = null;
				if (UIGuildMain.Active.currentMemberItemDict.TryGetValue(uuid, out uIGuildMemberItem))
				{
					uIGuildMemberItem.Intro_Score_Label_Number.text = playerDataByUuid.score.ToString();
				}
			}
		}
	}

	public static void RemovePlayerDataByUuid(string uuid)
	{
		ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
		// The data is removed even when the panel is inactive. The break right after Remove is
		// what stops the enumerator from moving on past a changed list, which List would reject
		// with InvalidOperationException.
		foreach (ServerGuildPlayerData current in serverGuildData.playerDataList)
		{
			if (current.uuid.Equals(uuid))
			{
				serverGuildData.playerDataList.Remove(current);
				if (UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy)
				{
					UIGuildMain.Active.UpdateMemberInfo(UIGuildMain.Active.currentPage);
					// Closes the detail popup only if it was showing the removed member.
					UIGuildMain.Active.HideDetailInfo(uuid);
				}
				if (UIGuildSetting.Active != null && UIGuildSetting.Active.gameObject.activeInHierarchy)
				{
					UIGuildSetting.Active.UpdateMemberCount();
				}
				break;
			}
		}
	}

	public static string GetPlayerNameByUuid(string uuid)
	{
		ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
		foreach (ServerGuildPlayerData current in serverGuildData.playerDataList)
		{
			if (current.uuid.Equals(uuid))
			{
				return current.name;
			}
		}
		return string.Empty;
	}

	public static void AddPlayerData(ServerGuildPlayerData serverGuildPlayerData)
	{
		// Any existing entry with the same uuid is dropped first, so a member is never listed
		// twice.
		UIGuildMain.RemovePlayerDataByUuid(serverGuildPlayerData.uuid);
		ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
		// The entry is appended unsorted and gets no new rankForMemberList until the next
		// FilterChange.
		serverGuildData.playerDataList.Add(serverGuildPlayerData);
		if (UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy)
		{
			UIGuildMain.Active.UpdateMemberInfo(UIGuildMain.Active.currentPage);
			// An empty uuid closes the detail popup unconditionally.
			UIGuildMain.Active.HideDetailInfo(string.Empty);
		}
		if (UIGuildSetting.Active != null && UIGuildSetting.Active.gameObject.activeInHierarchy)
		{
			UIGuildSetting.Active.UpdateMemberCount();
		}
	}

	public static void UpdateGuildName()
	{
		if (UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy)
		{
			ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
			UIGuildMain.Active.Label_Name.text = serverGuildData.name;
		}
	}

	public static void UpdateDeclaration()
	{
		if (UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy)
		{
			ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
			UIGuildMain.Active.Label_Introduce.text = serverGuildData.declaration;
		}
	}

	public static void UpdateScore()
	{
		if (UIGuildMain.NeedUpdate())
		{
			ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
			UIGuildMain.Active.Score_Label_Number.text = serverGuildData.score.ToString();
			UIGuildMain.Active.Rank_Label_Number.text = serverGuildData.rank.ToString();
		}
	}

	public void HideDetailInfo(string uuid)
	{
		// Hides the popup if it shows this uuid, or if the uuid is null or empty. The popup's own
		// uuid is reset to empty when it is disabled.
		if (this.memberDetail.uuid.Equals(uuid) || string.IsNullOrEmpty(uuid))
		{
			NGUITools.SetActiveSelf(this.memberDetail.gameObject, false);
			UIGuildMemberItem uIGuildMemberItem = null;
			if (this.currentMemberItemDict.TryGetValue(uuid, out uIGuildMemberItem))
			{
				NGUITools.SetActive(uIGuildMemberItem.Arrow_Detail, false);
			}
		}
	}

	private void SortMemberData()
	{
		// Sorts the shared list in place, so page contents, FindMyRank and display ranks all
		// follow this order.
		switch (this.sortType)
		{
		case UIGuildMain.MemberSortType.Kill:
			LobbyNetworkManager.serverGuildData.playerDataList.Sort(new Comparison<ServerGuildPlayerData>(UIGuildMain.SortByKillEnemy));
			break;
		case UIGuildMain.MemberSortType.Nvn:
			LobbyNetworkManager.serverGuildData.playerDataList.Sort(new Comparison<ServerGuildPlayerData>(UIGuildMain.SortByNvnTime));
			break;
		case UIGuildMain.MemberSortType.Score:
			LobbyNetworkManager.serverGuildData.playerDataList.Sort(new Comparison<ServerGuildPlayerData>(UIGuildMain.SortByScore));
			break;
		case UIGuildMain.MemberSortType.Raid:
			LobbyNetworkManager.serverGuildData.playerDataList.Sort(new Comparison<ServerGuildPlayerData>(UIGuildMain.SortByRaidWinTime));
			break;
		}
	}

	private static int SortByScore(ServerGuildPlayerData a, ServerGuildPlayerData b)
	{
		// Descending compares b to a, ascending compares a to b. The other three comparisons
		// follow the same pattern.
		return UIGuildMain.isDown ? b.score.CompareTo(a.score) : a.score.CompareTo(b.score);
	}

	private static int SortByKillEnemy(ServerGuildPlayerData a, ServerGuildPlayerData b)
	{
		return UIGuildMain.isDown ? b.killEnemy.CompareTo(a.killEnemy) : a.killEnemy.CompareTo(b.killEnemy);
	}

	private static int SortByNvnTime(ServerGuildPlayerData a, ServerGuildPlayerData b)
	{
		return UIGuildMain.isDown ? b.nvnTime.CompareTo(a.nvnTime) : a.nvnTime.CompareTo(b.nvnTime);
	}

	private static int SortByRaidWinTime(ServerGuildPlayerData a, ServerGuildPlayerData b)
	{
		return UIGuildMain.isDown ? b.raidWinTime.CompareTo(a.raidWinTime) : a.raidWinTime.CompareTo(b.raidWinTime);
	}

	private void OnPageChange()
	{
		NGUITools.SetActiveSelf(this.changePrePage, this.HavePrePage());
		NGUITools.SetActiveSelf(this.changeNextPage, this.HaveNextPage());
		this.HideDetailInfo(string.Empty);
	}

	private int GetTotalPage()
	{
		ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
		int count = serverGuildData.playerDataList.Count;
		// Rounds up over the members other than the leader, who has his own row; the leader alone
		// keeps one page and an empty list has none. For example, 21 members at 10 per page gives 2
		// pages.
		int result = Mathf.Max(Mathf.Min(count, 1), (int)Mathf.Ceil((float)(count - 1) * 1f / (float)GameDefineGuild.GUILD_MEMBER_PER_PAGE));
		return result;
	}

	private bool HaveNextPage()
	{
		int totalPage = this.GetTotalPage();
		return this.currentPage < totalPage;
	}

	private bool HavePrePage()
	{
		int totalPage = this.GetTotalPage();
		// Only currentPage is checked; totalPage is not used in the result.
		return this.currentPage > 1;
	}

	private void Main_OnPreviewPage()
	{
		if (this.HavePrePage())
		{
			this.currentPage--;
			this.UpdateMemberInfo(this.currentPage);
		}
	}

	private void Main_OnNextPage()
	{
		if (this.HaveNextPage())
		{
			this.currentPage++;
			this.UpdateMemberInfo(this.currentPage);
		}
	}

	/// <summary>
	/// A horizontal drag of more than 50 units left moves to the next page, and more than 50 right
	/// moves to the previous one. Smaller drags are ignored.
	/// </summary>
	private void OnPageDrag(object offset)
	{
		Vector2 vector = (Vector2)offset;
		int num = (int)vector.x;
		if (num < -50)
		{
			this.Main_OnNextPage();
		}
		else if (num > 50)
		{
			this.Main_OnPreviewPage();
		}
	}

	private void Main_FindMe()
	{
		int num = this.FindMyRank();
		// The page is taken from the 1-based list position, which includes the leader. For
		// example, position 23 at 10 per page gives (22 / 10) + 1 = 3. A position of 0 (not found)
		// gives 0 + 1 = 1 under integer division.
		int num2 = (num - 1) / GameDefineGuild.GUILD_MEMBER_PER_PAGE + 1;
		this.currentPage = Mathf.Max(1, num2);
		this.UpdateMemberInfo(this.currentPage);
		// Runs after UpdateMemberInfo, so myItem is set only if the local player's row was built
		// on that page.
		this.CenterMyself();
	}

	private void CenterMyself()
	{
		if (this.myItem != null)
		{
			UIPlayerAchievement.CenterAchievementItem(this.myItem, NGUITools.FindInParents<UIDraggablePanel>(this.myItem.gameObject));
			this.myItem = null;
		}
	}

	private void Main_Ally(string uuid)
	{
		NetworkFriend.AddFriend(uuid);
		// The ally button is hidden once the uuid is a friend or has a pending request.
		NGUITools.SetActiveSelf(this.memberDetail.allyButton, !FriendLogic.IsFriend(uuid) && !FriendLogic.sendAddUUID.Contains(uuid));
	}

	private void Main_UpRank1(string uuid)
	{
		// Opens a confirmation whose callback name is "Confirm_UpRank1" and whose argument is the
		// target uuid.
		UIGuildWarning.ShowWarning(base.gameObject, "Confirm_UpRank1", uuid, string.Format(Global.GetString(19407), this.GetMemberName(uuid)), false);
	}

	private void Confirm_UpRank1(string uuid)
	{
		NetworkGuild.SendChangeRank(GameDefineGuild.GuildPlayerRank.Rank1, uuid);
		UIGuildWarning.HideWarning();
	}

	private void Main_UpRank2(string uuid)
	{
		// Promotes one step: Rank3 becomes Rank2 and Rank4 becomes Rank3.
		ServerGuildPlayerData playerDataByUuid = LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid(uuid);
		if (playerDataByUuid != null)
		{
			bool flag = false;
			GameDefineGuild.GuildPlayerRank rankID = GameDefineGuild.GuildPlayerRank.Rank3;
			switch (playerDataByUuid.rank)
			{
			case GameDefineGuild.GuildPlayerRank.Rank3:
				rankID = GameDefineGuild.GuildPlayerRank.Rank2;
				flag = true;
				break;
			case GameDefineGuild.GuildPlayerRank.Rank4:
				rankID = GameDefineGuild.GuildPlayerRank.Rank3;
				flag = true;
				break;
			}
			NetworkGuild.SendChangeRank(rankID, uuid);
		}
	}

	private void Main_UpRank3(string uuid)
	{
		// Demotes one step: Rank2 becomes Rank3 and Rank3 becomes Rank4. Any other rank sends
		// nothing.
		ServerGuildPlayerData playerDataByUuid = LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid(uuid);
		if (playerDataByUuid != null)
		{
			bool flag = false;
			GameDefineGuild.GuildPlayerRank rankID = GameDefineGuild.GuildPlayerRank.Rank4;
			switch (playerDataByUuid.rank)
			{
			case GameDefineGuild.GuildPlayerRank.Rank3:
				rankID = GameDefineGuild.GuildPlayerRank.Rank4;
				flag = true;
				break;
			case GameDefineGuild.GuildPlayerRank.Rank2:
				rankID = GameDefineGuild.GuildPlayerRank.Rank3;
				flag = true;
				break;
			}
			if (flag)
			{
				NetworkGuild.SendChangeRank(rankID, uuid);
			}
		}
	}

	private void Main_Kick(string uuid)
	{
		UIGuildWarning.ShowWarning(base.gameObject, "Confirm_Kick", uuid, string.Format(Global.GetString(19406), this.GetMemberName(uuid)), false);
	}

	/// <summary>
	/// The argument is the string id set on the disabled button by
	/// UIGuildMainMemeberDetail.SetButtonLanguageId. Non-numeric values show nothing.
	/// </summary>
	private void Main_UpRankNo2(string languageStr)
	{
		int num = 0;
		if (int.TryParse(languageStr, out num))
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(num), DataTables.GameConst.Color_Red_Negative);
		}
	}

	private void Main_UpRankNo3(string languageStr)
	{
		int num = 0;
		if (int.TryParse(languageStr, out num))
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(num), DataTables.GameConst.Color_Red_Negative);
		}
	}

	private void Main_KickNo()
	{
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19338), DataTables.GameConst.Color_Red_Negative);
	}

	private void Confirm_Kick(string uuid)
	{
		NetworkGuild.SendRemoveMember(uuid);
		UIGuildWarning.HideWarning();
	}

	private string GetMemberName(string uuid)
	{
		string result = string.Empty;
		ServerGuildPlayerData playerDataByUuid = LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid(uuid);
		if (playerDataByUuid != null)
		{
			result = playerDataByUuid.name;
		}
		return result;
	}

	private void Main_MemberDetail(string uuid)
	{
		ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
		ServerGuildPlayerData playerDataByUuid = LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid(uuid);
		string uUID = LobbyNetworkManager.playerInfo.GetUUID();
		ServerGuildPlayerData playerDataByUuid2 = LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid(uUID);
		ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;
		// The popup is shown whenever the member exists, but its fields are filled only if the
		// member's row is on the current page.
		NGUITools.SetActiveSelf(this.memberDetail.gameObject, playerDataByUuid != null);
		if (playerDataByUuid != null)
		{
			UIGuildMemberItem uIGuildMemberItem = null;
			if (this.currentMemberItemDict.TryGetValue(uuid, out uIGuildMemberItem))
			{
				// The ally button is hidden for friends, for pending requests and for the local
				// player.
				NGUITools.SetActiveSelf(this.memberDetail.allyButton, !FriendLogic.IsFriend(uuid) && !FriendLogic.sendAddUUID.Contains(uuid) && !uUID.Equals(uuid));
				this.SetButtonStrParam(this.memberDetail.allyButton, uuid);
				// The local player's own rank is read from the guild list, so the local player
				// must have an entry there.
				this.memberDetail.UpdateContent(playerDataByUuid.uuid.Equals(uUID), serverGuildData.isNormal == 1, priviledgeData, playerDataByUuid2.rank, playerDataByUuid.rank);
				// Each action button carries the target uuid as its strParam, which the
				// uuid-taking Main_ handlers here receive as their argument.
				this.SetButtonStrParam(this.memberDetail.upRank1Button, uuid);
				this.SetButtonStrParam(this.memberDetail.upRank2Button, uuid);
				this.SetButtonStrParam(this.memberDetail.upRank3Button, uuid);
				this.SetButtonStrParam(this.memberDetail.kickButton, uuid);
				this.SetButtonStrParam(this.memberDetail.closeButton, uuid);
				this.memberDetail.memberName.text = playerDataByUuid.name;
				this.memberDetail.Label_LV_Num.text = string.Format(LabelString.GetString(this.memberDetail.Label_LV_Num), playerDataByUuid.level);
				this.memberDetail.infoScore.text = playerDataByUuid.score.ToString();
				this.memberDetail.infoPower.text = playerDataByUuid.power.ToString();
				this.memberDetail.infoKill.text = playerDataByUuid.killEnemy.ToString();
				this.memberDetail.infoNvn.text = playerDataByUuid.nvnTime.ToString();
				this.memberDetail.infoRaidTime.text = playerDataByUuid.raidWinTime.ToString();
				this.memberDetail.infoSP.text = playerDataByUuid.sp.ToString();
				this.memberDetail.infoUnit.text = playerDataByUuid.leadership.ToString();
				this.memberDetail.infoBattle.text = playerDataByUuid.fightTime.ToString();
				this.memberDetail.infoWin.text = playerDataByUuid.fightWinTime.ToString();
				// Online members show their status text and offline members show a fixed string.
				// An empty status falls back to another fixed string, and the local player always
				// shows their own current status.
				string text = playerDataByUuid.online ? GuildLogic.CurrentStatus(playerDataByUuid.onlineStatus) : Global.GetString(19404);
				text = (string.IsNullOrEmpty(text) ? Global.GetString(19403) : text);
				text = (playerDataByUuid.uuid.Equals(uUID) ? GuildLogic.CurrentStatus(GuildLogic.CurrentStatus()) : text);
				this.memberDetail.Label_Position.text = text;
				// Recorded so that HideDetailInfo can tell which member the popup belongs to.
				this.memberDetail.uuid = uuid;
				this.SetButtonStrParam(this.memberDetail.gameObject, uuid);
				NGUITools.SetActive(uIGuildMemberItem.Arrow_Detail, true);
			}
		}
	}

	private void SetButtonStrParam(GameObject go, string str)
	{
		go.GetComponent<UIButtonMessage>().strParam = str;
	}

	private void Main_Filter_Score()
	{
		this.FilterChange(this.filterScore, UIGuildMain.MemberSortType.Score);
	}

	private void Main_Filter_Kill()
	{
		this.FilterChange(this.filterKill, UIGuildMain.MemberSortType.Kill);
	}

	private void Main_Filter_RaidWin()
	{
		this.FilterChange(this.filterRaidWin, UIGuildMain.MemberSortType.Raid);
	}

	private void Main_Filter_Nvn()
	{
		this.FilterChange(this.filterNvn, UIGuildMain.MemberSortType.Nvn);
	}

	private void FilterChange(UIGuildMainFilter filter, UIGuildMain.MemberSortType memberSortType)
	{
		// A new column starts in descending order, and choosing the same column again flips the
		// direction.
		if (this.sortType != memberSortType)
		{
			UIGuildMain.isDown = true;
			this.sortType = memberSortType;
		}
		else
		{
			UIGuildMain.isDown = !UIGuildMain.isDown;
		}
		this.SortMemberData();
		// Must run after SortMemberData, because ranks are assigned by list position.
		this.SortMemberShowRank();
		// Every sort change jumps back to the first page.
		this.currentPage = 1;
		if (filter == this.filterScore)
		{
			this.filterScore.Select(UIGuildMain.isDown);
		}
		else
		{
			this.filterScore.UnSelect();
		}
		if (filter == this.filterKill)
		{
			this.filterKill.Select(UIGuildMain.isDown);
		}
		else
		{
			this.filterKill.UnSelect();
		}
		if (filter == this.filterRaidWin)
		{
			this.filterRaidWin.Select(UIGuildMain.isDown);
		}
		else
		{
			this.filterRaidWin.UnSelect();
		}
		if (filter == this.filterNvn)
		{
			this.filterNvn.Select(UIGuildMain.isDown);
		}
		else
		{
			this.filterNvn.UnSelect();
		}
		this.UpdateMemberInfo(this.currentPage);
	}

	private int FindMyRank()
	{
		int result = 0;
		string uUID = LobbyNetworkManager.playerInfo.GetUUID();
		for (int i = 0; i < LobbyNetworkManager.serverGuildData.playerDataList.Count; i++)
		{
			ServerGuildPlayerData serverGuildPlayerData = LobbyNetworkManager.serverGuildData.playerDataList[i];
			if (serverGuildPlayerData.uuid.Equals(uUID))
			{
				// The position is 1-based and counts the leader. It returns 0 if the local player
				// is not in the list.
				result = i + 1;
				break;
			}
		}
		return result;
	}

	private static bool NeedUpdate()
	{
		return UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy;
	}

	public static void UpdateGuildFlag()
	{
		if (UIGuildMain.NeedUpdate())
		{
			ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
			GlobalFunction.ChangeFlagIcon(UIGuildMain.Active.flagIcon, UIGuildMain.Active.flagBg, serverGuildData.flag);
		}
	}

	public enum MemberSortType
	{
		Score,
		Kill,
		Nvn,
		Raid
	}
}
