/*
 * Routes a click to the active UITrainControl according to m_buttonType. Unit buttons select a
 * zero-based unit, and the preview buttons also raise the configured data event.
 */
using UnityEngine;

public class TrainControlButton : MonoBehaviour {

	public enum ButtonType
	{
		None,
		TrainUnit1,
		TrainUnit2,
		TrainUnit3,
		TrainUnit4,
		TrainUnit5,
		LevelUp,
		SkillBtn,
		EquipBtn,
		PreviewBtn,
		QuitPreviewBtn,
		ViewReBuildBtn,
	}

	public ButtonType m_buttonType;

	public DataManager.DataEventType m_dataEventType;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnClick()
	{
		switch( m_buttonType )
		{
		// TrainUnit1 to TrainUnit5 map to indices 0 to 4; for example, TrainUnit3 selects index 2.
		case ButtonType.TrainUnit1:
			UITrainControl.Active.ChooseTrainUnit(0);
			break;
		case ButtonType.TrainUnit2:
			UITrainControl.Active.ChooseTrainUnit(1);
			break;
		case ButtonType.TrainUnit3:
			UITrainControl.Active.ChooseTrainUnit(2);
			break;
		case ButtonType.TrainUnit4:
			UITrainControl.Active.ChooseTrainUnit(3);
			break;
		case ButtonType.TrainUnit5:
			UITrainControl.Active.ChooseTrainUnit(4);
			break;
		case ButtonType.LevelUp:
			UITrainControl.Active.LevelUp();
			break;
		case ButtonType.PreviewBtn:
			// The state change happens before m_dataEventType is raised with no payload.
			UITrainControl.Active.EnterState(UITrainControl.State.Preview);
			DataManager.Active.TriggerEvent(m_dataEventType,null);
			break;
		case ButtonType.QuitPreviewBtn:
			UITrainControl.Active.EnterState(UITrainControl.State.Normal);
			DataManager.Active.TriggerEvent(m_dataEventType,null);
			break;
		case ButtonType.ViewReBuildBtn:
			UITrainControl.Active.ViewRebuildUI();
			break;
		// SkillBtn, EquipBtn and None land here and do nothing.
		default:
			break;
		}
	}
}
