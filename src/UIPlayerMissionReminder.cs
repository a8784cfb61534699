/*
 * Shows one task's localized name as a title and hands its two reward slots to
 * UIPlayerMission.ShowAward for that task row.
 */
using UnityEngine;

public class UIPlayerMissionReminder : MonoBehaviour {

	public UILabel title;
	public VelbeRio.Table.Tab_TaskList tabTaskList;
	public int achievementId;
    public UIPlayerMissionReward reward1;
    public UIPlayerMissionReward reward2;
	
	
	public void UpdateUI(VelbeRio.Table.Tab_TaskList tabTaskList) 
	{
		this.tabTaskList = tabTaskList;
		title.text = Global.GetString(tabTaskList.Name);
        UIPlayerMission.ShowAward(reward1, reward2, tabTaskList);
	}
}
