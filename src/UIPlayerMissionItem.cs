/*
 * One entry in the mission list; clicking it passes this item to UIPlayerMission's SelectItem,
 * with tabTaskList set from code.
 */
using UnityEngine;

public class UIPlayerMissionItem : MonoBehaviour {

	public GameObject open;
	public GameObject done;
	public GameObject getReward;
	public UILabel title;
	public GameObject isNew;
	public GameObject daily;
	public GameObject icon;

	[HideInInspector]
	public VelbeRio.Table.Tab_TaskList tabTaskList;

	public void OnClick()
	{
		UIPlayerMission.Inst.SelectItem(this);
	}	
}
