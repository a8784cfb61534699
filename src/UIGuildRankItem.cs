/*
 * Holds the view references for one guild ranking row, with SetRank choosing between a top-three
 * icon and a number label.
 */
using UnityEngine;

public class UIGuildRankItem : MonoBehaviour
{
	public GameObject Sprite_Myself;
    public UISprite flagBg;
    public UISprite flagIcon;
    public UILabel id_Label_Number;
    public UILabel Label_Name;
    public UILabel Member_Label_Number;
    public UILabel Score_Label_Number;

    public GameObject Icon_No_1;
    public GameObject Icon_No_2;
    public GameObject Icon_No_3;
    public UILabel Rank_Label;
    /// <summary>
    /// Ranks 1 to 3 show their icon and ranks above 3 the label; the label text is set for any
    /// rank.
    /// </summary>
    public void SetRank(int rank)
    {
        NGUITools.SetActiveSelf(Icon_No_1, rank == 1);
        NGUITools.SetActiveSelf(Icon_No_2, rank == 2);
        NGUITools.SetActiveSelf(Icon_No_3, rank == 3);
        NGUITools.SetActiveSelf(Rank_Label.gameObject, rank > 3);
        Rank_Label.text = rank.ToString();
    }
	
}
