/*
 * Shows a guild rank's privileges as four on/off indicators. UIGuildClassRight holds four row
 * items. For each right, UpdateContent on a UIGuildClassRightItem writes the rank's name and shows
 * either that right's active object or its default object.
 */
using UnityEngine;

public class UIGuildClassRight : MonoBehaviour 
{
    public UIGuildClassRightItem Class_Right_1_Item;
    public UIGuildClassRightItem Class_Right_2_Item;
    public UIGuildClassRightItem Class_Right_3_Item;
    public UIGuildClassRightItem Class_Right_4_Item;
    
    public UIGuildClassRight ()
    {

    }
}

public class UIGuildClassRightItem : MonoBehaviour
{
	public UILabel Right_Label;
	public GameObject Right_1_Active;
    public GameObject Right_1_Default;
    public GameObject Right_2_Active;
    public GameObject Right_2_Default;
    public GameObject Right_3_Active;
    public GameObject Right_3_Default;
    public GameObject Right_4_Active;
    public GameObject Right_4_Default;

	/// <summary>
	/// isNormal goes to the invite, remove and change-rank checks but not to the declaration check,
	/// so right 3 depends on the rank alone. Each check runs twice, once per object, so the two
	/// objects of a pair stay opposite only if the check answers the same both times.
	/// </summary>
	public void UpdateContent(bool isNormal, ServerGuildPriviledgeData priviledge, GameDefineGuild.GuildPlayerRank rank)
	{
        Right_Label.text = priviledge.GetRankName(rank);

        NGUITools.SetActiveSelf(Right_1_Active, priviledge.CanInviteFriend(rank, isNormal));
        NGUITools.SetActiveSelf(Right_1_Default, !priviledge.CanInviteFriend(rank, isNormal));

        NGUITools.SetActiveSelf(Right_2_Active, priviledge.CanRemovePlayer(rank, isNormal));
        NGUITools.SetActiveSelf(Right_2_Default, !priviledge.CanRemovePlayer(rank, isNormal));

        NGUITools.SetActiveSelf(Right_3_Active, priviledge.CanChangeDeclaration(rank));
        NGUITools.SetActiveSelf(Right_3_Default, !priviledge.CanChangeDeclaration(rank));

        NGUITools.SetActiveSelf(Right_4_Active, priviledge.CanChangeRank(rank, isNormal));
        NGUITools.SetActiveSelf(Right_4_Default, !priviledge.CanChangeRank(rank, isNormal));
    }
}
