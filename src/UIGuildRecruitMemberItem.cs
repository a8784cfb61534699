using UnityEngine;

public class UIGuildRecruitMemberItem : MonoBehaviour 
{
	public GameObject Arrow_Detail;
	public UISprite Icon_Hero;
	public UILabel Label_LV;
	public UILabel Label_Name;
	public UILabel Label_Time;
	public UILabel Label_Nobility;
	public UIButtonMessage refuseButton;
	public UIButtonMessage refuseButtonNo;
	public UIButtonMessage acceptButton;
	public UIButtonMessage acceptButtonNo;

	public string uuid;
	public int expireTime;

	/// <summary>
	/// Ticks every frame. Once the expiry passes, the application is removed, which rebuilds the
	/// page. At exactly 0 remaining, the label keeps its last text.
	/// </summary>
	void Update()
	{
		int remainTime = expireTime - (int)Global.GetCurServerTime();
		if (remainTime < 0)
		{
			UIGuildRecruit.RemoveApplyDataByUuid(uuid);
		}
		else if (remainTime > 0)
		{
			Label_Time.text = GlobalFunction.GetTimeStr(remainTime);
		}
	}
}
