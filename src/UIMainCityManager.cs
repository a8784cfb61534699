/*
 * Runs the main-city menu screen. When the UI manager opens it, InitUIData picks the unlocked or
 * locked variant of each feature button from mission, level-unlock and tutorial state. It also
 * rebuilds the lord model at the effective VIP level, hides the close indicator, rewinds the
 * scroll bar, hides three external-link buttons and redraws the guild flag. Update then refreshes
 * the VIP labels every frame. Click handlers open popups through the shared UI manager or request
 * rank data, and several hide a "Label_New" object found under their button's parent.
 */
using UnityEngine;

public class UIMainCityManager : UIControl {
	/// <summary>
	/// Most features come as a button plus a locked twin; UnLockButtons always leaves exactly one
	/// of each pair it touches active.
	/// </summary>
	public GameObject buttonRaidTop = null;
	public GameObject buttonRaidTopLocked = null;
	public GameObject buttonRaidHistory = null;
	public GameObject buttonRaidHistoryLocked = null;
	public GameObject AllyReminder = null;
	public GameObject buttonHallow = null;
	public GameObject buttonHallowLocked = null;
	public GameObject buttonSkill = null;
	public GameObject buttonSkillLocked = null;
	public GameObject buttonBind = null;
	public GameObject buttonBindLocked = null;
	public GameObject buttonFriend = null;
	public GameObject buttonFriendLocked = null;
	public GameObject buttonItemBook = null;
	public GameObject buttonItemBookLocked = null;
	public GameObject buttonLeaderboard = null;
	public GameObject buttonLeaderboardLocked = null;
	public GameObject buttonLordInfoBook = null;
	public GameObject buttonLordInfoLocked = null;
    public GameObject buttonGuild = null;
    public GameObject buttonGuildLocked = null;
    public UILabel buttonGuildLockedLabel = null;

    public GameObject LordRoot = null;
    public UILabel LordVipLab = null;
    public UILabel LordVipTempLab = null;
    public UIScrollBar scrollBar = null;
	private GameObject LordAnimationMesh = null;
	public GameObject CloseIndicator = null;

    public UISprite GuildFlagBg = null;
    public UISprite GuildFlagFg = null;
    public GameObject GuildReminder = null;
    public GameObject RelicReminder = null;
    public GameObject SkillReminder = null;

    /// <summary>
    /// Arrow made by ShowCloseIndicator, kept so HideCloseIndicator can destroy it.
    /// </summary>
    private UITutorialArrow ta = null;

    public GameObject ButtonNaver;
    public GameObject ButtonBranoLixSupport;
    public GameObject ButtonFacebook;

    /// <summary>
    /// Set in Awake and cleared in ReleaseMemory, so it is null before the screen wakes and after
    /// it is released.
    /// </summary>
    public static UIMainCityManager Active = null;
	private void Awake()
	{
		Active = this;
	}

	/// <summary>
	/// The fhId and dbIndex arguments are not read here; every step runs on each open, so the
	/// screen reflects current state.
	/// </summary>
	public override void InitUIData(int fhId, int dbIndex)
	{
        UnLockButtons();
		
		CreateOrUpdateLordMesh();

		HideCloseIndicator();

		scrollBar.scrollValue = 0;

        // These link buttons are hidden on every initialization, whatever state they were left in.
        ButtonNaver.SetActive(false);
        ButtonBranoLixSupport.SetActive(false);
        ButtonFacebook.SetActive(false);

        UpdateGuildFlag();
	}

    /// <summary>
    /// An applicant whose status is Apply gets an empty flag string even if HasGuild would be true,
    /// because that check comes first; a guild member gets the server guild's flag; anyone else
    /// gets an empty string.
    /// </summary>
    void UpdateGuildFlag()
    {        
        string flagStr = string.Empty;
        PlayerGuild playerGuild = LobbyNetworkManager.playerGuild;
        ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
        if (playerGuild.guildStatus == GameDefineGuild.PlayerGuildStatus.Apply)
        {
            flagStr = string.Empty;
        }
        else if (playerGuild.HasGuild())
        {
            flagStr = serverGuildData.flag;
        }

        GlobalFunction.ChangeFlagIcon(GuildFlagFg, GuildFlagBg, flagStr);
    }

	/// <summary>
	/// Public so the lord model can be rebuilt when the VIP level changes; it always uses the idle
	/// UI action.
	/// </summary>
	public void CreateOrUpdateLordMesh()
	{        
		GlobalFunction.CreateOrUpdateUILordMesh(LordRoot, LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel(), Global.ActionIdleUI, true);
	}
    
	public override void ReleaseMemory()
	{
		Active = null;
	}

	/// <summary>
	/// Polls the VIP level every frame rather than waiting for a change notice.
	/// </summary>
	public void Update()
	{
		UpdateLordVipStr();
	}


	/// <summary>
	/// The Unity object test skips destruction when no arrow was created or it is already gone.
	/// </summary>
	public void HideCloseIndicator()
	{
		CloseIndicator.SetActive(false);

		if(ta)
		{
			ta.DestroySelf();
		}
	}

	/// <summary>
	/// Each call creates a new arrow and keeps only the latest in ta, so calls should alternate
	/// with HideCloseIndicator.
	/// </summary>
	public void ShowCloseIndicator()
	{
		CloseIndicator.SetActive(true);

		ta = UITutorialArrow.Create(CloseIndicator.transform.parent.gameObject, transform.FindChild("UI_Root/2D Camera"));
	}

