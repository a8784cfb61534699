/*
 * Shows the player's own guild summary and a paged guild ranking: Init fills the header from
 * LobbyNetworkManager.serverGuildData and requests page 1, and UpdateMemberInfo sorts the received
 * list by score and fills the grid. currentPage, the externally set totalPage and
 * lastGuildDataList are shared by the paging, drag and detail handlers. Rank_FindMe sends its
 * request with the flag true, and when UpdateMemberInfo is called with myGuild true it scrolls to
 * the row recorded as the player's guild. UpdateGuildFlag lets other code refresh the header flag
 * while the panel is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuildRank : MonoBehaviour
{
	public static UIGuildRank Active;
	
	public UISprite     flagBg;
    public UISprite     flagIcon;
    public UILabel	id_Label_Number;
    public UILabel	Label_Introduce;
    public UILabel	Label_Name;
    public UILabel	Member_Label_Number;
    public UILabel	Rank_Label_Number;
    public UILabel	Score_Label_Number;

    public GameObject	GuildDetail;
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
	
	public GameObject   changePrePage;
    public GameObject	changeNextPage;
	
	public UIGrid guildGrid;
	public UIGuildRankItem guildItemTemplate;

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
		
        ServerGuildData guildData = LobbyNetworkManager.serverGuildData;
        GlobalFunction.ChangeFlagIcon(flagIcon, flagBg, guildData.flag);
        id_Label_Number.text = guildData.id.ToString();
	    Label_Introduce.text = guildData.declaration;
	    Label_Name.text = guildData.name;

	    int size = guildData.playerDataList.Count;

        // Shows current members over the cap: GUILD_MAX_MEMBER when isNormal is 1, otherwise
        // GUILD_MAX_TEMP_MEMBER.
        Member_Label_Number.text = string.Format("{0}/{1}", size, guildData.isNormal == 1 ? GameDefineGuild.GUILD_MAX_MEMBER : GameDefineGuild.GUILD_MAX_TEMP_MEMBER);
        Rank_Label_Number.text = guildData.rank.ToString();
	    Score_Label_Number.text = guildData.score.ToString();
		NGUITools.SetActiveSelf(GuildDetail, false);

		NetworkGuild.SendCheckoutSimpleList(currentPage, false);
	}

	static int SortByScore(ServerGuildData a, ServerGuildData b)
	{
		return b.score.CompareTo(a.score);
	}
	
	/**
	 * showPage에 해당하는 GuildData 리스트를 노출 시킨다. 
	 */ 
	public void UpdateMemberInfo(int showPage, List<ServerGuildData> guildDataList, bool myGuild)
	{
		lastGuildDataList = guildDataList;
		// Sorting in place also reorders lastGuildDataList, the same list object; SortByScore puts
		// higher scores first, e.g. scores 5 and 9 become 9, 5.
		guildDataList.Sort(SortByScore);
		
		int totalPage = GetTotalPage();
		page.text = string.Format(LabelString.GetString(page), showPage, totalPage);

		int myGuildId = LobbyNetworkManager.serverGuildData.id;
		List<UIGuildRankItem> listUsed = UITools.GetCanUseItemList<UIGuildRankItem>(guildGrid.gameObject);
		for(int i = 0; i < guildDataList.Count; ++ i)
		{
			ServerGuildData guildData = guildDataList[i];
			UIGuildRankItem item = UITools.GetNewItemObj<UIGuildRankItem>(listUsed, guildGrid.gameObject, guildItemTemplate.gameObject);
			item.name = string.Format("{0:D3}", i);
			// The row whose id equals the player's guild id gets the Sprite_Myself marker, and its
			// transform is stored in myItem for CenterMyself.
			NGUITools.SetActiveSelf(item.Sprite_Myself, myGuildId == guildData.id);
            if (myGuildId == guildData.id)
            {
                myItem = item.transform;
            }
		    GlobalFunction.ChangeFlagIcon(item.flagIcon, item.flagBg, guildData.flag);
			item.id_Label_Number.text = guildData.id.ToString();
			item.Label_Name.text = guildData.name;
			item.Member_Label_Number.text = guildData.memberCount.ToString();
			item.Score_Label_Number.text = guildData.score.ToString();
            // Rank comes from page and position after the score sort, not from each guild's own
            // rank field.
            item.SetRank((showPage-1) * GameDefineGuild.GUILD_MEMBER_PER_PAGE + i + 1);

			UIButtonMessage buttonMessage = item.GetComponent<UIButtonMessage>();
			buttonMessage.strParam = guildData.id.ToString();
		}
		UITools.UnActiveUnuseItem(listUsed);
		guildGrid.sorted = true;
		guildGrid.Reposition();
		NGUITools.FindInParents<UIDraggablePanel>(guildGrid.gameObject).ResetPosition();

		// Centering comes after the grid is repositioned and reset, so it works from the rows' new
		// positions.
		if (myGuild)
		{
			CenterMyself();
		}

		OnPageChange();
	}

    int GetTotalPage()
    {
        return totalPage;
    }
	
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

	void Rank_OnPreviewPage()
	{
		OnPageChange();
		
		if(HavePrePage())
		{
			--currentPage;
			NetworkGuild.SendCheckoutSimpleList(currentPage, false);
		}
	}
	
	void Rank_OnNextPage()
	{
		OnPageChange();
		
		if(HaveNextPage())
		{
			++currentPage;
			NetworkGuild.SendCheckoutSimpleList(currentPage, false);
		}
	}

	/// <summary>
	/// The drag offset's x is truncated to int; below -50 turns to the next page, above 50 to the
	/// previous one, and anything between does nothing, e.g. -80 turns forward.
	/// </summary>
	void OnPageDrag(object offset)
	{
        var x = (int)((Vector2)offset).x;
        if (x < -50)
		{
			Rank_OnNextPage();
		}else if (x > 50)
		{
			Rank_OnPreviewPage();
		}
	}
	
	/// <summary>
	/// Only guilds on the current page can be shown; here the rank field is shown as a plain
	/// number.
	/// </summary>
	void Rank_ShowGuildDetail(string idStr)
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
			GD_Rank_Label_Number.text = guildData.rank.ToString();
			GD_Score_Label_Number.text = guildData.score.ToString();
			GD_Member_Label_Number.text = guildData.memberCount.ToString();
		}
	}
	
	/// <summary>
	/// Uses the same page as now but with the flag true.
	/// </summary>
	void Rank_FindMe()
	{
		NetworkGuild.SendCheckoutSimpleList(currentPage, true);
	}

    Transform myItem;

    /// <summary>
    /// 목록에서 내 길드를 가운데로 올려준다.
    /// </summary>
    void CenterMyself()
    {
        if (myItem != null)
        {
            UIPlayerAchievement.CenterAchievementItem(myItem, NGUITools.FindInParents<UIDraggablePanel>(myItem.gameObject));
			myItem = null;
        }
    }

    /// <summary>
    /// True only while Active exists and its object is active in the hierarchy, so flag changes
    /// skip a hidden panel.
    /// </summary>
    static bool NeedUpdate()
	{
		return Active != null && Active.gameObject.activeInHierarchy;
	}
	
	public static void UpdateGuildFlag()
	{
		if(NeedUpdate())
		{
			ServerGuildData guildData = LobbyNetworkManager.serverGuildData;
            GlobalFunction.ChangeFlagIcon(Active.flagIcon, Active.flagBg, guildData.flag);
		}
	}
}
