/*
 * Runs the paged list of recruiting guilds: Init resets paging and the sort filters and asks
 * NetworkGuild for page 1 sorted by time, and UpdateMemberInfo fills the grid from the list it is
 * handed. sortType, reverse and currentPage are shared state, and every page turn or filter press
 * sends all three through SendCheckoutRecruitList. totalPage is a public field set from outside
 * and only read here, so it must hold the current count when UpdateMemberInfo and the page buttons
 * read it. Clicking a row opens a detail panel built from the last list received.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuildNormalRecruit: MonoBehaviour
{	
	public static UIGuildNormalRecruit Active;		

	public GameObject GuildDetail;
	public UILabel	GD_Chairman_Label_Title;
	public UILabel	GD_Chairman_Label;
	public UISprite     GD_flagBg;
	public UISprite     GD_flagIcon;
	public UILabel	GD_id_Label_Number;
	public UILabel	GD_Label_Introduce;
	public UILabel	GD_Label_Name;
	public UILabel	GD_Member_Label_Number;
	public UILabel	GD_Rank_Label_Number;
	public UILabel	GD_Score_Label_Number;

	public UIButtonMessage	GD_ButtonJoin;
    public UIGuildMainFilter filterScore;
    public UIGuildMainFilter filterMember;
    public UIGuildMainFilter filterTime;
    /// <summary>
    /// Current sort column and whether it is reversed; only Init and FilterChange write them.
    /// </summary>
    GameDefineGuild.RecruitSort sortType;
    bool reverse;
	
	public GameObject   changePrePage;
    public GameObject   changeNextPage;
    public GameObject noBody;
    public UIGrid guildGrid;
    public UIGuildNormalRecruitItem guildItemTemplate;

	[HideInInspector]
	public int currentPage = 1;

	/**
	 * 현재 페이지에 보여지는 ServerGuilDdata	  
	 */ 
	[HideInInspector]
	public List<ServerGuildData> lastGuildDataList;

	public UILabel page;
	[HideInInspector]
	public int totalPage;
	
	void Awake()
	{
	    Active = this;
		NGUITools.SetActiveSelf(guildItemTemplate.gameObject, false);
	}

	public void Init()
	{
	    currentPage = 1;
        NGUITools.SetActiveSelf(GuildDetail, false);
        NGUITools.SetActiveSelf(noBody, true);
        NGUITools.SetActiveSelf(changePrePage, false);
        NGUITools.SetActiveSelf(changeNextPage, false);
        NGUITools.SetActiveSelf(page.gameObject, false);
        NGUITools.SetActiveSelf(filterScore.gameObject, false);
        NGUITools.SetActiveSelf(filterMember.gameObject, false);
        NGUITools.SetActiveSelf(filterTime.gameObject, false);
        // Score is set first so that NormalRecruit_Filter_Time sees a different column, keeps
        // reverse false and selects the time filter instead of flipping it; the filters stay
        // hidden until a non-empty list arrives.
        sortType = GameDefineGuild.RecruitSort.Score;
        reverse = false;
        NormalRecruit_Filter_Time();	    
	}

	static int SortByScore(ServerGuildData a, ServerGuildData b)
	{
		return b.score.CompareTo(a.score);
	}
	
	/**
	 * showPage에 해당하는 GuildData 리스트를 노출 시킨다. 
	 */ 
	public void UpdateMemberInfo(int showPage, List<ServerGuildData> guildDataList)
	{
		lastGuildDataList = guildDataList;				

		// An empty list shows noBody and hides the page label and all three filters; the loop then
		// adds no rows.
		bool haveList = guildDataList.Count > 0;
	    NGUITools.SetActiveSelf(noBody, !haveList);
        NGUITools.SetActiveSelf(page.gameObject, haveList);
        NGUITools.SetActiveSelf(filterScore.gameObject, haveList);
        NGUITools.SetActiveSelf(filterMember.gameObject, haveList);
        NGUITools.SetActiveSelf(filterTime.gameObject, haveList);
        int totalPage = GetTotalPage();
        page.text = string.Format(LabelString.GetString(page), showPage, totalPage);

        List<UIGuildNormalRecruitItem> listUsed = UITools.GetCanUseItemList<UIGuildNormalRecruitItem>(guildGrid.gameObject);
		for(int i = 0; i < guildDataList.Count; ++ i)
		{
			ServerGuildData guildData = guildDataList[i];
			UIGuildNormalRecruitItem item = UITools.GetNewItemObj<UIGuildNormalRecruitItem>(listUsed, guildGrid.gameObject, guildItemTemplate.gameObject);
			// Zero-padded names keep the grid's name order equal to list order, e.g. index 9
			// becomes 009 and stays before 010.
			item.name = string.Format("{0:D3}", i);
		    GlobalFunction.ChangeFlagIcon(item.flagIcon, item.flagBg, guildData.flag);
			item.recruitTime = guildData.recruitOnboardTime;
			// Each numeric column is tinted by GetColorBySortType so only the active sort column
			// stands out; the time text itself is written every frame by the row from recruitTime.
			item.Time_Label_Number.color = GetColorBySortType(GameDefineGuild.RecruitSort.Time);
			item.Label_Name.text = guildData.name;
			item.Member_Label_Number.text = guildData.memberCount.ToString();
            item.Member_Label_Number.color = GetColorBySortType(GameDefineGuild.RecruitSort.Member);
            item.Score_Label_Number.text = guildData.score.ToString();
            item.Score_Label_Number.color = GetColorBySortType(GameDefineGuild.RecruitSort.Score);
			item.Intro_Label_Announcement.text = guildData.recruitAnnouncement;
			item.Button_Join.strParam = guildData.id.ToString();
            // Rank counts across pages: with N guilds per page, row i on page p gets (p-1)*N+i+1,
            // so the first row of page 2 is N+1.
            item.SetRank((showPage - 1) * GameDefineGuild.GUILD_MEMBER_PER_PAGE + i + 1);

			UIButtonMessage buttonMessage = item.GetComponent<UIButtonMessage>();
			// The guild id is stored as a string, which NormalRecruit_ShowGuildDetail compares
			// against.
			buttonMessage.strParam = guildData.id.ToString();
		}
		UITools.UnActiveUnuseItem(listUsed);
		guildGrid.sorted = true;
		guildGrid.Reposition();
		NGUITools.FindInParents<UIDraggablePanel>(guildGrid.gameObject).ResetPosition();
		
		OnPageChange();
	}
	
	int GetTotalPage()
	{
		return totalPage;
	}
	
	/// <summary>
	/// Shows each page button only when a page exists on that side, e.g. page 1 of 3 shows only
	/// next.
	/// </summary>
	void OnPageChange()
	{
		NGUITools.SetActiveSelf(changePrePage, HavePrePage());
		NGUITools.SetActiveSelf(changeNextPage, HaveNextPage());
	}

	bool HaveNextPage()
	{
		int totalPage = GetTotalPage();
		
		return  currentPage < totalPage;
	}

	bool HavePrePage()
	{
		int totalPage = GetTotalPage();
		
		return  currentPage > 1;
	}

	/// <summary>
	/// currentPage is changed before any new list arrives, and the request keeps the current sort
	/// type and direction.
	/// </summary>
	void NormalRecruit_OnPreviewPage()
	{
		OnPageChange();
		
		if(HavePrePage())
		{
			--currentPage;
			NetworkGuild.SendCheckoutRecruitList(currentPage, this.sortType, this.reverse);
		}
	}
	
	void NormalRecruit_OnNextPage()
	{
		OnPageChange();
		
		if(HaveNextPage())
		{
			++currentPage;
			NetworkGuild.SendCheckoutRecruitList(currentPage, this.sortType, this.reverse);
		}
	}
	
	/// <summary>
	/// Matches idStr against each id's string form within lastGuildDataList only; if nothing
	/// matches, the detail panel is left as it was.
	/// </summary>
	void NormalRecruit_ShowGuildDetail(string idStr)
	{
		ServerGuildData guildData = null;
		foreach(ServerGuildData temp in lastGuildDataList)
		{
			if(temp.id.ToString().Equals(idStr))
			{
				guildData = temp;
				break;
			}
		}
		
		if(guildData != null)
		{
			NGUITools.SetActiveSelf(GuildDetail, true);
			GD_Chairman_Label.text = guildData.leaderName;
            GD_Chairman_Label_Title.text = guildData.priviledgeData.GetRankName(GameDefineGuild.GuildPlayerRank.Rank1);
            GlobalFunction.ChangeFlagIcon(GD_flagIcon, GD_flagBg, guildData.flag);
            GD_id_Label_Number.text = guildData.id.ToString();
			GD_Label_Introduce.text = guildData.declaration;
			GD_Label_Name.text = guildData.name;
            // A rank of zero or less is shown as a localized text instead of a number.
            GD_Rank_Label_Number.text = guildData.rank > 0 ? guildData.rank.ToString() : Global.GetString(AsianTextKey.E_IN_GUILD_19297);
			GD_Score_Label_Number.text = guildData.score.ToString();
			GD_Member_Label_Number.text = guildData.memberCount.ToString();
            GD_ButtonJoin.strParam = guildData.id.ToString();
		}
	}

    /**
     * 기여도 순 정렬
     */
    void NormalRecruit_Filter_Score()
    {
        FilterChange(filterScore, GameDefineGuild.RecruitSort.Score);
        NetworkGuild.SendCheckoutRecruitList(currentPage, this.sortType, this.reverse);
    }

    /**
     * 인원수 순 정렬
     */
    void NormalRecruit_Filter_Member()
    {
        FilterChange(filterMember, GameDefineGuild.RecruitSort.Member);
        NetworkGuild.SendCheckoutRecruitList(currentPage, this.sortType, this.reverse);
    }

    /**
     * 입단신징 남은 시간 
     */
    void NormalRecruit_Filter_Time()
    {
        FilterChange(filterTime, GameDefineGuild.RecruitSort.Time);
        NetworkGuild.SendCheckoutRecruitList(currentPage, this.sortType, this.reverse);
    }

    /// <summary>
    /// Pressing the active column again flips reverse, while a new column starts unreversed; paging
    /// always returns to page 1. Example: with Score active and unreversed, pressing Score gives
    /// reverse true and filterScore.Select(false), while pressing Member selects Member with
    /// reverse false and unselects Score and Time.
    /// </summary>
    void FilterChange(UIGuildMainFilter filter, GameDefineGuild.RecruitSort recruitSort)
    {
        if (sortType != recruitSort)
        {
            reverse = false;
            sortType = recruitSort;
        } else
        {
            reverse = !reverse;
        }

        currentPage = 1;
        if (filter == filterScore)
        {
            filterScore.Select(!reverse);
        } else
        {
            filterScore.UnSelect();
        }
        if (filter == filterMember)
        {
            filterMember.Select(!reverse);
        }
        else
        {
            filterMember.UnSelect();
        }
        if (filter == filterTime)
        {
            filterTime.Select(!reverse);
        }
        else
        {
            filterTime.UnSelect();
        }
    }

    /// <summary>
    /// The column matching sortType gets a green tint and every other column white.
    /// </summary>
    Color GetColorBySortType(GameDefineGuild.RecruitSort recruitSort)
    {
        var color = sortType == recruitSort ? new Color(0f, 204f / 255f, 21f / 255f) : Color.white;
        return color;
    }
}
