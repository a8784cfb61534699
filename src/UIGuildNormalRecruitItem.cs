/*
 * Holds one recruiting guild row, sets its rank marker, and each frame counts its recruit time
 * down against server time.
 */
using UnityEngine;

public class UIGuildNormalRecruitItem : MonoBehaviour
{
    public UISprite flagBg;
    public UISprite flagIcon;
    public UILabel Intro_Label_Announcement;
	public UILabel	Label_Name;
	public UILabel	Member_Label_Number;
    public UILabel Score_Label_Number;
	public UILabel	Time_Label_Number;

	public UIButtonMessage Button_Join;

    public GameObject Icon_No_1;
    public GameObject Icon_No_2;
    public GameObject Icon_No_3;
    public UILabel Rank_Label;

    [HideInInspector]
    public int recruitTime;

    public void SetRank(int rank)
    {
        NGUITools.SetActiveSelf(Icon_No_1, rank == 1);
        NGUITools.SetActiveSelf(Icon_No_2, rank == 2);
        NGUITools.SetActiveSelf(Icon_No_3, rank == 3);
        NGUITools.SetActiveSelf(Rank_Label.gameObject, rank > 3);
        Rank_Label.text = rank.ToString();
    }

    void Update()
    {
        var now = (int)Global.GetCurServerTime();
        // While the server time, cast to int, has not passed recruitTime, the label shows the
        // difference, e.g. 1000 minus 940 passes 60 to GetTimeStr; once it has passed, the whole
        // recruit panel is reset through UIGuildNormalRecruit.Active.Init.
        bool haveRecruitTime = now <= recruitTime;
        if (haveRecruitTime)
        {
            int recRemain = recruitTime - now;
            Time_Label_Number.text = GlobalFunction.GetTimeStr(recRemain);
        } else
        {
            UIGuildNormalRecruit.Active.Init();
        }
    }
}
