/*
 * Routes clicks on the unit-control panel to UIUnitControl according to m_buttonType, then raises
 * a DataManager event so the views refresh. The skill buttons send their index on the event, while
 * the train, transfer and transfer-choice buttons send 0. The map button instead closes the skill
 * menu, or leaves for the main UI when UIUnitSkillControl.CloseAll is set.
 */
using UnityEngine;

public class UnitControlButton : MonoBehaviour {

	public enum ButtonType
	{
		None,
		UnitControlUnit1,
		UnitControlUnit2,
		UnitControlSkill1,
		UnitControlSkill2,
		UnitControlSkill3,
		UnitControlSkill4,
		UnitControlUnitMap,
		UnitControlUnitTrain,
		UnitControlUnitEnterTransfer,
		UnitControlUnitTransfer,
		UnitControlBackTrain,
		UnitControlTrans1,
		UnitControlTrans2,
	}

	public ButtonType 					m_buttonType;
	/// <summary>
	/// Raised by every acting case except UnitControlUnitMap, which raises no event.
	/// </summary>
	public DataManager.DataEventType 	m_dataEventType = DataManager.DataEventType.AttributeChange;
	

	void OnClick()
	{
		switch( m_buttonType )
		{
		case ButtonType.UnitControlUnit1:
			break;
		case ButtonType.UnitControlUnit2:
			break;
		case ButtonType.UnitControlSkill1:
			UIUnitControl.Active.ChooseSkill(0);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.UnitControlSkill2:
			UIUnitControl.Active.ChooseSkill(1);
			DataManager.Active.TriggerEvent(m_dataEventType,1);
			break;
		case ButtonType.UnitControlSkill3:
			UIUnitControl.Active.ChooseSkill(2);
			DataManager.Active.TriggerEvent(m_dataEventType,2);
			break;
		// Skill button N passes index N-1 both to ChooseSkill and to the event, e.g.
		// UnitControlSkill4 passes 3.
		case ButtonType.UnitControlSkill4:
			UIUnitControl.Active.ChooseSkill(3);
			DataManager.Active.TriggerEvent(m_dataEventType,3);
			break;
		case ButtonType.UnitControlUnitMap:

			// Closes the skill menu first when it is open; only when CloseAll is set does the
			// button leave to the main UI.
			if (!UIUnitSkillControl.CloseAll)
			{
				UIUnitSkillControl.Active.CloseUnitSkill();
				//exit unit skill menu only
			}
			else
			{
				// The build state is cleared before the two panels are closed.
				UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
				// 1 and 12 are UI IDs for the UI manager; both are closed to return to the main
				// screen.
				GlobalFunction.GetUIManager().CloseUI(1, true); //exit back to main UI
				GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_U0208_UnitSkillPanel, true);
			}
			break;
		case ButtonType.UnitControlUnitTrain:
			UIUnitControl.Active.LevelUp();
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.UnitControlBackTrain:
			UIUnitControl.Active.BackTrainMenu();
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.UnitControlUnitEnterTransfer:
			UIUnitControl.Active.EnterTransferMenu();
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.UnitControlUnitTransfer:
			UIUnitControl.Active.Transfer();
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		// The transfer-choice buttons pass slot 0 or 1 to ChooseTransUnit but always send 0 on the
		// event.
		case ButtonType.UnitControlTrans1:
			UIUnitControl.Active.ChooseTransUnit(0);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		case ButtonType.UnitControlTrans2:
			UIUnitControl.Active.ChooseTransUnit(1);
			DataManager.Active.TriggerEvent(m_dataEventType,0);
			break;
		default:
			break;
		}
	}
}