	/// <summary>
	/// The temporary-VIP label shows from Global.TempVipLevel upward: a level equal to it shows the
	/// label, one below hides it.
	/// </summary>
	public void UpdateLordVipStr()
	{
        int vipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
        if (vipLevel >= Global.TempVipLevel)
        {
            LordVipTempLab.gameObject.SetActive(true);
        }
        else
        {
            LordVipTempLab.gameObject.SetActive(false);
        }

		LordVipLab.text = GlobalFunction.GetVipLevelStr(vipLevel);
	}
	public void UnLockButtons()
	{
		// HasNotOpen is negated, so the relic button unlocks once its mission is no longer
		// unopened.
		if(!LobbyNetworkManager.playerMission.HasNotOpen(PlayerMission.RelicOpenID)) 
		{	
			buttonHallow.SetActive(true);
			buttonHallowLocked.SetActive(false);
		}
		else
		{
			buttonHallow.SetActive(false);
			buttonHallowLocked.SetActive(true);
		}

		if(GlobalFunction.CheckFunctionUnlock(UILvUpManager.UNLOCK_TYPE.SKILL_LOTTERY, 0))
		{	
			buttonSkill.SetActive(true);
			buttonSkillLocked.SetActive(false);
		}
		else
		{
			buttonSkill.SetActive(false);
			buttonSkillLocked.SetActive(true);
		}
	
		// Binding also unlocks whenever Global.IsNeedCloseBindAccount is true, even before the
		// level unlock.
		if(GlobalFunction.CheckFunctionUnlock(UILvUpManager.UNLOCK_TYPE.ACCOUNT_BINDING, 0) || Global.IsNeedCloseBindAccount())
		{	
			buttonBind.SetActive(true);
			buttonBindLocked.SetActive(false);
		}
		else
		{
			buttonBind.SetActive(false);
			buttonBindLocked.SetActive(true);
		}

		if(GlobalFunction.CheckFunctionUnlock(UILvUpManager.UNLOCK_TYPE.FRIEND, 0))
		{	
			buttonFriend.SetActive(true);
			buttonFriendLocked.SetActive(false);
		}
		else
		{
			buttonFriend.SetActive(false);
			buttonFriendLocked.SetActive(true);
		}
        // Guild, item book, leaderboard and lord info are unlocked unconditionally.
        buttonGuild.SetActive(true);
        buttonGuildLocked.SetActive(false);

		buttonItemBook.SetActive(true);
		buttonItemBookLocked.SetActive(false);
		
		buttonLeaderboard.SetActive(true);
		buttonLeaderboardLocked.SetActive(false);

		buttonLordInfoBook.SetActive(true);
		buttonLordInfoLocked.SetActive(false);

		// Both raid buttons stay locked until the tutorial is finished.
		if(Tutorial.TutorialFinished())
		{
			buttonRaidTop.SetActive(true);
			buttonRaidTopLocked.SetActive(false);
			buttonRaidHistory.SetActive(true);
			buttonRaidHistoryLocked.SetActive(false);
			
		}
		else
		{
			buttonRaidTop.SetActive(false);
			buttonRaidTopLocked.SetActive(true);
			buttonRaidHistory.SetActive(false);
			buttonRaidHistoryLocked.SetActive(true);
		}

	}

	/// <summary>
	/// FindChild expects a sibling named "Label_New" under the button's parent; without it the call
	/// throws a NullReferenceException.
	/// </summary>
	public void OnClickSkill()
	{
		buttonSkill.transform.parent.FindChild("Label_New").gameObject.SetActive(false);
	}
	
	public void OnClickRelic() 
	{
		buttonHallow.transform.parent.FindChild("Label_New").gameObject.SetActive(false);
	}

    public void OnClickVip() 
    {
    }

    /// <summary>
    /// The "Label_New" hidden here is the one beside the bind button, not an email-specific one.
    /// </summary>
    public void OnClickEmail()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_POPUP_EMAIL, false, true);
        buttonBind.transform.parent.FindChild("Label_New").gameObject.SetActive(false);        
    }

    /// <summary>
    /// Opens the community page in the system browser.
    /// </summary>
    public void OnClickNaver()
    {
        Application.OpenURL("http://community.example/cafe");
    }

    public void OnClickBranoLixSupport()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_POPUP_BRANOLIX_SUPPORT, false, true);        
    }

    void OnClickFacebook()
    {
        Application.OpenURL("http://social.example/page");
    }

	public void OnClickFriend() 
	{
        UiSlgManager.Active.OpenAllyManager();
		buttonFriend.transform.parent.FindChild("Label_New").gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the board popup, then asks NetworkMission for country rank data.
	/// </summary>
	public void OnClickBoard() 
	{
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_POPUP_BOARD, false, true);
        NetworkMission.MissionUI((int)GameDefineMission.RankType.COUNTRY);
	}

	/// <summary>
	/// Only requests lord rank data; no popup is opened from here.
	/// </summary>
	public void OnClickLordInfo() 
	{
		NetworkMission.MissionUI((int)GameDefineMission.RankType.LORD);
	}

	public void OnClickBook() 
	{
		NetworkMission.MissionUI((int)GameDefineMission.RankType.ITEM);
	}

	/// <summary>
	/// Closes UI id 15 with its tutorial close event, then returns the building manager to
	/// State.None.
	/// </summary>
	public void OnQuit()
	{
		GlobalFunction.GetUIManager().CloseUI(15, true);
        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
    }

    public void OnClickRaidHistory()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_POPUP_RAID_HISTORY_LIST, false, true);
    }

	public void Disconnect()
	{
		LobbyNetworkManager.Disconnect();
	}

	public void OnClickLottery()
	{
	}

    public void OnClickGuild()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_POPUP_GUILD, false, true);
        buttonGuild.transform.parent.FindChild("Label_New").gameObject.SetActive(false);
    }
    
}
