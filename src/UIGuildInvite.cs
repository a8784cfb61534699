/*
 * Drives a guild invite panel with two tabs: a paged list of friends who may be invited, and a
 * search for one player by nickname. Init resets to page 1 and opens the friend tab, and falls
 * back to the search tab when no invitable friend is found. Paging and the page count both filter
 * FriendLogic.m_friendInfoList through GuildLogic.CanInvitePlayer, so they agree on what counts.
 * Each invite first shows a UIGuildWarning confirm that names a Confirm_ method on this object as
 * its handler. RefreshInviteResult writes the reply into whichever tab is showing.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGuildInvite : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awakened instance and is never cleared here.
    /// </summary>
    public static UIGuildInvite Active;

    void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// One-based page of the friend list; the page buttons step it and re-render through
    /// UpdateFriendInfo.
    /// </summary>
    public int currentPage = 1;

    public GameObject changePrePage;
    public GameObject changeNextPage;
    public UILabel page;

    public GameObject ally;
    public GameObject allyDefaultBg;
    public GameObject search;
    public GameObject searchDefaultBg;

    public GameObject noBody;

    public UIGrid friendGrid;
    public UIGuildInviteFriendItem friendItemTemplate;

    public UIInput Input_Search;
    public GameObject buttonInvite;

    public UILabel inviteResult;

    public void Init()
    {
        currentPage = 1;
        if (!Invite_Ally())
        {
            Invite_Search();
        }
    }

    /// <summary>
    /// Maps uuid to its row on the current page only, and is rebuilt on every UpdateFriendInfo, so
    /// friends on other pages have no entry.
    /// </summary>
    Dictionary<string, UIGuildInviteFriendItem> currentMemberItemDict = new Dictionary<string, UIGuildInviteFriendItem>();
    /// <summary>
    /// Renders one page of invitable friends and returns whether any row was filled. The requested
    /// page is clamped to 0..totalPage: with 11 invitable friends and a page size of 5 there are 3
    /// pages, and asking for page 5 shows page 3. index counts only invitable friends, and rows are
    /// built for those in [beginIndex, beginIndex + page size), so page 2 skips the first five.
    /// </summary>
    public bool UpdateFriendInfo(int showPage)
    {
        currentMemberItemDict.Clear();
        bool haveMember = false;
        int totalPage = GetTotalPage();
        showPage = Mathf.Max(0, showPage);
        showPage = Mathf.Min(totalPage, showPage);
        page.text = string.Format(LabelString.GetString(page), showPage, totalPage);
        int beginIndex = (showPage - 1) * GameDefineGuild.GUILD_MEMBER_PER_PAGE;
        int index = -1;
        // Rows are taken from the grid's existing items, with the template passed for when more
        // are needed; whatever stays in this list after the loop is deactivated.
        List<UIGuildInviteFriendItem> canUseItemList = UITools.GetCanUseItemList<UIGuildInviteFriendItem>(friendGrid.gameObject);
        for (int i = 0; i < FriendLogic.m_friendInfoList.Count; i++)
        {
            FriendInfo friendInfo = FriendLogic.m_friendInfoList[i];

            GameDefineGuild.InviteFriendResult result = GuildLogic.CanInvitePlayer(friendInfo.uuid);
            if (result != GameDefineGuild.InviteFriendResult.Ok)
            {
                continue;
            }
            // Paging counts only invitable friends, matching GetTotalPage.
            index++;
            if (index < beginIndex)
            {
                continue;
            }
            if (index >= beginIndex + GameDefineGuild.GUILD_MEMBER_PER_PAGE)
            {
                break;
            }

            UIGuildInviteFriendItem item = UITools.GetNewItemObj<UIGuildInviteFriendItem>(canUseItemList, friendGrid.gameObject, friendItemTemplate.gameObject);
            
            int iconIndex = friendInfo.icon;
            GlobalFunction.ChangeSpriteAtlas(item.Icon_Hero, iconIndex);
            item.Label_LV.text = string.Format(LabelString.GetString(item.Label_LV), friendInfo.level);
            item.Label_Name.text = friendInfo.nickname;
            item.Label_Nobility.text = GlobalFunction.GetVipLevelStr(friendInfo.vipLevel);
            item.Label_SPNum.text = friendInfo.sp.ToString();
            item.Label_LeadershipNum.text = friendInfo.troopcount.ToString();
            // A reused row may still have a hidden invite button or an old result from an earlier
            // page, so both are reset.
            NGUITools.SetActiveSelf(item.invite.gameObject, true);
            NGUITools.SetActiveSelf(item.Label_InviteResult.gameObject, false);
            var button = item.invite.GetComponent<UIButtonMessage>();
            // The row's invite button carries this friend's uuid.
            button.strParam = friendInfo.uuid;
            // Add throws if the same uuid appears twice among the friends on one page.
            currentMemberItemDict.Add(friendInfo.uuid, item);
            haveMember = true;
        }
        UITools.UnActiveUnuseItem(canUseItemList);
        friendGrid.repositionNow = true;
        if (haveMember)
        {
            // Scrolls the list back to its start only when rows exist.
            NGUITools.FindInParents<UIDraggablePanel>(friendGrid.gameObject).ResetPosition();
        }
        // Button visibility is judged from currentPage, not from the clamped showPage.
        OnPageChange();
        return haveMember;
    }

    /// <summary>
    /// Opens the search tab with an empty input and with no result label, invite button or found
    /// player showing.
    /// </summary>
    void Invite_Search()
    {
        NGUITools.SetActiveSelf(ally, false);
        NGUITools.SetActiveSelf(allyDefaultBg, true);
        NGUITools.SetActiveSelf(search, true);
        NGUITools.SetActiveSelf(searchDefaultBg, false);
        Input_Search.text = string.Empty;
        NGUITools.SetActiveSelf(buttonInvite, false);
        NGUITools.SetActiveSelf(inviteResult.gameObject, false);
        NGUITools.SetActiveSelf(Hero, false);
    }

    /// <summary>
    /// Opens the friend tab. The grid is switched on before it is filled and stays on only if rows
    /// exist; noBody shows when none do.
    /// </summary>
    bool Invite_Ally()
    {
        NGUITools.SetActiveSelf(friendGrid.gameObject, true);
        NGUITools.SetActiveSelf(ally, true);
        bool haveMember = UpdateFriendInfo(currentPage);
        NGUITools.SetActiveSelf(allyDefaultBg, false);
        NGUITools.SetActiveSelf(noBody, !haveMember);
        NGUITools.SetActiveSelf(friendGrid.gameObject, haveMember);
        NGUITools.SetActiveSelf(search, false);
        NGUITools.SetActiveSelf(searchDefaultBg, true);
        return haveMember;
    }

    #region 邀请好友
    /// <summary>
    /// Asks for confirmation by the friend's nickname, naming Confirm_InviteFriend as the handler
    /// and passing the same uuid.
    /// </summary>
    void Invite_InviteFriend(string uuid)
    {
        UIGuildWarning.ShowWarning(gameObject, "Confirm_InviteFriend", uuid, string.Format(Global.GetString(19280), FriendLogic.GetFriendInfoByUuid(uuid).nickname));
    }

    /// <summary>
    /// Sends the invite, closes the confirm and hides that row's invite button so the row cannot
    /// send it again; a uuid with no row on this page is still sent.
    /// </summary>
    void Confirm_InviteFriend(string uuid)
    {
        NetworkGuild.SendInviteFriend(uuid);
        UIGuildWarning.HideWarning();
        UIGuildInviteFriendItem item = null;
        if (currentMemberItemDict.TryGetValue(uuid, out item))
        {
            NGUITools.SetActiveSelf(item.invite.gameObject, false);
        }
    }

    /// <summary>
    /// On the search tab the reply replaces the invite button. Otherwise it goes to the row for
    /// that uuid on the current page, and it is dropped if there is no such row.
    /// </summary>
    public void RefreshInviteResult(string uuid, string msg)
    {
        if (search.activeInHierarchy)
        {
            buttonInvite.SetActive(false);
            inviteResult.gameObject.SetActive(true);
            inviteResult.text = msg;
        }
        else
        {
            UIGuildInviteFriendItem item = null;
            if (currentMemberItemDict.TryGetValue(uuid, out item))
            {
                item.Label_InviteResult.gameObject.SetActive(true);
                item.Label_InviteResult.text = msg;
            }
        }
    }
    #endregion

    /// <summary>
    /// Takes the name from Label_Name, which UpdateSearchInfo fills from the last search hit.
    /// </summary>
    void Invite_InviteOther(string uuid)
    {
        UIGuildWarning.ShowWarning(gameObject, "Confirm_InviteOther", uuid, string.Format(Global.GetString(19280), Label_Name.text));
    }

    /// <summary>
    /// Sends with the same call as friend invites but updates no row, since the search tab has
    /// none.
    /// </summary>
    void Confirm_InviteOther(string uuid)
    {
        NetworkGuild.SendInviteFriend(uuid);
        UIGuildWarning.HideWarning();
    }

    /// <summary>
    /// Checks the text before asking the server. Empty text, or text equal to localized string 920,
    /// gets a red alert, and so does the player's own nickname. A failed CheckNickName returns with
    /// no alert from here.
    /// </summary>
    void Invite_SearchOne ()
    {
        if (Input_Search.text.Equals(Global.GetString(920)) ||
            string.IsNullOrEmpty(Input_Search.text))
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(940), 2, Color.red);
            return;
        }
        if (Input_Search.text.Equals(LobbyNetworkManager.playerInfo.GetNickName()))
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(939), 2, Color.red);
            return;
        }
        if (!LobbyNetworkManager.CheckNickName(Input_Search.text))
        {
            return;
        }
        NetworkFriend.SearchOneFriend(Input_Search.text, 1);
    }

    public GameObject Hero;
    public GameObject Search_NoBody;
    public UILabel Label_LeadershipNum;
    public UILabel Label_SPNum;
    public UISprite Icon_Hero;
    public UILabel Label_LV_num;
    public UILabel Label_Name;
    public UILabel Label_Nobility;
    /// <summary>
    /// Shows the found player, or the no-body view with its animation when friendInfo is null. The
    /// result label is hidden on every call so an earlier reply does not linger, and on a hit the
    /// invite button gets the player's uuid.
    /// </summary>
    public void UpdateSearchInfo(FriendInfo friendInfo)
    {
        NGUITools.SetActiveSelf(Hero, friendInfo != null);
        NGUITools.SetActiveSelf(buttonInvite, friendInfo != null);
        NGUITools.SetActiveSelf(inviteResult.gameObject, false);
        NGUITools.SetActiveSelf(Search_NoBody, friendInfo == null);
        if (friendInfo != null)
        {
            Label_LeadershipNum.text = friendInfo.troopcount.ToString();
            Label_SPNum.text = friendInfo.sp.ToString();

            int iconIndex = friendInfo.icon;
            GlobalFunction.ChangeSpriteAtlas(Icon_Hero, iconIndex);
            Label_LV_num.text = friendInfo.level.ToString();
            Label_Name.text = friendInfo.nickname;
            Label_Nobility.text = GlobalFunction.GetVipLevelStr(friendInfo.vipLevel);
            var button = buttonInvite.GetComponent<UIButtonMessage>();
            button.strParam = friendInfo.uuid;
        }
        else
        {
            Search_NoBody.GetComponentInChildren<Animation>().Play();
        }
    }

    void OnPageChange()
    {
        NGUITools.SetActiveSelf(changePrePage, HavePrePage());
        NGUITools.SetActiveSelf(changeNextPage, HaveNextPage());
    }

    /// <summary>
    /// Counts friends that CanInvitePlayer accepts and rounds up to whole pages: 11 with a page
    /// size of 5 gives 3, and none gives 0.
    /// </summary>
    int GetTotalPage()
    {
        int memberCount = 0;
        for (int i = 0; i < FriendLogic.m_friendInfoList.Count; i++)
        {
            FriendInfo friendInfo = FriendLogic.m_friendInfoList[i];

            GameDefineGuild.InviteFriendResult result = GuildLogic.CanInvitePlayer(friendInfo.uuid);
            if (result != GameDefineGuild.InviteFriendResult.Ok)
            {
                continue;
            }
            memberCount++;
        }
        int totalPage = (int)Mathf.Ceil(memberCount * 1.0f / GameDefineGuild.GUILD_MEMBER_PER_PAGE);
        return totalPage;
    }

    bool HaveNextPage()
    {
        int totalPage = GetTotalPage();
        return currentPage < totalPage;
    }

    /// <summary>
    /// Any page above 1 has a previous page.
    /// </summary>
    bool HavePrePage()
    {
        int totalPage = GetTotalPage();
        return currentPage > 1;
    }

    /// <summary>
    /// Moves one page and re-renders; at either end nothing happens.
    /// </summary>
    void Invite_OnPreviewPage()
    {
        if (HavePrePage())
        {
            currentPage--;
            UpdateFriendInfo(currentPage);
        }
    }

    void Invite_OnNextPage()
    {
        if (HaveNextPage())
        {
            currentPage++;
            UpdateFriendInfo(currentPage);
        }
    }
}
