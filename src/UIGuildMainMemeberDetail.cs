/*
 * Holds the member detail popup's widgets and decides which rank and kick buttons to show for a
 * given viewer and target. UIGuildMain fills the text fields and each button's uuid, then calls
 * UpdateContent with both players' ranks.
 */
using UnityEngine;

public class UIGuildMainMemeberDetail : MonoBehaviour
{
	public GameObject allyButton;
	public UIGrid buttonClassGrid;
	public UIGrid buttonGrid;
	public GameObject upRank1Button;
	public GameObject upRank2Button;
	public GameObject upRank2ButtonNo;
	public GameObject upRank3Button;
	public GameObject upRank3ButtonNo;
	public GameObject kickButton;
	public GameObject kickButtonNo;
	public GameObject closeButton;
	public UILabel memberName;
	public UILabel Label_LV_Num;
	public UILabel Label_Position;
	public UILabel infoScore;
	public UILabel infoSP;
	public UILabel infoUnit;
	public UILabel infoPower;
	public UILabel infoBattle;
	public UILabel infoWin;
	public UILabel infoKill;
	public UILabel infoNvn;
	public UILabel infoRaidTime;
	public UIGuildClassRightItem myRight;
	/// <summary>
	/// Reset to empty on disable, so UIGuildMain.HideDetailInfo treats a closed popup as showing no
	/// one.
	/// </summary>
	public string uuid;

	private void OnDisable()
	{
		this.uuid = string.Empty;
	}

	public void UpdateContent(bool isMe, bool isNormal, ServerGuildPriviledgeData priviledgeData, GameDefineGuild.GuildPlayerRank myRank, GameDefineGuild.GuildPlayerRank otherRank)
	{
		// For the local player's own entry, the action grids are hidden and only the own-rights
		// panel is shown.
		NGUITools.SetActiveSelf(this.buttonClassGrid.gameObject, !isMe);
		NGUITools.SetActiveSelf(this.buttonGrid.gameObject, !isMe);
		NGUITools.SetActiveSelf(this.myRight.gameObject, isMe);
		if (!isMe)
		{
			// Rank changes need permission and a viewer rank value strictly lower than the
			// target's. A lower value is treated as the higher rank.
			bool flag = priviledgeData.CanChangeRank(myRank, isNormal) && (int)myRank < (int)otherRank;
			NGUITools.SetActiveSelf(this.upRank1Button, flag && myRank == GameDefineGuild.GuildPlayerRank.Rank1);
			// Promote is offered only when the target's rank value is above 1. Otherwise the
			// disabled variant shows.
			NGUITools.SetActiveSelf(this.upRank2Button, flag && (int)otherRank > 1);
			NGUITools.SetActiveSelf(this.upRank2ButtonNo, !(flag && (int)otherRank > 1));
			// The disabled button's strParam holds a string id, which UIGuildMain.Main_UpRankNo2
			// parses and shows as an alert. Which id is used depends on whether the viewer could
			// change ranks at all.
			this.SetButtonLanguageId(this.upRank2ButtonNo, flag ? 19342 : 19338);
			// Demote is offered only when the target's rank value is below 3.
			NGUITools.SetActiveSelf(this.upRank3Button, flag && (int)otherRank < 3);
			NGUITools.SetActiveSelf(this.upRank3ButtonNo, !(flag && (int)otherRank < 3));
			this.SetButtonLanguageId(this.upRank3ButtonNo, flag ? 19343 : 19338);
			// Kicking uses the same rank comparison as rank changes, but with its own permission
			// check.
			bool flag2 = priviledgeData.CanRemovePlayer(myRank, isNormal) && (int)myRank < (int)otherRank;
			NGUITools.SetActiveSelf(this.kickButton, flag2);
			NGUITools.SetActiveSelf(this.kickButtonNo, !flag2);
			// The grids lay themselves out again because the set of visible buttons may have
			// changed.
			this.buttonClassGrid.repositionNow = true;
			this.buttonGrid.repositionNow = true;
		}
		else
		{
			this.myRight.UpdateContent(isNormal, priviledgeData, myRank);
		}
	}

	private void SetButtonLanguageId(GameObject go, int languageId)
	{
		go.GetComponent<UIButtonMessage>().strParam = languageId.ToString();
	}
}
