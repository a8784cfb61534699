/*
 * Holds one friend row's widgets, which UIGuildInvite fills and reuses across pages.
 */
using UnityEngine;

public class UIGuildInviteFriendItem : MonoBehaviour
{
	public UISprite Icon_Hero;
	public UILabel Label_LV;
	public UILabel Label_Name;
	public UILabel Label_Nobility;
	public UILabel Label_SPNum;
	public UILabel Label_LeadershipNum;
    public UILabel Label_InviteResult;
    public UIButtonMessage invite;
}
