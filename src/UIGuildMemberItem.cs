/*
 * Holds the view references for one guild member row and marks its place in the list through
 * SetRank; uuid is emptied whenever the row is disabled.
 */
using UnityEngine;

public class UIGuildMemberItem : MonoBehaviour
{	
	public GameObject	Sprite_Myself;
	public UISprite		Icon_Hero;
	public GameObject	Arrow_Detail;
	
	public UILabel		Label_LV_Num;
	public UILabel		Label_Name;
	public UILabel		Label_Nobility;
	public UILabel		Label_Guild_Class;
	public UILabel		Label_LeaveTime;
	
	public UILabel		Intro_Score_Label_Number;
	public UILabel		Intro_Kill_Label_Number;
	public UILabel		Intro_NVN_Label_Number;
	public UILabel		Intro_RaidWin_Label_Number;
	
	public UISprite    rankIcon;
	public UILabel		Rank_Label;
	public GameObject	Rank_01_Gold;
	public GameObject	Rank_02_Silver;
	public GameObject	Rank_03_Bronze;
	
	public string		uuid;
	
	void OnDisable()
	{
		// Clearing uuid on disable means a hidden row never keeps the member id it last held.
		uuid = string.Empty;
	}
	
	/// <summary>
	/// Ranks 1 to 3 show only their medal object and ranks above 3 only the label; zero or a
	/// negative rank shows neither, though the label text is still set.
	/// </summary>
	public void SetRank(int rank)
	{
		NGUITools.SetActiveSelf(Rank_01_Gold, rank==1);
		NGUITools.SetActiveSelf(Rank_02_Silver, rank==2);
		NGUITools.SetActiveSelf(Rank_03_Bronze, rank==3);
		NGUITools.SetActiveSelf(Rank_Label.gameObject, rank>3);
		Rank_Label.text = rank.ToString();
	}
}
