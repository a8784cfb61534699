using UnityEngine;

/// <summary>
/// Detail panel for one applicant. Its uuid names the applicant shown, and HideDetailInfo compares
/// against it.
/// </summary>
public class UIGuildRecruitMemeberDetail : MonoBehaviour
{
	public GameObject allyButton;
	public GameObject refuseButton;
	public GameObject refuseButtonNo;
	public GameObject acceptButton;
	public GameObject acceptButtonNo;
	public GameObject closeButton;
	public UILabel memberName;
	public UILabel infoLv;
	public UILabel infoSP;
	public UILabel infoUnit;
	public UILabel infoPower;
	public UILabel infoBattle;
	public UILabel infoWin;
	public UILabel infoKill;
	public UILabel infoNvn;
	public UILabel infoRaidTime;
	public string uuid;

	/// <summary>
	/// Clearing the uuid here means HideDetailInfo no longer matches a panel that is already
	/// closed.
	/// </summary>
	void OnDisable()
	{
		this.uuid = string.Empty;
	}
}
